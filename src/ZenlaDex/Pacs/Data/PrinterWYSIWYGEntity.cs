/*
 * Makes a WYSIWYGConfigData dataset the entity's primary dataset, naming it and giving it an en-US
 * locale inside a BeginInit/EndInit pair.
 */
using System.Globalization;
using ZenlaDex.Data;

namespace ZenlaDex.Pacs.Data
{
    public class PrinterWYSIWYGEntity : DataSetEntityBase
    {
        public WYSIWYGConfigData wysiwygConfigData;

        public PrinterWYSIWYGEntity()
            : base()
        {
            wysiwygConfigData = new WYSIWYGConfigData();
            wysiwygConfigData.BeginInit();
            wysiwygConfigData.DataSetName = "WYSIWYGConfigData";
            wysiwygConfigData.Locale = new CultureInfo("en-US");

            PrimaryDataSet = wysiwygConfigData;
            wysiwygConfigData.EndInit();
        }
    }
}
