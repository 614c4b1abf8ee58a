using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using ZenlaDex.ContextServer;
using ZenlaDex.Framework;
using ZenlaDex.MessengerUI;
using ZenlaDex.Pacs.Application.DictationControllers;
using ZenlaDex.Pacs.ClientMessaging;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.TeachingFile;
using ZenlaDex.TextArea;
using ZenlaDex.User.Security.Data;

namespace ZenlaDex.Pacs.Application
{
    /// <summary>
    /// The core of the main controller: its state, the logged-in user, the main window and the
    /// steps the run states call (Initialize, SetLicenseInfo, ShowApplication, ShutDownSession).
    /// The areas join through the Setup* methods.
    /// </summary>
    public partial class ApplicationController : BaseController
    {
        private const string CONTEXTSERVER_INITIATED = "CONTEXTSERVER";
        private const string IMPAX_INITIATED = "IMPAX";

        private ApplicationView applicationView;
        private ContextServerController contextServerController;
        private MessagingController msgController;
        private SharingController sharingController;
        private BaseDictationController dictationController;
        private StaticDataCache staticDataCache;
        private ExceptionLogger logger;
        private RestartDialog restartDialog;

        private ArrayList allowedModalities;
        private object openModalWindow;
        private string studyChangeInitiator = IMPAX_INITIATED;
        private string lastStudyChangedContextValue = "";
        private string lastStudyInView = "";
        private bool contextServerLogout;
        private DateTime lastInsufficientMemoryLogTime = DateTime.MinValue;
        private bool suppressInsufficientMemoryWarning;
        private int createPersonalCycleListAttempts;
        private int leftmostScreenPos;
        private EventHandler displayActivateHandler;
        private EventHandler displayDeactivateHandler;

        private string impersonationUserName = "";
        private string impersonationUserDN = "";
        private string loggedInUserRole = "";

        private bool showDisplayInPanel;
        private bool showingDisplayWindow;
        private bool teachingFileDataLoaded;
        private bool isRisThirdPartyAnalogLoaded;
        private bool isRisThirdPartySerialLoaded;

        /// <summary>
        /// A controller for the main window; PrepareApplication builds the window after login.
        /// </summary>
        public ApplicationController()
        {
            ShowProgressView = true;
            ShowTextAreaButton = true;
            NumMonitorsForDisplay = 1;
        }

        #region Settings given by the run state

        public bool ShowTextAreaButton { get; set; }
        public bool ShowProgressView { get; set; }
        public int ShowListOnWhichScreen { get; set; }
        public int ShowDisplayOnWhichScreen { get; set; }
        public int NumMonitorsForDisplay { get; set; }
        public bool ForceDisplayOnScreen { get; set; }

        /// <summary>
        /// Control of an embedding host or URL window that holds the display instead of the main window.
        /// </summary>
        public Control DisplayContainer { get; set; }

        /// <summary>
        /// The service URLs the login returned.
        /// </summary>
        public Service[] Services { get; set; }

        #endregion

        #region The logged-in user

        public string LoggedInUserId { get; set; }
        public string LoggedInUserPassword { get; set; }
        public string LoggedInUserName { get; set; }
        public string UserDn { get; set; }
        public int LoggedInUserDaysToPasswordExpire { get; set; }
        public int LoggedInUserFailedLoginsCount { get; set; }

        #endregion

        #region Licence and role switching

        public bool SwitchingLicenseTypes { get; set; }
        public bool SwitchingRoles { get; set; }
        public Dictionary<string, string> SavedRoleSwitchCredentials { get; set; }
        public bool SurpressContextServerShutDown { get; set; }

        /// <summary>
        /// Full name of the licence the login checked out, as the about box shows it.
        /// </summary>
        public string LicenseFullName { get; private set; }

        #endregion

        /// <summary>
        /// The main window (null before PrepareApplication).
        /// </summary>
        public Form MainWindow
        {
            get { return applicationView; }
        }

        /// <summary>
        /// Sets up what the controller needs before login: the event aggregator and the context
        /// server bridge.
        /// </summary>
        public override bool Initialize()
        {
            EventAggregator = MainEventAggregator.Instance;
            EventAggregator.Subscribe(this);

            if (contextServerController == null)
            {
                contextServerController = new ContextServerController();
            }

            return true;
        }

        /// <summary>
        /// Takes the licence the login checked out from the default session.
        /// </summary>
        public void SetLicenseInfo()
        {
            LoginSession session = LoginSessionManager.GetDefaultSession();
            if (session == null || session.LoginResult == null || session.LoginResult.LicenseTicket == null)
            {
                LicenseFullName = "";
                return;
            }

            LicenseManager.LicenseInfo info = LicenseManager.GetSpecificLicenseInfo(session.LicenseId, LicenseManager.GetConfiguredLicenses(), LicenseManager.LicenseNameType.Lwsid);
            LicenseFullName = info != null ? info.FullName : "";
        }

        /// <summary>
        /// Shows the main window and loads the areas the user may use. Returns false, with the
        /// window closed, while no valid licence is held.
        /// </summary>
        public bool ShowApplication(bool reLogin, bool fillWorkLists, bool startMinimized)
        {
            // Without the window of PrepareApplication there is nothing to show.
            if (applicationView == null)
            {
                return false;
            }

            if (!LicenseManager.IsCurrentLicenseValid())
            {
                return false;
            }

            if (!reLogin)
            {
                applicationView.WindowState = startMinimized ? FormWindowState.Minimized : applicationView.WindowState;
                applicationView.Show();
            }

            AsyncDataLoaded(fillWorkLists);
            return true;
        }

