/*
 * Coordinates the image display area. The constructor wires in a display model, a view, a cycle
 * (work list) controller, a login session store and a study retrieve service. The StudyImageViewer
 * is held in a static property that instance and static members share, and most of them check it
 * for null first. Studies pass availability and authorization checks before being turned into
 * DisplayStudyInfo values for the viewer. Toolbar change callbacks are parked per screen under a
 * lock and replayed on the viewer's thread, which resolves the active study, may add it to the
 * cycle list, and refreshes toolbar state and top toolbar bounds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

using ZenlaDex;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Services;
using ZenlaDex.ContextServer;
using ZenlaDex.CycleControl;
using ZenlaDex.Licensing.Data;
using ZenlaDex.Pacs;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Instrumentation;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.Scripting;
using ZenlaDex.Priors;
using Quatenex.Healthcare.Impax.Integrations.GenericImaging;

using DataLabelsData = ZenlaDex.Pacs.Data.DataLabelsData;

namespace ZenlaDex.Pacs.ImageDisplay
{
	public partial class DisplayController : BaseController, IKeyImage, ISyncReport, IImageAreaStudies, IDisplayController, IScriptDisplay,
        IHandle<CycleItemsEvent>, IHandle<NextPatientChangedEvent>, IHandle<StudyRetrievedFromArchiveEvent>,
        IHandle<UpdateStudyAttributeEvent>, IHandleLocal<RestoreMRUPatient>
    {
       

        #region Private Constants
		private const int PREVIOUS_SNAPSHOT = 0;
		private const int NEXT_SNAPSHOT = 1;

		// this value is the ResourceID of the MenuItem added to the *SCREEN* toolbar
		// (Grid layout, A, Copy, Paste, Mode) by AddSeriesToStudyHangingProtocol
		// This can be changed only if we generate our resource header files dynamically,
		// so that they stay in sync with respect to the DLLs.
		// Item added to BaseToolbar (with MAX id)
		private const int IDC_SELECTION		= 2417;
		#endregion

		#region Events
        // The event delegates (ShowConflictDialog, StudyHighlightedHandler, ImageViewerIsEnabled, ShowListEvent, HelpActionEvent)
        // are those of DisplayController.DictationAndFeatures.cs, the ones 041's handlers fit.
        public event ShowConflictDialog OnShowConflictDialog;
        
        #endregion		
		#region Public Static Fields

		/// <summary>
		/// Static, so every controller shares it; each constructor call replaces it with a new
		/// StudyImageViewerAudit.
		/// </summary>
		public static  StudyImageViewerAudit AuditEvent
		{
			get;
			private set;
		}

		public static SPSTransferHandler SpsDeliverer
		{
			get;
			private set;
		}

        /// <summary>
        /// Static and reset to null by every constructor call, so a new controller starts with no
        /// display control.
        /// </summary>
        public static ContainerControl DisplayViewControl
        {
            get;private set;
        }

		/// <summary>
		/// Backed by displayStudyInSpecifiedMonitor, which starts at -1 until a caller assigns a
		/// value.
		/// </summary>
		public int DisplayStudyInSpecifiedMonitor
		{
			get
			{ return displayStudyInSpecifiedMonitor; }
			set
			{ displayStudyInSpecifiedMonitor = value; }
		}

		public static byte[] PluginPreferences { get; set; }

        public static bool FirstImageDisplayed { get; set; }
		#endregion

		#region Internal Constructor

		/// <summary>
		/// Each dependency is checked before use and a null one throws ArgumentNullException naming
		/// it. The model and view are also passed to the base as controller users. This instance
		/// registers itself as the view's ImageAreaStudies and as the static ImageAreaStudies of
		/// DisplayBaseToolbar.
		/// </summary>
		public DisplayController(IEventAggregator eventAggregator, IDisplayModel model, IDisplayView view,
            ICycleController cycleController, IServiceConfiguration serviceConfiguration,
            ILoginSessionStore sessionStore, IStudyRetrieveService retrieveService)
            : base(eventAggregator, new IControllerUser[] { model, view })
		{
            if (eventAggregator == null) { throw new ArgumentNullException("eventAggregator"); }
            if (model == null) { throw new ArgumentNullException("model"); }
            if (view == null) { throw new ArgumentNullException("view"); }
            if (cycleController == null) { throw new ArgumentNullException("cycleController"); }
            if (serviceConfiguration == null) { throw new ArgumentNullException("serviceConfiguration"); }
            if (sessionStore == null) { throw new ArgumentNullException("sessionStore"); }
            if (retrieveService == null) { throw new ArgumentNullException("retrieveService"); }
            this.displayModel = model;
            this.displayView = view;
            this.displayView.ImageAreaStudies = this;
            this.displayCycleController = cycleController;
            this.loginSessionStore = sessionStore;
            this.studyRetrieveService = retrieveService;

			this.serviceConfiguration = serviceConfiguration;

			// The service URLs are read once into readonly fields, so a later change in the
			// service configuration does not reach this instance.
			imageMetaDataServiceUrl = serviceConfiguration.GetService("ImageMetaDataService");
			studyOpsServiceUrl = serviceConfiguration.GetService("StudyOpsService");
			imagePixelDataServiceUrl = serviceConfiguration.GetService("ImagePixelDataService");
			workListServiceUrl = serviceConfiguration.GetService("WorkListWebService");
			dicomScuServiceUrl = serviceConfiguration.GetService("DicomScuService");
			printerServiceUrl = serviceConfiguration.GetService("PrintWebService");
			reportServiceUrl = serviceConfiguration.GetService("ReportService");

            // Clearing the static ImageViewer means the static accessors return null, and the
            // guarded instance methods do nothing, until a viewer is assigned.
            DisplayViewControl = null;
            ImageViewer = null;
            AuditEvent = new StudyImageViewerAudit();
			studyRetrieve = new StudyRetrieve();
			DisplayBaseToolbar.ImageAreaStudies = this;
            // These identification fields are readonly, so the constructor is the last place they
            // can change; the values set here replace the field initializers.
            this.softwareVersionAppServer = "";
            this.manufacturerModelName = "IMPAX";
            this.manufacturer = "QUATENEX Healthcare";
            this.institutionName = "";			
		}

		#endregion

		/// <summary>
		/// Created lazily on first access. The UpdateContextServer handler is attached only when
		/// the instance is created, so it is subscribed once however often the property is read.
		/// </summary>
		private StudyImageViewerScripting Scripting
		{
			get
			{
				if (scripting == null)
				{
					scripting = new StudyImageViewerScripting();
					scripting.UpdateContextServer += new StudyImageViewerScripting.UpdateContextServerHandler(scripting_UpdateContextServer);
				}
				return scripting;
			}
		}

		/// <summary>
		/// After asking the cycle controller to refresh, this acts only when there is a current
		/// patient and the cycle list is empty. An empty set-aside list then clears the display.
		/// Otherwise the last set-aside entry may become the active patient.
		/// </summary>
		public void RequestPersonalCycleWorklistUpdate()
		{
			displayCycleController.RequestPersonalCycleWorklistUpdate();

			if (displayCycleController.CurrentPatient == null || displayCycleController.CycleList.Count != 0)
			{
				return;
			}
		
			if (displayCycleController.SetAsidePatientStudyList.Count == 0)
			{
                log.DebugFormat("{0}Clearing image viewer.", "RequestPersonalCycleWorklistUpdate: ");
				ClearDisplay();
			}
			else if (displayCycleController.SetAsidePatientStudyList.Count > 0)
			{
				try
				{
					// Example: the set-aside list holds three entries with patient B last, and the
					// model's current patient A is not among them. Index 2 is picked and B is made
					// active, unless B has the same patient id as the cycle controller's current
					// patient.
					if (displayCycleController.SetAsidePatientStudyList.Contains(displayModel.CurrentPatient) == false)
					{
						var index = displayCycleController.SetAsidePatientStudyList.Count - 1;

						PatientStudyList patientStudyList = displayCycleController.SetAsidePatientStudyList[index];

						// Don't proceed if the item it points to is for the current patient
						if (displayCycleController.CurrentPatient.ThisPatient.PatientId != patientStudyList.ThisPatient.PatientId)
						{
                            log.DebugFormat("{0}Setting active patient to set aside patient {1}", "RequestPersonalCycleWorklistUpdate: ", index);
							displayCycleController.FireActivePatientChanged(displayCycleController.SetAsidePatientStudyList[index]);
						}
					}
				}
				catch (NullReferenceException)
                {
                    log.ErrorFormat("{0}Caught a null reference exception.", "RequestPersonalCycleWorklistUpdate: ");
				}
			}
		}

		#region Private Methods
		/// <summary>
		/// Returns after logging an error when there is no viewer. Otherwise only studies that are
		/// available and that the user may view are converted, and the viewer is called only when
		/// at least one study passes.
		/// </summary>
		private void AddStudiesToImageArea(IEnumerable<PacsStudy> studies)
		{
            if (ImageViewer == null)
            {
                log.Error("AddStudiesToImageArea: studyImageViewer is null, returning.");
                return;
            }

            List<DisplayStudyInfo> updateStudiesThatUseGivenPatientClasses = new List<DisplayStudyInfo>();

            foreach (PacsStudy study in studies)
            {
                // check if the study is available and you have the authorization to view this study 
                if (study.IsAvailable && LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.VIEW_STUDY", study))
                {
                    ClientStudyId clientStudyId = new ClientStudyId();
                    // ClientStudyIdFromPacsStudy fills the freshly created id in place before it
                    // is handed to DisplayStudyInfo.
                    ClientStudyIdFromPacsStudy(study, clientStudyId);
                    // For a study on CD the status comes from the raw study.status column and the
                    // CD drive letter is passed. Any other study gets its status mapped through
                    // PACSStudyStatusElement to a database value, and a null drive letter.
                    var displayStudyInfo = new DisplayStudyInfo(
                        clientStudyId,
                        study.PatientId.PatientId,
                        study.PatientId.GlobalPatientId,
                        study.ColumnData["patient.patient_uid"] as string,
                        study.ColumnData["study.study_date"] as string,
                        study.ColumnData["study.study_time"] as string,
                        study.StudyIsOnCD ? study.ColumnData["study.status"] as string : PACSStudyStatusElement.GetElement(study.Status).DatabaseValue,
                        study.StudyIsOnCD ? study.CDDriveLetter : null);
                    updateStudiesThatUseGivenPatientClasses.Add(displayStudyInfo);
                }
            }
            if (updateStudiesThatUseGivenPatientClasses.Count > 0)
            {
                if (log.IsDebugEnabled)
                {
                    foreach (var displayedStudyInfo in updateStudiesThatUseGivenPatientClasses)
                    {
                        log.Debug("AddStudiesToImageArea: Following study will be added to Image Area: " + displayedStudyInfo + ".");
                    }
                }
                ImageViewer.AddStudiesToDisplay(updateStudiesThatUseGivenPatientClasses);
            }
		}

		#endregion
		#region Public Methods


		public void ActivateFirstPatientInCycleListIfNoneActive()
		{
			displayCycleController.ActivateFirstPatientInCycleListIfNoneActive();
		}

		public void ActivateLastPositionIfPriorityBumped()
		{
			displayCycleController.ActivateLastPositionIfPriorityBumped();
		}

		#region IScriptDisplay Members
		/// <summary>
		/// Write-only. Setting it reads Scripting, so the scripting object is created and its
		/// handler attached if that has not happened yet.
		/// </summary>
		public IScripting ClientScript
		{
			set
			{
				Scripting.IScript = value;
			}
		}
		#endregion


        #region Additional Fields For Image Area Studies Support

        private readonly IList inconsistentOrUnverifiedStudiesShown = new ArrayList();
        public static ImageAreaStickyDialogSettingsManager ImageAreaStickyDialogSettingsManager
        { get; private set; }
        public static string PreferencesLevelId { get { return preferencesLevelId; } set { preferencesLevelId = value; } }
        private static StudyImageViewerMenuFactory menuFactory;

        private bool popupsVisible = true;
        //These should be set after creating the DisplayController.
        public bool ShowTextAreaButton { set { DisplayView.ShowTextAreaButton = value; } }
        public bool StrictWorklist { set { strictWorklist = value; } }
        public bool RisThirdPartyDictation { set { risThirdPartyDictation = value; } }

        #endregion

        #region Events

        public event StudyHighlightedHandler OnStudyHighlighted;
        public event ImageViewerIsEnabled OnImageViewerEnabled;

        public event ShowListEvent showListEvent;
        public event HelpActionEvent helpActionEvent;
        
        #endregion
		#region Public Fields

		/// <summary>
		/// Please do not add any new public fields.
		/// We are about to enforce low coupling. 
		/// Please try not to reference this field from the outside.
		/// </summary>
		public static StudyImageViewer ImageViewer
		{
			get;
            private set;
		}

		private StudyRetrieve studyRetrieve;
		#endregion

		#region Properties
		public string StationConfigurationXML
		{
			get
			{
				return stationConfigurationXML;
			}
			// If fetching the available cache locations throws, the exception is logged and the
			// locations stay null. A null or empty result stores a copy of the value with its
			// storage group elements removed. At least one location stores the value unchanged.
			set
			{
				CacheLocationData[] availableCacheLocations = null;

				// STEP 1. Refresh the available storage locations in the station configuration data.
				try
				{
					NetworkManagementService clientConfigSvc = new NetworkManagementService();
					availableCacheLocations = clientConfigSvc.GetAvailableCacheLocations();
				}
				catch (Exception ex)
				{
					ExceptionLogger.LogException(ex, "Set StationConfigurationXML" + "could not update station config", true, true);
				}

				// If the cacheLocations are null the client may have been disconnected from the appserver.
				// To keep the client in a cached mode operable las last known configuration is kept and not
				// effected by the exception (could be a web service exception)
				// Use X-ray archive as source (should hold all archives) as master to update the rest
				if ((availableCacheLocations == null) || (availableCacheLocations.Length == 0))
				{
					// Modality not connected, remove cache link to Pacs Server Client. See IR 190528
					// Create a complete StationConfigurationXMLdocument to make AssignCacheConfiguration properly executing(what is the use of this - just to open local cache!)
					XmlDocument stationConfigurationXMLdocument = new System.Xml.XmlDocument();
					// With no resolver, LoadXml does not fetch external DTDs or entities
					// referenced by the incoming XML.
					stationConfigurationXMLdocument.XmlResolver = null;
					stationConfigurationXMLdocument.LoadXml(value);
					XmlNodeList nodeList = stationConfigurationXMLdocument.GetElementsByTagName("StorageGroups");
					// GetElementsByTagName returns a live list that shrinks as nodes are removed,
					// so walking from the end keeps each index valid. A forward walk would skip
					// every other node.
					for (int i = nodeList.Count - 1; i >= 0; i--)
					{
						XmlNode nodeToChange = nodeList[i];
						XmlNode nodeToChangeParent = nodeToChange.ParentNode;
						nodeToChangeParent.RemoveChild(nodeToChange);
					}
					// StorageGroupData nodes inside an already removed StorageGroups element are
					// no longer in the document, so this pass finds only those outside it.
					nodeList = stationConfigurationXMLdocument.GetElementsByTagName("StorageGroupData");
					for (int i = nodeList.Count - 1; i >= 0; i--)
					{
						XmlNode nodeToChange = nodeList[i];
						XmlNode nodeToChangeParent = nodeToChange.ParentNode;
						nodeToChangeParent.RemoveChild(nodeToChange);
					}
					// Cache config must be defined, must be empty
					stationConfigurationXML = stationConfigurationXMLdocument.OuterXml;
				}
				else
				{
					// STEP 2. Merge the retrieved cache locations with the new client configuration.
					stationConfigurationXML = value;
				}
			}
		}

        public KeyImageController KeyImageController
        {
            get { return keyImageController; }
            // The new controller is pushed to the viewer at once when one exists; otherwise it is
            // only stored.
            set
            {
                keyImageController = value;
                if (ImageViewer != null)
                {
                    ImageViewer.SetKinDocumentTitleUtil(this.KeyImageController);
                }
            }
        }

        public ISyncReport ReportController
        {
           get { return reportController; }
           set { reportController = value; }
        }

        public IStation StationController { get; set; } 	

		public Control ComponentContainer { get; set; }

		public int ShowImageDisplayOnWhichScreen
		{
			set
			{
				displayModel.ShowImageDisplayOnWhichScreen = value;
			}
		}

		public int ShowListOnWhichScreen
		{
			set
			{
				displayModel.ShowListOnWhichScreen = value;
			}
		}

		public int NumberOfScreens
		{
			set
			{
				displayModel.NumberOfScreens = value;
			}
		}

        public PacsStudy[] SelectedStudyOnScreen
        {
            get
            {
                return displayModel.SelectedStudyOnScreen;
            }
        }

        public List<PacsStudy> VisibleStudies
        {
            get
            {
                if (displayModel == null)
                {
                    return null;
                }

                return displayModel.VisibleStudies;
            }
        }

		private ArrayList StudiesInTalk
		{
			set
			{
				displayModel.StudiesInTalk = value;
			}
		}

		public PatientStudyList CurrentPatient
		{
			get
			{
				return displayCycleController.CurrentPatient;
			}
		}

		/// <summary>
		/// Returns 0 when there is no cycle controller; otherwise it reports the height of the
		/// view's CYCLE_CONTROL container.
		/// </summary>
		public int CycleControlHeight
		{
			get
			{
				if (displayCycleController == null)
				{
					return 0;
				}
				else
				{
					return displayView.Containers["CYCLE_CONTROL"].Height;
				}
			}
		}

		/// <summary>
		/// The number of studies in the cycle (work) list.
		/// </summary>
		public int CycleListCount
		{
			get
			{
				if (displayCycleController == null)
				{
					return 0;
				}
				else
				{
					return displayCycleController.CycleListCount;
				}
			}
		}

		/// <summary>
		/// The number of studies in the tab (snapshot) list.
		/// </summary> 
		public int TabListCount
		{
			get
			{
				if (displayCycleController == null)
				{
					return 0;
				}
				else
				{
					return displayCycleController.TabListCount;
				}
			}
		}

		/// <summary>
		/// The cycle (work) list.
		/// </summary>
		public List<PatientStudyList> CycledPatientStudyList
		{
			// With no cycle controller a fresh empty list is returned, so callers need no null
			// check. Items added to that list are not kept anywhere.
			get
			{
				if (displayCycleController == null)
				{
					return new List<PatientStudyList>();
				}
				else
				{
					return displayCycleController.CycledPatientStudyList;
				}
			}
		}

		/// <summary>
		/// The tab (snapshot) list.
		/// </summary>
		public List<PatientStudyList> SetAsidePatientStudyList
		{
			get
			{
				if (displayCycleController == null)
				{
					return new List<PatientStudyList>();
				}
				else
				{
					return displayCycleController.SetAsidePatientStudyList;
				}
			}
		}

		public bool IsInitialized { get; private set; }

		/// <summary>
		/// Static, so the modality and body part lists are shared by all controllers and replaced
		/// wholesale by the setter.
		/// </summary>
		public static ArrayList AllowedModalitiesList
		{
			get
			{
				return m_listAllowedModalities;
			}
			set
			{
				m_listAllowedModalities = value;
			}
		}

		public static ArrayList BodyPartsList
		{
			get
			{
				return m_listBodyParts;
			}
			set
			{
				m_listBodyParts = value;
			}
		}

		#endregion
		#region Private Fields

		private int displayStudyInSpecifiedMonitor = -1;
		private static string lastImageViewerSettings;

		// Snapshot is the one with value of Progressive Report
		//this is a key info for data used for patient link
		private readonly Hashtable snapshotPatientIDTable = new Hashtable();		
		#region Image Options

		private readonly ZenlaDex.Pacs.Framework.IServiceConfiguration serviceConfiguration;

		private string softwareVersionAppServer = "";
		private readonly string manufacturerModelName = "";
		private readonly string manufacturer = "";
		private readonly string institutionName = "";

		#endregion

		private StudyImageViewerScripting scripting;

		private ImpersonationModes impersonationMode;
		private ZenlaDex.CompositeLayoutChooser.CompositeLayoutChooser chooser;

		private bool setWysiwygControlVisible;

		private bool patientChangeOccurred;

        private bool strictWorklist;
        private bool risThirdPartyDictation;

		// Study for which dictation had become pending
		private PacsStudy studyPendingDictationSync;

		/// <summary>
		/// Holds the latest ScreenToolbars per screen index. It is written on the viewer's callback
		/// and drained by OnToolbarUpdate, both under a lock on this table.
		/// </summary>
		private readonly Hashtable toolbarEvents = new Hashtable();
		private readonly ArrayList dictationArray = new ArrayList();
		private UidConflictController mUidConflictController;
		protected IRelevantPriors relevantPriors;
        private bool dictateComplete;
        private readonly ILoginSessionStore loginSessionStore;
        private readonly IDisplayModel displayModel;
		private IDisplayView displayView;
        private readonly IStudyRetrieveService studyRetrieveService;
        private Form displayViewParentFormForRemovingHandler;

		protected IPatientLinkingHandler patientLinkingHandler;
		private TeachingFileHandler teachingFileHandler;
		private KeystrokeMessageFilter keystrokeMessageFilter;

		// Cycle Control
		public ICycleController displayCycleController;
		private ZenlaDex.StatusBarControl.StatusBarController statusBarController;

		private DisplayWindowLevelDR displayWindowLevelDR;

		// Histogram Tool
		private HistogramController histogramTool;

		// Voxar integration
		private static Pacs.VoxarIntegration.IntegrationSession voxarIntegrationSession;

		// QUATENEX Emergency Access
		private ZenlaDex.WorkList.EmergencyAccessForm m_formEmergencyAccess;
        private readonly Uri imageMetaDataServiceUrl;
		private readonly Uri studyOpsServiceUrl;
		private readonly Uri imagePixelDataServiceUrl;
		private readonly Uri workListServiceUrl;
		private readonly Uri dicomScuServiceUrl;
		private readonly Uri printerServiceUrl;
		private readonly Uri reportServiceUrl;
		private ArrayList multiStudyDictateList;
		private string stationConfigurationXML;
		private KeyImageController keyImageController;
		private ISyncReport reportController;
		#endregion

		#endregion

		#region nested types

		// SelectionMapperToButton: DisplayController.DictationAndFeatures.cs holds the copy its callers (DisplayController.ShutDown.cs) fit; this older copy (static button-to-Selections map) is dropped.
		#endregion

		#region Private Constants / Fields

		private static SelectionMapperToButton selectionMapperToButton;
		#endregion

		#region Private Methods

		/// <summary>
		/// Stores the newest toolbar info for its screen under the lock, then queues
		/// OnToolbarUpdate on the viewer's thread with BeginInvoke. Example: two changes for screen
		/// 1 arrive before the first queued call runs. That call takes the newer info and removes
		/// the entry, and the second call finds nothing and returns.
		/// </summary>
		private void studyImageViewer_ToolbarChanged(ScreenToolbars toolbarInfo)
		{
			bool lockTaken = false;
			// Monitor.Enter with lockTaken and the matching Exit in finally behave like a lock
			// statement, so the lock is released even if the store throws.
			Monitor.Enter(toolbarEvents, ref lockTaken);
			try
			{
				toolbarEvents[toolbarInfo.ScreenIndex] = toolbarInfo;
			}
			finally
			{
				if (lockTaken)
					Monitor.Exit(toolbarEvents);
			}
			ImageViewer.BeginInvoke(new StudyImageViewer.ToolbarChangeEvent(OnToolbarUpdate), toolbarInfo);
		}

		private void studyImageViewer_InsufficientMemory()
		{
			FireApplicationEvent(this, new InsufficientMemoryEventArgs());
		}

		/// <summary>
		/// Scrit has begun executing.
		///</summary>
		/// <param name="id">the script's unique id within a session.</param>
		/// <param name="beginTime">time when script began executing.</param>
		private void studyImageViewer_TclScriptBegin(string id, Timestamp beginTime)
		{
			// Begin and end both send four arguments: the action name, the script id, the
			// formatted time and the output. At the start the output is an empty string, so both
			// messages have the same shape.
			string[] args = new string[]
			{
				"TCL_SCRIPT_BEGIN",
				id,
				beginTime.ToTimeString(Timestamp.TimeFormatPrecision),
				""
			};

			ContextServerAsyncWrapper.Instance.CallContextServer("DoAction", args);
		}

		private void studyImageViewer_TclScriptEnd(string id, Timestamp endTime, string output)
		{
			string[] args = new string[]
			{
				"TCL_SCRIPT_END",
				id,
				endTime.ToTimeString(Timestamp.TimeFormatPrecision),
				output
			};

			ContextServerAsyncWrapper.Instance.CallContextServer("DoAction", args);
		}

		private void studyImageViewer_ClearCycleList()
		{
			ClearWorkList();
		}

		/// <summary>
		/// Runs on the viewer's thread. It uses the newest stored info for the screen, not the
		/// argument it was queued with, and returns early if another call has already handled that
		/// screen.
		/// </summary>
		private void OnToolbarUpdate(ScreenToolbars toolbarInfo)
		{
			if (displayModel == null)
				return;

			lock (toolbarEvents)
			{
				toolbarInfo = toolbarEvents[toolbarInfo.ScreenIndex] as ScreenToolbars;
				if (toolbarInfo == null)
					return;
				toolbarEvents.Remove(toolbarInfo.ScreenIndex);
			}

			PacsStudy study = null;
			if (displayModel.CurrentPatient != null)
			{
				// The study is first looked up in the model's current patient. If that fails and
				// the context has a study UID, the shared study cache is tried. A cached study
				// whose patient is in the cycle controller but lacks it is added there in a
				// separate tab.
				study = displayModel.CurrentPatient.GetStudy(toolbarInfo.StudyContext);
                if(study == null && toolbarInfo.StudyContext.StudyUid != null)
                {
                    study = PacsStudyCache.GetInstance().GetPacsStudy(toolbarInfo.StudyContext);
                    if(study != null)
                    {
                        PatientStudyList patientStudyBeingProcessed = displayCycleController.GetPatient(study.PatientId);
                        if(study.GlobalStudyId != null && patientStudyBeingProcessed != null &&!patientStudyBeingProcessed.ContainsStudy(study))
                        {
                            displayCycleController.AddItem(study, AddItemAction.InSeparateTab);
                        }
                    }
                }
                // A signature that differs from the toolbar context is overwritten with the
                // context's signature. Studies with no id or no signature are left alone.
                if(study != null && study.GlobalStudyId != null && study.GlobalStudyId.Signature != null && !study.GlobalStudyId.Signature.Equals(toolbarInfo.StudyContext.Signature))
                {
                    study.GlobalStudyId.Signature = toolbarInfo.StudyContext.Signature;
                }

				// Modify KIN visibility
				foreach (Object controlObject in displayView.StandardToolbars[0].Controls)
				{
					DisplayToolbarButton button = controlObject as DisplayToolbarButton;
					if (button != null &&
						study != null &&
						button.FeatureID == (int)ImageAreaFeature.SnapshotEdit) //KeyImage
					{
                        bool ena = (!study.StudyIsOnCD && LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.IMAGE_AREA.SNAPSHOT_EDIT", study.GlobalStudyId));
						button.Feature.state = ena;
					}
				}
			}
			if (displayView == null)
				return;
			displayView.UpdateToolbars(toolbarInfo);

			if (null != displayView)
			{
				// Reports the resolved study, possibly null, as the active study for the screen
				// that raised the change.
				displayView_ActiveStudyChanged(toolbarInfo.ScreenIndex, study);
			}

			// Handle possible difference in toolbar bounds and region in image area that
			// is overlapped by the clinical window.
			if (ImageViewer != null)
			{
				// Collects one top toolbar rectangle per screen so the viewer can account for the
				// area the toolbars cover. Example: with 2 screens, indices 0 and 1 are read.
				System.Drawing.Rectangle[] rect = new System.Drawing.Rectangle[this.displayModel.NumberOfScreens];
				for (int i = 0; i < this.displayModel.NumberOfScreens; i++)
				{
					rect[i] = displayView.GetTopToolbarBounds(i);
				}
				ImageViewer.SetTopToolbarRect(rect, this.displayModel.NumberOfScreens);

				// Popups are shown again only when the toolbar in this update is visible; a hidden
				// toolbar leaves them as they are.
				if (toolbarInfo.Visible)
				{
					ShowPopups(Popups.Show);
				}
			}
		}

		/// <summary>
		/// Only the first standard toolbar is scanned, and only buttons whose feature is UserChat
		/// change.
		/// </summary>
		public void EnableChatButton(bool enabled)
		{
			foreach (Object controlObject in displayView.StandardToolbars[0].Controls)
			{
				DisplayToolbarButton button = controlObject as DisplayToolbarButton;
				//Chat button in top level toolbar 'ScreenTopLeft'
				if (button != null && button.FeatureID == (int)ImageAreaFeature.UserChat)
				{
					button.Feature.state = enabled;
				}
			}
		}
		#endregion

		#region Static Area

		/// <summary>
		/// Forwards the overlapped region to the viewer and does nothing when no viewer exists.
		/// </summary>
		public static void OnToolbarExpandOverStudyViewer(int ScreenNumber, string ToolbarName, Rectangle OverlappedRegion)
		{
			if (ImageViewer != null)
			{
				ImageViewer.ImageAreaOverlappedByClientWindow(ScreenNumber, ToolbarName, OverlappedRegion);
			}
		}

		/// <summary>
		/// All three accessors hand out the same static viewer under different types, and return
		/// null before a viewer is assigned.
		/// </summary>
		public static ISelection GetISelection()
		{
			return ImageViewer;
		}

		public static IExportFactory GetIExportFactory()
		{
			return ImageViewer;
		}

		public static StudyImageViewer GetStudyImageViewer()
		{
			return ImageViewer;
		}

		#endregion

		/// <summary>
		/// Returns null when there is no viewer; otherwise it returns the viewer's own selection
		/// XML.
		/// </summary>
		public string GetStudyViewerSelectionXML()
		{
			string sSelectionXML = null;

			if (ImageViewer != null)
			{
				sSelectionXML = ImageViewer.getSelectionXML();
			}

			return sSelectionXML;
		}

		/// <summary>
		/// Looks up the cache by a GlobalStudyId that carries only the viewer's study UID. When
		/// that UID is null or empty the lookup is skipped and null is returned.
		/// </summary>
		public PacsStudy GetMasterStudy()
		{
			PacsStudy ret = null;

			GlobalStudyId globalStudyId = new GlobalStudyId();

			if (!string.IsNullOrEmpty(ImageViewer.StudyUid))
			{
				globalStudyId.StudyUid = ImageViewer.StudyUid;
				ret = PacsStudyCache.GetInstance().GetPacsStudy(globalStudyId);
			}
			return ret;
		}

		public void LaunchHectecForStudy(ZenlaDex.Clinical.Data.GlobalStudyId studyUid)
		{
			if (ImageViewer != null)
			{
				ImageViewer.LaunchHectecForStudy(studyUid);
			}
		}

		/// <summary>
		/// The integer is cast straight to LogLevel. A C# enum cast does not check its range, so a
		/// number with no matching member is passed on as is.
		/// </summary>
		public void SetLoggingOptions(string logFile, int imageViewerLogLevel)
		{
			if (ImageViewer != null)
			{
				ImageViewer.SetLogFile(logFile);
				ImageViewer.SetLogLevel((LogLevel)imageViewerLogLevel);
			}
		}

		public void SetTimingLogLevel(int level)
		{
			if (ImageViewer != null)
			{
				ImageViewer.SetTimingLogLevel((LogLevel)level);
			}
		}

		public void SetInstrumentationLogLevel(int level)
		{
			if (ImageViewer != null)
			{
				ImageViewer.SetInstrumentationLogLevel((LogLevel)level);
			}
		}

		public void DumpImageAreaState()
		{
			if (ImageViewer != null)
			{
				ImageViewer.DumpState();
			}
		}

        /// <summary>
        /// Wraps the current static viewer in a new QCSelection on every call; the viewer may be
        /// null at that point.
        /// </summary>
        public IQCSelection GetQCSelection()
        {
            return new QCSelection(ImageViewer);
        }

	}
}
