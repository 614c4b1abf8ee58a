/*
 * Component factory for check box elements: it supplies a CheckBoxControl and a
 * CheckBoxPluginFactory, ignores the wrapper and context, and leaves the rest to
 * BaseControlComponentFactory.
 */
using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using ZenlaDex.TextArea.FormViewer.Controls;
using ZenlaDex.TextArea.FormViewer.Plugins.Factories;

namespace ZenlaDex.TextArea.FormViewer.ComponentFactories
{
	public class CheckBoxComponentFactory : BaseControlComponentFactory
	{
		#region Interface IComponentFactory

		public override AbstractPluginFactory CreatePluginFactory(IWrapper wrapper, object context)
		{
			return new CheckBoxPluginFactory();
		}

		public override System.Windows.Forms.Control CreateControl(IWrapper wrapper, object context)
		{
			return new CheckBoxControl();
		}

		#endregion
	}
}
