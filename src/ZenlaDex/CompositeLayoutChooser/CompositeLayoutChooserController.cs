using System.Xml;
using ZenlaDex.Pacs.Data;

namespace ZenlaDex.CompositeLayoutChooser
{
    public partial class CompositeLayoutChooserController
    {
        /// <summary>
        /// Hands the loaded printers and templates to the view, which builds its printer, preset and template choices.
        /// </summary>
        private void model_OnDataLoaded(XmlNode printersNode, WYSIWYGConfigData[] configData, string errorMessage)
        {
            view.SetErrorMsg(errorMessage);
            view.SetConfigData(configData);
            if (printersNode != null)
            {
                view.SetNode(printersNode);
                view.Initialize();
            }
        }
    }
}
