using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

using ZenlaDex.ConfigArea;
using ZenlaDex.ContextServer;
using ZenlaDex.LanguageResources;
using ZenlaDex.CreateWorklists;
using ZenlaDex.CycleControl;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Services;
using ZenlaDex.ImpaxClientJobMonitor;
using ZenlaDex.LANRATIX.TeachingFile;
using ZenlaDex.ListArea;
using ZenlaDex.Messaging.Client;
using ZenlaDex.Messaging.Common;
using ZenlaDex.Messaging.PacsClient;
using ZenlaDex.MessengerUI;
using ZenlaDex.Pacs.Application.DictationControllers;
using ZenlaDex.Pacs.ClientMessaging;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.Scripting;
using ZenlaDex.TeachingFile;
using ZenlaDex.WorkListSelector;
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

        private ApplicationModel applicationModel;
        private WorkListModel mainWorkListModel;
        private WorkListContainerController workListContainerController;
        private WorkListContentSelectorController workListContentSelectorController;
        private ConfigAreaController configAreaController;
        private DisplayController displayController;
        private ActiveWorklistController activeWorklistController;
        private JobMonitorController jobMonitorController;
        private JobMonitorView jobMonitorView;
        private ZenlaDex.ExportDlg.ExportDlg exportDialog;
        private ScriptController scriptController;
        private LANRATIXTeachingFileController lanratixTeachingFileController;

        /// <summary>
        /// The window of the image display when it is shown apart from the main window
        /// (more than one monitor, or another screen than the list's).
        /// </summary>
        private DisplayWindow ImageDisplayWindow;

        /// <summary>
        /// The login progress window; it runs on a thread of its own (StartLaunchProgressView).
        /// </summary>
        private static LaunchProgressView LaunchProgressView;

        /// <summary>
        /// Raised when the user starts or ends impersonating another user; the list and text
        /// areas rebuild for the new identity.
        /// </summary>
        private event ImpersonationEvent impersonationEvent;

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
            // The events it fires itself (a remote burn the export dialog asks for, a script's event) are handled as its
            // areas' are (theirs reach OnApplicationEventOccured directly).
            ApplicationEvent += (source, args) => { if (source == this) OnApplicationEventOccured(source, args); };

            if (contextServerController == null)
            {
                contextServerController = new ContextServerController();
                if (!contextServerController.Initialize())
                {
                    log.Error("Initialize: the context server bridge did not initialize");
                    return false;
                }
                contextServerController.contextServerEvent += new ContextServerController.ContextServerEvent(contextServerController_contextServerEvent);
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
            // The caption names the product line and the licensed product ("ProductLineName - *"), as the about box reads it.
            ApplicationConfiguration.Current.GuiSetup.WindowCaption = ApplicationConfiguration.Current.GuiSetup.DefaultWindowCaption + " - " + LicenseFullName;
        }

        /// <summary>
        /// Shows the main window and loads the areas the user may use. Returns false, with the
        /// window not shown, while no valid licence is held. The full client (Main state) opens on
        /// the list area and activates the window; the EPR states keep their (transparent) main
        /// window in the background.
        /// </summary>
        public bool ShowApplication(bool showListArea, bool fillWorkLists, bool activate)
        {
            // Without the window of PrepareApplication there is nothing to show.
            if (applicationView == null)
            {
                return false;
            }

            if (!LicenseManager.IsCurrentLicenseValid())
            {
                StopLaunchProgressView();
                return false;
            }

            applicationView.Show();
            if (showListArea)
            {
                applicationView.ShowListArea();
            }
            if (activate)
            {
                applicationView.Activate();
            }

            try
            {
                AsyncDataLoaded(fillWorkLists);
                // PrepareApplication holds the context server's events back until the areas are loaded.
                contextServerController.EnableContextServerEvents();
            }
            finally
            {
                // The progress view shows the loading steps of AsyncDataLoaded; it closes when they end.
                applicationView.Cursor = Cursors.Default;
                StopLaunchProgressView();
            }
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
            if (displayController == null)
            {
                return false;
            }

            InitializeDisplayController();
            if (clearExistingDisplayList)
            {
                displayController.ClearDisplay();
            }

            bool added = false;
            foreach (DictionaryEntry entry in workListContents.PatientID)
            {
                foreach (string accessionNumber in (ArrayList)entry.Value)
                {
                    added |= displayController.AddToDisplayListWithPidAcn((string)entry.Key, accessionNumber, StudyOpenActions.DoNotOverride);
                }
            }
            foreach (DictionaryEntry entry in workListContents.GlobalPatientID)
            {
                foreach (string accessionNumber in (ArrayList)entry.Value)
                {
                    added |= displayController.AddToDisplayListWithGlobalPidAcn((string)entry.Key, accessionNumber, StudyOpenActions.DoNotOverride);
                }
            }
            if (workListContents.StudyUID.Count > 0)
            {
                added |= displayController.AddToDisplayListWithStudyUids(workListContents.StudyUID, StudyOpenActions.DoNotOverride);
            }
            return added;
        }

        /// <summary>
        /// Loads the user's personal cycle list again (created when missing).
        /// </summary>
        public void HandleEvent(ReloadPersonalCycleWorkListEvent e)
        {
            LoadPersonalCycleWorklistMetaData();
            if (workListContainerController != null)
            {
                workListContainerController.RebuildWorklists(RebuildWorklistsOption.RebuildCycleList);
            }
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

        /// <summary>
        /// Builds the list area: the work list model of the logged-in (or impersonated) user and
        /// the container of its work lists. Called again when impersonation starts or ends.
        /// </summary>
        private void SetupListArea()
        {
            if (workListContainerController != null)
            {
                workListContainerController.ShutDown();
                workListContainerController = null;
            }

            mainWorkListModel = new WorkListModel(ApplicationConfiguration.Current, EventAggregator);
            // The list area's models and selectors reach the user's work lists through MainWorkListModel.
            MainWorkListModel.Create(mainWorkListModel);
            workListContainerController = new WorkListContainerController(EventAggregator, mainWorkListModel);
            workListContainerController.Parent = this;
            workListContainerController.ComponentContainer = applicationView.ListAreaPanel;
            workListContainerController.AllowedModalities = allowedModalities;
            workListContainerController.ApplicationEvent += OnApplicationEventOccured;
            workListContainerController.OpenItems += workListContainerController_OpenItems;
            if (!workListContainerController.Initialize())
            {
                log.Error("SetupListArea: the list area did not initialize");
            }

            LoadPersonalCycleWorklistMetaData();
        }

        /// <summary>
        /// Builds the config area in the main window's config area panel.
        /// </summary>
        private void SetupConfigArea()
        {
            configAreaController = new ConfigAreaController(EventAggregator);
            configAreaController.Parent = this;
            configAreaController.ComponentContainer = applicationView.ConfigAreaPanel;
            // The user administration service of this login, which the sections (the service portal's host) are given.
            configAreaController.AdminServiceUrl = ApplicationConfiguration.Current.GetUri("UserAdminWebService");
            configAreaController.ApplicationEvent += OnApplicationEventOccured;
            // The config area tells its section selector the section a standalone dialog opened; the main
            // window's menu of sections keeps no selection, so there is nothing to update.
            configAreaController.UpdateXPanderPreviousItemEvent += delegate { };
            if (!configAreaController.Initialize())
            {
                log.Error("SetupConfigArea: the config area did not initialize");
            }
        }

        /// <summary>
        /// Builds the image area with its cycle control. It shows in the main window's display
        /// panel, in the container a host gave, or in a display window of its own. The display
        /// controller initializes on first use (InitializeDisplayController).
        /// </summary>
        private void SetupDisplayArea()
        {
            Control container;
            if (showDisplayInPanel)
            {
                container = applicationView.DisplayAreaPanel;
            }
            else if (DisplayContainer != null)
            {
                container = DisplayContainer;
            }
            else
            {
                ImageDisplayWindow = new DisplayWindow();
                ImageDisplayWindow.PositionWindow(ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen,
                    ApplicationConfiguration.Current.GuiSetup.NumberOfMonitorsForImageDisplay, true);
                displayActivateHandler = new EventHandler(displayWindow_Activated);
                displayDeactivateHandler = new EventHandler(displayWindow_Deactivated);
                ImageDisplayWindow.Activated += displayActivateHandler;
                ImageDisplayWindow.Deactivate += displayDeactivateHandler;
                container = ImageDisplayWindow;
            }

            CycleController cycleController = new CycleController(EventAggregator,
                new CycleModel(ApplicationConfiguration.Current, StudyRetrieveManager.Instance), new CycleView());
            displayController = new DisplayController(EventAggregator, new DisplayModel(), new DisplayView(), cycleController,
                ApplicationConfiguration.Current, LoginSessionStore.Instance, new StudyOpsService());
            displayController.Parent = this;
            displayController.ComponentContainer = container;
            displayController.ApplicationEvent += OnApplicationEventOccured;
            // The display counts an image as of a banned station while it has no station controller to ask.
            SetupTeachingFileController();
        }

        /// <summary>
        /// Initializes the display controller on its first use.
        /// </summary>
        private void InitializeDisplayController()
        {
            if (displayController != null && !displayController.IsInitialized && !displayController.Initialize())
            {
                log.Error("InitializeDisplayController: the image area did not initialize");
            }
            // The QC detail dialogs (split, segment) select the objects in this display's viewer.
            if (displayController != null)
            {
                ZenlaDex.QC.FixupController.QCSelection = displayController.GetQCSelection();
            }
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
            // The add-to-teaching-file plug-in of a site whose teaching file is LANRATIX (key images sent from the image area).
            lanratixTeachingFileController = new LANRATIXTeachingFileController();

            textAreaController = new TextAreaController(EventAggregator, new TextAreaModel(), new TextAreaView(), keyImageController);
            textAreaController.Parent = this;
            // The shown study's key image notes go to the key image list beside the report.
            textAreaController.KeyImageSyncController = keyImageController;
            textAreaController.ComponentContainer = applicationView.TextAreaPanel;
            textAreaController.ShowTextAreaCloseButton = ShowTextAreaButton;
            textAreaController.LoggedInUserID = LoggedInUserId;
            textAreaController.ApplicationEvent += OnApplicationEventOccured;
            // The modalities favourite study comments are kept for (the study comments' favourites dialog).
            textAreaController.AllowedModalities = allowedModalities;
            textAreaController.cycleComplete += textAreaController_cycleComplete;

            // The text area lays out its panes as it is set up, in its panel, which is not docked while hidden: the panel
            // gets the area's size first (else its panes and their restore states were folded to their headers).
            applicationView.TextAreaPanel.Size = applicationView.TextAreaPanel.Parent.ClientSize;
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
            // It keeps the banned stations: the display asks it about the station of the image its context menu acts on.
            if (displayController != null)
            {
                displayController.StationController = teachingFileController;
            }
            if (!teachingFileController.Initialize())
            {
                log.Error("SetupTeachingFileController: the teaching file controller did not initialize");
            }
        }

        /// <summary>
        /// Creates the script controller that runs the scripts of RunScript.
        /// </summary>
        private void SetupScripting()
        {
            if (scriptController == null)
            {
                scriptController = new ScriptController();
                scriptController.Parent = this;
            }
        }

        /// <summary>
        /// The script implementors of the areas are handed to the script controller when a script
        /// runs (RunScript); no area holds them in between.
        /// </summary>
        private void SetScriptingImplementors()
        {
            if (scriptController == null)
            {
                return;
            }

            if (workListContainerController != null)
            {
                scriptController.AddScriptInterface("ScriptListArea", workListContainerController.ScriptImplementor);
            }
            if (displayController != null)
            {
                scriptController.AddScriptInterface("ScriptDisplay", displayController);
            }
            if (dictationController != null)
            {
                scriptController.AddScriptInterface("ScriptDictation", dictationController.ScriptImplementor);
            }
            scriptController.AddScriptInterface("ScriptApplication", this);
        }

        /// <summary>
        /// Sets up the messaging client (server messages about images, retrievals, study status,
        /// claims, priorities and instant messages) on the main window's thread.
        /// </summary>
        private void SetupMessaging()
        {
            Uri messagingUri = ApplicationConfiguration.GetServiceUri("MessagingService");
            if (messagingUri == null)
            {
                log.Warn("SetupMessaging: the server names no messaging service; no server messages this session");
                return;
            }

            LoginSession session = LoginSessionManager.GetDefaultSession();
            // The persistent receiver connects on its own thread and reconnects when the connection drops.
            PersistentMessageReceiver receiver = new PersistentMessageReceiver(messagingUri,
                session, Environment.MachineName, () => MessagingStatus.Available);
            msgController = new MessagingController(applicationView, receiver);
            msgController.ApplicationEvent += new ApplicationEventHandler(OnApplicationEventOccured);
            msgController.NewImageArrivedEvent += new MessagingController.NewImageArrivedEventHandler(OnNewImageArrived);
            msgController.StudyRetrievedMessage += new StudyRetrievedFromArchiveMessageHandler(OnStudyRetrievedMessageReceived);
            msgController.StudyPreparedMessage += new ImagesAvailableForWebMessageHandler(OnStudyPreparedMessageReceived);
            msgController.StudyStatusChangedEvent += new MessagingController.StudyStatusChangedEventHandler(OnStudyStatusChangedMessageReceived);
            msgController.OnClaimOrUnclaimMessage += new StudyBulkUpdateMessageHandler(OnClaimOrUnclaimMessageReceived);
            msgController.OnPriorityChangedMessage += new StudyPriorityChangedMessageHandler(OnPriorityChangedMessageReceived);
            msgController.OnTextMessageReceived += new SimpleTextMessageHandler(msgController_OnTextMessageReceived);
            msgController.OnSharePatientMessageReceived += new SharePatientTextMessageHandler(msgController_OnSharePatientMessageReceived);
            msgController.OnSharePatientDeclinedMessageReceived += new SharePatientDeclinedMessageHandler(msgController_OnSharePatientDeclinedMessageReceived);
            msgController.OnSharePatientAcceptedMessageReceived += new SharePatientAcceptedMessageHandler(msgController_OnSharePatientAcceptedMessageReceived);
            msgController.OnInstantMessagingUserUpdateMessageReceived += new InstantMessagingUserUpdateMessageHandler(msgController_OnInstantMessagingUserUpdateMessageReceived);
            // Chat and patient sharing (the contact list) for a user who may message, told when messaging is up.
            if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.MESSAGING.INSTANT_MESSAGING"))
            {
                sharingController = new SharingController(MessagingStatus.Available, EventAggregator, new SharingModel(), new UserPreferencesStore()) { ApplicationView = applicationView };
                sharingController.Initialize();
                sharingController.OnAcceptShareRequest += sharingController_OnAcceptShareRequest;
                msgController.OnMessagingConnectionStatusUpdated += (sender, connected) => sharingController.ConnectedToMessaging = connected;
            }
            if (!msgController.Initialize())
            {
                log.Error("SetupMessaging: the messaging controller did not initialize");
            }
        }

        private void msgController_OnTextMessageReceived(SimpleTextMessage msg)
        {
            if (sharingController != null)
            {
                sharingController.OnSharingMessageReceived(new SendMessageEventArgs(msg.Sender, msg.Message));
            }
        }

        private void msgController_OnSharePatientMessageReceived(SharePatientTextMessage msg)
        {
            if (sharingController != null)
            {
                PacsStudy study = PacsStudyCache.GetInstance().GetPacsStudy(msg.GlobalStudyId);
                sharingController.OnSharePatientMessageReceived(new SharePatientEventArgs(study, msg.GlobalFolderId, msg.Sender, msg.Message));
            }
        }

        private void msgController_OnSharePatientDeclinedMessageReceived(SharePatientDeclinedMessage msg)
        {
            if (sharingController != null)
            {
                sharingController.OnSharePatientDeclinedMessageReceived(msg);
            }
        }

        private void msgController_OnSharePatientAcceptedMessageReceived(SharePatientAcceptedMessage msg)
        {
            if (sharingController != null)
            {
                sharingController.OnSharePatientAcceptedMessageReceived(msg);
            }
        }

        /// <summary>
        /// The user accepted a patient shared with him: the study opens in the display (as a study a
        /// host or a second start hands on does), and the sender is told whether it did.
        /// </summary>
        private void sharingController_OnAcceptShareRequest(object sender, AcceptShareRequestEventArgs args)
        {
            InitializeDisplayController();
            if (displayController != null && displayController.AddToDisplayListWithStudyUid(args.Study.GlobalStudyId.StudyUid, StudyOpenActions.DoNotOverride))
            {
                sharingController.OnSharePatientSucceeded(args);
            }
            else
            {
                sharingController.OnSharePatientFailed(args.Study, args.User, ShareFailureType.GeneralFailure);
            }
        }

        private void msgController_OnInstantMessagingUserUpdateMessageReceived(InstantMessagingUserUpdateMessage msg)
        {
            if (sharingController != null)
            {
                sharingController.OnInstantMessagingUserUpdate(msg);
            }
        }

        /// <summary>
        /// The user changed his instant messaging status in the main window.
        /// </summary>
        private void applicationView_OnChangeState(object sender, MessengerStateChangedArgs args)
        {
            if (sharingController != null)
            {
                sharingController.ChangeState(args.State);
            }
        }

        /// <summary>
        /// The main window closed (logout, licence or role switch): the areas and the messaging
        /// client end with it, and the preferences they leave (sticky settings, favourite searches)
        /// go to the server; the run state decides what comes next.
        /// </summary>
        private void applicationView_Closed(object sender, EventArgs e)
        {
            StopLaunchProgressView();
            ShutDownMessaging();
            ShutDownControllers();
            applicationModel.SaveUserPreferences(impersonationUserDN);
        }

        /// <summary>
        /// Starts, from a background thread, the service the main window does not wait for: the
        /// messaging client (set up on the window's thread; a first retrieve job starts it too).
        /// </summary>
        private void SetupNonEssentialServicesInBackgroundThread()
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                try
                {
                    StudyRetrieveManagerStartingRetrieveJobEvent();
                }
                catch (Exception e)
                {
                    ExceptionLogger.LogException(e, "SetupNonEssentialServicesInBackgroundThread: could not start the non-essential services", true);
                }
            });
        }

        /// <summary>
        /// Marks the studies of the patient in view (and the viewable ones) in the work lists.
        /// </summary>
        private void UpdateListAreaMarkers(PatientStudyList currentPatientStudyList)
        {
            Publish(new ClearAllItemsViewStateEvent());
            if (currentPatientStudyList == null)
            {
                return;
            }

            Publish(new MarkItemsViewableEvent(currentPatientStudyList.StudyList, true));
            Publish(new MarkItemsInViewEvent(currentPatientStudyList.VisibleStudyList, true));
        }

        private bool IsRisThirdPartyAnalog
        {
            get { return isRisThirdPartyAnalogLoaded; }
        }

        private bool IsRisThirdPartySerial
        {
            get { return isRisThirdPartySerialLoaded; }
        }

        /// <summary>
        /// The meta-data of the personal cycle list with the given list reference, with the groups it
        /// is shared with (its owner's profile, which the cycle checks), or null when the server does
        /// not return it.
        /// </summary>
        private WorkListMetaData GetPersonalCycleListMetaData(long listRef)
        {
            WorkListMetaDataData data;
            using (WorklistMetaDataService service = new WorklistMetaDataService())
                data = service.GetSingleWorkListMetaData(listRef);
            WorkListMetaData cycleList = WorkListMetaData.ExtractWorkListData(data).Find(delegate(WorkListMetaData m) { return m.WorkListType == Clinical.Data.WorkListTypes.PersonalCycle; });
            if (cycleList != null)
            {
                foreach (WorkListMetaDataData.ListGroupRow group in data.ListGroup)
                {
                    if (group.ListRef == listRef)
                        cycleList.WorkListGroups.Add(group.GroupSecurityID);
                }
            }
            return cycleList;
        }

        /// <summary>
        /// Makes the loaded personal cycle list the one the list area and the cycle use (from
        /// their next fill).
        /// </summary>
        private void ApplyPersonalCycleWorklistMetadata(WorkListMetaData metaData)
        {
            if (metaData == null)
            {
                log.Error("ApplyPersonalCycleWorklistMetadata: the personal cycle list could not be loaded");
                return;
            }

            ApplicationConfiguration.Current.PersonalCycleListMetaData = metaData;
        }

        /// <summary>
        /// The personal cycle list created for a user who has none: owned by the user (or the
        /// impersonated user), with the caption of a new personal cycle list and the server's
        /// default columns of its kind.
        /// </summary>
        private WorklistStruct DefaultPersonalCycleList
        {
            get
            {
                WorklistStruct list = new WorklistStruct();
                list.ListType = Clinical.Data.WorkListTypes.PersonalCycle;
                list.listType = Clinical.Data.WorkListTypes.PersonalCycle;
                list.Caption = LR.GetString("LR_PERSONAL_CYCLE_LIST");
                list.Constraint = string.Empty;
                list.DefaultSortColumnsXml = string.Empty;
                list.Columns = new ArrayList();
                using (WorklistMetaDataService service = new WorklistMetaDataService())
                {
                    foreach (ZenlaDex.Pacs.Data.WorkListTypeMetaDataData.DefaultListColumnRow row in service.GetUserColumnsByListType(Clinical.Data.WorkListTypes.PersonalCycle).DefaultListColumn.Rows)
                    {
                        list.Columns.Add(new ZenlaDex.Client.Core.Data.WorkListDataColumn { Mapping = row.AttributeClass + "." + row.AttributeName, Ordinal = row.Ordinal,
                            Caption = LR.GetString(row.DisplayText), LRConstant = row.DisplayText });
                    }
                }
                list.SecurityIDs.Add(LoginSessionManager.ImpersonationMode == ImpersonationModes.None
                    ? LoginSessionManager.GetDefaultSession().LoginResult.ProfileGuid
                    : LoginSessionManager.ImpersonationGuid);
                return list;
            }
        }

        /// <summary>
        /// Starts the dictation controller of the reporting facility the user's preferences chose, on the application's
        /// model (the study status changes of its dictations), its events handled by this controller, logged on as the
        /// user where it takes logons.
        /// </summary>
        private bool SetupDictationController()
        {
            switch (ApplicationConfiguration.Current.TextAreaGuiConfig.DefaultReportingFacility)
            {
                case TextAreaGuiConfiguration.TaReportingFacilities.Serial:
                    isRisThirdPartySerialLoaded = true;
                    dictationController = new LanierSerialDictationController(EventAggregator);
                    break;
                case TextAreaGuiConfiguration.TaReportingFacilities.Talk:
                case TextAreaGuiConfiguration.TaReportingFacilities.ThirdPartyVA:
                    dictationController = new TalkDictationController(EventAggregator, applicationModel);
                    break;
                default:
                    isRisThirdPartyAnalogLoaded = true;
                    dictationController = new ClassicDictationController(EventAggregator);
                    break;
            }

            dictationController.Parent = this;
            dictationController.ThisApplicationModel = applicationModel;
            dictationController.ApplicationEvent += OnApplicationEventOccured;
            if (!dictationController.Initialize())
            {
                return false;
            }
            // A dictation system that takes logons (TalkStation) is logged on with the user's own session.
            if (dictationController.ActionSupported(DictationActions.Login))
            {
                LoginSession session = LoginSessionManager.GetDefaultSession();
                dictationController.Login(session.UserId, session.Password);
            }
            return true;
        }

        #endregion
    }
}
