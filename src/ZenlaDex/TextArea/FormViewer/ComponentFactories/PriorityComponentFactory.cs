/*
 * Builds a priority drop-down control and pairs it with a DropDownValuePluginFactory; both methods
 * ignore the wrapper and context arguments.
 */
using ZenlaDex.TextArea.FormViewer.Controls;
using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;

namespace ZenlaDex.TextArea.FormViewer.ComponentFactories
{
	public class PriorityComponentFactory : BaseControlComponentFactory
	{
		#region AbstractComponentFactory members
		public override AbstractPluginFactory CreatePluginFactory(IWrapper wrapper, object context)
		{
			return new Plugins.Factories.DropDownValuePluginFactory();
		}

		public override System.Windows.Forms.Control CreateControl(IWrapper wrapper, object context)
		{
			// A new list is built on every call, so each PriorityControl gets its own items,
			// offered in the order HIGH, MED, LOW.
			System.Collections.ArrayList dropDownItems = new System.Collections.ArrayList() {
			new PriorityDropDownItem("HIGH")
			, new PriorityDropDownItem("MED")
			, new PriorityDropDownItem("LOW")};

			return new PriorityControl(dropDownItems);
		}
		#endregion AbstractComponentFactory members
	}
}
