/*
 * Attaches the base line-item plugins first, then creates an AddressValuePlugin on the same
 * wrapper; no reference to the new plugin is kept.
 */
using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using ZenlaDex.TextArea.FormViewer.Plugins.ValuePlugin;

namespace ZenlaDex.TextArea.FormViewer.Plugins.Factories
{
    public class AddressPluginFactory : BaseLineItemPluginFactory
    {
        public override void AttachPlugins(IWrapper wrapper)
        {
            base.AttachPlugins(wrapper);
            new AddressValuePlugin(wrapper);
        }
    }
}
