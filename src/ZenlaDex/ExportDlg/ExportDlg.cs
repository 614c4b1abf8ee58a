using ZenlaDex.Pacs.Framework;
using System;
using System.Collections;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.PrintDlg;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Messaging;
using ZenlaDex.LanguageResources;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using log4net;

namespace ZenlaDex.ExportDlg
{
   /// <summary>
   /// This class implements a dialog view for Export Options.
   /// </summary>
   public class ExportDlg : BaseFormView
   {
      #region Delegates [28], one per line
      public delegate void BurnRemoteEvent( IWorkListItem item, string aeTitle, string mediaParams );
      #endregion

      #region constants [4], one per line
      private const int horizontalSpace = 10;
      private const int verticalSpace = 10;
      private const int scrollbarWidth = 25;
      private const string StudyNode = "STUDY";
      private const string ImageSelectionNode = "IMAGE_SELECTION_DESCRIPTION";

      private static readonly ILog log = LogManager.GetLogger(typeof(ExportDlg));
      #endregion

      #region events [1], one per line
      public event BurnRemoteEvent burnRemoteEvent;
      #endregion populated

      #region Enums [5], one per line

      /// <summary>The type of export dialog to create.
      /// </summary>
      /// This can be set to either the Search Result Area, basically the list area
      /// of the application, or to Image Area.  The export dialog then decides what
      /// Export Options are to be created.  In the Image Area only, for example, the
      /// Export Options to JPEG, AVI and Clipboard will be created.
      public enum ClientSource
      {
         /// <summary>WorkList
         /// </summary>
         WorkList,

         /// <summary>ImageArea
         /// </summary>
         ImageArea,

         /// <summary>TextArea
         /// </summary>
         TextArea
      };

      /// <summary>What Export Options to create.
      /// </summary>
      /// This parameter is a bit mask specifying which type of export option 
      /// groups to create.  For example, setting activeExportViews to
      /// Print | Avi | Clipboard will result in only those three types of export
      /// option views being created.
      [Flags]
      public enum ExportViewType
      {
         /// <summary>Print
         /// </summary>
         Print =     0x01,

         /// <summary>CD
         /// </summary>
         CD    =     0x02,

         /// <summary>Jpeg
         /// </summary>
         Jpeg  =     0x04,

         /// <summary>Avi
         /// </summary>
         Avi   =     0x08,

         /// <summary>Clipboard
         /// </summary>
         Clipboard = 0x10
      };

      public delegate void SetPrintDlgHasInitializedDelegate( bool enabled );
      public delegate void SetOKButtonEnabledDelegate( bool enabled );
      public delegate void EnableOKButtonDelegate();

      /// <summary>The 'activeExportViews' bit mask
      /// </summary>
      /// This bit mask indicates which export views that are active, and 
      /// used as a mask when constructing the slide bar to avoid creating
      /// export options that are not present.
      private readonly ExportViewType activeExportViews = ExportViewType.Print | ExportViewType.CD | ExportViewType.Jpeg | ExportViewType.Avi | ExportViewType.Clipboard;
      #endregion

      #region public methods [2], one per line

      public static string RemoveScoutImageFromDocument( string document )
      {
         // Copy the input print-document to the output print-document
         string result = document;

         try
         {
            // Load the input print-document into an XML document
            XmlDocument xmlPrintDoc = new XmlDocument( );
            // No external entities or DTDs are resolved while the print document is parsed.
            xmlPrintDoc.XmlResolver = null;
            xmlPrintDoc.LoadXml( result );

            // Retrieve the root node from the input document.  This node will
            // identify the type of the selection in the <IMAGE_SELECTION> tag,
            // and we are only interested in selection-types to SERIES or STUDY
            XmlNode rootNode = xmlPrintDoc.SelectSingleNode( "IMAGE_SELECTION" );
            // If the root node or the mode attribute is missing, the null dereference is caught
            // below and the input document is returned unchanged.
            XmlAttribute xa = rootNode.Attributes["mode"];

            // Only whole-series or whole-study selections have their localizer images stripped.
            // Single images and other modes pass through untouched.
            if ( ( xa.Value != "SERIES" ) && ( xa.Value != "STUDY" ) )
            {
               return ( document );
            }

            // Retrieve all the IMAGE_ELEMENT nodes in the document 
            XmlNodeList xmlNodeList = xmlPrintDoc.SelectNodes( "IMAGE_SELECTION/STUDY/SERIES/IMAGE_ELEMENT" );

            // Find those nodes with image_type = "LOCALIZER" and remove them
            foreach ( XmlNode xn in xmlNodeList.Cast<XmlNode>().ToList() )
            {
               XmlAttribute imageType = xn.Attributes["image_type"];

               // An IMAGE_ELEMENT without an image_type attribute throws here. The catch block
               // then returns the original document, so no localizer is removed at all.
               if ( imageType.Value == "LOCALIZER" )
               {
                  xn.ParentNode.RemoveChild( xn );
               }
            }
            // Update the document
            result = xmlPrintDoc.InnerXml;
         }
         catch ( Exception e )
         {
            log.Error( "RemoveScoutImageFromDocument: " + e.Message );

            // On any failure the caller gets the untouched input document, never a partly edited
            // one.
            return ( document );
         }
         return ( result );
      }

      public static string GetSelectionSummary( string study_description, int number_of_color_images, int number_of_grayscale_images )
      {
         string summary;

         // A null description and an empty description both produce the key-image text. Only a
         // non-empty description leads to the details with image counts.
         if ( study_description != null )
         {
            if ( study_description.Length == 0 )
            {
               summary = LR.GetString( "LR_KEY_IMAGE_FOR_EXPORT" );
            }
            else
            {
               // The grayscale count is passed before the colour count, which is the order the
               // resource string expects.
               summary = LR.GetString( "LR_SELECTED_STUDY_DETAILS", study_description,
                  number_of_grayscale_images.ToString(),
                  number_of_color_images.ToString() );
            }
         }
         else
         {
            summary = LR.GetString("LR_KEY_IMAGE_FOR_EXPORT");
         }
         return ( summary );
      }

      public static string GetSelectionSummary( string mode )
      {
         string summary = "";

         // An empty mode is treated like STUDY. A null or unknown mode gives an empty summary.
         if ( mode != null )
         {
            if ( mode.Length == 0 )
            {
               summary = LR.GetString( "LR_EXPORTING_SELECTED_STUDY" );
            }
            else if ( mode == "IMAGE" )
            {
               summary = LR.GetString( "LR_EXPORTING_SELECTED_IMAGE" );
            }
            else if ( mode == "SERIES" )
            {
               summary = LR.GetString( "LR_EXPORTING_SELECTED_SERIES" );
            }
            else if ( mode == "STUDY" )
            {
               summary = LR.GetString( "LR_EXPORTING_SELECTED_STUDY" );
            }
            else if ( mode == "KEY_IMAGES" )
            {
               summary = LR.GetString( "LR_EXPORTING_KEY_IMAGES" );
            }
            else if ( mode == "SELECTED_IMAGES" )
            {
               summary = LR.GetString( "LR_EXPORTING_SELECTED_IMAGES" );
            }
         }
         return ( summary );
      }

      #endregion

      #region Private Methods [14], one per line
      /// <summary>Tells if the user has selected a specific Group of Export Options.
      /// </summary>
      /// @param type The type of Export Option Group to test for.
      /// @return <c>true</c> if the specified @p type is active, <c>false</c> otherwise.
      private bool isActive( ExportViewType type )
      {
         // Every bit in the type must be set in the mask, so a combined type counts as active only
         // if all of its parts are active.
         return ( (type & activeExportViews) == type );
      }

