/*
 * Coordinates the text area next to the image display. It owns the study list, patient info bar,
 * highlights, pre-study, study and post-study child controllers and keeps them in step with one
 * shared TaskData container. Callers construct it, set ComponentContainer and other options, then
 * call Initialize: phase one wires the TaskData events and builds the children, and phase two
 * embeds optional views and sets the schema. Selections arrive through ActiveWorkListItem, the
 * ISyncReport members, study-list events or report cycling, and each ends by loading TaskData.
 * TaskData's change notifications come back through UpdateViews and ClearModels and refresh the
 * children on the view's thread.
 */
#region Imports

using System;
using System.Linq;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Threading;
using Microsoft.Win32;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Ris.Framework;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.EndSessionDialog;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.Services.BackgroundService;
using ZenlaDex.TextArea.Views;

#endregion

namespace ZenlaDex.TextArea
{
	#region class TextAreaController

	/// <summary>
	/// Implements ISyncReport to exchange the shown study with an external selection controller. It
	/// handles three aggregator events: study list changes, archive retrievals and study attribute
	/// updates.
	/// </summary>
	public class TextAreaController : TextAreaBaseController, ISyncReport, IHandle<StudyListEvent>, IHandle<StudyRetrievedFromArchiveEvent>, IHandle<UpdateStudyAttributeEvent>
	{
        #region static 
        
        private static readonly log4net.ILog log =
			log4net.LogManager.GetLogger("ZenlaDex.TextArea.TextAreaController");

	    /// <summary>
	    /// The current user's registry location and value name, written at construction and removed
	    /// at shutdown; the value is stored as the integer 1.
	    /// </summary>
	    private const string OCONVPACK_REGISTRY_SUBKEY = @"Software\Microsoft\Shared Tools\Graphics Filters";
	    private const string OCONVPACK_REGISTRY_VALUE  = "Legacy Mode";
		/// <summary>
		/// Static, so every instance shares it. It collects which of StudyInfo and OrderInfo have
		/// arrived since the last study-list selection; see UpdateDataIfNecessary.
		/// </summary>
		private static TextAreaItem RecievedTextAreaItem = TextAreaItem.None;
		public delegate void CycleComplete();
		public delegate void StatusUpdateCallback(List<PacsStudy> studies, PacsStudyStatus status);
		public delegate void PriorityUpdateCallback(PacsStudy study);
		/// <summary>
		/// Signature used to re-post UpdateViews onto the view's thread through BeginInvoke.
		/// </summary>
		private delegate void UpdateViewsCallback(TextAreaItem updatedItem);

		#endregion

		#region Data members

		private ITextAreaModel			textAreaModel;
		private ITextAreaView			textAreaView;
		/// <summary>
		/// Read once per instance from the GUI setup; it selects the screen whose font sizes the
		/// font palette uses.
		/// </summary>
		private readonly int            _screenIndex = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;
		private Control					_primaryViewContainer;
		private ISyncReport				_externalStudySelectionController;
		/// <summary>
		/// Optional; when set, UpdateViews tells it which study is now shown, possibly null.
		/// </summary>
		private IKeyImageSync			keyImageSyncController;
		/// <summary>
		/// Handed in by the constructor and passed on to PostStudyController; it may be null, which
		/// OnStudyAvailable checks before use.
		/// </summary>
		private readonly KeyImageController	keyImageController; 
		private StudyListController		studyListController;
		private HighlightsController		_highlightsController;
		private PatientInfoBarController	_patInfoBarController;
		private PreStudyController		_preStudyController;
		private StudyController          _studyController;
		private PostStudyController		_postStudyController;
		/// <summary>
		/// Copied into the view during InitializePhase1, so it must be set before Initialize to
		/// have any effect there.
		/// </summary>
		private bool					_userHasConfigurationRights		= true;
		/// <summary>
		/// Last item accepted by the ActiveWorkListItem setter; report cycling and unsupported item
		/// types set it to null directly.
		/// </summary>
		private IWorkListItem			_activeWorkListItem;
		/// <summary>
		/// The TaskData instance taken from the model in InitializePhase1. Many members dereference
		/// it without a check, so they require Initialize to have run and ShutDown not to have run.
		/// </summary>
		private TaskData				_taskDataContainer;
		private ICdDataBroker			_cdDataBroker;
		/// <summary>
		/// How many times a failed StudyInfo request may be reissued per study uid; with 1, each
		/// study gets one retry.
		/// </summary>
		private const int				NUBER_OF_STUDY_INFO_REQUESTS_TO_RETRY	= 1;
		/// <summary>
		/// Maps study uid to retries already issued. StudyInfoLoadFailed seeds an entry at 0, and
		/// the ActiveWorkListItem setter raises it to 1 when it reissues. A later StudyInfo update
		/// for that uid, or ClearModels, removes it.
		/// </summary>
		private IDictionary				_failedStudyInfoRetries					= new Hashtable();
		private bool					_showTextAreaCloseButton;
		private bool					_initialised;
		/// <summary>
		/// These views are held here only so ShutDown can dispose whichever of them is set.
		/// </summary>
		private Control					tfFoldersView;
		private Control					tfSummaryView;
		private Control					tfDetailsView;
		private Control					tfCommentsView;
		private Control					keyImagesView;
		/// <summary>
		/// Static and shared. It stays true from a study-list selection until both header items
		/// have arrived; meanwhile StudyInfo and OrderInfo panel updates are held back.
		/// </summary>
		private static bool				NewStudySelection;

		/// <summary>
		/// Kept in fields so ShutDown can unsubscribe the same delegate instances that
		/// InitializePhase1 subscribed.
		/// </summary>
		private TaskData.ShownDataChangeEventHandler shownDataChangeHandler;
		private TaskData.ShownDataClearEventHandler shownDataCleared;

		/// <summary>
		/// Raised when report cycling in either direction gets no further report from TaskData.
		/// </summary>
		public event CycleComplete cycleComplete;

		/// <summary>
		/// Forwarded to PostStudyController only when both are assigned before Initialize.
		/// </summary>
		public ShowSubProgressLoginProgressHandler ShowSubProgressLoginProgress;
		public UpdateLoginSubProgressHandler UpdateLoginSubProgress;
		/// <summary>
		/// Handed to PostStudyController during InitializePhase1, so it should be filled before
		/// Initialize.
		/// </summary>
		private ArrayList _allowedModalities 	= new ArrayList();
        public ArrayList AllowedModalities
        {
            get { return _allowedModalities; }
            set { _allowedModalities = value; }
        }
        public bool RisThirdPartyDictation { get; set; }

        /// <summary>
        /// True when TaskData holds a work list item that is not a PacsStudy. It reads TaskData, so
        /// it requires InitializePhase1 to have run.
        /// </summary>
        public bool IsSignoffStudy
        {
            get { return (_taskDataContainer.WorkListItem != null && !(_taskDataContainer.WorkListItem is PacsStudy)); }
        }

		/// <summary>
		/// Re-pointed at the view on each marshalling call; it tests InvokeRequired and posts work
		/// with BeginInvoke onto the view's thread.
		/// </summary>
		private ISynchronizeInvoke		synchronizer;
		/// <summary>
		/// Set only while onPatientKeyMismatch re-assigns the current item, so the setter reloads a
		/// study it would otherwise skip as already shown.
		/// </summary>
		private bool forceToRefreshItem;
		/// <summary>
		/// Study uids already reloaded after a patient key mismatch. It is created on first use and
		/// entries are only ever added, so a non-empty uid is reloaded at most once per controller.
		/// </summary>
		private ArrayList itemsRefreshed;

		/// <summary>
		/// False for both a null and an empty shown uid.
		/// </summary>
		public bool HasShownStudyUid
		{
			get { return !(string.IsNullOrEmpty(_taskDataContainer.ShownStudyUid)); }
		}

	    private readonly IEventAggregator eventAggregator;

        #endregion Data members

        #region Constructor

        /// <summary>
        /// Construction stores the collaborators, registers this instance with the controller
        /// registry before any initialization, and makes sure the registry value exists.
        /// </summary>
        public TextAreaController(IEventAggregator eventAggregator, ITextAreaModel model, ITextAreaView view, KeyImageController keyImageController)
            : base(eventAggregator, model, view)
		{
			// Only model and view are validated; eventAggregator and keyImageController are stored
			// as given.
			if (model == null)
			{
				throw new ArgumentNullException("model");
			}
			if (view == null)
			{
				throw new ArgumentNullException("view");
			}
			textAreaModel = model;
			textAreaView = view;
            this.eventAggregator = eventAggregator;

			this.keyImageController = keyImageController;

			//Needed by the embedded reporting to work
			ControllerRegistry.Instance.TextAreaController = this;

			// Runs on every construction; an existing value is left as it is, so repeated
			// construction writes it at most once per user.
			CreateRegistryKeyForOconvPack();
		}

        #endregion Constructor

        #region Initialization

        #region IInitialize

        /// <summary>
        /// Uses the non-short-circuit &amp;, so phase two runs even when phase one reports a
        /// failure. With no views passed, phase two only sets the Empty schema and sizes the view.
        /// </summary>
        public override bool Initialize()
		{
			return InitializePhase1() & InitializePhase2(null, null, null, null, null, null, null);
		}

		/// <summary>
		/// Same two phases, but the supplied views are embedded into their named slots; any of them
		/// may be null.
		/// </summary>
		public bool Initialize(Control tfFoldersViewIn, Control tfSummaryViewIn, Control tfDetailsViewIn, Control tfCommentsViewIn, Control keyImagesViewIn, Control keywordsView, Form KeyWordsDialog)
		{
			return InitializePhase1() & InitializePhase2(tfFoldersViewIn, tfSummaryViewIn, tfDetailsViewIn, tfCommentsViewIn, keyImagesViewIn, keywordsView, KeyWordsDialog);
		}

