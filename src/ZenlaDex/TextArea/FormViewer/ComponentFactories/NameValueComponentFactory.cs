/*
 * Supplies the form viewer with a name-value control and its matching plugin factory; both
 * overrides ignore the wrapper and context and return a new instance on every call.
 */
using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;

using ZenlaDex.TextArea.FormViewer.Controls;
using ZenlaDex.TextArea.FormViewer.Plugins.Factories;

namespace ZenlaDex.TextArea.FormViewer.ComponentFactories {
	public class NameValueComponentFactory : BaseControlComponentFactory {

		public override AbstractPluginFactory CreatePluginFactory(IWrapper wrapper, object context) {
			return new NameValuePluginFactory();
		}
		
		public override System.Windows.Forms.Control CreateControl(IWrapper wrapper, object context) {
			return new NameValueControl();
		}
	}
}
