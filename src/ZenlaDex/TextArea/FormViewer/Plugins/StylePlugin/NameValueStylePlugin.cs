/*
 * Forwards the Underline and DefaultValue settings, registered as "UNDERLINE" and "DEFAULTVALUE",
 * to the wrapped NameValueControl and reads them back from it. The constructor casts the wrapped
 * control, so wrapping any other control type throws InvalidCastException.
 */
using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using ZenlaDex.TextArea.FormViewer.Controls;


using System;

namespace ZenlaDex.TextArea.FormViewer.Plugins.StylePlugin
{
	/// <summary>
	/// Passes setting of the 'Underline' property to NameValueControl.
	/// </summary>
	public class NameValueStylePlugin : AbstractPlugin
	{
		private NameValueControl _wrappedNameValControl;

		public NameValueStylePlugin(IWrapper wrapper) : base(wrapper)
		{
			_wrappedNameValControl = (NameValueControl)wrapper.WrappedControl;
		}

		public override void Initialize()
		{
		}

		public bool Underline
		{
			get { return _wrappedNameValControl.Underline; }
			set { _wrappedNameValControl.Underline = value; }
		}

		public string DefaultValue
		{
		    get { return _wrappedNameValControl.DefaultValue; }
		    set { _wrappedNameValControl.DefaultValue = value; }
		}


		public override void RemoveEventHandlers()
		{
		}

		protected override void AddSupportedMembers()
		{
			// Each key maps to the property of the same name and the single argument type it
			// accepts.
			Handles("UNDERLINE", "Underline", new Type[] {typeof (Boolean)});
			Handles("DEFAULTVALUE", "DefaultValue", new Type[] { typeof(string) });
		}
	}
}