		/// <summary>
		/// Steps run in a needed order. TaskData must be taken from the model before handlers
		/// attach to it and before the study list reads it. Children are built one by one, and a
		/// failure in one does not stop the rest.
		/// </summary>
		private bool InitializePhase1()
		{
			var success = true;

			// NOTE: Fonts and colors are initialized as a workaround:
			// The actual items (Control.Font / Control.Color) are not
			// being helt as a weak reference but as a normal reference
			// which means it keeps one of the views from being disposed.
			// By initializing the fonts/colors here, we can start using
			// these global instances instead of Control.Font or Control.Color.
			log.Info("InitializePhase1: initializing colours and fonts");
			InitialiseColorPallet();
			InitialiseFontPallet(_primaryViewContainer);
			log.Info("InitializePhase1: finished initializing colours and fonts");

			log.Info("InitializePhase1: creating model");
			// Sets the base controller's Model; the TextAreaModel property later casts it back.
			Model = textAreaModel;
            log.Info("InitializePhase1: finished creating model");

            shownDataChangeHandler = _taskDataContainer_ShownDataModified;
            shownDataCleared = _taskDataContainer_ShownDataCleared;

            // Register for TaskData notifications.
            _taskDataContainer = textAreaModel.TaskDataContainer;
            // Twelve TaskData events are subscribed here and ShutDown removes each of them, so any
            // handler added here needs a matching removal there.
            _taskDataContainer.ShownDataModified += shownDataChangeHandler;
            _taskDataContainer.ShownDataCleared += shownDataCleared;
            _taskDataContainer.StudyInfoLoadFailed += _taskDataContainer_StudyInfoLoadFailed;
            _taskDataContainer.currentStudiesUpdated += _taskDataContainer_currentStudiesUpdated;
            _taskDataContainer.enterpriseSearchStatus += _taskDataContainer_enterpriseSearchStatus;
            _taskDataContainer.enterpriseStudyCount += _taskDataContainer_enterpriseStudyCount;
            _taskDataContainer.StopSearch += _taskDataContainer_StopSearch;
            _taskDataContainer.studyPriorityUpdated += _taskDataContainer_studyPriorityUpdated;
            _taskDataContainer.updateReportCount += _taskDataContainer_updateReportCount;
            _taskDataContainer.activateReport += _taskDataContainer_activateReport;
            _taskDataContainer.studyCommentsUpdated += _taskDataContainer_studyCommentsUpdated;
            _taskDataContainer.updateGuiStatus += _taskDataContainer_updateGuiStatus;

            // create view
            log.Info("InitializePhase1: creating view");
            // Copied once, so changing UserHasConfigurationRights after Initialize does not reach
            // the view.
            textAreaView.UserHasConfigurationRights = _userHasConfigurationRights;
            textAreaView.LayoutChanged += textAreaView_LayoutChanged;

            // If the TextAreaController is associated with its own MagicView...
            if (Parent is TextAreaBaseController)
            {
                // When the parent is a TextAreaBaseController the view gets its own container
                // named TextArea. Otherwise it is placed in whatever ComponentContainer holds.
                InitializeView((TextAreaBaseView)textAreaView, "TextArea", textAreaModel);
            }
            else // ...it's associated with someone elses's MagicView.
            {
                // Since we have a MagicView we need to keep a referens to it.
                InitializeView((TextAreaBaseView)textAreaView, _primaryViewContainer, textAreaModel);
            }
            log.Info("InitializePhase1: finished creating view");

			// Event handlers.
			textAreaView.PassWidthOfKeyImages += OnPassWidthOfKeyImages;
			textAreaView.showAttachmentTabEvent += textAreaView_showAttachmentTabEvent;
            // TaskData gets the view as its synchronizer. The store captures the calling thread's
            // synchronization context, which is null on a thread without one, so Initialize is
            // expected to run on the UI thread.
            _taskDataContainer.Synchronizer = textAreaView;
            if (_taskDataContainer.TaskDataStore != null)
            {
                _taskDataContainer.TaskDataStore.SynchronizationContext = SynchronizationContext.Current;
            }
            textAreaView.restoreMaximizedWebTabPage += textAreaView_restoreMaximizedWebTabPage;
			textAreaView.showStudyComments += textAreaView_showStudyComments;

            // create items panel
            studyListController = new StudyListController(MainEventAggregator.Instance, new StudyListModel(), new StudyListView(EventAggregator)){Parent = this };
            // Study list requests for a source requery or an enterprise refresh are forwarded to
            // TaskData by the handlers below.
            studyListController.requerySources += StudyListControllerRequerySources;
            studyListController.refreshEnterpriseStudyList += StudyListControllerRefreshEnterpriseStudyList;
            // A failed child initialization only marks the result false; the remaining children
            // are still created.
            if (!studyListController.Initialize())
			{
				log.ErrorFormat("{0}Failed to initialize the StudyListController.", "InitializePhase1: ");
				success = false;
			}
            // Fills the study list from TaskData straight away, before any study is shown.
            studyListController.UpdateData(_taskDataContainer);
            log.Info("InitializePhase1: finished creating exam selector");

            // Create Patient Info Bar
            log.Info("InitializePhase1: creating patient info bar");
			_patInfoBarController = new PatientInfoBarController(eventAggregator
				, new PatientInfoBarModel()
				, new PatientInfoBarView(eventAggregator)
				, textAreaModel.FormDefinitions);
			// Copied at initialization, so ShowTextAreaCloseButton must be set before Initialize
			// to take effect.
			_patInfoBarController.ShowTextAreaCloseButton = _showTextAreaCloseButton;
			_patInfoBarController.Parent = this;
            if (!_patInfoBarController.Initialize())
			{
                log.ErrorFormat("{0}Failed to initialize the PatientInfoBar controller.", "InitializePhase1: ");
                success = false;
			}
            log.Info("InitializePhase1: finished creating patient info bar");

            // Create highlights controller
            log.Info("InitializePhase1: creating highlights controller");
			_highlightsController = new HighlightsController(textAreaModel.FormDefinitions);
			_highlightsController.Parent = this;
            if (!_highlightsController.Initialize())
			{
                log.ErrorFormat("{0}Failed to initialize the Highlights controller.", "InitializePhase1: ");
                success = false;
			}
            log.Info("InitializePhase1: finished creating highlights controller");
	            	
            // Create Pre-Study Controller
            log.Info("InitializePhase1: creating pre-study controller");
            _preStudyController = new PreStudyController(textAreaModel.FormDefinitions);
            _preStudyController.Parent = this;
            // Pre-study tab changes are watched so a scanned-request tab can maximize the order
            // split.
            _preStudyController.tabSelected += _preStudyController_tabSelected;
            if (!_preStudyController.Initialize())
            {
                log.ErrorFormat("{0}Failed to initialize the Pre-Study controller.", "InitializePhase1: ");
                success = false;
            }
            log.Info("InitializePhase1: finished creating pre-study controller");

            //Create Study Controller (is this the same as the Pre-Study Controller at the moment?)
            log.Info("InitializePhase1: creating study controller");
            // The study controller raises web-tab maximize and hide requests, which the handlers
            // below pass to the view.
            _studyController = new StudyController(EventAggregator, new StudyModel(), new StudyView(), textAreaModel.FormDefinitions){Parent = this};
            _studyController.maximizeWebTabs += _studyController_maximizeWebTabs;
            _studyController.hideWebTab += _studyController_hideWebTab;
            if (!_studyController.Initialize())
            {
                log.ErrorFormat("{0}Failed to initialize the Study controller.", "InitializePhase1: ");
                success = false;
            }
            log.Info("InitializePhase1: finished creating study controller");

            // Create Post-Study Controller
            log.Info("InitializePhase1: creating post-study controller");
            // Receives the logged-in user id, review-clip settings and allowed modalities as they
            // stand now, so those must be set before Initialize.
            _postStudyController = new PostStudyController(EventAggregator, new PostStudyModel(LoggedInUserID), new PostStudyView(RisUtilities.Instance), keyImageController){Parent = this
                ,AllowReviewClips = textAreaModel.AllowReviewClips, ReviewClipSeconds = textAreaModel.ReviewClipSeconds, AllowedModalities = _allowedModalities};
            // Previous and next report requests from post-study are carried out through TaskData
            // by the cycle handlers.
            _postStudyController.CyclePreviousReport += TextAreaController_cyclePreviousReport;
			_postStudyController.CycleNextReport += TextAreaController_cycleNextReport;
			_postStudyController.splitterMoved += _postStudyController_splitterMoved;
			// Called back when post-study detects a patient key mismatch; see
			// onPatientKeyMismatch.
			_postStudyController.OnPatientKeyMismatch = onPatientKeyMismatch;

            // Both handlers are required; if either is missing, neither is forwarded.
            if (ShowSubProgressLoginProgress != null && UpdateLoginSubProgress != null)
            {
                _postStudyController.ShowSubProgressLoginProgress = ShowSubProgressLoginProgress;
                _postStudyController.UpdateLoginSubProgress = UpdateLoginSubProgress;
            }

            if (!_postStudyController.Initialize())
            {
                log.ErrorFormat("{0}Failed to initialize the Post-Study controller.", "InitializePhase1: ");
                success = false;
            }
            log.Info("InitializePhase1: finished creating post-study controller");

			return success;
        }

		/// <summary>
		/// Makes sure the current user's key holds the named value. A missing key is created with
		/// the value 1, and an existing key without the value gets 1. An existing value is left
		/// unchanged whatever it holds. Registry errors are logged and swallowed, so construction
		/// does not fail here.
		/// </summary>
		public static void CreateRegistryKeyForOconvPack()
		{
		    try
		    {
				// Opened read-only; writes go through CreateSubKey, which opens the key for
				// writing when it already exists and only sets this one value.
				var regKey = Registry.CurrentUser.OpenSubKey(OCONVPACK_REGISTRY_SUBKEY);
		        if (regKey == null)
		        {
					//no key in windows registry then we create a new subkey and enter a proper value inside the subkey what ever exists inside the subkey is wiped away
					regKey = Registry.CurrentUser.CreateSubKey(OCONVPACK_REGISTRY_SUBKEY);
					regKey.SetValue(OCONVPACK_REGISTRY_VALUE, 1);
					regKey.Close();
		        }
		        else
		        {
					//we already have this key we will look for the value
					var regValue = regKey.GetValue(OCONVPACK_REGISTRY_VALUE);
					// Closed before deciding, since this read-only handle cannot be written to.
					regKey.Close();
		            if (regValue == null)
		            {
						//the value of the key doesn't exist then we create a new subkey and enter a proper value inside the subkey what ever exists inside the subkey is wiped away
						regKey = Registry.CurrentUser.CreateSubKey(OCONVPACK_REGISTRY_SUBKEY);
						//This is the value OconvPack will look for, for multi-threaded support
						regKey.SetValue(OCONVPACK_REGISTRY_VALUE, 1);
						regKey.Close();
					}
				}
		    }
		    catch (Exception ex)
		    {
		        log.Error("Failed to read or create registry key", ex);
		    }
		}

        /// <summary>
        /// Removes only the value, never the key, and only when both exist; errors are logged and
        /// swallowed so ShutDown carries on.
        /// </summary>
        private void DeleteRegistryKeyForOconvPack()
        {
            try
            {
                var regKey = Registry.CurrentUser.OpenSubKey(OCONVPACK_REGISTRY_SUBKEY, true);
                if (regKey != null) //don't do anything if no subkey exists inside of the registry
                {
                    var regValue = regKey.GetValue(OCONVPACK_REGISTRY_VALUE);
                    if (regValue != null) //value to remove exists
                    {
                        regKey.DeleteValue(OCONVPACK_REGISTRY_VALUE);
                    }
                    regKey.Close();
                }
            }
            catch (Exception ex)
            {
                log.Error("Failed to read or delete registry key", ex);
            }
        }

