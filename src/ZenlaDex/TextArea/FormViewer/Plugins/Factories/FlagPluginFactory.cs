/*
 * Attaches the plugins for a flag element: whatever the base line-item factory attaches, followed
 * by a CheckBoxValuePlugin on the same wrapper.
 */
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using ZenlaDex.TextArea.FormViewer.Plugins.StylePlugin;
using ZenlaDex.TextArea.FormViewer.Plugins.ValuePlugin;

namespace ZenlaDex.TextArea.FormViewer.Plugins.Factories
{
    public class FlagPluginFactory : BaseLineItemPluginFactory
    {
        public override void AttachPlugins(IWrapper wrapper)
        {
            base.AttachPlugins(wrapper);
            new CheckBoxValuePlugin(wrapper);
        }
    }
}
