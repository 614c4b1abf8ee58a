/*
 * Wraps a PrinterConfigSupportedData dataset as the entity's primary dataset. The constructor
 * names it, gives it an en-US locale inside a BeginInit/EndInit pair, and stores it in
 * PrimaryDataSet before EndInit.
 */
using System.Globalization;
using ZenlaDex.Data;

namespace ZenlaDex.Pacs.Data
{
    public class PrinterConfigSupportedEntity : DataSetEntityBase
    {
        public PrinterConfigSupportedData printerConfigSupportedData;

        public PrinterConfigSupportedEntity()
            : base()
        {
            printerConfigSupportedData = new PrinterConfigSupportedData();
            printerConfigSupportedData.BeginInit();
            printerConfigSupportedData.DataSetName = "PrinterConfigSupportedData";
            // The en-US locale is fixed here rather than taken from the current machine.
            printerConfigSupportedData.Locale = new CultureInfo("en-US");

            PrimaryDataSet = printerConfigSupportedData;
            printerConfigSupportedData.EndInit();
        }
    }
}