		/// <summary>
		/// Clears TaskData's cache for the current order, patient and study, then re-assigns the
		/// current item so it loads again. The uid is recorded before the reload, so a second
		/// mismatch on the same study returns early instead of reloading again. An empty uid skips
		/// that check and is reloaded each time.
		/// </summary>
		private void onPatientKeyMismatch()
		{
			if (itemsRefreshed == null)
			{
				itemsRefreshed = new ArrayList();
			}

			// These stay empty when they cannot be read. For example, when the current item is not
			// a PacsStudy, patient and study remain empty.
			var caseId = "";
			var patientId = "";
			var studyUid = "";

			try
			{
				PreStudyModel preStudyModel;
				// The order id is read only when the pre-study model is a PreStudyModel.
				if ((preStudyModel = _preStudyController.Model as PreStudyModel) != null)
				{
					caseId = preStudyModel.ShownOrderInfo.ID.IdText;
				}

				PacsStudy ps;
				if ((ps = _activeWorkListItem as PacsStudy) != null)
				{
					patientId = (ps.PatientId.PatientId);
					studyUid = (ps.GlobalStudyId.StudyUid);
				}

				//check if study is updated already
				if (studyUid != "" && itemsRefreshed.Contains(studyUid))
				{
					return;
				}

				itemsRefreshed.Add(studyUid);

				//Clear cache for the patient and study
				TaskData.Instance.ClearCacheInCaseOfPatientKeyMismatch(studyUid, caseId, patientId);

				//refresh only once on same patient
				forceToRefreshItem = true;
				// Re-assigning the same item reloads only because forceToRefreshItem is set;
				// without it, the setter returns when the uid is already shown.
				ActiveWorkListItem = _activeWorkListItem;
			}
			finally
			{
				// Reset in finally, so later assignments again skip the shown study even if the
				// reload throws.
				forceToRefreshItem = false;
			}
		}

        /// <summary>
        /// Embeds each supplied view into its named slot and combines the results, so one failed
        /// embed returns false while the others still run. It then sets the Empty schema. That
        /// dereferences the children created in phase one, so this must follow InitializePhase1.
        /// </summary>
        private bool InitializePhase2(Control tfFoldersViewIn, Control tfSummaryViewIn, Control tfDetailsViewIn, Control tfCommentsViewIn, Control keyImagesViewIn, Control keywordsView, Form KeyWordsDialog)
        {
            log.Info("InitializePhase2(): embedding views");

            var success = true;

            // embed view elements in the container views.
            // the contained views are owned by this instance of TextAreaController, but not its container
            if (tfFoldersViewIn != null)
            {
                // Plain assignment works because this is the first embed and success starts true.
                success = studyListController.EmbedChildViewControl("TeachFileSelector", tfFoldersViewIn);
            }
            if (tfSummaryViewIn != null)
            {
                success &= textAreaView.EmbedChildView("TeachFileHighlights", tfSummaryViewIn);
            }
            if (tfDetailsViewIn != null)
            {
                success &= textAreaView.EmbedChildView("TeachFileDescription", tfDetailsViewIn);
            }
            if (tfCommentsViewIn != null)
            {
                success &= textAreaView.EmbedChildView("TeachFileComments", tfCommentsViewIn);
            }
            if (keyImagesViewIn != null)
            {
                success &= textAreaView.EmbedChildView("KeyImages", keyImagesViewIn);
            }
						  // The keywords view goes into the study controller, while the keywords
						  // dialog goes into the text area view.
						  if(keywordsView != null)
						  {
				  				success &= _studyController.EmbedChildViewControl("KeyWords", keywordsView);
						  }
						  if (KeyWordsDialog != null)
						  {
				  				success &= textAreaView.EmbedChildView("KeyWordsDialog", KeyWordsDialog);
						  }

            // Pushes Empty to the view and every child; the post-study report viewer is hidden
            // because only RegularStudy shows it.
            ViewSchema = ViewSchemas.Empty;

            //Use this to correctly size the big note input areas
            textAreaView.InitializePhase2();

            // Initialized.
            if (!_initialised)
            {
                _initialised = true;
            }

            log.Info("InitializePhase2(): finished embedding views");

            return success;
        }

        /// <summary>
        /// Set the color pallet to be used for the colored controls ( not Windows controls ) to the same color pallet as Client.
        /// </summary>
        /// <returns></returns>
        public bool InitialiseColorPallet()
        {
            // Create a color pallet instance from Client.
			var colorPallet = new Quatenex.FentaRa.UI.WinForms.CooperControls.CooperColors.Palette
			{
				Background = GuiColors.TextareaBackground,
				Grey1 = GuiColors.TextareaBackgroundEditable,
				Grey2 = GuiColors.TextareaBorderFaint,
				Grey3 = GuiColors.TextareaBorderRegular,
				Grey4 = GuiColors.TextareaText,
				Highlight = GuiColors.TextareaTextEditingActive
			};

			// Load the color pallet to the non-Windows colored controls.
            Quatenex.FentaRa.UI.WinForms.CooperControls.CooperColors.LoadColorPalette(colorPallet);
            return true;
        }

        /// <summary>
        /// Set the font pallet to be used for the colored controls ( not Windows controls ) to the same font pallet as Client.
        /// </summary>
        /// <returns></returns>
        public bool InitialiseFontPallet(Control ctrl)
        {
            // Create a font pallet instance from Client.
			var fontPallet = new Quatenex.FentaRa.UI.WinForms.CooperControls.CooperFonts.FontPalette
			{
				SmallRegular = GuiFonts.SmallRegular(_screenIndex),
				SmallBold = GuiFonts.SmallBold(_screenIndex),
				SmallBoldUnderline = GuiFonts.SmallBoldUnderline(_screenIndex),
				NormalRegular = GuiFonts.NormalRegular(_screenIndex),
				NormalBold = GuiFonts.NormalBold(_screenIndex),
				NormalBoldUnderline = new Font(GuiFonts.NormalRegular(_screenIndex), FontStyle.Bold | FontStyle.Underline),
				LargeRegular = GuiFonts.LargeRegular(_screenIndex),
				LargeBold = GuiFonts.LargeBold(_screenIndex),
				ExtraRegular = GuiFonts.ExtraRegular(_screenIndex)
			};

			// Load the font pallet to the non-Windows colored controls.
            Quatenex.FentaRa.UI.WinForms.CooperControls.CooperFonts.LoadFontPalette(fontPallet);
            return true;
        }

        #endregion IInitialize

        #region ShutDownAndCleanup

        /// <summary>
        /// Tears down in a fixed order: child controllers, the view, the TaskData subscriptions,
        /// the model, the external sync references, held views, the registry value, and finally the
        /// base class. Each reference is nulled, so null-checked members do nothing afterwards.
        /// Members that dereference without a check must not be called after this.
        /// </summary>
        public override void ShutDown()
		{
			// Shut down all our owned controllers. (Child controllers, that we create.)

			// Highlights
			if (_highlightsController != null)
			{
				_highlightsController.ShutDown();
				_highlightsController = null;
			}

			// Pre Study
			if (_preStudyController != null)
			{
				_preStudyController.ShutDown();
				_preStudyController = null;
			}

            // Study
            if (_studyController != null)
            {
                _studyController.ShutDown();
                _studyController = null;
            }

			// Post Study
			if (_postStudyController != null)
			{
				_postStudyController.ShutDown();
				_postStudyController = null;
			}

			// Study List
			if (studyListController != null)
			{
				studyListController.ShutDown();
				studyListController = null;
			}

			// Patient Info Bar
			if (_patInfoBarController != null)
			{
				_patInfoBarController.ShutDown();
				_patInfoBarController = null;
			}

			// Shut down this view and dispose all data contained in this.view (UI controls).
			if (textAreaView != null)
			{
				// The view is shut down, then disposed, then dropped.
				textAreaView.ShutDown();
				textAreaView.Dispose();
				textAreaView = null;
			}
			
			// Clean up strong (normal) references.
			if (_taskDataContainer != null)
			{
                // Removes the stored delegate instances. The other handlers are method groups,
                // which compare equal by target and method, so removing them matches the earlier
                // subscriptions too.
                _taskDataContainer.ShownDataModified -= shownDataChangeHandler;
                _taskDataContainer.ShownDataCleared -= shownDataCleared;
                _taskDataContainer.StudyInfoLoadFailed -= _taskDataContainer_StudyInfoLoadFailed;
                _taskDataContainer.currentStudiesUpdated -= _taskDataContainer_currentStudiesUpdated;
                _taskDataContainer.updateReportCount -= _taskDataContainer_updateReportCount;
                _taskDataContainer.activateReport -= _taskDataContainer_activateReport;
                _taskDataContainer.StopSearch -= _taskDataContainer_StopSearch;
                _taskDataContainer.studyPriorityUpdated -= _taskDataContainer_studyPriorityUpdated;
                _taskDataContainer.updateGuiStatus -= _taskDataContainer_updateGuiStatus;
                _taskDataContainer.enterpriseSearchStatus -= _taskDataContainer_enterpriseSearchStatus;
                _taskDataContainer.enterpriseStudyCount -= _taskDataContainer_enterpriseStudyCount;
                _taskDataContainer.studyCommentsUpdated -= _taskDataContainer_studyCommentsUpdated;
                _taskDataContainer = null;
			}

			// Shut down the model
			if (textAreaModel != null)
			{
				textAreaModel.ShutDown();
				textAreaModel = null;
			}

			// Other.
			_externalStudySelectionController = null;
			keyImageSyncController = null;

			// Dispose teach folders selector
			if (tfFoldersView != null)
			{
				tfFoldersView.Dispose();
				tfFoldersView = null;
			}

			// Dispose teach summary view
			if (tfSummaryView != null)
			{
				tfSummaryView.Dispose();
				tfSummaryView = null;
			}

			// Dispose teach details view
			if (tfDetailsView != null)
			{
				tfDetailsView.Dispose();
				tfDetailsView = null;
			}

			// Dispose teach comments view
			if (tfCommentsView != null)
			{
				tfCommentsView.Dispose();
				tfCommentsView = null;
			}

			if (keyImagesView != null)
			{
				keyImagesView.Dispose();
				keyImagesView = null;
			}

            // The value is per user, so it is removed regardless of any other controller that may
            // still be running.
            DeleteRegistryKeyForOconvPack();

			// Shut down super class.   
			base.ShutDown();
		}

		#endregion ShutDownAndCleanup

		#endregion Initialization

        #region Properties

        /// <summary>
        /// Read only in InitializePhase1, where it is copied to the patient info bar.
        /// </summary>
        public bool ShowTextAreaCloseButton
		{
			get { return _showTextAreaCloseButton; }
			set { _showTextAreaCloseButton = value; }
		}

		/// <summary>
		/// Used in InitializePhase1 as the view's container when the parent is not a
		/// TextAreaBaseController; set it before Initialize.
		/// </summary>
		public Control ComponentContainer
		{
			get { return _primaryViewContainer; }
			set { _primaryViewContainer = value; }
		}

		public bool UserHasConfigurationRights
		{
			get { return _userHasConfigurationRights; }
			set { _userHasConfigurationRights = value; }
		}

		public string LoggedInUserID { get; set; }