        /// <summary>
        /// Ends the user's session: shuts the areas down and, when asked, logs out of the server.
        /// </summary>
        public void ShutDownSession(bool logout)
        {
            ShutDownControllers();

            if (logout)
            {
                LoginSession session = LoginSessionManager.GetDefaultSession();
                if (session != null && session.IsValid())
                {
                    session.Logout();
                }
            }
        }

        /// <summary>
        /// Hands the patients and studies a host or a second start asked for to the display area.
        /// </summary>
        public bool AddToDisplayList(WorkListContents workListContents, bool clearExistingDisplayList)
        {
            // The image area (054, DisplayController.AddToDisplayListWith*) joins here.
            return false;
        }

        /// <summary>
        /// Loads the user's personal cycle list again (created when missing).
        /// </summary>
        public void HandleEvent(ReloadPersonalCycleWorkListEvent e)
        {
            LoadPersonalCycleWorklistMetaData();
        }

        #region Setup of the areas

        /// <summary>
        /// Loads the colours of the theme the station configuration chose.
        /// </summary>
        private void SetupColors()
        {
            GuiColors.Reset();
            GuiColors.Instance(new ThemeSerializer().LoadNamedTheme(ApplicationConfiguration.Current.Theme));
        }

        private void SetupListArea()
        {
            // The list area (058/072/073, WorkListContainerController) joins here.
        }

        private void SetupConfigArea()
        {
            // The config area (049, ConfigAreaController) joins here.
        }

        private void SetupDisplayArea()
        {
            // The image area (054, DisplayController) joins here.
        }

        private TextAreaController textAreaController;
        private TeachingFileController teachingFileController;
        private KeyImageController keyImageController;

        /// <summary>
        /// Builds the text area in the main window's text area panel, with the key image view of
        /// the displayed study and, when loaded, the teaching file views.
        /// </summary>
        private void SetupTextArea()
        {
            keyImageController = new KeyImageController(displayController);
            keyImageController.AddKeyImageToTeachingFileEvent += keyImageController_addToTeachingFileEvent;
            keyImageController.ExportKeyImageEvent += keyImageController_exportKeyImageEvent;
            keyImageController.Initialize();
            if (displayController != null)
            {
                displayController.KeyImageController = keyImageController;
            }

            textAreaController = new TextAreaController(EventAggregator, new TextAreaModel(), new TextAreaView(), keyImageController);
            textAreaController.Parent = this;
            textAreaController.ComponentContainer = applicationView.TextAreaPanel;
            textAreaController.ShowTextAreaCloseButton = ShowTextAreaButton;
            textAreaController.LoggedInUserID = LoggedInUserId;
            textAreaController.cycleComplete += textAreaController_cycleComplete;

            bool initialized = teachingFileController != null
                ? textAreaController.Initialize(teachingFileController.FoldersView, teachingFileController.SummaryView, teachingFileController.DetailsView, teachingFileController.CommentsView, keyImageController.KeyImageView, null, null)
                : textAreaController.Initialize(null, null, null, null, keyImageController.KeyImageView, null, null);
            if (!initialized)
            {
                log.Error("SetupTextArea: the text area did not initialize completely");
            }
        }

        /// <summary>
        /// Creates the teaching file controller of the text area and hooks its requests to the
        /// other areas.
        /// </summary>
        private void SetupTeachingFileController()
        {
            teachingFileController = new TeachingFileController();
            teachingFileController.Parent = this;
            teachingFileController.openAsNewTeachingFileEvent += teachingFileController_openAsNewTeachingFileEvent;
            teachingFileController.openInCurrentContextEvent += teachingFileController_openInCurrentContextEvent;
            teachingFileController.openTextWithFoldersViewEvent += teachingFileController_openTextWithFoldersViewEvent;
            teachingFileController.teachingFileClickedEvent += teachingFileController_teachingFileClickedEvent;
            teachingFileController.removeItemsEvent += teachingFileController_removeItemsEvent;
            teachingFileController.clearTeachingFileInfoEvent += teachingFileController_clearTeachingFileInfoEvent;
            if (!teachingFileController.Initialize())
            {
                log.Error("SetupTeachingFileController: the teaching file controller did not initialize");
            }
        }

        private void SetupScripting()
        {
            // The script controller (a class in no part yet) joins here.
        }

        /// <summary>
        /// Starts the dictation controller of the reporting facility the user's preferences chose.
        /// </summary>
        private bool SetupDictationController()
        {
            switch (ApplicationConfiguration.Current.TextAreaGuiConfig.DefaultReportingFacility)
            {
                case TextAreaGuiConfiguration.TaReportingFacilities.Serial:
                    isRisThirdPartySerialLoaded = true;
                    dictationController = new LanierSerialDictationController(EventAggregator);
                    break;
                case TextAreaGuiConfiguration.TaReportingFacilities.ThirdPartyVA:
                    // The Talk dictation controller (it reads the ApplicationModel) joins here.
                    return false;
                default:
                    isRisThirdPartyAnalogLoaded = true;
                    dictationController = new ClassicDictationController(EventAggregator);
                    break;
            }

            dictationController.Parent = this;
            return dictationController.Initialize();
        }

        #endregion
    }
}
