/*
 * Wraps a PrinterConfigInstalledData dataset as the entity's primary dataset. The constructor
 * creates the dataset and sets its name and locale between BeginInit and EndInit, so that this
 * setup is applied as a single initialization, then hands it to PrimaryDataSet before EndInit
 * runs.
 */
using System.Globalization;
using ZenlaDex.Data;

namespace ZenlaDex.Pacs.Data
{
    public class PrinterConfigInstalledEntity : DataSetEntityBase
    {
        public PrinterConfigInstalledData printerConfigInstalledData;

        public PrinterConfigInstalledEntity()
            : base()
        {
            printerConfigInstalledData = new PrinterConfigInstalledData();
            printerConfigInstalledData.BeginInit();
            printerConfigInstalledData.DataSetName = "PrinterConfigInstalledData";
            // A fixed en-US locale keeps the dataset's culture-sensitive behaviour the same on
            // every machine.
            printerConfigInstalledData.Locale = new CultureInfo("en-US");

            PrimaryDataSet = printerConfigInstalledData;
            printerConfigInstalledData.EndInit();
        }
    }
}