		/// <summary>
		/// The setter also stores the broker on TaskData's static CdDataBroker, so the latest value
		/// set through any controller is the one TaskData uses.
		/// </summary>
		public ICdDataBroker CdDataBroker
		{
			get { return _cdDataBroker; }
			set
			{
				_cdDataBroker = value;
				TaskData.CdDataBroker = _cdDataBroker;
			}
		}

		public ISyncReport ExternalStudySelectionController
		{
			get { return _externalStudySelectionController; }
			set { _externalStudySelectionController = value; }
		}

		public IKeyImageSync KeyImageSyncController
		{
			set { keyImageSyncController = value; }
		}

		/// <summary>
		/// Assigning an item drives the text area. The setter picks the view schema, may ask the
		/// user to end a dictation session, and points the info bar and study list at the new
		/// study. It loads TaskData either in the already-listed branch or in the common step at
		/// the end, not in both. Assignments before initialization are dropped, as are
		/// re-assignments of the shown study unless a refresh is forced.
		/// </summary>
		public IWorkListItem ActiveWorkListItem
		{
			get { return _activeWorkListItem; }
			set
			{
				if (value == null)
				{
					log.DebugFormat("{0}Attempting to set a new active worklist item to null", "ActiveWorkListItem{set}: ");
				}
				else
				{
					log.DebugFormat("{0}Attempting to set a new active worklist item with study uid: {1} ", "ActiveWorkListItem{set}: "
					                 , value.GlobalStudyId == null ? "<GlobalStudyId is null>" : value.GlobalStudyId.StudyUid );
				}

				// Only two children are checked; before InitializePhase1 both are null, so the
				// value is not even stored.
				if (_patInfoBarController == null || studyListController == null)
				{
					log.Debug("ActiveWorkListItem{set}: setup not complete, ActiveWorkListItem not set");
					return;
				}

				// if the active item changes, make sure we reset the current report schema type selected (i.e. switch back to Regular Report view).
				if (value == null || _activeWorkListItem == null || !value.PatientId.Equals(_activeWorkListItem.PatientId))
				{
					SetActiveTab(ViewSchemas.RegularStudy);
				}

                _activeWorkListItem = value;

				// Reports use the regular schema. Studies use the teaching-file schema when
				// flagged. Any other type leaves the schema as it was.
				if (_activeWorkListItem is Report)
				{
					ViewSchema = ViewSchemas.RegularStudy;
				}
				else if (_activeWorkListItem is PacsStudy)
				{
					// since we don't know yet if we have a teaching file (Description) or a regular (Report) study at this point, play it safe and check the IsATeachingFile
					// property on the work list item
					if (_activeWorkListItem.IsATeachingFile)
					{
						ViewSchema = ViewSchemas.TeachingFile;
					}
					else
					{
						ViewSchema = ViewSchemas.RegularStudy;
					}
				}

				var pacsStudy = _activeWorkListItem as PacsStudy;
				var reportItem = _activeWorkListItem as Report;
				var sameStudy = false;
				// Cleared first, so reports, null and unsupported types leave the info bar with no
				// active uid.
				_patInfoBarController.ActiveItemUid = ""; //set to empty string as default

				if (pacsStudy != null) //if the new item is a study
				{
					bool isNewPatient = false;


					List<StudyListItem> studyList = studyListController.GetAllItems();
					var NewActiveStudyUid = pacsStudy.GlobalStudyId.StudyUid; //get id of the new item
					// Example: shown uid A and new uid A, not forced. Only the tab, schema and
					// _activeWorkListItem changes above take place; nothing is loaded and no
					// change event fires.
					if (!forceToRefreshItem && _taskDataContainer.ShownStudyUid == NewActiveStudyUid) //return if attempting to show same StudyUid
					{
						log.Debug("ActiveWorkListItem{set}: Already showing study; doing nothing further.");
						return;
					}

					//                   embeded reporting and another study is selected from work list
					if (ControllerRegistry.Instance.TypedOrOnlineController != null)
					{
						// Created up front, but shown only when a patient switch happens during a
						// running dictation.
						var endSessionDialog = new EndSessionDialogController();

						// The two static flags mark a switch already handled elsewhere. In that
						// case the dialog is skipped and both flags are reset, so the next switch
						// is checked again.
						if (!EndSessionDialogController.IsPatientSwitchByImageArea && !EndSessionDialogController.IsCurrentPatientSwitchByWorkList)
						{
							// isNewPatient is decided by the first list entry whose ids can be
							// compared: global patient ids when both are set, otherwise local ids.
							// A null id on either side stops the scan with false. Example: first
							// entry G1 and new study G2 gives true; both global ids empty but
							// local ids P1 and P1 gives false.
							if (studyList != null)
								foreach (StudyListItem studyListItem in studyList)
								{
									if (studyListItem.PatientId == null || pacsStudy.PatientId == null)
									{
										break;
									}

									if (!string.IsNullOrEmpty(studyListItem.PatientId.GlobalPatientId) && !string.IsNullOrEmpty(pacsStudy.PatientId.GlobalPatientId))
									{
										isNewPatient = studyListItem.PatientId.GlobalPatientId != pacsStudy.PatientId.GlobalPatientId;
										break;
									}
									if (!string.IsNullOrEmpty(studyListItem.PatientId.PatientId) && !string.IsNullOrEmpty(pacsStudy.PatientId.PatientId))
									{
										isNewPatient = studyListItem.PatientId.PatientId != pacsStudy.PatientId.PatientId;
										break;
									}
								}

							bool pressedOk; 
							// Only a new patient during a running dictation prompts the user. OK
							// saves the dictation and continues. Any other answer abandons the
							// switch before the info bar, study list and TaskData move to the new
							// study.
							if (isNewPatient && EmbeddedReportingContext.Instance.EmbeddedReportingModel !=null && EmbeddedReportingContext.Instance.EmbeddedReportingModel.IsCurrentlyDictating)
							{
								pressedOk = endSessionDialog.DoShow();
								if(pressedOk) //persist dictation if speech is not empty
								{
									endSessionDialog.PersistOngoingDictation();									
								}
								else
								{
									return;
								}
							}
						}
						else
						{
							EndSessionDialogController.IsPatientSwitchByImageArea = false;
							EndSessionDialogController.IsCurrentPatientSwitchByWorkList = false;
						}
					}

					// From here the info bar and study list point at the new study, even if
					// loading fails below.
					_patInfoBarController.ActiveItemUid = NewActiveStudyUid;
					studyListController.CurrentGlobalStudyId = pacsStudy.GlobalStudyId;

					if ((_taskDataContainer != null))
					{
						//check if study is already here (here also means that the study can't be a teaching file, because it then wouldn't be visible here
						log.Debug("ActiveWorkListItem{set}: checking if study is already here");
						var replacePacsStudyId = "";
						// TaskData fills the ref argument. A non-empty value, together with a
						// study that has no remote AE title, makes the listed remote entry give
						// way to this local one.
						sameStudy = _taskDataContainer.StudyListContains(NewActiveStudyUid, ref replacePacsStudyId);
					    log.Debug($"ActiveWorkListItem{{set}}: finished checking if study is already here, isInCurrentStudyList is {sameStudy}");

						if (sameStudy)
						{
							// remove the local study from the List. It will be readded after retrieval from PACS
							if (replacePacsStudyId != "" && pacsStudy.RemoteAeTitle == "")
							{
								_taskDataContainer.ReplaceRemoteStudy(NewActiveStudyUid);
							}

							// Loads TaskData here for a study already in the list; sameStudy then
							// stops the common step at the end from loading it a second time.
							if (forceToRefreshItem || NewActiveStudyUid != _taskDataContainer.ShownStudyUid)
							{
								//set embedded dictation area enabled state to false
								if (ViewRegistry.Instance.EmbeddedReportingView != null)
								{
									// Disables the embedded reporting area while the new study
									// loads.
									ViewRegistry.Instance.EmbeddedReportingView.UpdateUserInterface = false;
								}

								_taskDataContainer.SetFromWorkListItem(_activeWorkListItem);
							}
						}

						//check if retry for study info retrieval
						if (_failedStudyInfoRetries.Contains(NewActiveStudyUid))
						{
							// Example: a failed load seeds 0. The next selection of that study
							// finds 0 below the limit of 1, stores 1 and reissues the request.
							// Later selections find 1 and do nothing more.
							var tries = (int)_failedStudyInfoRetries[NewActiveStudyUid];

							if (tries < NUBER_OF_STUDY_INFO_REQUESTS_TO_RETRY)
							{
								log.Debug("ActiveWorkListItem{set}:  study " + NewActiveStudyUid + " StudyInfo retrieval is being reissued");
								_failedStudyInfoRetries[NewActiveStudyUid] = tries + 1;
								_taskDataContainer.RequestStudyInfo(NewActiveStudyUid);
							}
						}
				}
				}
				else if (reportItem != null)
				{
					if (_taskDataContainer != null)
					{
						// A report is looked up by its corresponding study uid. If that study is
						// listed, the report is loaded now; otherwise it is loaded in the common
						// step below.
						sameStudy = _taskDataContainer.StudyListContains(reportItem.CorrespStudyUid);

						//Need to label this report
						if (sameStudy)
						{
							_taskDataContainer.SetFromWorkListItem(_activeWorkListItem);
						}
					}
				}

                else if (value != null)
                {
                    // The unsupported item is logged and dropped. The change event below still
                    // carries the original value, and TaskData is then loaded with null.
                    log.ErrorFormat("{0}Unexpected type of WorkListItem {1}", "ActiveWorkListItem{set}: ", value.GetType());
					_activeWorkListItem = null;
                }
				else
				{
					// No item!
					studyListController.CurrentGlobalStudyId = null;
				}

				//publish an event that shows that the highlighted study has been changed
				//this event will cause the selected row in the worklist to highlight, if current worklist is OccWorklist
				log.Debug("ActiveWorkListItem{set}: firing active item changed event");
				// Fires for every assignment that reaches this point, null included; the early
				// returns above skip it.
				FireApplicationEvent(this, new ActiveItemChangedEventArgs(value, null));
			    // Clearing the selection also closes the report options dialog if it is open.
			    if (value == null && ControllerRegistry.Instance.TypedOrOnlineController != null &&
			        ControllerRegistry.Instance.TypedOrOnlineController.IsReportOptionsDialogOpen)
			    {
			        ControllerRegistry.Instance.ReportOptionsDialogController.CloseDialog();
			    }
                log.Info("ActiveWorkListItem{set}: finished firing active item changed event");
				try
				{
                    // Common load for everything not handled above: studies not yet listed,
                    // reports whose study is not listed, null and unsupported types. The
                    // synchronizer is set again first.
                    if (!sameStudy && _taskDataContainer != null)
                    {
                        _taskDataContainer.Synchronizer = textAreaView;
                        _taskDataContainer.SetFromWorkListItem(_activeWorkListItem);
                    }
				}
				catch (DataRetrievalException ex)
				{
					// Make sure we have a TaskData present and the data loaded.
					_taskDataContainer = TaskData.Instance;
					// After a retrieval failure, the controller switches to the TaskData singleton
					// and then tells the user through an application event.
					NotifyUserAboutException(ex);
				}
			}
		}