      /// <summary>Determines the <c>GlobalStudyId</c>s that can be printed or exported.
      /// </summary>
      /// @param pacsStudies An array of studies to be checked for the best export options.
      private void GetExportableStudies( List<PacsStudy> pacsStudies )
      {
         ArrayList printableStudiesArrayList = new ArrayList();
         ArrayList exportableStudiesLocalArrayList = new ArrayList();
         ArrayList exportableStudiesRemoteArrayList = new ArrayList();

         unprintableStudies = "";
         unexportableStudiesLocal = "";
         unexportableStudiesRemote = "";

         foreach ( PacsStudy ps in pacsStudies )
         {
            GlobalStudyId printableStudy = ps.GlobalStudyId;

            // A RemoteAeRef above zero means the study lives on a remote AE. Such a study is
            // refused for print, local burn and remote burn alike.
            bool studyOnRemoteAE = ps.RemoteAeRef > 0;
            string accesssion_number = ps.ColumnData[ "study.accession_number" ] as string;
            // An empty or missing accession number is shown as two quote characters, so the
            // refusal list never holds an empty entry.
            if ( string.IsNullOrEmpty( accesssion_number ) )
               accesssion_number = "\"\"";

            // Printing needs the study to be neither on CD nor remote, and the user must hold the
            // print right for this particular study.
            if ( !ps.StudyIsOnCD &&
               !studyOnRemoteAE &&
                this.loginSessionStore.IsAuthorizedForStudy( "ZENLADEX.PACS_CLIENT.PRINT.ENABLE", printableStudy ) )  //ZENLADEX.PACS_CLIENT.PRINT.ENABLE enables both physical and virtual printing.
            {
               printableStudiesArrayList.Add( printableStudy );
            }
            else
            {
               // Every refused study adds its accession number and ", ", and the trailing
               // separator is trimmed after the loop. Two refusals "A1" and "B2" end up as "A1,
               // B2".
               unprintableStudies += accesssion_number;  //only used if this study is specifically unprintable
               unprintableStudies += ", ";
            }

            if ( !ps.StudyIsOnCD &&
               !studyOnRemoteAE &&
                this.loginSessionStore.IsAuthorizedForStudy( "ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.EXPORT_LOCAL", printableStudy ) )
            {
               exportableStudiesLocalArrayList.Add( printableStudy );
            }
            else
            {
               unexportableStudiesLocal += accesssion_number;
               unexportableStudiesLocal += ", ";
            }

            // Remote burning does not check StudyIsOnCD, so a study on CD can still be burned
            // remotely. Local burning requires the study not to be on CD.
            if ( !( studyOnRemoteAE ) &&
                this.loginSessionStore.IsAuthorizedForStudy( "ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.EXPORT_REMOTE", printableStudy ) )
            {
               exportableStudiesRemoteArrayList.Add( printableStudy );
            }
            else
            {
               unexportableStudiesRemote += accesssion_number;
               unexportableStudiesRemote += ", ";
            }
         }

         //Trim off the extra padding...
         char[] charsToTrim = {' ', ','};
         // TrimEnd strips every trailing space and comma. With no refusals the string stays empty,
         // and the summary then shows no refusal line.
         unprintableStudies = unprintableStudies.TrimEnd( charsToTrim );
         unexportableStudiesLocal = unexportableStudiesLocal.TrimEnd( charsToTrim );
         unexportableStudiesRemote = unexportableStudiesRemote.TrimEnd( charsToTrim );

         // The arrays are always non-null after this call, possibly with zero length, so the
         // constructor can test Length without a null check.
         printableStudies = printableStudiesArrayList.ToArray( typeof( GlobalStudyId ) )
            as GlobalStudyId[];
         exportableStudiesLocal = exportableStudiesLocalArrayList.ToArray( typeof( GlobalStudyId ) )
            as GlobalStudyId[];
         exportableStudiesRemote = exportableStudiesRemoteArrayList.ToArray( typeof( GlobalStudyId ) )
            as GlobalStudyId[];
      }
      #endregion

      #region constructors [2], one per line

      /// <summary>Constructor for the export dialog.
      /// </summary>
      /// This constructor can be called when exporting from the list area.
      /// @param url The URL of the print profile specification Web Service.
      /// @param selectedItems An array of selected work list items.
      /// @param source The source GUI object, either WorkList, ImageArea or TextArea.  
      /// Note that only WorkList is supported from this constructor.
      /// @param exportViewsToCreate A bit mask specifying which kind of Export Options 
      /// to create.  For example, you can specify that only the Print and CD Export Options 
      /// are to be created.
      /// @param cdDlgView The CD Dialog View that will be used during the export process.
      /// Normal this CD Dialog View has been used already for the selection-phase, and the 
      /// state is stored in the CD Dialog Model.
      public ExportDlg( string url, List< PacsStudy > selectedItems, ClientSource source, ExportViewType exportViewsToCreate, ILoginSessionStore loginSessionStore, ZenlaDex.CDDlg.ICDDlgModel cdDlgModel )
      {
         this.loginSessionStore = loginSessionStore;
         printerServiceUrl = url;
         studyList = selectedItems;

         // This must run before any controller is built, because the print and CD branches below
         // read the arrays it fills.
         GetExportableStudies(studyList);

         try
         {
            // A print view is created only when at least one study passed the print check and the
            // caller asked for Print.
            if ( ( printableStudies.Length > 0 ) && ( ( int )ExportViewType.Print & ( int )exportViewsToCreate ) == ( int )ExportViewType.Print )
            {
               PrintDlgController printDlgController = new PrintDlgController( printerServiceUrl, printableStudies, ( PrintDlgController.ClientSource )source, this );
               PrintDlgView printDlgView = printDlgController.View;
               printDlgView.OnDataLoaded += new PrintDlgView.OnDataLoadedEventHandler( printDlgView_OnDataLoaded );
               printDlgController.RemoveScoutImageFromDocumentEvent += new PrintDlgController.RemoveScoutImageFromDocument( printDlgController_OnRemoveScoutImageFromDocument );
               printDlgView.OnResizePrintDlg += new PrintDlgView.OnResizeEventHandler( printDlgView_OnResizePrintDlg );
               PrintDlgIsCreated = true;
            }
         }
         catch ( Exception e )
         {
            // When print creation fails, the print-loaded flag is set anyway, so the print-loaded
            // gate in ShowCurrentView is no longer what keeps OK disabled.
            printDlgHasInitialized = true;
            string errorString = "ExportDlg(): Failed to create PrintDlgController: " + e.Message;
            log.Error( errorString );
         }

         try
         {
            // One CD view serves both local and remote burning, so it is built when either list is
            // non-empty.
            if ( exportableStudiesLocal.Length > 0 || exportableStudiesRemote.Length > 0 )
            {
               if ( ( ( int )ExportViewType.CD & ( int )exportViewsToCreate ) == ( int )ExportViewType.CD )
               {
                  CDDlg.CDDlgController cdDlgController = new CDDlg.CDDlgController(exportableStudiesLocal, exportableStudiesRemote, this, cdDlgModel);

                  cdDlgController.ApplicationEvent += new ApplicationEventHandler(cdDlgController_ApplicationEvent);
                  cdDlgView = cdDlgController.View;

                  CdDlgIsCreated = true;
               }
            }
         }
         catch(Exception e)
         {
            string errorString = "ExportDlg(): Failed to create CDDlgController: " + e.Message;
            log.Error(errorString);
         }

         // This flag has to be set before InitializeDlg, because the slide bar setup and the
         // summary read it to choose the list-area preference key and text.
         isInListArea = true;
         InitializeDlg();
      }

