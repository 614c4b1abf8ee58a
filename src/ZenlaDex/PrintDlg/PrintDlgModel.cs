#region Imports
using System;
using System.Threading;
using System.Xml;
using log4net;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Web.Services.Proxy;
#endregion

namespace ZenlaDex.PrintDlg
{
	/// <summary>
	/// Model behind the print dialog: asks the printer service which printers and presets fit the
	/// studies (work list) or the print document (image area), and sends the print request.
	/// </summary>
	public class PrintDlgModel
	{
		#region enums
		/// <summary>
		/// Same values as PrintDlgController.ClientSource.
		/// </summary>
		public enum ClientSource { WorkList = 0, ImageArea, TextArea }
		#endregion

		#region delegates and events
		/// <summary>
		/// Raised on a worker thread with the printer data (null on failure) and "TRUE" or the
		/// error message, in the form PrintDlgView.Initialize reads.
		/// </summary>
		public delegate void DataLoaded( XmlNode printerData, string errorMsg );
		public event DataLoaded DataLoadedEvent;

		public delegate void RemoveScoutImageFromDocument( string printDocument, ref string newDocument );
		public event RemoveScoutImageFromDocument RemoveScoutImageFromDocumentEvent;
		#endregion

		#region member variables
		static readonly ILog log = LogManager.GetLogger(typeof(PrintDlgModel));

		private readonly string url;
		private readonly GlobalStudyId[] refList;
		private readonly string printDocument;
		private readonly ClientSource source;
		private PrinterService printerService;
		#endregion

		public PrintDlgModel( string theUrl, GlobalStudyId[] theRefList, ClientSource theSource )
		{
			this.url = theUrl;
			this.refList = theRefList;
			this.source = theSource;
		}

		public PrintDlgModel( string theUrl, string thePrintDocument, ClientSource theSource )
		{
			this.url = theUrl;
			this.printDocument = thePrintDocument;
			this.source = theSource;
		}

		public void Initialize()
		{
			this.printerService = new PrinterService( LoginSessionManager.GetDefaultSession() );
			this.printerService.Url = this.url;
		}

		/// <summary>
		/// Loads the printer data on a worker thread, so the dialog's handlers are attached before
		/// DataLoadedEvent is raised.
		/// </summary>
		public void LoadData()
		{
			Thread loader = new Thread( new ThreadStart( LoadPrinterData ) );
			loader.Name = "PrintDlgModel.LoadData";
			loader.IsBackground = true;
			loader.Start();
		}

		private void LoadPrinterData()
		{
			XmlNode printerData = null;
			string errorMsg;
			try
			{
				if ( this.refList != null )
				{
					printerData = this.printerService.GetPrintersWithObjects( this.refList, RequestRefTypeEnum.Study );
				}
				else
				{
					printerData = this.printerService.GetPrintersForDocument( this.printDocument );
				}
				errorMsg = printerData != null ? "TRUE" : string.Empty;
			}
			catch ( Exception e )
			{
				log.Error( "LoadPrinterData(): could not get the printers from " + this.url + " (" + this.source + "): " + e.Message );
				errorMsg = e.Message;
			}
			if ( DataLoadedEvent != null )
			{
				DataLoadedEvent( printerData, errorMsg );
			}
		}

		/// <summary>
		/// Prints the studies the model was made with, at the level the view names.
		/// </summary>
		public bool PrintObjects( RequestRefTypeEnum refType,
			long grayscalePrinterAeRef, long grayscalePresetRef,
			long colourPrinterAeRef, long colourPresetRef,
			string grayscaleOrientation, string colourOrientation,
			string grayscaleFormat, string colourFormat,
			string grayscaleFilmSize, string colourFilmSize,
			int numCopies, bool splitColour,
			bool includePageNumber, string calibrationUnit,
			DefaultModalityERMFSetting[] settings )
		{
			try
			{
				return this.printerService.PrintObjectsUsingOverrides( this.refList,
					refType,
					grayscalePrinterAeRef, grayscalePresetRef, colourPrinterAeRef, colourPresetRef,
					grayscaleOrientation, colourOrientation, grayscaleFormat, colourFormat,
					grayscaleFilmSize, colourFilmSize, numCopies, splitColour,
					calibrationUnit, settings, includePageNumber );
			}
			catch ( Exception e )
			{
				log.Error( "PrintObjects(): print request failed: " + e.Message );
				return false;
			}
		}

		/// <summary>
		/// Prints the document; without the scout image the host is asked for the document
		/// without it first.
		/// </summary>
		public bool PrintDocument(
			long grayscalePrinterAeRef, long grayscalePresetRef,
			long colourPrinterAeRef, long colourPresetRef,
			string grayscaleOrientation, string colourOrientation,
			string grayscaleFormat, string colourFormat,
			string grayscaleFilmSize, string colourFilmSize,
			int numCopies, bool splitColour, bool useSavedSettings, bool printScoutImage,
			bool includePageNumber, string calibrationUnit,
			DefaultModalityERMFSetting[] settings )
		{
			string documentToPrint = this.printDocument;
			if ( !printScoutImage && RemoveScoutImageFromDocumentEvent != null )
			{
				string newDocument = documentToPrint;
				RemoveScoutImageFromDocumentEvent( documentToPrint, ref newDocument );
				documentToPrint = newDocument;
			}
			try
			{
				return this.printerService.PrintDocument( documentToPrint,
					grayscalePrinterAeRef, grayscalePresetRef, colourPrinterAeRef, colourPresetRef,
					grayscaleOrientation, colourOrientation, grayscaleFormat, colourFormat,
					grayscaleFilmSize, colourFilmSize, numCopies, splitColour, useSavedSettings,
					calibrationUnit, settings, includePageNumber );
			}
			catch ( Exception e )
			{
				log.Error( "PrintDocument(): print request failed: " + e.Message );
				return false;
			}
		}
	}
}