		/// <summary>
		/// ReportCycleListExists returns false after this.
		/// </summary>
		public void ClearReportCycleList()
		{
			_taskDataContainer.ReportCycleList = null;
		}

		#endregion Properties

        #region Functions

        public void AddOpenStudy(IWorkListItem item)
		{
			if (studyListController != null)
			{
				studyListController.AddOpenStudy(item);
			}
		}

		/// <summary>
		/// Rebuilds the markers from scratch: existing ones are cleared first, then each open item
		/// and each visible study is marked. With no study list controller, nothing is marked.
		/// </summary>
		public void AddOpenStudies(StudyCollection studyList, List<PacsStudy> studiesInView)
		{
			//Clear any existing open marks
			ClearViewMarkers();

			if (studyListController != null)
			{
				foreach (var wli in studyList)
				{
					studyListController.AddOpenStudy(wli);
				}

				foreach (var s in studiesInView)
				{
					studyListController.AddVisibleStudy(s);
				}
			}
		}

		public void ClearViewMarkers()
		{
			if (studyListController != null)
			{
				studyListController.ClearViewMarkers();
			}
		}

		/// <summary>
		/// Unlike its neighbours this has no null check, so it requires Initialize to have run and
		/// ShutDown not to have run.
		/// </summary>
		public void RemoveOpenStudy(IWorkListItem item)
		{
			studyListController.RemoveOpenStudy(item);
		}

		/// <summary>
		/// The getter reads the view. The setter pushes the schema to the view, pre-study, study
		/// and info bar without checks, so it needs InitializePhase1 to have run. Post-study is
		/// optional, and its report viewer is shown only for RegularStudy; TeachingFile and Empty
		/// hide it.
		/// </summary>
		public ViewSchemas ViewSchema
		{
			get 
			{
				return textAreaView.ViewSchema;
			}
			set
			{
				textAreaView.ViewSchema = value;
				_preStudyController.ViewSchema = value;
                _studyController.ViewSchema = value;
				_patInfoBarController.ActiveViewSchema = value;

				if (_postStudyController != null)
				{
					_postStudyController.ViewSchema = value;
					_postStudyController.ReportViewerVisible = value == ViewSchemas.RegularStudy;
				}
			}
		}

		/// <summary>
		/// Re-posts itself onto the view's thread when called from another thread, then handles
		/// only the PacsStudy items of the event. Status and reading-physician updates are applied
		/// and other attributes are ignored. The value is cast according to the attribute, so a
		/// value of the wrong type throws.
		/// </summary>
		public void HandleEvent(UpdateStudyAttributeEvent e)
		{
			synchronizer = textAreaView;
			if (synchronizer.InvokeRequired)
			{
				synchronizer.BeginInvoke(new Action<UpdateStudyAttributeEvent>(HandleEvent), new object[] { e });
				return;
			}

			var studies = e.Items.OfType<PacsStudy>().ToList();

			switch (e.Attribute)
			{
				case StudyUpdateAttributes.Status: UpdateStudyStatus(studies, (PacsStudyStatus)e.Value);
					break;
				case StudyUpdateAttributes.PhysicianReadingStudy: RefreshRadiologist(studies, (string)e.Value);
					break;
				default: break;
			}
		}

		/// <summary>
		/// Writes the new status into the shown study and into matching entries of the
		/// current-and-prior and previous lists. Only the shown study triggers a view refresh, once
		/// per matching updated study. List entries are changed in place without redrawing the
		/// study list.
		/// </summary>
		private void UpdateStudyStatus(List<PacsStudy> updatedStudies, PacsStudyStatus status)
		{
			//for each of the studies that were updated,
			//start with the study data that is being shown and see if we need to update it
			//part of the initial thinking was that this might get called so frequently that we might have to just 
			//update data in the corresponding rows without doing a requery
			if (_taskDataContainer.ShownStudyInfo != null)
			{
				foreach (var s in updatedStudies)
				{
					if (_taskDataContainer.ShownStudyInfo.GlobalStudyId == s.GlobalStudyId)
					{
						_taskDataContainer.ShownStudyInfo.PacsStatus = status;
						UpdateViews(TextAreaItem.StudyInfo);
					}
				}
			}

			var studylistItems = new List<StudyListItem>();
			if (_taskDataContainer.ShownCurrentAndPriorStudies != null)
				studylistItems.AddRange(_taskDataContainer.ShownCurrentAndPriorStudies);
			if (_taskDataContainer.ShownPreviousStudies != null)
				studylistItems.AddRange(_taskDataContainer.ShownPreviousStudies);
			foreach (var listItem in studylistItems)
			{
				foreach (var updatedStudy in updatedStudies)
				{
					if (listItem.StudyInfo.GlobalStudyId == updatedStudy.GlobalStudyId)
					{
						listItem.StudyInfo.PacsStatus = status;
					}
				}
			}
		}

		/// <summary>
		/// Every study is passed to the study list. Only the shown one also has its StudyInfo,
		/// views and attribute table updated. The attribute is overwritten when present and added
		/// when absent, so repeated updates leave a single entry.
		/// </summary>
		private void RefreshRadiologist(List<PacsStudy> studies, string user)
		{
			foreach (var study in studies)
			{
				if (_taskDataContainer.ShownStudyInfo != null
					&& _taskDataContainer.ShownStudyInfo.GlobalStudyId == study.GlobalStudyId)
				{
					_taskDataContainer.ShownStudyInfo.PhysicianReadingStudy = user;
					UpdateViews(TextAreaItem.StudyInfo);

					if (study.Attributes.Contains("study.name_of_physicians_reading_study"))
					{
						study.Attributes["study.name_of_physicians_reading_study"] = user;
					}
					else
					{
						study.Attributes.Add("study.name_of_physicians_reading_study", user);
					}
				}

				studyListController.RefreshRadiologist(study, user);
			}
		}

		/// <summary>
		/// Runs the update on the view's thread: it is queued when called from another thread and
		/// run at once otherwise.
		/// </summary>
		public void UpdateStudyPriority(PacsStudy study)
		{
			synchronizer = textAreaView;
			if (synchronizer.InvokeRequired)
			{
				PriorityUpdateCallback priorityUpdateCallback = UpdateStudyPriorityCallback;
				synchronizer.BeginInvoke(priorityUpdateCallback, new object[] { study });
			}
			else
			{
				UpdateStudyPriorityCallback(study);
			}
		}

		/// <summary>
		/// The priority is read from the study's column data; a missing or non-string entry logs an
		/// error and changes nothing. Otherwise the shown study and matching list entries are
		/// updated. When the current list exists, the study list row is updated and redrawn.
		/// </summary>
		private void UpdateStudyPriorityCallback(PacsStudy study)
		{
			//check if we have a valid priority
			var priority = study.ColumnData["study.study_priority_id"] as string;
			if (priority == null)
			{
				log.Error("UpdateStudyPriorityCallback(): could not update study priority");
				return;
			}
			log.Debug("UpdateStudyPriorityCallback(): updating priority to: " + priority);

			//start with the study data that is being shown and see if we need to update it
			//part of the initial thinking was that this might get called so frequently that we might have to just 
			//update data in the corresponding rows without doing a requery
			if (_taskDataContainer.ShownStudyInfo != null)
				if (_taskDataContainer.ShownStudyInfo.GlobalStudyId == study.GlobalStudyId)
				{
					_taskDataContainer.ShownStudyInfo.PriorityID = priority;
					UpdateViews(TextAreaItem.StudyInfo);
				}
			var studylistItems = new List<StudyListItem>();
			if (_taskDataContainer.ShownCurrentAndPriorStudies != null)
				studylistItems.AddRange(_taskDataContainer.ShownCurrentAndPriorStudies);
			if (_taskDataContainer.ShownPreviousStudies != null)
				studylistItems.AddRange(_taskDataContainer.ShownPreviousStudies);
			foreach (var listItem in studylistItems)
			{
				if (listItem.StudyInfo.GlobalStudyId == study.GlobalStudyId)
					listItem.StudyInfo.PriorityID = priority;
			}

			if (_taskDataContainer.ShownCurrentAndPriorStudies != null)
			{
				studyListController.UpdateStudyPriority(study);
				UpdateViews(TextAreaItem.StudyList);
			}
		}

		/// <summary>
		/// False before initialization and after ShutDown, because TaskData is null then.
		/// </summary>
		public bool StudyDataLoaded
		{
			get { return (_taskDataContainer != null && _taskDataContainer.StudyLoaded); }
		}

		#endregion Functions

		/// <summary>
		/// Returns an empty list rather than null when there is no study list controller.
		/// </summary>
		public List<StudyListItem> GetAllItems()
		{
			if (studyListController != null)
				return studyListController.GetAllItems();

			return new List<StudyListItem>();
		}

		public void SetActiveTab(ViewSchemas activeSchema)
		{
			if (studyListController != null)
			{
				studyListController.ActiveTab = activeSchema;
			}
		}

		/// <summary>
		/// Dereferences the info bar without a check, so it requires initialization.
		/// </summary>
		public void UpdateTeachingFileInfoBar(string patientName, string patientAge, string patientSex,
                                             string specialty, string bodyPart, string modality, string stationName, string studyUid)
		{
            _patInfoBarController.UpdateTeachingFileInfoBar(patientName, patientAge, patientSex, specialty, bodyPart, modality, stationName,studyUid);
		}

		public void ClearTeachingFileInfoBar()
		{
			_patInfoBarController.ClearTeachingFileInfoBar();
		}

		/// <summary>
		/// Visibility is read from the study list alone, but written to both the study list and the
		/// post-study controller.
		/// </summary>
		public bool IsVisible
		{
			get
			{
				return studyListController != null && studyListController.IsVisible;
			}
			set
			{
				if (studyListController != null)
				{
					studyListController.IsVisible = value;
				}

				if (_postStudyController != null)
				{
					_postStudyController.IsVisible = value;
				}
			}
		}

		public void StartDictationFromImageArea()
		{
			if (_postStudyController != null)
			{
				_postStudyController.StartDictationFromImageArea();
			}
		}

		/// <summary>
		/// Only stored on the model.
		/// </summary>
		public void SetSignOffSettings(bool accelerateViewing)
		{
			textAreaModel.AccelerateViewing = accelerateViewing;
		}

		#region ISyncReport
		void ISyncReport.FinishedLoading(GlobalStudyId globalStudyId)
		{
        }

