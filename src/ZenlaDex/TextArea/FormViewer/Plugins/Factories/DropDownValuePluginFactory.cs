/*
 * Extends the base line-item factory so that each wrapper first gets the base plugins and then a
 * DropDownValuePlugin constructed on it; that instance is not kept here.
 */
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using ZenlaDex.TextArea.FormViewer.Plugins.ValuePlugin;

namespace ZenlaDex.TextArea.FormViewer.Plugins.Factories
{
    public class DropDownValuePluginFactory : BaseLineItemPluginFactory
    {
        #region Overrides of BaseLineItemPluginFactory

        public override void AttachPlugins(IWrapper wrapper)
        {
            base.AttachPlugins(wrapper);
            new DropDownValuePlugin(wrapper);
        }

        #endregion
    }
}
