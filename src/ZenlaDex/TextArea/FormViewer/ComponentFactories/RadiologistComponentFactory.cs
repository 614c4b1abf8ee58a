/*
 * Configurable-GUI component factory for a radiologist drop-down. It supplies a drop-down value
 * plugin factory and a RadiologistDropDownControl filled from the configured favourite radiologist
 * names. Both methods ignore the wrapper and context arguments.
 */
using ZenlaDex.TextArea.FormViewer.Plugins.Factories;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using System.Windows.Forms;
using ZenlaDex.TextArea.FormViewer.Controls;
using Quatenex.FentaRa.ConfigurableGui.Core;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.TextArea.FormViewer.ComponentFactories
{
    #region RadiologistComponentFactory

    public class RadiologistComponentFactory : BaseControlComponentFactory
    {
        #region Overrides

        public override AbstractPluginFactory CreatePluginFactory(IWrapper wrapper, object context)
        {
            return new DropDownValuePluginFactory();
        }

        public override Control CreateControl(IWrapper wrapper, object context)
        {
            // Every control created here gets the same fixed Name.
            return new RadiologistDropDownControl(ApplicationConfiguration.Current.RadiologistNameFavourites) { Name = "RadiologistDropDownControl" };
        }

        #endregion
    }

    #endregion

}
