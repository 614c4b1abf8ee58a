using ZenlaDex.TextArea.FormViewer.Plugins.LabelPlugins;
using ZenlaDex.TextArea.FormViewer.Plugins.StylePlugin;
using ZenlaDex.TextArea.FormViewer.Plugins.ValuePlugin;
using log4net;
using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;

namespace ZenlaDex.TextArea.FormViewer.Plugins.Factories
{
	/// <summary>
	/// Provides all plugins for a NameValueControl.
	/// </summary>
	public class NameValuePluginFactory : BaseLineItemPluginFactory
	{
	    /// <summary>
	    /// Base plugins first, then the style plugin and the value plugin for the NameValueControl.
	    /// </summary>
	    public override void AttachPlugins(IWrapper wrapper)
		{
			base.AttachPlugins(wrapper);

		    //Register the plugins that handle styleing / visibility and passing the data
		    new NameValueStylePlugin(wrapper);
		    // Construction alone is enough; the plugin is not kept in a variable here.
		    new NameValueValuePlugin(wrapper);
		}
	}
}