		/// <summary>
		/// Selects the listed study with this uid unless it is already the active PacsStudy, then
		/// reports the result to the external controller. The result is true whenever the scan
		/// finishes without an exception, even if no entry matched. A null id returns without
		/// reporting.
		/// </summary>
		void ISyncReport.ShowReport(GlobalStudyId globalStudyId)
		{
			if (globalStudyId == null)
				return;

			var nSync = false;

			try
			{
				var allItems = studyListController.GetAllItems();
				foreach (var listItem in allItems)
				{
					if (globalStudyId.StudyUid == listItem.StudyInfo.GlobalStudyId.StudyUid)
					{
						if( ActiveWorkListItem != null && ActiveWorkListItem is PacsStudy && ((PacsStudy) ActiveWorkListItem).GlobalStudyId.StudyUid == globalStudyId.StudyUid)
						{
							//this means that we are requesting a row select on the study list, but this results in an
							//infinite loop as the selected row has already changed, since it was changed from the study list
							//So we skip here
							log.Debug("IsyncReport.ShowReport(): We were asked to select a study in the study list here but the study we were asked to select is already the active work list item");
							break;
						}
						SelectNewStudyInStudyList(listItem);
						break;
					}
				}
				nSync = true;
			}
			catch (Exception e)
			{
				log.Error("IsyncReport.ShowReport(): Failed updating the selected item in the StudyList: \n", e);
				nSync = false;
			}

			if (ExternalStudySelectionController != null)
			{
				ExternalStudySelectionController.StudyInSync(nSync);
			}

	    }
		
		/// <summary>
		/// Null when TaskData or its shown study info is missing.
		/// </summary>
		GlobalStudyId ISyncReport.ShownStudy
		{
			get
			{
				GlobalStudyId globalStudyId = null;
				if (_taskDataContainer != null && _taskDataContainer.ShownStudyInfo != null)
					globalStudyId = _taskDataContainer.ShownStudyInfo.GlobalStudyId;
				return globalStudyId;
			}
		}
		
		/// <summary>
		/// Only mirrors the sync flag onto the info bar.
		/// </summary>
		void ISyncReport.StudyInSync(Boolean nSync)
		{
			if (_patInfoBarController != null)
				_patInfoBarController.ShownStudyIsInSync = nSync;
		}
		#endregion
		
		/// <summary>
		/// A DataRetrievalException keeps its own error type; any other exception is reported as an
		/// unexpected text area error.
		/// </summary>
		private void NotifyUserAboutException(Exception ex)
		{
            NotifyUserEventArgs notifyUserEventArgs;

            if (ex is DataRetrievalException)
            {
                DataRetrievalException exception = (DataRetrievalException)ex;
                notifyUserEventArgs = new NotifyUserEventArgs(exception.ErrorType
                                            , exception);
            }
            else
			{
				log.ErrorFormat("{0}Fall through: unexpected kind of error.", "NotifyUserAboutException: ");
				notifyUserEventArgs = new NotifyUserEventArgs(NotifyUserEventArgs.Errors.UnexpectedTextAreaError, ex);
            }

            FireApplicationEvent(this, notifyUserEventArgs);
		}

		/// <summary>
		/// Two independent checks. A local-source or add-image event selects the item, and a remove
		/// event takes teaching-file items out of the study list model. Items of a patient not
		/// linked to the active item are ignored; with no active item, any patient is accepted. A
		/// local remove event passes both checks, so it selects the item before removing it.
		/// </summary>
		public void HandleEvent(StudyListEvent args)
		{
			if (args.EventSource == StudyListLocation.Local || args.Action == StudyListAction.AddImage)
			{
				var localStudyListItem = (StudyListItem)args.ListItem;

				if (localStudyListItem == null ||
					(_activeWorkListItem != null && !PatientLinkManager.Instance.ArePatientIdsLinked(localStudyListItem.PatientId, _activeWorkListItem.PatientId)))
					return;

				if (localStudyListItem.IsATeachingFile)
				{
					ViewSchema = ViewSchemas.TeachingFile;
				}
				else
				{
					ViewSchema = ViewSchemas.RegularStudy;
				}

				SelectNewStudyInStudyList(localStudyListItem);
			
			}
			if( args.Action == StudyListAction.Remove)
			{
				var localStudyListItem = (StudyListItem)args.ListItem;

				if( localStudyListItem.IsATeachingFile)
				{
					RemoveStudyListItem(localStudyListItem);
				}
			}
		}

		private void RemoveStudyListItem(StudyListItem item)
		{
			studyListController.RemoveStudyListItemFromModel(item);
		}

		/// <summary>
		/// Removes only the first entry whose global id equals the study's; entries without an id
		/// are skipped.
		/// </summary>
		public void RemovePacsStudy(PacsStudy pacsStudy)
		{
			var items = studyListController.GetAllItems();

			foreach (var item in items)
			{
				if (null != item.GlobalStudyId && item.GlobalStudyId.Equals(pacsStudy.GlobalStudyId))
				{
					RemoveStudyListItem(item);
					break;
				}
			}
		}

		/// <summary>
		/// Handles a study becoming available locally. For the active patient, a study not yet
		/// listed triggers a fresh current-and-prior query. A listed study known as a report or
		/// from a remote source is replaced by the local copy, and any listed study is announced.
		/// With notify set and the study active, the external controller and key images are
		/// refreshed.
		/// </summary>
		public void OnStudyAvailable(PacsStudy study, bool notify)
		{
			var replace = false;
			var remoteAeTitle = "";

			if (_taskDataContainer == null || study == null)
				return;

			if (ActiveWorkListItem != null && ActiveWorkListItem.PatientId != null && ActiveWorkListItem.PatientId.Equals(study.PatientId))
			{
				if (!_taskDataContainer.StudyListContains(study.GlobalStudyId.StudyUid))
					_taskDataContainer.RequestCurrentAndPriorStudies();
			}

			// TaskData fills replace and remoteAeTitle from the listed entry.
			if (_taskDataContainer.StudyListContains(study.GlobalStudyId.StudyUid, ref replace, ref remoteAeTitle))
			{
				if (replace || !string.IsNullOrEmpty(remoteAeTitle))
				{
					log.Debug("OnStudyAvailable: Study is in the exam list as a report, replacing it with the local copy: " + study.GlobalStudyId);
					_taskDataContainer.ReplaceRemoteStudy(study.GlobalStudyId.StudyUid);
					// The study is looked up in the cache, and the returned object is not kept
					// here.
					PacsStudyCache.GetInstance().GetPacsStudy(study.GlobalStudyId);
				}

				//Publish an event that a study(possibly a report) has come to local database, meaning it should be reactivated(signed off
				EventAggregator.Publish(new StudyAvailabilityUpdatedEvent(study));
				
				//if the study is opened in textArea notify keyimageController
				if (notify && ActiveWorkListItem != null && ActiveWorkListItem is PacsStudy &&
					((PacsStudy) ActiveWorkListItem).GlobalStudyId.Equals(study.GlobalStudyId))
				{
					if (_externalStudySelectionController != null)
					{
						_externalStudySelectionController.ShowReport(study.GlobalStudyId);
					}
					if (keyImageController != null)
					{
						keyImageController.RefreshKeyImagesIfStudyInView(study.GlobalStudyId);
					}
				}
            }
		}

		/// <summary>
		/// Loads a study picked from the study list unless it is already shown. It resets the
		/// header accumulator and raises NewStudySelection, so panel updates wait until StudyInfo
		/// and OrderInfo both arrive. It clears every model except the study list, so the list
		/// stays in place during the load.
		/// </summary>
		private void SelectNewStudyInStudyList(StudyListItem listItem)
		{
			if (_taskDataContainer != null && _taskDataContainer.ShownStudyUid != listItem.StudyInfo.GlobalStudyId.StudyUid)
			{
				try
				{
					RecievedTextAreaItem = TextAreaItem.None;
					NewStudySelection = true;
					ClearModels(false);

					//set embedded dictation area enabled state to false
					if (ViewRegistry.Instance.EmbeddedReportingView != null)
					{
						ViewRegistry.Instance.EmbeddedReportingView.UpdateUserInterface = false;
					}

					studyListController.CurrentGlobalStudyId = listItem.GlobalStudyId;
					// A DataRetrievalException is reported to the user; NewStudySelection stays
					// set until the header items arrive.
					_taskDataContainer.SetFromStudyListItem(listItem);
				}
				catch (DataRetrievalException ex)
				{
					NotifyUserAboutException(ex);
				}
			}
		}

		public List<Report> ReportCycleList
		{
			set
			{
				_taskDataContainer.ReportCycleList = value;
			}
		}

		/// <summary>
		/// False for both a null and an empty list.
		/// </summary>
		public bool ReportCycleListExists
		{
			get
			{
				return _taskDataContainer.ReportCycleList != null && _taskDataContainer.ReportCycleList.Count != 0;
			}
		}

		/// <summary>
		/// Casts on every read and throws if Model holds another ITextAreaModel implementation.
		/// </summary>
		public TextAreaModel TextAreaModel
		{
			get
			{
				return (TextAreaModel) Model;
			}
		}

		/// <summary>
		/// A null result from TaskData means there is no report to move to. cycleComplete listeners
		/// are then told and the busy indicator is hidden. _activeWorkListItem stays null until
		/// something assigns it again.
		/// </summary>
		private void TextAreaController_cyclePreviousReport()
		{
			//The purpose of _activeWorkListItem = null is that when we cycle report with SyncOnSignOff option, we want to ask the system busy to show up. (It won't show up if _activeWorkListItem == report which is our requesting report.)
			_activeWorkListItem = null;
			var report = _taskDataContainer.CyclePreviousReport();

			if ( report == null )
			{
				if( cycleComplete != null )
				{
					cycleComplete();
				}

				ViewRegistry.Instance.PostStudyView.SystemBusyControlVisible = false;
			}
		}
		
		/// <summary>
		/// Mirrors the previous-report handler in the other direction.
		/// </summary>
		private void TextAreaController_cycleNextReport()
		{
			//The purpose of _activeWorkListItem = null is that when we cycle report with SyncOnSignOff option, we want to ask the system busy to show up. (It won't show up if _activeWorkListItem == report which is our requesting report.)
			_activeWorkListItem = null;
			var report = _taskDataContainer.CycleNextReport();
			
			if ( report == null )
			{
				if( cycleComplete != null )
				{
					cycleComplete();
				}

				ViewRegistry.Instance.PostStudyView.SystemBusyControlVisible = false;
			}
		}

		/// <summary>
		/// Keeps the view's key image area width in step with the post-study splitter; ignored once
		/// the view is gone.
		/// </summary>
		private void _postStudyController_splitterMoved(object sender, int width)
		{
			if(textAreaView != null)
				textAreaView.PostStudyViewKeyImageAreaWidth = width;
		}

		public void PositionCursor(Scripting.ScriptCursorLocations location)
		{
			if(textAreaView != null) 
				textAreaView.PositionCursor(location);
		}

