using System;
using System.Xml.Serialization;
using System.Web.Services.Protocols;
using System.Web.Services.Description;
using ZenlaDex.Pacs.Data;

namespace ZenlaDex.Framework.Services
{
    /// <summary>
    /// The business proces to retrieve basic printer settings and operate
    /// printers.
    /// </summary>
    public interface IPrinterService
    {
        /// <summary>
        /// Gets the list of installed printers by id.
        /// </summary>
        /// <param name="srcProfileId">The source profile to get printer details for.</param>
        PrinterConfigInstalledData GetListOfInstalledPrintersById(string srcProfileId);


	    /// <summary>
	    /// Retrieves a list of presets.
	    /// </summary>
	    PrinterConfigInstalledData GetListOfPresets(string srcProfileId);

        /// <summary>
        /// Function to retrieve list of supported printers from the Server
        /// </summary>
        PrinterConfigSupportedData GetListOfSupportedPrinters();

        /// <summary>
        /// Gets printer details by AE reference.
        /// </summary>
        /// <param name="printerAeRef">The printer AE reference.</param>
        PrinterConfigDataSets GetPrinterDetailsByAERef(Int64 printerAeRef);

        /// <summary>
        /// Gets printer details by printer type.
        /// </summary>
        /// <param name="printerType">The printer type.</param>
        PrinterConfigSupportedData GetPrinterDetailsByType(string printerType);

        /// <summary>
        /// Creates a printer from an XML description; the bool result reports success.
        /// </summary>
        bool CreatePrinter(string printerXml);
        /// <summary>
        /// Printers are identified by their AE reference, presets by a separate preset reference.
        /// </summary>
        bool DeletePrinter(long printerAeRef); 
        bool DeletePreset(long presetRef);

        /// <summary>
        /// Inserts or updates the given printer.
        /// </summary>
        /// <param name="printerConfigInstalledData">The printer configuration installed data.</param>
        Boolean UpdatePrinter(PrinterConfigInstalledData printerConfigInstalledData);

        /// <summary>
        /// Exists alongside UpdatePrinter, which inserts or updates; both take installed printer
        /// configuration data.
        /// </summary>
        bool UpdatePrinterDetails(PrinterConfigInstalledData pciData);
        /// <summary>
        /// Stores separate default colour and greyscale printers for the user profile, each given
        /// by its AE reference.
        /// </summary>
        void UpdateUserDefaultPrinter(string destProfileId, long defaultColourPrinterAeRef, long defaultGreyScalePrinterAeRef);
        /// <summary>
        /// Prints test pages on the given printer using the named film size.
        /// </summary>
        bool PrintTestPages(long printerAeRef, string filmSize);
        string Url { get; }

    }
}
