using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using ZenlaDex.TextArea.FormViewer.Plugins.StylePlugin;
using ZenlaDex.TextArea.FormViewer.Plugins.ValuePlugin;

namespace ZenlaDex.TextArea.FormViewer.Plugins.Factories
{
    /// <summary>
    /// Override the base class method to attach plugins for a multi-line string item.
    /// </summary>
    public class MultiLinePluginFactory : BaseLineItemPluginFactory
    {
        public override void AttachPlugins(IWrapper wrapper)
        {
            // Base plugins go on first. The multi-line plugins are created afterwards and attach
            // themselves to the wrapper.
            base.AttachPlugins(wrapper);

            // Create and attach the plugins in to the wrapper.
            new MultiLineValuePlugin(wrapper);
            new MultiLineStylePlugin(wrapper);
        }
    }
}