		/// <summary>
		/// Holds panel updates after a study-list selection until StudyInfo and OrderInfo have both
		/// arrived, treating TextAreaItem as flags. Example: StudyInfo arrives but does not fill
		/// the mask, so nothing updates. OrderInfo then fills it, the panels update once and the
		/// state resets. Any other item, such as ReportInfo, updates the panels at once, even
		/// mid-selection.
		/// </summary>
		private void UpdateDataIfNecessary(TextAreaItem updatedItem)
		{
            //we will stack recieved updated items until all updated items are gathered
		    const TextAreaItem ITEMS_THAT_EFFECT_REPORT_HEADER = TextAreaItem.StudyInfo | TextAreaItem.OrderInfo;
            // (mask & item) == item holds when every flag of the item lies inside the mask.
            if (NewStudySelection && (ITEMS_THAT_EFFECT_REPORT_HEADER & updatedItem) == updatedItem)
            {
                RecievedTextAreaItem = RecievedTextAreaItem | updatedItem;
                //this means updated items are recieved since particalar study is selected, now we should update report header
                if (RecievedTextAreaItem == ITEMS_THAT_EFFECT_REPORT_HEADER)
                {
                    UpdateDataOnPanels();
                    RecievedTextAreaItem = TextAreaItem.None;
                    NewStudySelection = false;
                }
                return;
            }
            //this is normal update on pannels
            UpdateDataOnPanels();
        }

        /// <summary>
        /// this methos will update data on related pannels in task data container
        /// </summary>
        private void UpdateDataOnPanels()
        {
            // Always update patient info bar
            _patInfoBarController.UpdateData(_taskDataContainer);

            // Always update the hightlights
            _highlightsController.UpdateData(_taskDataContainer);

            // Always update pre study
            _preStudyController.UpdateData(_taskDataContainer);

            // Post-study and the study list are not refreshed here; UpdateViews does that for
            // their own items.
            _studyController.UpdateData(_taskDataContainer);
        }

		/// <summary>
		/// Entry point for TaskData changes. It runs on the view's thread, refreshes the model and
		/// header panels, then only the part matching the item. StudyInfo also tells the external
		/// controller and key image sync which study is shown, closes an open DICOM report and ends
		/// that uid's retries. Exceptions are logged and swallowed, so one failing child does not
		/// break the notification.
		/// </summary>
		private void UpdateViews(TextAreaItem updatedItem)
		{
			synchronizer = textAreaView;
			if( synchronizer.InvokeRequired)
			{
				log.Debug("UpdateViews(): UpdateViews, Invoke is Required.");
				UpdateViewsCallback updateViewsCallback = UpdateViews;
				// Queued with BeginInvoke, so the caller does not wait and the update runs later
				// on the UI thread.
				synchronizer.BeginInvoke(updateViewsCallback, new object[] {updatedItem});
				return;
			}

			log.Info("UpdateViews(): updating views with " + updatedItem);
		    GlobalStudyId globalStudyId = null;
			
			try
			{
				// set updated data
				textAreaModel.UpdateData(_taskDataContainer);

				UpdateDataIfNecessary(updatedItem);


				// Updating post study.
				if (updatedItem == TextAreaItem.ReportInfo ||
					updatedItem == TextAreaItem.DictationInfo)
				{
					_postStudyController.UpdateData(_taskDataContainer, false);
				}

				// Update exam selector
				if (updatedItem == TextAreaItem.StudyList)
				{
					studyListController.UpdateData(_taskDataContainer);
				}

                if (updatedItem == TextAreaItem.StudyInfo)
				{
			        if (_taskDataContainer.ShownStudyInfo != null && _taskDataContainer.ShownStudyInfo.GlobalStudyId != null)
					{
						globalStudyId = _taskDataContainer.ShownStudyInfo.GlobalStudyId;
					}

			        if (_externalStudySelectionController != null)
				    {
				        _externalStudySelectionController.ShowReport(globalStudyId);
                    }

					if(keyImageSyncController != null)
					{
						keyImageSyncController.SetStudy(globalStudyId);
					}

                    // could be that the user still has a dicom report open, we need to close it
                    if (_postStudyController.IsDicomReportInView)
                    {
                        _postStudyController.ShowDicomReport(null);
                    }

					//Clear the failedStudyInfofetchlist
					if (globalStudyId != null && _failedStudyInfoRetries.Contains(globalStudyId.StudyUid))
					{
						_failedStudyInfoRetries.Remove(globalStudyId.StudyUid);
					}

                }

				//Update only postStudyController in case of fetching dicom report from CD
				if (updatedItem == TextAreaItem.DicomReport)
				{
					_postStudyController.ShowDicomReport(_taskDataContainer.ShownDicomReport);
				}
		    }
			catch (Exception err)
			{
			    log.Error("UpdateViews(): Exception occured", err);
			}
		}

		/// <summary>
		/// Loads null into TaskData rather than clearing the children directly.
		/// </summary>
		public void Clear()
		{
			_taskDataContainer.SetFromWorkListItem(null);
		}

		/// <summary>
		/// Clears TaskData's selection and pushes the emptied data to each child that exists. The
		/// study list is refreshed only when asked, so a new study-list selection keeps the list in
		/// place. Pre-study and post-study receive a true flag with the update. All pending
		/// StudyInfo retries are dropped.
		/// </summary>
		private void ClearModels(bool clearStudyList)
		{
			_taskDataContainer.ClearSelection();

			if (textAreaModel != null)
			{
				textAreaModel.UpdateData(_taskDataContainer);
			}
			if (_patInfoBarController != null)
			{
				_patInfoBarController.UpdateData(_taskDataContainer);
			}
			if (_highlightsController != null)
			{
				_highlightsController.UpdateData(_taskDataContainer);
			}
			if (clearStudyList && studyListController != null)
			{
				studyListController.UpdateData(_taskDataContainer);
			}
			if (_preStudyController != null)
			{
				_preStudyController.UpdateData(_taskDataContainer, true);
			}
            if (_studyController != null)
            {
                _studyController.UpdateData(_taskDataContainer);
            }
			if (_postStudyController != null)
			{
				_postStudyController.UpdateData(_taskDataContainer, true);
			}

            _failedStudyInfoRetries.Clear();
		}

        #endregion Functions

        #region Eventhandlers

        /// <summary>
        /// Handle change in shown data
        /// </summary>
        /// <param name="item"></param>
		private void _taskDataContainer_ShownDataModified(TextAreaItem item)
		{
			// Update the views with the data if the event verb is Modified.
			UpdateViews(item);
		}

    	/// <summary>
    	/// Lets the view set or read the key image container width held by post-study. A get with
    	/// no post-study controller leaves the dimension unchanged.
    	/// </summary>
    	private void OnPassWidthOfKeyImages(object sender, PassDimensionEventArgs ea)
    	{
    		switch (ea.Operation)
    		{
    			case PassDimensionEventArgs.Operations.SetValue:
    				if (_postStudyController != null)
    				{
						_postStudyController.WidthOfKeyImagesContainer = ea.Dimension;
    				}
    				break;
				case PassDimensionEventArgs.Operations.GetValue:
					if (_postStudyController != null)
					{
						ea.Dimension = _postStudyController.WidthOfKeyImagesContainer;
					}
					break;
				default:
					break;
    		}
    	}

    	/// <summary>
    	/// A full clear coming from TaskData includes the study list.
    	/// </summary>
    	private void _taskDataContainer_ShownDataCleared()
		{
			ClearModels(true);
		}

		/// <summary>
		/// When the shown study's id text equals uid, it marks the info bar in sync and restyles
		/// the study list rows. An empty uid or no shown id does nothing.
		/// </summary>
		public void SynchronizeStudyListWithOpenStudy(string uid)
		{
            if (uid != "" && _taskDataContainer.ShownStudyId != null && _taskDataContainer.ShownStudyId.IdText == uid)
            {
                _patInfoBarController.ShownStudyIsInSync = true;
                studyListController.UpdateRowStyles();
            }
		}

		public void ClearOpenStudies()
		{
			studyListController.ClearOpenStudies();
		}

		/// <summary>
		/// Runs the priority update directly on the calling thread, unlike UpdateStudyPriority,
		/// then announces the change application-wide.
		/// </summary>
		private void _taskDataContainer_studyPriorityUpdated(object sender, PacsStudy study, StudyPriority priority)
		{
			UpdateStudyPriorityCallback(study);

			var args = new StudyPriorityUpdateEventArgs(study);
			FireApplicationEvent(this, args);
		}

		private void _taskDataContainer_enterpriseSearchStatus(ArrayList commands, bool errorsOccurred)
		{
			studyListController.EnterpriseSearchStatus(commands, errorsOccurred);
		}

		/// <summary>
		/// Forwards the count only while the study list controller exists.
		/// </summary>
		private void _taskDataContainer_enterpriseStudyCount(int enterpriseStudyCount)
		{
			if (studyListController != null)
			{
				studyListController.EnterpriseStudyCount(enterpriseStudyCount);
			}
		}


        /// <summary>
        /// Makes the study list re-read its exams from the updated current study set.
        /// </summary>
        private void _taskDataContainer_currentStudiesUpdated()
        {
			studyListController.UpdateExams();
		}

		/// <summary>
		/// Study list requests flow back into TaskData.
		/// </summary>
		private void StudyListControllerRequerySources(ArrayList commands)
		{
			_taskDataContainer.RequerySources(commands);
		}

		private void StudyListControllerRefreshEnterpriseStudyList()
		{
			_taskDataContainer.RequestCurrentAndPriorStudiesEnterprise();
		}

		/// <summary>
		/// Sends an attachment category to the tab that holds it. QNA goes to the study controller
		/// whatever the source. Order attachments go to pre-study and study attachments to study;
		/// other sources are ignored.
		/// </summary>
		private void textAreaView_showAttachmentTabEvent(string aCategory, AttachmentSource attachmentSource)
		{
			if (aCategory == AttachmentCategory.QNA.ToString())
			{
				if (_studyController != null)
					_studyController.SelectAttachmentTab(aCategory);
			}
			else if(attachmentSource == AttachmentSource.Order)
			{
				if (_preStudyController != null)
					_preStudyController.SelectAttachmentTab(aCategory);
			}
			else if (attachmentSource == AttachmentSource.Study)
			{
				if (_studyController != null)
					_studyController.SelectAttachmentTab(aCategory);
			}
		}

        #region K-space Queries demo

        /// <summary>
        /// Moves the split control
        /// </summary>
        /// <param name="expander"></param>
        /// <param name="action"></param>
        public void ResizeExpander(TextAreaExpanderResizeEventArgs.TextAreaExpanders Expander, TextAreaExpanderResizeEventArgs.ExpanderResizeActions Action)
        {
            switch (Action)
            {
                case TextAreaExpanderResizeEventArgs.ExpanderResizeActions.Maximize:
                    // Expanders are addressed in the view by the name of the enum member.
                    textAreaView.MaximizeXpander(Expander.ToString());

                    break;
                case TextAreaExpanderResizeEventArgs.ExpanderResizeActions.Minimize:

                    textAreaView.MinimizeXpander(Expander.ToString());

                    break;
                case TextAreaExpanderResizeEventArgs.ExpanderResizeActions.Restore:

                    textAreaView.RestoreXpanders();
                    break;
                default:

                    log.Error("ResizeExpander(): Tried to resize an expander with an action of " + Action + ", isn't supported. Ignoring.");
                    break;
            }
		}
        #endregion

