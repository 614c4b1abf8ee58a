/*
 * Value plugin for name-value controls, paired with a NameValueStatePlugin that it creates for the
 * same wrapper. Setting the model also registers that model with the state plugin through
 * ModelInformation. Refreshing either clears the control or shows the retrieved values converted
 * into one display string.
 */
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using ZenlaDex.TextArea.FormViewer.Plugins.StatePlugin;

namespace ZenlaDex.TextArea.FormViewer.Plugins.ValuePlugin
{
    public class NameValueValuePlugin : AbstractNameValuePlugin
    {
        private NameValueStatePlugin _statePlugin;

        public NameValueValuePlugin(IWrapper wrapper)
            : base(wrapper)
        {
            _statePlugin = new NameValueStatePlugin(wrapper);
        }

        #region AbstractPlugin Members

        public override void Initialize()
        {
        }

        #endregion

        protected override void SetModel(object model)
        {
            base.SetModel(model);
            ModelInformation.SetModelInfo(model, _statePlugin);
        }

        protected override void OnRefreshValue(object[] retrievedValues,
            string[] controlpropertyNames)
        {
            // A null or empty value array clears the control instead of displaying an empty
            // string.
            if (retrievedValues == null || retrievedValues.Length == 0)
            {
                _wrappedNvControl.ClearContent();
            }
            else
            {
                string convertedmodelValues = ConvertValuesToDisplayString(retrievedValues);
                _wrappedNvControl.UpdateData(convertedmodelValues);
            }
        }
    }
}