      /// <summary>Constructor for the export dialog.
      /// </summary>
      /// This constructor can be called when exporting from the image area or text area.
      /// @param url The URL of the print profile specification Web Service. 
      /// @param theSelectionXML The selection XML document.  This could be an XML document
      /// selecting any number of studies, which can be selected from the image area (Image sequence) 
      /// or from the control area (Global Mosaic).
      /// @param theDescriptionXML The description XML document.  This XML document describes
      /// more of the selection, such as including or excluding annotations.
      /// @param source The source GUI object, either WorkList, ImageArea or TextArea.
      /// @param exportViewsToCreate A bit mask specifying which kind of Export Options 
      /// to create.  For example, you can specify that only the Print and CD Export Options 
      /// are to be created.
      /// @param gsid The Global Study ID of the current study.  This is only used
      /// when exporting JPEG, which has the constraint of the selection being restricted 
      /// to one study only.
      /// @param keyObjectRef The IEP 'objref' to be used, until a new object is being loaded.
      /// @param pacsStudyCache The studies in the current search result.
      public ExportDlg( string url, string theSelectionXML, string theDescriptionXML, ClientSource source, ExportViewType exportViewsToCreate,
          GlobalStudyId gsid, long keyObjectRef, IPacsStudyCache pacsStudyCache, ILoginSessionStore loginSessionStore, ZenlaDex.CDDlg.ICDDlgModel cdDlgModel )
      {
         this.loginSessionStore = loginSessionStore;
         // If the selection XML is missing or unreadable, selectionGsid keeps its default value, and every
         // rights check below is made against that default id.
         GlobalStudyId selectionGsid = new GlobalStudyId();
         XmlDocument my_document = new XmlDocument();
         my_document.XmlResolver = null;
         if ( ( theSelectionXML != null ) && ( theSelectionXML.Length > 0 ) )
         {
            try
            {
               my_document.LoadXml( theSelectionXML );
               // Only the children of the root element are scanned, and only the first STUDY node
               // is used. Any further studies in the selection do not affect the rights checks.
               for ( XmlNode node = my_document.FirstChild.FirstChild; node != null; node = node.NextSibling )
               {
                  if ( node.LocalName == StudyNode )
                  {
                     selectionGsid = CreateGlobalStudyIdFromXmlNode( node );
                     break;
                     // there should only be one node
                  }
               }
            }
            catch ( Exception exp )
            {
               string errorString = "Selection XML is Invalid: " + exp.Message;
               log.Error( "ExportDlg() Display: " + errorString );
            }
         }
         else
         {
            log.Debug( "ExportDlg() Display: Selection XML is NULL." );
         }

         // Only this constructor narrows activeExportViews. The list-area constructor keeps the
         // default mask with all five views active.
         activeExportViews = exportViewsToCreate;
         printerServiceUrl = url;
         description = theDescriptionXML;
         // This must be known before the print controller is built, since the print controller and
         // the clipboard button both depend on it.
         singleImageSelected = IsSingleImage( theDescriptionXML );

         string[] columns = new string[] { "study.accession_number" };
         string studyAccessionNumber = string.Empty;
         // The accession number is fetched only so that a refused study can be named in the
         // summary. It stays empty when the study is not in the cache.
         PacsStudy pacsStudy = pacsStudyCache.GetPacsStudy( selectionGsid, columns );
         if (pacsStudy != null)
         {
            studyAccessionNumber = pacsStudy.ColumnData["study.accession_number"] as string;
            if (string.IsNullOrEmpty(studyAccessionNumber))
               studyAccessionNumber = "\"\"";
         }   
         
         #region  Print Create
         try
         {
            if ( this.loginSessionStore.IsAuthorizedForStudy( "ZENLADEX.PACS_CLIENT.PRINT.ENABLE", selectionGsid ) )
            {
               PrintDlgController printDlgController = new PrintDlgController( printerServiceUrl, theSelectionXML, ( PrintDlgController.ClientSource )source, singleImageSelected, this );
               printDlgController.RemoveScoutImageFromDocumentEvent += new PrintDlgController.RemoveScoutImageFromDocument( printDlgController_OnRemoveScoutImageFromDocument );
               PrintDlgView printDlgView = printDlgController.View;

               printDlgView.SelectionInterface = SelectionInterface;
               printDlgView.OnDataLoaded += new PrintDlgView.OnDataLoadedEventHandler( printDlgView_OnDataLoaded );
               // Resizing of the print view is forwarded here so that the whole dialog can be laid
               // out again.
               printDlgView.OnResizePrintDlg += new PrintDlgView.OnResizeEventHandler( printDlgView_OnResizePrintDlg );
               PrintDlgIsCreated = true;
            }
         }
         catch ( Exception exp )
         {
            printDlgHasInitialized = true;
            string errorString = "Failed to create PrintDlgController: " + exp.Message;
            log.Error( "ExportDlg() Display: " + errorString );
         }
         #endregion

         #region CD Create
         try
         {
             bool areLocalMediaExportsAuthorized = this.loginSessionStore.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.EXPORT_LOCAL", selectionGsid);
             bool areRemoteMediaExportsAuthorized = this.loginSessionStore.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.EXPORT_REMOTE", selectionGsid);

             if ( areLocalMediaExportsAuthorized || areRemoteMediaExportsAuthorized )
             {
                // The scout images are removed from the copy given to the CD view. The print
                // controller instead gets the raw XML and asks for removal through its own event.
                string tempStudyXml = RemoveScoutImageFromDocument( theSelectionXML );
                CDDlg.CDDlgController cdDlgController = new ZenlaDex.CDDlg.CDDlgController(tempStudyXml, selectionGsid, areLocalMediaExportsAuthorized, areRemoteMediaExportsAuthorized, this, cdDlgModel);

                cdDlgView = cdDlgController.View;
                cdDlgController.ApplicationEvent += new ApplicationEventHandler(cdDlgController_ApplicationEvent);

                cdDlgView.SelectionInterface = SelectionInterface;
                CdDlgIsCreated = true;
             }

             // Only one refusal line is recorded. If both rights are missing, only the local one
             // is reported. In image-area mode these strings are not shown in the summary anyway.
             if( !areLocalMediaExportsAuthorized )
             {
                unexportableStudiesLocal = studyAccessionNumber;  //only used if this study is specifically unexportable
             }
             else if( !areRemoteMediaExportsAuthorized )
             {
                unexportableStudiesRemote = studyAccessionNumber;  //only used if this study is specifically unexportable
             }
          }
          catch(Exception exp)
          {
              string errorString = "Failed to create CDDlgController: " + exp.Message;
              log.Error("ExportDlg() Display: " + errorString);
          }
         #endregion


         // JPEG, clipboard and AVI all share this one right. Each is built in its own try block,
         // so a failure in one does not stop the others.
         if (this.loginSessionStore.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.IMAGE_AREA.EXPORT_IMAGES", selectionGsid))
         {
             #region JPEG Create
             try
             {
                 string tempXml = RemoveScoutImageFromDocument(theSelectionXML);
                 JPEGDlg.JPEGDlgController jpegDlgController = new ZenlaDex.JPEGDlg.JPEGDlgController(tempXml, theDescriptionXML, this, gsid, keyObjectRef);
                 jpegDlgController.View.SelectionInterface = SelectionInterface;
                 JpegDlgIsCreated = true;
             }
             catch (Exception exp)
             {
                 string errorString = "Failed to create JPEGDlgController: " + exp.Message;
                 log.Error("ExportDlg() Display: " + errorString);
             }
             #endregion

             #region Clipboard Create
             try
             {
                 // The clipboard controller gets empty selection and description strings. Its
                 // selection comes later from SelectionInterface, which AttachSelectionInterface
                 // sets.
                 ClipboardDlg.ClipboardDlgController clipboardDlgController = new ZenlaDex.ClipboardDlg.ClipboardDlgController("", "", this);
                 clipboardDlgController.View.SelectionInterface = SelectionInterface;
                 ClipboardDlgIsCreated = true;
             }
             catch (Exception exp)
             {
                 string errorString = "Failed to create ClipboardDlgController: " + exp.Message;
                 log.Error("ExportDlg() Display: " + errorString);
             }
             #endregion

             #region AVI Create
             try
             {
                 AVIDlg.AVIDlgController aviDlgController = new ZenlaDex.AVIDlg.AVIDlgController(theSelectionXML, theDescriptionXML, this);
                 aviDlgController.View.SelectionInterface = SelectionInterface;
                 AviDlgIsCreated = true;
             }
             catch (Exception exp)
             {
                 string errorString = "Failed to create AVIDlgController: " + exp.Message;
                 log.Error("ExportDlg() Display: " + errorString);
             }
             #endregion
         }

         InitializeDlg();
      }
      #endregion constructors

      #region Attributes [6], one per line
      private System.Windows.Forms.GroupBox grpSelectionSummary;
      private System.Windows.Forms.TextBox txtSelectionSummary;
      private readonly string printerServiceUrl = "";
      private System.Windows.Forms.Button btnOK;
      private System.Windows.Forms.Button btnCancel;

      /// <summary>
      /// A description of what to export from the work list area
      /// </summary>
      private readonly List <PacsStudy> studyList;
      private readonly string description = "";
      private bool printDlgHasInitialized = false;
      private readonly bool singleImageSelected;
      private readonly bool isInListArea;
      private int fontHeight;
      private readonly int screenIndex = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;

      /// <summary>
      /// Global Study ID of the study to export
      /// </summary>
      private GlobalStudyId[] printableStudies;
      private GlobalStudyId[] exportableStudiesLocal;
      private GlobalStudyId[] exportableStudiesRemote;
      private string unprintableStudies;
      private string unexportableStudiesLocal;
      private string unexportableStudiesRemote;

      /// <summary>A `slide bar` presentation.
      /// </summary>
      /// A `slide bar` presentation where active export options are put.  For each
      /// choice a sidemenu tab is created containing buttons for #PRINT, #CD, #JPEG, 
      /// #AVI and #Clipboard.
      /// GUI Element Inheritance Hierarchy: 
      /// - Component 
      ///   - Control 
      ///     - ScrollableControl 
      ///       - ContainerControl 
      ///         - Form 
      ///           - <b>SlideBar</b>
      private ZenlaDex.SlideBar.SlideBar slideBar;

      /// <summary>The current Export Option group in view.
      /// </summary>
      /// Normally this referes to an already active view according to the
      /// #ExportViewType requested, but you can of course change this to any
      /// reachable view you desire by invoking the #SetCurrentView method.
      /// @sa SetCurrentView()
      private ExportOptionDlg currentView;

      /// <summary>The CD Dialog View owned by this Export Dialog.
      /// </summary>
      /// When burning CD/DVDs it is necessary to have a CD Dialog View to contain
      /// the resulting output product.  This CD Dialog View is not visible until 
      /// a CD Option has been activated in the slide bar.
      private ZenlaDex.CDDlg.CdDialogView cdDlgView;

      private int maxSelectionSummaryHeight = 100;
      #endregion Attributes

      #region Readonly properties [1],  one per line, populated

      private readonly ZenlaDex.Framework.ILoginSessionStore loginSessionStore;

      #endregion Readonly properties

      #region Read-Write properties [1],  one per line, populated
      public ZenlaDex.Pacs.ImageDisplay.ISelection SelectionInterface { get; set; }
      #endregion Read-Write properties

      #region Read-Only properties [5], one per line, populated

      public bool PrintDlgIsCreated { get; private set; }
      public bool CdDlgIsCreated { get; private set; }
      public bool JpegDlgIsCreated { get; private set; }
      public bool ClipboardDlgIsCreated { get; private set; }
      public bool AviDlgIsCreated { get; private set; }
      #endregion Read-Only properties

      protected override void Dispose( bool disposing )
      {
         // The slide bar is disposed explicitly before the base form disposes its controls.
         if ( slideBar != null )
         {
            slideBar.Dispose();
         }
         base.Dispose( disposing );
      }

      #region private class methods [6], one per line

      /// <summary>
      /// Handler when slidebar is clicked
      /// Should do temporary expand/contract slidebar windows
      /// </summary>
      /// <param name="text"> exporter type clicked </param>
      /// @bug this is starting to look like a plugin, but intercepts "expand"
      /// and "contract".
      private void OnSlideBarClick( string text )
      {
         // write to last used export option
         string sect;
         if ( this.isInListArea )
         {
            sect = "LastUsedExportOptionListArea";
         }
         else
         {
            sect = "LastUsedExportOptionImageArea";
         }

         bool wasVisible;

         // showing proper components happens in both cases
         switch (text.ToUpper(CultureInfo.InvariantCulture))
         {
             // An empty name selects the first export view found. No preference is written, so the
             // last used option stays as it was.
             case "":
                 // print & entire dialog was created, dialog needs to
                 // show itself
                 SetCurrentView("");
                 ResizeDlg();
                 ShowCurrentView();
                 break;
             case "CLIPBOARD":
                 // show it
                 if ( this.singleImageSelected )
                 {
                     SetCurrentView( "ClipboardDlgView" );
                     ResizeDlg();
                     ShowCurrentView();
                     UserPreferences.Set( "zenlaDex-PreferencesImpaxExportDialogSticky", sect, text ); //write to last used export option user preference

                 }
                 else
                 {
                     SetCurrentView( "" );
                     ResizeDlg();
                     ShowCurrentView();
                 }
                 break;
             case "PRINT":
                 // show it
                 SetCurrentView( "PrintDlgView" );
                 ResizeDlg();
                 ShowCurrentView();
                 UserPreferences.Set( "zenlaDex-PreferencesImpaxExportDialogSticky", sect, text ); //write to last used export option user preference
                 break;
             case "CD":
                 wasVisible = false;
                 // don't flash the cd dialog, just appear like magic
                 if ( this.Visible )
                 {
                     this.Visible = false;
                     wasVisible = true;
                 }

                 SetCurrentView( "CdDialogView" );
                 ResizeDlg();
                 ShowCurrentView();
                 if ( wasVisible )
                 {
                     this.Visible = true;
                 }
                 UserPreferences.Set( "zenlaDex-PreferencesImpaxExportDialogSticky", sect, text ); //write to last used export option user preference
                 break;
             case "JPEG":
                 // show it
                 SetCurrentView( "JPEGDlgView" );
                 ResizeDlg();
                 ShowCurrentView();
                 UserPreferences.Set( "zenlaDex-PreferencesImpaxExportDialogSticky", sect, text ); //write to last used export option user preference
                 break;
             case "AVI":
                 // show it
                 SetCurrentView( "AVIDlgView" );
                 ResizeDlg();
                 ShowCurrentView();
                 UserPreferences.Set( "zenlaDex-PreferencesImpaxExportDialogSticky", sect, text ); //write to last used export option user preference
                 break;
             // EMAIL is accepted but does nothing, and it writes no preference.
             case "EMAIL":
                 break;
             case "EXPAND":
                 ExpandWindow( true );
                 // Pinning is stored on its own key, separate from the last used option, and
                 // InitSlideBar reads it back as IsPinnedOnStartup.
                 UserPreferences.Set( "zenlaDex-PreferencesImpaxExportDialogSticky", "PinnedOnStartup", XmlConvert.ToString( true ) );
                 break;
             case "CONTRACT":
                 ExpandWindow( false );
                 UserPreferences.Set( "zenlaDex-PreferencesImpaxExportDialogSticky", "PinnedOnStartup", XmlConvert.ToString( false ) );
                 break;
         }
      }
      #endregion private class methods


      private void printDlgController_OnRemoveScoutImageFromDocument( object sender, string printDocument, ref string newDocument )
      {
         newDocument = RemoveScoutImageFromDocument( printDocument );
      }

      #region Event Handlers [6], one per line
      private void printDlgView_OnDataLoaded( object sender )
      {
         // The print view can report its data as loaded from another thread, so the state changes
         // are marshalled onto the UI thread.
         if ( this.InvokeRequired )
         {
            SetPrintDlgHasInitializedDelegate setPrintDlgHasInitializedHandler =
               new SetPrintDlgHasInitializedDelegate( SetPrintDlgHasInitialized );

            SetOKButtonEnabledDelegate setOKButtonHandler =
              new SetOKButtonEnabledDelegate( SetOKButtonEnabled );

            EnableOKButtonDelegate enableOKButtonHandler = new EnableOKButtonDelegate( EnableOKButton );
            // Reading Handle forces the window handle to be created, which Invoke requires.
            IntPtr handler = this.Handle;

            // Each Invoke is a blocking call and they run in order, so the flag is set before the
            // OK button is enabled.
            this.Invoke( setPrintDlgHasInitializedHandler, new object[] { true } );
            this.Invoke( setOKButtonHandler, new object[] { true } );

            if ( btnOK != null )
            {
               this.Invoke( enableOKButtonHandler );
            }
         }
         else
         {
            printDlgHasInitialized = true;
            EnableOKButton();
         }
      }

      public void SetPrintDlgHasInitialized( bool isInitialized )
      {
         printDlgHasInitialized = isInitialized;
      }

      public void SetOKButtonEnabled( bool enabled )
      {
         // This only acts in list-area mode. With an empty study list OK stays disabled whatever
         // value is passed in.
         if( btnOK != null && studyList != null )
         {
            if( studyList.Count == 0 )
            {
               btnOK.Enabled = false;
            }
            else
            {
               btnOK.Enabled = enabled;
            }
         } 
      }

      private void EnableOKButton()
      {
         // A null study list marks image-area mode, where OK is enabled without a count check.
         if ( studyList != null )   //i.e. imagearea export does not have a study list.
         {
            if ( btnOK != null && studyList.Count > 0 )
            {
               btnOK.Enabled = true;
            }
         }
         else
         {
            if ( btnOK != null )
            {
               btnOK.Enabled = true;
            }
         }
      }
      #endregion Event handlers

      /// <summary>
      /// Called when Cancel button is clicked
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void btnCancel_Click( object sender, EventArgs e )
      {
         Close();
      }

      /// <summary>
      /// Called when OK button is clicked, and attempts to
      /// invoke one of the export calls based on current view.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void btnOK_Click( object sender, EventArgs e )
      {
         // currentView is null when no export view was created, and then there is nothing to
         // export.
         if ( currentView != null )
         {
            currentView.Export();
         }
         return;
      }



      #region protected methods [5], one per line
      /// <summary>Initializes the dialog, the slide bar etc.
      /// </summary>
      /// This is the final step when creating the Export Dialog, where
      /// all the controls are initialized for display.
      private void InitializeDlg()
      {
         grpSelectionSummary = new GroupBox();
         txtSelectionSummary = new TextBox();
         this.btnOK = new Button();
         this.btnCancel = new Button();
         grpSelectionSummary.SuspendLayout();
         this.SuspendLayout();

         Font = GuiFonts.NormalRegular( screenIndex );
         Graphics g = CreateGraphics();
         // The line height is measured with the dialog font and is never below 10 pixels. It
         // drives the summary layout and the slide step.
         fontHeight = System.Math.Max( 10, (int)g.MeasureString( "Aq", Font ).Height );
         // The summary box is capped at three lines plus padding. At a 14-pixel font that is 3 ×
         // 14 + 10 = 52 pixels.
         maxSelectionSummaryHeight = 3 * fontHeight + 10;
         g.Dispose();

         //
         // slideBar
         //
         slideBar = new ZenlaDex.SlideBar.SlideBar( );
         this.Controls.Add( this.slideBar );

         //
         // grpSelectionSummary
         //
         grpSelectionSummary.Controls.Add( txtSelectionSummary );
         grpSelectionSummary.Name = "grpSelectionSummary";
         grpSelectionSummary.TabIndex = 1;
         grpSelectionSummary.TabStop = false;
         grpSelectionSummary.Text = LR.GetString( "LR_SELECTION_SUMMARY" );
         grpSelectionSummary.Top = verticalSpace;
         grpSelectionSummary.Left = horizontalSpace;
         //
         // txtSelectionSummary
         //
         txtSelectionSummary.Name = "txtSelectionSummary";
         // The text box sits below the group box caption, one line height plus 10 pixels down.
         txtSelectionSummary.Top = fontHeight + 10;
         txtSelectionSummary.Left = horizontalSpace;
         txtSelectionSummary.Enabled = true;
         txtSelectionSummary.HideSelection = true;
         txtSelectionSummary.Multiline = true;
         txtSelectionSummary.BorderStyle = BorderStyle.None;
         txtSelectionSummary.ScrollBars = ScrollBars.Vertical;
         txtSelectionSummary.WordWrap = true;
         txtSelectionSummary.ReadOnly = true;
         this.btnOK.Name = "btnOK";

         this.btnOK.BackColor = GuiColors.ButtonBackColor;
         this.btnOK.ForeColor = GuiColors.ButtonForeColor;
         this.btnOK.Text = LR.GetString( "LR_OK" );
         this.btnOK.Click += new EventHandler( this.btnOK_Click );
         GuiUtilities.SizeButton( this, this.btnOK );
         this.btnCancel.Name = "btnCancel";
         this.btnCancel.TabIndex = 3;

         this.btnCancel.BackColor = GuiColors.ButtonBackColor;
         this.btnCancel.ForeColor = GuiColors.ButtonForeColor;
         this.btnCancel.Text = LR.GetString( "LR_CLOSE" );
         this.btnCancel.Click += new EventHandler( this.btnCancel_Click );
         GuiUtilities.SizeButton( this, this.btnCancel );

         this.Controls.Add(this.btnCancel);
         this.Controls.Add(this.btnOK);
         this.Controls.Add(this.grpSelectionSummary);


         Icon = GraphicsResources.ImpaxGraphics.GetIcon( "ICON_Application.ico" );
         FormBorderStyle = FormBorderStyle.FixedDialog;
         MaximizeBox = false;
         MinimizeBox = false;
         Name = "ExportDlg";
         Text = LR.GetString( "LR_EXPORT_IMAGES" );
         grpSelectionSummary.ResumeLayout(false);
         this.ResumeLayout(false);

         BackColor = GuiColors.PopupDialogBackColor;
         ForeColor = GuiColors.LabelForeColor;

         // The slide bar must be filled only after all the controls have been added, because
         // choosing a view searches Controls.
         InitSlideBar();
      }

      /// <summary>Tells if the selection is an IMAGE, in this case only Clipboard
      /// is inactivated when not set.
      /// </summary>
      /// @param strXmlDescription The description XML document to parse the mode from.
      /// @return <c>true</c> is the mode is "IMAGE", otherwise <c>false</c>.
      private bool IsSingleImage( string strXmlDescription )
      {
         XmlDocument my_document = new XmlDocument();
         my_document.XmlResolver = null;
         bool imageMode = false;
         try
         {
            my_document.LoadXml( strXmlDescription );
            XmlNode node;
            // A missing description, bad XML or a missing mode attribute all count as not a single
            // image.
            if( (node = my_document.SelectSingleNode( ImageSelectionNode )) != null )
            {
               imageMode = node.Attributes[ "mode" ].Value.ToUpper(
                  CultureInfo.InvariantCulture ).Equals( "IMAGE" );
            }
         }
         catch ( Exception )
         {
         }
         return ( imageMode );
      }

      private void GenerateSelectionSummary()
      {
         // Views are told apart by the full type name that ToString returns, so renaming or moving
         // a view class would break this and every later comparison.
         string strCurrentView = currentView != null ? currentView.ToString() : "";

         if ( isInListArea )
         {
            this.txtSelectionSummary.Text = LR.GetString( "LR_EXPORTING_SELECTED_STUDIES" );

            if ( strCurrentView == "ZenlaDex.PrintDlg.PrintDlgView" && !String.IsNullOrEmpty(this.unprintableStudies) )
            {
               this.txtSelectionSummary.Text += System.Environment.NewLine;
               this.txtSelectionSummary.Text += LR.GetString("LR_UNAUTHORIZED_STUDIES_CANNOT_BE_PRINTED", this.unprintableStudies);
            }
            // A local refusal line is added only when at least one study can still be burned
            // locally. When every study is refused, no line appears.
            if ( strCurrentView == "ZenlaDex.CDDlg.CdDialogView" && !String.IsNullOrEmpty(this.unexportableStudiesLocal) && exportableStudiesLocal.Length > 0 )
            {
               this.txtSelectionSummary.Text += System.Environment.NewLine;
               this.txtSelectionSummary.Text += LR.GetString("LR_UNAUTHORIZED_STUDIES_CANNOT_BE_BURNED_LOCALLY", this.unexportableStudiesLocal);
            }
            if ( strCurrentView == "ZenlaDex.CDDlg.CdDialogView" && !String.IsNullOrEmpty(this.unexportableStudiesRemote) && exportableStudiesRemote.Length > 0 )
            {
               this.txtSelectionSummary.Text += System.Environment.NewLine;
               this.txtSelectionSummary.Text += LR.GetString("LR_UNAUTHORIZED_STUDIES_CANNOT_BE_BURNED_REMOTELY", this.unexportableStudiesRemote);
            }
         }
         else
         {
            this.txtSelectionSummary.Text = "";

            // Outside the list area the CD view summarises the IMAGE_SELECTION mode. Every other
            // view summarises the STUDY node, but only when a description exists.
            if ( strCurrentView != "ZenlaDex.CDDlg.CdDialogView" && !String.IsNullOrEmpty( description ) )
            {
               this.txtSelectionSummary.Text = ParseDescriptionXML( StudyNode );
            }
            else if ( strCurrentView == "ZenlaDex.CDDlg.CdDialogView" )
            {
               this.txtSelectionSummary.Text = ParseDescriptionXML( ImageSelectionNode );
            }
         }
      }

      /// <summary>Initializes the slide bar.
      /// </summary>
      /// This method initializes all buttons in the slide bar according
      /// to what #activeExportViews says.
      private void InitSlideBar()
      {
         slideBar.OnSlideBarClick += new ZenlaDex.SlideBar.SlideBar.OnSlideBarClickEventHandler( OnSlideBarClick );
         slideBar.SlideStep = fontHeight;
         slideBar.SlideSpeed = ZenlaDex.SlideBar.SlideBar.Speed.Fast;
         slideBar.CanPin = true;
         slideBar.ButtonTextAlignment = ZenlaDex.SlideBar.SlideBar.TextAlignment.left;
         slideBar.Font = this.Font;
         slideBar.HorizontalTitle = LR.GetString( "LR_OUTPUT_OPTIONS" );
         slideBar.VerticalTitle = LR.GetString( "LR_OUTPUT_OPTIONS" );
         slideBar.BackColor = GuiColors.PopupDialogBackColor;
         slideBar.ForeColor = GuiColors.ButtonForeColor;
         slideBar.ButtonBackcolor = GuiColors.ButtonBackColor;
         slideBar.ButtonTextHighlightColor = GuiColors.LabelForeColor;
         slideBar.BringToFront();

         // The pin state must be set before any view is selected, so that the first resize uses
         // the right slide bar width.
         slideBar.IsPinnedOnStartup = UserPreferences.GetBoolean( "zenlaDex-PreferencesImpaxExportDialogSticky", "PinnedOnStartup", false, true );

         // add buttons
         Icon icon;
         // A button is added only when its view exists and its type is in the active mask.
         if( PrintDlgIsCreated)
         {
            if ( isActive( ExportViewType.Print ) )
            {
               icon = GraphicsResources.ImpaxGraphics.GetIcon( "ICON_print.ico" );
               slideBar.AddButton( "Print", LR.GetString( "LR_PRINT" ), icon );
            }
         }
         if( CdDlgIsCreated)
         {
            if ( isActive( ExportViewType.CD ) )
            {
               icon = GraphicsResources.ImpaxGraphics.GetIcon( "ICON_CDROM.ico" );
               slideBar.AddButton( "CD", LR.GetString( "LR_CD_ABBREV" ) + "/" +
                  LR.GetString( "LR_DVD_ABBREV" ), icon );
            }
         }

         if( JpegDlgIsCreated)
         {
            if ( isActive( ExportViewType.Jpeg ) )
            {
               icon = GraphicsResources.ImpaxGraphics.GetIcon( "ICON_export_to_jpeg.ico" );
               slideBar.AddButton( "JPEG", LR.GetString( "LR_JPEG" ), icon );
            }
         }

         if( AviDlgIsCreated)
         {
            if ( isActive( ExportViewType.Avi ) )
            {
               icon = GraphicsResources.ImpaxGraphics.GetIcon( "ICON_export_to_avi.ico" );
               slideBar.AddButton( "AVI", LR.GetString( "LR_AVI" ), icon );
            }
         }

         if ( singleImageSelected && ClipboardDlgIsCreated )
         {
            if ( isActive( ExportViewType.Clipboard ) )
            {
               slideBar.AddButton( "Clipboard", LR.GetString( "LR_CLIPBOARD" ), GraphicsResources.ImpaxGraphics.GetIcon( "ICON_arrow_down.ico" ) );
            }
         }

         XmlElement UserPreferencesLastUsed = null;

         if ( this.isInListArea )
         {
            UserPreferencesLastUsed = UserPreferences.Get( "zenlaDex-PreferencesImpaxExportDialogSticky", "LastUsedExportOptionListArea", false ); //get the last used export option from the user preferences, if the key does not exist, a null is returned
         }
         else
         {
            UserPreferencesLastUsed = UserPreferences.Get( "zenlaDex-PreferencesImpaxExportDialogSticky", "LastUsedExportOptionImageArea", false ); //get the last used export option from the user preferences, if the key does not exist, a null is returned
         }

         // A saved option whose view was never created finds no matching control. SetCurrentView
         // then keeps the previous view or falls back to the first export view.
         if ( UserPreferencesLastUsed != null )  //not null, i.e. the key has an entry
         {
            OnSlideBarClick( UserPreferencesLastUsed.InnerText );

            slideBar.SelButtonName = UserPreferencesLastUsed.InnerText;
         }
         else
         {
            //default to print if nothing is in user preference
            OnSlideBarClick( "" );
            // The selected button name gets the localised print label, while AddButton registered
            // "Print" as its name.
            slideBar.SelButtonName = LR.GetString( "LR_PRINT" ); 
         }


         Graphics g;

         GenerateSelectionSummary();

         g = Graphics.FromHwnd( txtSelectionSummary.Handle );
         // The text is measured at the group width minus two 10-pixel margins and a 25-pixel
         // scrollbar allowance. In this pass the box takes the measured width, while ResizeDlg
         // uses the full inner width.
         SizeF size = g.MeasureString( txtSelectionSummary.Text, txtSelectionSummary.Font, grpSelectionSummary.Width - 2 * 10 - scrollbarWidth );
         g.Dispose();

         // The height is the measured text plus 20 pixels of padding, capped at
         // maxSelectionSummaryHeight. Longer text scrolls inside the box.
         int bigger_of_the_two = (int) size.Height + 2 * 10;
         if ( bigger_of_the_two < maxSelectionSummaryHeight )
         {
            txtSelectionSummary.Size = new Size( ( int )size.Width, bigger_of_the_two );
         }
         else
         {
            txtSelectionSummary.Size = new Size( ( int )size.Width, maxSelectionSummaryHeight );
         }

         grpSelectionSummary.Height = txtSelectionSummary.Height + 2 * 10 + fontHeight;

         int borders = Width - ClientSize.Width;
         // The initial width assumes an unpinned slide bar showing only its start width. ResizeDlg
         // corrects this once the bar is pinned.
         Width = ( currentView != null ? currentView.Width : 0 ) + borders + slideBar.StartWidth;
      }

      /// <summary> Function to expand or contract window 
      /// </summary>
      /// <param name="expand">expand = true, contract = false </param>
      private void ExpandWindow(bool expand)
      {
         // This is the extra width the slide bar takes when it is expanded compared with
         // collapsed.
         int widthAdjust = this.slideBar.Width - this.slideBar.StartWidth;
         
         if ( expand )
         {
            this.Width += widthAdjust;
         }
         else
         {
            this.Width -= widthAdjust;
         }

         // The summary group follows the first export view that was shifted. A result of 0 means
         // no view was shifted, or the first one ended at x = 0.
         int controlLeftSideAdjust = setLeftofControls(expand,widthAdjust);
         if ( controlLeftSideAdjust != 0 )
         {
            grpSelectionSummary.Left = horizontalSpace + controlLeftSideAdjust;
         }

         // expand dialog
         ResizeDlg();
      }

      /// <summary> Shift position of all controls that inherits from ControlDlgView
      /// </summary>
      /// <param name="isExpand">if expanding, we shift controls right, false = shift controls left</param>
      /// <param name="widthAdjust"> # to shift controls by</param>
      /// <returns> return new position of controls so that lblSelectionSummary can be adjusted</returns>
      private int setLeftofControls(bool isExpand, int widthAdjust)
      {
         int result = 0;
         ExportOptionDlg exportoption = new ExportOptionDlg();
         Type testType = exportoption.GetType();
         Type concreteType;
        
         // adjust all the controls based on the derived control dlg view
         foreach ( Control c in Controls )
         {
            concreteType = c.GetType();

            // IsSubclassOf excludes ExportOptionDlg itself, so only derived export views are
            // matched.
            if ( concreteType.IsSubclassOf( testType ) )
            {
               if( isExpand )
               {
                  c.Left += widthAdjust;
               }
               else
               {
                  c.Left -= widthAdjust;
               }

               if ( result == 0 )
               {
                  result = c.Left;
               }
            }
         }
         return result;
      }

      /// <summary>The `one-and-only-one` that can be in view at one time, is the current view.
      /// </summary>
      /// Finds the first active view, and makes it one and only.  Being the core method in 
      /// this application, the current view determines which Export Option and Group that is
      /// visible, the current view as well as the source of the exporting.
      /// 
      /// If the called ExportOptionDlg objects have not been instantiated, the current view
      /// will be set to the first view that is a type of ExportOptionDlg.
      /// @param theViewName The type name (class) of the view to make being the one and only.
      private void SetCurrentView( string theViewName )
      {
         for ( int i = 0; i < Controls.Count; i++ )
         {
            Type concreteType = Controls[ i ].GetType();
            // An empty name matches the first control that is an ExportOptionDlg. A name that
            // matches nothing keeps the previous currentView.
            if ( concreteType.Name == theViewName || theViewName.Length == 0 )
            {
               currentView = Controls[ i ] as ExportOptionDlg;
               if ( currentView != null )
               {
                  break;
               }
            }
         }

         // if, for some reason, we didn't get one (like the plain dialog
         // with no slide buttons)
         if ( currentView == null )
         {
            ExportOptionDlg testView = new ExportOptionDlg();
            Type testType = testView.GetType();
            foreach ( Control c in Controls )
            {
               Type concreteType = c.GetType();
               if ( concreteType.IsSubclassOf( testType ) )
               {
                  currentView = c as ExportOptionDlg;
                  if ( currentView != null )
                  {
                     break;
                  }
               }
            }
         }

         // The summary wording depends on which view is current, so it is rebuilt on every switch.
         GenerateSelectionSummary();
      }

      /// <summary>Make sure the current view is visible.
      /// </summary>
      /// Call this method deliberately to set the proper visibility for the current view,
      /// but also make sure that all other Export Option groups are hidden.
      private void ShowCurrentView()
      {
         // hide all
         ExportOptionDlg hideView = new ExportOptionDlg();
         Type hideType = hideView.GetType();

         foreach ( Control c in Controls )
         {
            Type concreteType = c.GetType();
            if ( concreteType.IsSubclassOf( hideType ) )
            {
               c.Visible = false;
            }
         }

         // Show current views, addjust Enable of button btnOK
         if ( currentView != null )
         {
            string currentViewType = currentView.ToString();
            switch ( currentViewType )
            {
               case "ZenlaDex.JPEGDlg.JPEGDlgView":  //JPEG must not wait for printDlgHasInitialized=true;
               {
                  if ( JpegDlgIsCreated )
                  {
                     // JPEG, clipboard and AVI take their OK state from the view alone and do not
                     // wait for the print data to load.
                     this.btnOK.Enabled = currentView.IsEnabled;
                  }
                  break;
               }
               case "ZenlaDex.ClipboardDlg.ClipboardDlgView": //Clipboard must not wait for printDlgHasInitialized=true;
               {
                  if ( ClipboardDlgIsCreated )
                  {
                     this.btnOK.Enabled = currentView.IsEnabled;
                  }
                  break;
               }
               case "ZenlaDex.AVIDlg.AVIDlgView": //AVI must not wait for printDlgHasInitialized=true;
               {
                  if ( AviDlgIsCreated )
                  {
                     this.btnOK.Enabled = currentView.IsEnabled;
                  }
                  break;
               }
               case "ZenlaDex.PrintDlg.PrintDlgView":
               {
                  // A disabled print view forces OK off. An enabled one turns OK on only after the
                  // print data has loaded, otherwise OK keeps its earlier state.
                  if ( !currentView.IsEnabled )
                  {
                     this.btnOK.Enabled = false;
                  }
                  else if ( printDlgHasInitialized )
                  {
                     this.btnOK.Enabled = currentView.IsEnabled;
                  }
                  break;
               }
               case "ZenlaDex.CDDlg.CdDialogView":
               {
                  if ( CdDlgIsCreated )
                  {
                     cdDlgView = currentView as ZenlaDex.CDDlg.CdDialogView;
                     // The CD view runs its own actions, so OK is disabled here and also hidden in
                     // placeBtns.
                     this.btnOK.Enabled = false;
                  }
                  break;
               }
               default:
                  break;
            }
            // The current view is shown after every export view has been hidden, so exactly one
            // export view is visible.
            currentView.Visible = true;
         }
      }

      /// <summary>Parses the description XML.
      /// </summary>
      /// This is the last thing the Export Dialog does to the Status 
      /// Summary to inform the user about the size of the study.  Here
      /// it is possible to show size in number of color and grayscale images,
      /// but also the include-annotation flag can be parsed.  
      /// @param nodeOfInterest The node to parse the information from.  This could be for
      /// example "STUDY" in which the study description, number of images, and annotations will 
      /// be extracted.
      /// @return A string containing the complete Status Summary.
      private string ParseDescriptionXML( string nodeOfInterest )
      {
         string study_description = "";
         string mode = "";
         int number_of_color_images = 0;
         int number_of_grayscale_images = 0;
         XmlDocument my_document = new XmlDocument();
         my_document.XmlResolver = null;

         try
         {
            my_document.LoadXml( description );
            XmlNode node;
            if ( nodeOfInterest == StudyNode )
            {
               XmlElement root = my_document.DocumentElement;
               // STUDY is looked up under the root element, while IMAGE_SELECTION_DESCRIPTION is
               // matched as the root element itself.
               node = root.SelectSingleNode( nodeOfInterest );
            }
            else
            {
               node = my_document.SelectSingleNode( nodeOfInterest );
            }
            for ( int i = 0; i < node.Attributes.Count; i++ )
            {
               switch ( node.Attributes[ i ].Name )
               {
                  case "study_description":
                  {
                     study_description = node.Attributes[ i ].Value;
                     break;
                  }
                  case "number_of_color_images":
                  {
                     // Counts are parsed with the invariant culture. A bad number aborts parsing,
                     // and the fields read so far are still used.
                     number_of_color_images = Convert.ToInt32( node.Attributes[ i ].Value, CultureInfo.InvariantCulture.NumberFormat );
                     break;
                  }
                  case "number_of_grayscale_images":
                  {
                     number_of_grayscale_images = Convert.ToInt32( node.Attributes[ i ].Value, CultureInfo.InvariantCulture.NumberFormat );
                     break;
                  }
                  case "mode":
                  {
                     mode = node.Attributes[ i ].Value;
                     break;
                  }
                  default:
                     break;
               }
            }
         }
         catch ( Exception exp )
         {
            string errorString = "Failed parse XML description: " + exp.Message;
            log.Error( errorString );
         }

         // The summary is built even after a parse error, from whatever values were read before
         // it.
         string returnString = "";
         if ( nodeOfInterest == StudyNode )
         {
            returnString = GetSelectionSummary( study_description, number_of_color_images, number_of_grayscale_images );
         }
         else
         {
            returnString = GetSelectionSummary( mode );
         }

         return ( returnString );
      }

      /// <summary>Computes a sane dialog size.
      /// </summary>
      /// Based upon any population of the Export Dialog, the display size is
      /// set so that no information will be out of screen.  The slide bar will
      /// always have the same height as the parent.
      private void ResizeDlg()
      {
         if ( currentView == null )
            return;

         //
         // resize this dlg
         //
         int borders = Width - ClientSize.Width;

         // When pinned, the view moves right of the full slide bar width. Otherwise it sits right
         // of the collapsed width.
         if ( slideBar.IsPinned )
         {
             this.Width = currentView.Width + borders + slideBar.Width;
             currentView.Left = slideBar.Width;  //put current view to the right of slidebar
         }
         else
         {
             Width = currentView.Width + borders + slideBar.StartWidth;
             currentView.Left = slideBar.StartWidth;  //put current view to the right of slidebar
         }

         grpSelectionSummary.Left = currentView.Left + 10;
         // The group is inset 10 pixels on both sides within the current view's width.
         grpSelectionSummary.Width = currentView.Width - 2 * 10;

         //
         // resize text area
         //
         Graphics g;
         g = Graphics.FromHwnd( txtSelectionSummary.Handle );
         SizeF size = g.MeasureString( txtSelectionSummary.Text, txtSelectionSummary.Font, grpSelectionSummary.Width - 2 * 10 - scrollbarWidth );
         g.Dispose();

         int bigger_of_the_two = (int)size.Height + 2 * 10;
         if ( bigger_of_the_two < maxSelectionSummaryHeight )
         {
            txtSelectionSummary.Size = new Size( grpSelectionSummary.Width - 2 * 10, bigger_of_the_two );
         }
         else
         {
            txtSelectionSummary.Size = new Size( grpSelectionSummary.Width - 2 * 10, maxSelectionSummaryHeight );
         }

         grpSelectionSummary.Height = txtSelectionSummary.Height + 2 * 10 + fontHeight;

         //
         // Resize height
         //
         int windowBorders = Height - ClientSize.Height;
         // Height stacks the summary group, the current view and the button row, plus four
         // 10-pixel gaps and the window borders. For example, a 300-pixel view, a 60-pixel
         // summary, a 25-pixel button and 30 pixels of borders give 300 + 30 + 60 + 25 + 40 = 455.
         Height = currentView.Height + windowBorders + grpSelectionSummary.Height + btnCancel.Height + 4 * 10;
         // The slide bar always spans the full client height, so it has to be set after the form
         // height is recomputed.
         slideBar.Height = ClientSize.Height;

         //
         // currenView and cdDlgView moves below grpSelectionSummary
         //
         currentView.Top = grpSelectionSummary.Bottom;

         //
         // Place the buttons btnCancel and btnOK in position 
         //
         placeBtns();

         // recenter parent if we have one
         CenterToParent();
      }

      /// <summary>Puts the buttons in place.
      /// </summary>
      /// The button btnCancel and btnOK are places at the bottom.
      /// Added button texts local dependent and a lager space bar to the left
      private void placeBtns()
      {
         // recenter cancel button
         btnCancel.Left = currentView.Left + currentView.Width - btnCancel.Width - 10;
         btnCancel.Top = currentView.Top + currentView.Height + 5;

         if ( currentView.ToString() == "ZenlaDex.CDDlg.CdDialogView" )
         {
            // current view is CD - don't show ok button
            btnOK.Visible = false;
         }
         else
         {
            btnOK.Visible = true;
            // OK sits left of Cancel with a 10-pixel gap and shares its top edge.
            btnOK.Left = btnCancel.Left - ( 0 + 10 ) - btnOK.Width;
            btnOK.Top = btnCancel.Top;
         }
      }

      /// <summary>Connects the current selection to the export dialogs available.
      /// </summary>
      /// when creating dialog from one image
      public void AttachSelectionInterface()
      {
         foreach ( Control c in Controls )
         {
            switch ( c.GetType().Name )
            {
               case "JPEGDlgView":
               {
                  ( ( ZenlaDex.JPEGDlg.JPEGDlgView )c ).SelectionInterface = SelectionInterface;
                  break;
               }
               case "ClipboardDlgView":
               {
                  ( ( ZenlaDex.ClipboardDlg.ClipboardDlgView )c ).SelectionInterface = SelectionInterface;
                  break;
               }
               case "AVIDlgView":
               {
                  ( ( ZenlaDex.AVIDlg.AVIDlgView )c ).SelectionInterface = SelectionInterface;
                  break;
               }
            }
         }
      }

      #region CD Event Forwarding

      #region Application Events

      /// <summary>
      /// Event handling from CD overlaid controller passes it up.
      /// </summary>
      /// <param name="source"></param>
      /// <param name="appEvent"></param>
      private void cdDlgController_ApplicationEvent(IController source, ApplicationEventArgs appEvent)
      {
         // Only media-export transmissions are forwarded, and any other application event is
         // dropped here. Nothing is raised when no one has subscribed.
         if (appEvent is ZenlaDex.Framework.TransmitStudyForMediaExportEventArgs) //new study added to cd list.
         {
            ZenlaDex.Framework.TransmitStudyForMediaExportEventArgs tsmme = appEvent as ZenlaDex.Framework.TransmitStudyForMediaExportEventArgs;
            
            if (this.burnRemoteEvent != null)
            {
               this.burnRemoteEvent(tsmme.Item, tsmme.AETitle, tsmme.MediaParams);
            }
         }
      }

      #endregion

      #endregion
      #endregion

      #region private methods [1], one per line
      /// <summary>Creates a <c>GlobalStudyId</c> item from a given Xml node.
      /// </summary>
      /// @param xmlNode An XML node from a selection XML document.
      /// @return A <c>GlobalStudyId</c> representing the study in the XML node.
      private GlobalStudyId CreateGlobalStudyIdFromXmlNode( XmlNode xmlNode )
          {
             // Every gsid_ attribute must be present. A missing one throws, and the caller logs it
             // and keeps the default id.
             GlobalStudyId globalStudyId = new GlobalStudyId
             {
                StudyUid = xmlNode.Attributes.GetNamedItem( "gsid_study_uid" ).Value,
                Capability = xmlNode.Attributes.GetNamedItem( "gsid_capability" ).Value,
                ClusterId = xmlNode.Attributes.GetNamedItem( "gsid_cluster_id" ).Value,
                Signature = xmlNode.Attributes.GetNamedItem( "gsid_signature" ).Value,
                StudyRef = Convert.ToInt64( xmlNode.Attributes.GetNamedItem( "gsid_study_ref" ).Value, CultureInfo.InvariantCulture.NumberFormat )
             };

         return ( globalStudyId );
      }
      #endregion

      private void printDlgView_OnResizePrintDlg(object sender, int newHeight)
      {
          ResizeDlg();
      }
   }
}
