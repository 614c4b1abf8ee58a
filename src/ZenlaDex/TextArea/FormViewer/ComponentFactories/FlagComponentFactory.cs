/*
 * Pairs a new FlagControl with a new FlagPluginFactory for the configurable GUI framework,
 * ignoring the wrapper and context arguments on every call.
 */
using ZenlaDex.TextArea.FormViewer.Controls;
using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;

namespace ZenlaDex.TextArea.FormViewer.ComponentFactories
{
	public class FlagComponentFactory : BaseControlComponentFactory
	{
		#region AbstractComponentFactory members
		public override AbstractPluginFactory CreatePluginFactory(IWrapper wrapper, object context)
		{
			return new ZenlaDex.TextArea.FormViewer.Plugins.Factories.FlagPluginFactory();
		}

		public override System.Windows.Forms.Control CreateControl(IWrapper wrapper, object context)
		{
			return new FlagControl();
		}
		#endregion AbstractComponentFactory members
	}
}
