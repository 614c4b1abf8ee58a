/*
 * Style plugin for a multi-line control: it keeps the wrapped control as a MultiLineControl and
 * registers NUMBEROFLINES as a member taking one Int32; Initialize and RemoveEventHandlers do
 * nothing.
 */
using System;
using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;

using ZenlaDex.TextArea.FormViewer.Controls;

namespace ZenlaDex.TextArea.FormViewer.Plugins.StylePlugin
{
	public class MultiLineStylePlugin : AbstractPlugin
	{
		private MultiLineControl _mlControl;

		public MultiLineStylePlugin(IWrapper wrapper):base(wrapper)
		{
			// Throws InvalidCastException if the wrapped control is not a MultiLineControl.
			_mlControl = (MultiLineControl) wrapper.WrappedControl;
		} // MultiLineStylePlugin

		public override void RemoveEventHandlers()
		{}

		public override void Initialize()
		{}

    protected override void AddSupportedMembers() {
      base.Handles( "NUMBEROFLINES", "NumberOfLines", new Type[]{ typeof( Int32) });
    } // AddSupportedMembers	
  }
} // namespace ZenlaDex.TextArea.FormViewer.Plugins.StylePlugin
