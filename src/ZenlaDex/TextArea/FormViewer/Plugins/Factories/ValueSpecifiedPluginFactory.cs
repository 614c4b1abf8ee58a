using ZenlaDex.TextArea.FormViewer.Plugins.LabelPlugins;
using ZenlaDex.TextArea.FormViewer.Plugins.StylePlugin;
using ZenlaDex.TextArea.FormViewer.Plugins.ValuePlugin;
using log4net;
using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;

namespace ZenlaDex.TextArea.FormViewer.Plugins.Factories
{
	/// <summary>
	/// Provides all plugins for a NameValueSpecifiedControl.
	/// </summary>
	public class ValueSpecifiedPluginFactory : BaseLineItemPluginFactory
	{
	    /// <summary>
	    /// Same style plugin as NameValueControl, but with SpecifiedValuePlugin for the value.
	    /// </summary>
	    public override void AttachPlugins(IWrapper wrapper)
		{
			base.AttachPlugins(wrapper);

			//Register the plugins that handle styleing / visibility and passing the data
			new NameValueStylePlugin(wrapper);
			new SpecifiedValuePlugin(wrapper);
		}
	}
}