        #region Dictation Script Queries

        /// <summary>
        /// StopRecordTextArea
        /// </summary>
	    public void StopRecordTextArea()
	    {
	        // Failures while stopping the recording are logged, so callers never see them.
	        try
	        {
	            if (_postStudyController != null)
	                _postStudyController.StopRecord();
	        }
	        catch (Exception ex)
	        {
	            log.Error("TextAreaController.StopRecordTextArea()",ex);
	        }
	    }

        #endregion

		/// <summary>
		/// The Pre study tab has been selected. Check if the maximize should be enabled/diabled or depending on tab selected 
		/// </summary>
		/// <param name="tab"></param>		
		private void _preStudyController_tabSelected(Crownwood.Magic.Controls.TabPage tab)
		{
			// A tab tagged SCANNEDREQUEST maximizes the order split; other tags and untagged tabs
			// leave the layout as it is.
			if( textAreaView == null )
				return;

			//Get the tag
			var tag = tab.Tag as string;
			
			if( tag != null && tag == "SCANNEDREQUEST" )
			{
				textAreaView.MaximizeXpander("Order"); //Always maximize this split
			}
		}

		/// <summary>
		/// Shows the position within a report cycle only while the embedded reporting view exists.
		/// Example: current 2 and total 5 give the info bar text built from the two resources and
		/// the progress text 2/5, in invariant-culture digits. A total of 0 blanks both.
		/// </summary>
		private void _taskDataContainer_updateReportCount(int current, int total)
		{
			if (ViewRegistry.Instance.EmbeddedReportingView != null)
			{
				if (total >= 1)
				{
					_patInfoBarController.CycleCount = LR.GetString("LR_SIGNATURE_WORKLISTS") + " " + LR.GetString("LR_BLAH_OF_BLAH",
                                                                                                       current.ToString(CultureInfo.InvariantCulture), total.ToString(CultureInfo.InvariantCulture));
					ViewRegistry.Instance.EmbeddedReportingView.SetProgress(current.ToString(CultureInfo.InvariantCulture) + "/" + total.ToString(CultureInfo.InvariantCulture));
				}
				else
				{
					_patInfoBarController.CycleCount = "";
					ViewRegistry.Instance.EmbeddedReportingView.SetProgress("");
				}
			}
		}

		/// <summary>
		/// Called when a report is no longer valid in TaskData and its study should be shown. The
		/// sign-off Activate event fires whenever AlwaysSync and SyncOnSignOff are both on.
		/// Otherwise a blank display is requested. TaskData is loaded with the report, after
		/// clearing view markers, unless the study was found in the cache and both settings are on.
		/// </summary>
		private void _taskDataContainer_activateReport(Report report)
		{
			if (report == null)
				return;

			// report is no longer valid in TaskData... request to activate study

			string correspStudyUid = report.CorrespStudyUid;

			// Only the study uid is known here, so the id is built from it alone.
			var gsi = new GlobalStudyId {StudyUid = correspStudyUid};

			PacsStudy pacsStudy = null;

			try
			{
				pacsStudy = PacsStudyCache.GetInstance().GetPacsStudy(gsi);
			}
			catch ( Exception ex )
			{
				// A cache failure is logged and then treated like a missing study.
				ExceptionLogger.LogException( ex, "_taskDataContainer_activateReport(): Unable to get PacsStudy from cache.", true, true );
			}

			// The study list points at the study before either branch runs.
			studyListController.CurrentGlobalStudyId = gsi;

			// perform sign off action
			if ( pacsStudy != null &&
				ApplicationConfiguration.Current.AlwaysSync &&
				ApplicationConfiguration.Current.SyncOnSignOff)
			{
				FireApplicationEvent(this, new SignOffActionEventArgs(SignOffAction.Activate, report));
			}
			else
			{
			    studyListController.ClearViewMarkers();

                if ( ApplicationConfiguration.Current.AlwaysSync && 
                     ApplicationConfiguration.Current.SyncOnSignOff)
                {
                    FireApplicationEvent(this, new SignOffActionEventArgs(SignOffAction.Activate, report));
                }
                else
                {
                    FireApplicationEvent(this, new BlankDisplayEventArgs());
                }

			    _taskDataContainer.SetFromWorkListItem(report);
			}
		}

		/// <summary>
		/// Passes the study controller's web-tab maximize request to the view while it exists.
		/// </summary>
		private void _studyController_maximizeWebTabs(object sender, Crownwood.Magic.Controls.TabControl tc)
		{
			if (textAreaView != null)
				textAreaView.MaximizeWebTabs(tc);
		}

		private void textAreaView_restoreMaximizedWebTabPage(object sender)
		{
			if (_studyController != null)
				_studyController.RestoreWebTabs();
		}

		/// <summary>
		/// Only F2 through F12 are forwarded, since those keys have consecutive values in Keys; F1
		/// and all other keys are ignored here.
		/// </summary>
		public void HandleKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode >= Keys.F2 && e.KeyCode <= Keys.F12)
			{
				if (_studyController != null)
					_studyController.HandleTextAreaKeyDown(e);
			}
		}

		private void _studyController_hideWebTab(object sender)
		{
			if (textAreaView != null)
				textAreaView.HideWebTab();
		}

		/// <summary>
		/// When TaskData stops searching with a study shown, the external controller is told that
		/// study has finished loading.
		/// </summary>
		private void _taskDataContainer_StopSearch(object sender, EventArgs e)
		{
			if (_externalStudySelectionController != null
				&& _taskDataContainer.ShownStudyInfo != null
				&& _taskDataContainer.ShownStudyInfo.GlobalStudyId != null)
			{
				log.Debug("_taskDataContainer_StopSearch(): finished loading, calling _externalStudySelectionController.FinishedLoading()");
				_externalStudySelectionController.FinishedLoading(_taskDataContainer.ShownStudyInfo.GlobalStudyId);
			}
		}


		/// <summary>
		/// Same pattern as the priority update: the shown study first, then list entries, then a
		/// study list refresh when the current list exists. Post-study is told to refresh its
		/// comments in every case.
		/// </summary>
		private void _taskDataContainer_studyCommentsUpdated(StudyInfo studyInfo, Comment[] comments)
		{
			//Start with the study data that is being shown and see if we need to update it
			//part of the initial thinking was that this might get called so frequently that we might have to just 
			//update data in the corresponding rows without doing a requery
			if (_taskDataContainer.ShownStudyInfo != null && _taskDataContainer.ShownStudyInfo.GlobalStudyId == studyInfo.GlobalStudyId)
			{
				_taskDataContainer.ShownStudyInfo.PacsStudyComments = comments;
				UpdateViews(TextAreaItem.StudyInfo);
			}

			var studylistItems = new List<StudyListItem>();
			if (_taskDataContainer.ShownCurrentAndPriorStudies != null)
				studylistItems.AddRange(_taskDataContainer.ShownCurrentAndPriorStudies);
			if (_taskDataContainer.ShownPreviousStudies != null)
				studylistItems.AddRange(_taskDataContainer.ShownPreviousStudies);

			foreach (var listItem in studylistItems)
			{
				if (listItem.StudyInfo.GlobalStudyId == studyInfo.GlobalStudyId)
				{
					listItem.StudyInfo.PacsStudyComments = comments;
				}
			}

			if (_taskDataContainer.ShownCurrentAndPriorStudies != null)
			{
				UpdateViews(TextAreaItem.StudyList);
			}

			_postStudyController.UpdateStudyComments();
		}

		/// <summary>
		/// Turns a TaskData status change into an UpdateStudyAttributeEvent, which this class also
		/// handles through IHandle on the view's thread. Studies without a global id are dropped.
		/// </summary>
		private void _taskDataContainer_updateGuiStatus(PacsStudy study, PacsStudyStatus status)
		{
			if (study != null && study.GlobalStudyId != null)
			{
				Publish(new UpdateStudyAttributeEvent(study, StudyUpdateAttributes.Status, status));
			}
		}

		private void textAreaView_showStudyComments()
		{
			_postStudyController.ShowStudyCommentsTab();
		}

		/// <summary>
		/// Only the first failure seeds a count of 0, so later failures do not reset a retry
		/// already spent.
		/// </summary>
		private void _taskDataContainer_StudyInfoLoadFailed(string studyUID)
		{
			if (!_failedStudyInfoRetries.Contains(studyUID))
			{
				log.Debug("_taskDataContainer_StudyInfoLoadFailed study " + studyUID + " failed StudyInfo retrieval, marking for retry");
				_failedStudyInfoRetries[studyUID] = 0;
			}
		}

		private void textAreaView_LayoutChanged(object sender, EventArgs e)
		{
			if (_patInfoBarController != null)
			{
				_patInfoBarController.UpdateViewLayout();
			}			
		}

		/// <summary>
		/// Sends the logout request first, then shows the warning dialog only when the service
		/// reports Idle.
		/// </summary>
		public void WaitTillBackgroundReportingServiceFinished()
		{
			//below code will request logout and wait till its over
			ControllerRegistry.Instance.BackgroundServiceClientController.LogoutRequested();
			if (ControllerRegistry.Instance.BackgroundServiceClientController.ServiceStatus == BackgroundReportingServiceStatus.Idle)
			{
				//this means there are unprocessed reports, show dialog to wait till processing completes
                EmbeddedReporting.BatchSignoff.BackgroundReportingServiceOngoingWarningDialog.Instance.DoShowDialog();
			}
		}

		public void HideInfoBarCycleCount()
		{
			if(_patInfoBarController == null)
				return;

			_patInfoBarController.HideCycleCount();
		}

		public void ShowInfoBarCycleCount()
		{
			if (_patInfoBarController == null)
				return;

			_patInfoBarController.ShowCycleCount();
		}
		public void RefreshStudyList()
		{
			studyListController.UpdateExams();
		}

	/// <summary>
	/// Treats an archive retrieval as an available study with notification. If the study is in the
	/// loaded store's current-and-prior list, it asks the store to start loading its report info.
	/// Each missing piece returns quietly.
	/// </summary>
	public void HandleEvent(StudyRetrievedFromArchiveEvent e)
		{
			OnStudyAvailable(e.Study, true);

			if (_taskDataContainer == null || _taskDataContainer.TaskDataStore == null)
				return;

			var list = this._taskDataContainer.ShownCurrentAndPriorStudies;
			if (list == null)
				return;

			// Picks the first matching entry and skips null entries and entries without StudyInfo.
			var listItem = list
				.FirstOrDefault(s => s != null && s.StudyInfo != null && s.StudyInfo.GlobalStudyId == e.Study.GlobalStudyId);

			if (listItem == null)
				return;

			var studyInfo = listItem.StudyInfo;
			if (studyInfo == null)
				return;

			this._taskDataContainer.TaskDataStore.RequestReportInfoStart(studyInfo, 
				true);
		}
	}
	#endregion
}
