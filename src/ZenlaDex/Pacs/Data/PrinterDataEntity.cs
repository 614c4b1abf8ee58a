/*
 * Makes a PrinterGeneralData dataset the entity's primary dataset, initialized between BeginInit
 * and EndInit with an en-US locale.
 */
using System.Globalization;
using ZenlaDex.Data;

namespace ZenlaDex.Pacs.Data
{
    public class PrinterDataEntity : DataSetEntityBase
    {
        public PrinterGeneralData printerGData;

        public PrinterDataEntity()
            : base()
        {
            printerGData = new PrinterGeneralData();
            printerGData.BeginInit();
            // The dataset name here is PrinterData, not the type name PrinterGeneralData.
            printerGData.DataSetName = "PrinterData";
            printerGData.Locale = new CultureInfo("en-US");

            PrimaryDataSet = printerGData;
            printerGData.EndInit();
        }

    }
}
