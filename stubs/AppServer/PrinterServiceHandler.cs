// Stand-in for the application server's print service (PrintWebService.asmx), the operations of the client's
// proxy PrinterService that the print dialog calls: the printers and presets for a selection or a
// print document (data/printers.xml), and the print requests, which the server takes and keeps, in order, for
// whoever hosts it.
using System.Collections.Generic;
using System.Xml;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Data;

namespace AppServer
{
	public partial class PrinterServiceHandler
	{
		/// <summary>
		/// One print request: what to print and the printer and preset for grey-scale images.
		/// </summary>
		public class PrintRequest
		{
			public string[] StudyUids;
			public string Document;
			public long PrinterAeRef;
			public long PresetRef;
			public int Copies;
			public string FilmSize;
		}

		private readonly DataStore data;

		public List<PrintRequest> Requests { get; private set; }

		public PrinterServiceHandler(DataStore data)
		{
			this.data = data;
			Requests = new List<PrintRequest>();
		}

		public XmlNode GetPrintersWithObjects(GlobalStudyId[] refListing, RequestRefTypeEnum refType)
		{
			return Printers();
		}

		public XmlNode GetPrintersForDocument(string printDocument)
		{
			return Printers();
		}

		public bool PrintObjectsUsingOverrides(GlobalStudyId[] refListing, RequestRefTypeEnum refType, long grayscalePrinterAeRef, long grayscalePresetRef, long colourPrinterAeRef, long colourPresetRef, string grayscaleOrientation, string colourOrientation, string grayscaleFormat, string colourFormat, string grayscaleFilmSize, string colourFilmSize, int numCopies, bool splitColour, string calibrationUnit, DefaultModalityERMFSetting[] defaultModalityERMFSettings, bool includePageNumbers)
		{
			var uids = new List<string>();
			foreach (GlobalStudyId id in refListing)
				uids.Add(id.StudyUid);
			return Take(new PrintRequest { StudyUids = uids.ToArray(), PrinterAeRef = grayscalePrinterAeRef, PresetRef = grayscalePresetRef, Copies = numCopies });
		}

		public bool PrintDocument(string documentToPrint, long grayscalePrinterAeRef, long grayscalePresetRef, long colourPrinterAeRef, long colourPresetRef, string grayscaleOrientation, string colourOrientation, string grayscaleFormat, string colourFormat, string grayscaleFilmSize, string colourFilmSize, int numCopies, bool splitColour, bool useSavedSettings, string calibrationUnit, DefaultModalityERMFSetting[] defaultModalityERMFSettings, bool includePageNumber)
		{
			return Take(new PrintRequest { Document = documentToPrint, PrinterAeRef = grayscalePrinterAeRef, PresetRef = grayscalePresetRef, Copies = numCopies });
		}

		/// <summary>
		/// The printers with presets (a printer without one, as the add-printer wizard leaves it, cannot print) and their
		/// presets, the global settings' flags (kept T/F, as the config area saves them) as the XML booleans the print
		/// dialog reads.
		/// </summary>
		private XmlNode Printers()
		{
			var document = new XmlDocument();
			lock (data.SyncRoot)
				document.LoadXml(data["printers"].ToString());
			foreach (XmlNode printer in document.DocumentElement.SelectNodes("PRINTERS/PRINTER[not(PRESETS/PRESET)]"))
				printer.ParentNode.RemoveChild(printer);
			foreach (XmlAttribute flag in document.DocumentElement.SelectSingleNode("GLOBAL_PRINT_SETTINGS").Attributes)
				if (flag.Value == "T" || flag.Value == "F")
					flag.Value = flag.Value == "T" ? "true" : "false";
			return document.DocumentElement;
		}

		private bool Take(PrintRequest request)
		{
			lock (Requests)
				Requests.Add(request);
			return true;
		}
	}
}
