#region Imports
using ZenlaDex.Clinical.Data;
using System.Windows.Forms;
using ZenlaDex.Pacs.Data;
using log4net;
using System.Xml;
#endregion

namespace ZenlaDex.PrintDlg
{
	/// <summary>
	/// Creates and controls a dialog for selecting printer and print preset information,
	/// for printing image data.
	///	<para>
	///	Usage:
	///	<code>
	///	Create a print dialog controller using
	///		1) work list
	///		2) image area
	///		3) text area (order management or report viewer)
	///	</code>
	///	</para>
	/// </summary>
	public partial class PrintDlgController
	{
		#region enums
		/// <summary>
		/// Defines the source of the print dialog requests.
		/// Either work list, image area, or text area.
		/// </summary>
		public enum ClientSource { WorkList = 0, ImageArea, TextArea }
		#endregion

		#region delegates
		/// <summary>
		/// newDocument is passed by ref so a subscriber can return the document with the scout
		/// image removed; with no subscriber it stays unchanged.
		/// </summary>
		public delegate void RemoveScoutImageFromDocument( object sender, string printDocument, ref string newDocument );
		#endregion

		#region events
		public event RemoveScoutImageFromDocument RemoveScoutImageFromDocumentEvent;
		#endregion
		#region members variables

		/// <summary>
		/// Xml tag for gsps sop instance uid
		/// That if provided, will allow the print job to
		/// include a prebuilt gsps for the image printjob.
		/// </summary>
		private const string currentGspssSopInstanceUid = "current_gspss_sop_instance_uid";

		readonly PrintDlgModel model;
		readonly PrintDlgView view;
		static readonly ILog log = LogManager.GetLogger(typeof( PrintDlgController));
		#endregion


		public PrintDlgController( string theUrl, GlobalStudyId[] theRefList,
			ClientSource theSource, Control theComponentContainer)
		{
			// 1. create view
			this.view = new PrintDlgView( (PrintDlgView.ClientSource)theSource, true);
			// The view is placed straight into the caller's container instead of being shown as a
			// separate window.
			this.view.Parent = theComponentContainer;
			this.view.OnPrintObjects += new PrintDlgView.OnPrintObjectsEventHandler( OnPrintObjects);

			// 2. create model
			this.model = new PrintDlgModel( theUrl, theRefList, (PrintDlgModel.ClientSource)theSource );
			this.model.DataLoadedEvent += new PrintDlgModel.DataLoaded( OnDataLoaded);
			this.model.RemoveScoutImageFromDocumentEvent += new PrintDlgModel.RemoveScoutImageFromDocument(OnRemoveScoutImageFromDocumentEvent);

			// 3. initialize model
			this.model.Initialize();

			// 4. load data
			this.model.LoadData();
		}

		public PrintDlgController( string theUrl, string thePrintDocument,
			ClientSource theSource, bool isSingleImageSelected, Control theComponentContainer)
		{
			// 1. create view
			this.view = new PrintDlgView( (PrintDlgView.ClientSource)theSource, isSingleImageSelected);
			this.view.Parent = theComponentContainer;
			this.view.OnPrintDocument += new PrintDlgView.OnPrintDocumentEventHandler( OnPrintDocument);
			// This is decided from the raw XML before the model exists, so the view knows about
			// GSPS before any data loads.
			this.view.ContainsGSPS = imageDataContainsGSPS(thePrintDocument);

			// 2. create model
			this.model = new PrintDlgModel( theUrl, thePrintDocument,
				(PrintDlgModel.ClientSource)theSource );
			this.model.DataLoadedEvent += new PrintDlgModel.DataLoaded(OnDataLoaded);
			this.model.RemoveScoutImageFromDocumentEvent += new PrintDlgModel.RemoveScoutImageFromDocument(OnRemoveScoutImageFromDocumentEvent);

			// 3. initialize model
			this.model.Initialize();

			// 4. load data
			this.model.LoadData();
		}

		private void OnRemoveScoutImageFromDocumentEvent(string printDocument, ref string newDocument)
		{
			// The model's request is forwarded with this controller as sender; with no subscriber
			// the document is left unchanged.
			if ( RemoveScoutImageFromDocumentEvent != null )
			{
				RemoveScoutImageFromDocumentEvent( this, printDocument, ref newDocument );
			}
		}

		private void OnPrintObjects( object sender, RequestRefTypeEnum refType,
			long grayscalePrinterAeRef, long grayscalePresetRef,
			long colourPrinterAeRef, long colourPresetRef,
			string grayscaleOrientation, string colourOrientation,
			string grayscaleFormat, string colourFormat,
			string grayscaleFilmSize, string colourFilmSize,
			int numCopies, bool splitColour, bool printScoutImage, bool includePageNumber, string calibrationUnit,
			DefaultModalityERMFSetting[] settings)
		{
			// printScoutImage is received here but is not passed to PrintObjects.
			bool result = model.PrintObjects( refType,
				grayscalePrinterAeRef, grayscalePresetRef,
				colourPrinterAeRef, colourPresetRef,
				grayscaleOrientation, colourOrientation,
				grayscaleFormat, colourFormat,
				grayscaleFilmSize, colourFilmSize,
				numCopies, splitColour,
				includePageNumber, calibrationUnit,
				settings );

			// update the view with results
			view.PrintOK = result;
		}

		private void OnPrintDocument( object sender,
			long grayscalePrinterAeRef, long grayscalePresetRef,
			long colourPrinterAeRef, long colourPresetRef,
			string grayscaleOrientation, string colourOrientation,
			string grayscaleFormat, string colourFormat,
			string grayscaleFilmSize, string colourFilmSize,
			int numCopies, bool splitColour, bool useSavedSettings, bool printScoutImage, bool includePageNumber, string calibrationUnit,
			DefaultModalityERMFSetting[] settings)
		{
			bool result = model.PrintDocument(
				grayscalePrinterAeRef, grayscalePresetRef,
				colourPrinterAeRef, colourPresetRef,
				grayscaleOrientation, colourOrientation,
				grayscaleFormat, colourFormat,
				grayscaleFilmSize, colourFilmSize,
				numCopies, splitColour, useSavedSettings, printScoutImage,
				includePageNumber, calibrationUnit,settings);

			// update the view
			view.PrintOK = result;
		}

		public PrintDlgView View { get { return view; } }

		/// <summary>
		/// Checks if involed print document contains gsps information
		/// using the GSPSSOPinstanceuid.
		/// </summary>
		/// <param name="printDoc">The print document xml.</param>
		/// <returns>True if a gsps sop instance uid attribute is present.</returns>
		private bool imageDataContainsGSPS(string printDoc)
		{
			try
			{
				// The string is parsed as a document fragment, not treated as a file path or URL.
				XmlTextReader reader = new   XmlTextReader( printDoc,
					XmlNodeType.Document, null);
				// With no resolver, external entities and DTDs in the document are not fetched.
				reader.XmlResolver = null;
				while (reader.Read())
				{
					if (reader.NodeType == XmlNodeType.Element)
					{
						if (reader.HasAttributes)
						{
							for (int i = 0; i < reader.AttributeCount; i++)
							{
								reader.MoveToAttribute(i);
								if (reader.Name == currentGspssSopInstanceUid)
									return true;
							}
						}
					}
				}

			}
			catch (XmlException exc)
			{
				if (log.IsDebugEnabled)
				{
					log.Debug("imageDataContainsGSPS(): Could not determine presence of GSPS " + exc.Message);
				}
			}
			return false;
		}
	}
}
