/*
 * Supplies the patient-info component for the configurable form viewer as a pair of objects: a
 * PatientInfoPluginFactory and a PatientInfoControl. Both creation methods ignore the wrapper and
 * context they receive.
 */
using System.Windows.Forms;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using Quatenex.FentaRa.ConfigurableGui.Core;
using ZenlaDex.TextArea.FormViewer.Plugins.Factories;


namespace ZenlaDex.TextArea.FormViewer.ComponentFactories
{
    public class PatientInfoComponentFactory : BaseControlComponentFactory
    {


        #region AbstractComponentFactory Members

        public override AbstractPluginFactory CreatePluginFactory(IWrapper wrapper, object context)
        {
            // A new plugin factory is created on every call, so no instance is shared between
            // components.
            return new PatientInfoPluginFactory();
        }

        #endregion

        #region BaseControlComponentFactory Members

        public override Control CreateControl(IWrapper wrapper, object context)
        {
            // Each call returns a fresh control, which the caller then hosts on the form.
            return new ZenlaDex.TextArea.FormViewer.Controls.PatientInfoControl();
        }

        #endregion
    }
}
