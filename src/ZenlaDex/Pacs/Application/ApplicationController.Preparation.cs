/*
 * Builds the main client session once a user is logged in. PrepareApplication runs a fixed
 * sequence: it picks the static data cache, creates the model, creates the view, loads server
 * data, applies settings gated by the user's permissions, wires view and study-retrieve events to
 * controller handlers, and then initializes the view. Later steps depend on earlier ones. The
 * model must exist before station configuration and static data load, and the view must exist
 * before the handlers, the exception logger and the job monitor attach to it.
 * MakeEnumeratedAttributesLoader and SetupJobMonitor are helpers for that sequence. The two
 * standalone configuration handlers only act once a config area controller is present.
 */
using System;
using System.Threading;
using System.Windows.Forms;

using ZenlaDex.ConfigArea;
using ZenlaDex.ContextServer;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Services;

using ZenlaDex.ImpaxClientJobMonitor;
using ZenlaDex.MessengerUI;
using ZenlaDex.Pacs.Data.UserData;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.WorkList;
using ZenlaDex.User.Security.Data;
using ZenlaDex.User.Security.Web.Services.Proxy;

using ZenlaDex.Logging;
using log4net;
using lanrovel;
using ZenlaDex.Pacs.Web.Services.Proxy;


namespace ZenlaDex.Pacs.Application
{
    public partial class ApplicationController : BaseController
        , IHandle<PasswordChangeRequestedEvent>
        , IHandle<RunScriptEvent>
        , IHandle<ShowWorkListsDialogEvent>
        , IHandle<ReloadPersonalCycleWorkListEvent>
        , IHandle<ExportWorkListItemsEvent>
        , IHandle<SelectedStudiesInViewChangedEvent>
        , IHandle<ClaimOrUnclaimStudiesEvent>
        , IHandle<StudyListEvent>
        , IHandle<StudyListTabChangedEvent>
        , IHandle<StatusUpdateEvent>
        , IHandle<WorklistPatientRemovedEvent>
        , IHandle<WorklistClearedEvent>
        , IHandle<WorklistStudyRemovedEvent>, ZenlaDex.Scripting.IScriptApplication
    {
        public void PrepareApplication()
        {

			log.Info("PrepareApplication: preparing application");

            // Context server events are switched off first and nothing in this method re-enables
            // them.
            contextServerController.DisableContextServerEvents();

            EventAggregator = MainEventAggregator.Instance;

            // An existing cache is reused only when the host of the WorkListMetaDataWebService URI
            // exactly matches the current application server, and then only its server timestamps
            // are refreshed. For example, a cache built against host "a" while the current server
            // is "b" is dropped here. It is replaced further down by the shared StaticDataCache
            // instance.
            if (staticDataCache != null && ApplicationConfiguration.GetServiceUri("WorkListMetaDataWebService").Host.Equals(ImpaxSettings.CurrentAppServer))
            {
                staticDataCache.RefreshServerTimeStamps();
            }
            else
            {
                staticDataCache = null;
            }

            // The progress view runs on its own named thread so that it can be shown while the
            // rest of this method keeps working on the calling thread. Its defaults are set before
            // that thread starts.
            if (ShowProgressView)
            {
                LaunchProgressView.InitializeDefaults();
                Thread launchProgressThread = new Thread(new ThreadStart(StartLaunchProgressView));
                launchProgressThread.Name = "LaunchProgressThread";
                launchProgressThread.Start();
            }

            PreLoginOptimizer.Stop();

			log.Info("PrepareApplication: setting up web services");

			// Web services are set up before the model is created, because the model's loading
			// calls below depend on them.
			ApplicationConfiguration.Current.SetupWebServices(Services, true);
            // Lazy defers building the enterprise study info service until its Value is first
            // read, so creating the model does not create that service.
            applicationModel = new ApplicationModel(new Lazy<IAsyncEnterpriseStudyInfoService>(delegate() { return new AsyncEnterpriseStudyInfoService();}));

	        log.Debug("PrepareApplication: loading user specific configuration");
			// Station configuration is loaded before SetupColors and before the view is built.
			applicationModel.GetStationConfiguration();

			SetupColors();

			log.Info("PrepareApplication: creating application view");

			applicationView = new ApplicationView(this.EventAggregator);
            applicationView.ConfigAreaChanging += applicationView_ConfigAreaChanging;
            applicationView.ConfigAreaCollapsing += applicationView_ConfigAreaCollapsing;

            // The model and the view are registered for controller events together, right after
            // the view is created and before any of the view's own events are hooked.
            RegisterForEvents(new IControllerUser[] { applicationModel, applicationView });

            applicationView.OnChangeState += new MessengerStateChangedHandler(applicationView_OnChangeState);
            applicationView.OnHandleModalDialog += new ApplicationView.HandleModalDialog(OnHandleModalDialog);

            applicationView.OnWhatHasFocusChanged += new ApplicationView.WhatHasFocusChangedHandler(OnWhatHasFocusChanged);
            applicationView.closeMe += new ApplicationView.CloseMe(applicationView_closeMe);

            // The exception logger is bound to the view, so it has to be created after the view.
            logger = new ExceptionLogger(this.applicationView);

            // Reached when the cache was never set or was dropped above. The shared instance gets
            // a new QueryStaticDataCache each time this runs.
            if (this.staticDataCache == null)
            {
                this.staticDataCache = ZenlaDex.Pacs.Framework.StaticDataCache.Instance;
                this.staticDataCache.QueryStaticDataCache = new QueryStaticDataCache();
            }

            // The forced screen is written into the GUI settings before those settings are copied
            // to the view further down, so the override wins.
            if (ForceDisplayOnScreen)
                ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen = ShowDisplayOnWhichScreen;

            applicationModel.GetStaticData();
            applicationModel.GetSiteInformation();

            // Preferences are loaded for both the impersonation DN and the user's own DN.
            applicationModel.LoadUserPreferences(this.impersonationUserDN, this.UserDn);

            FinderFavourites.Instance.ClearFinderFavourites();

            StatWorkflow.ReadConfig();

            // Site capability is loaded only for users who hold the user-management permission.
            if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONFIG_AREA.USER_MANAGEMENT"))
                applicationModel.SetSiteCapability();

            applicationModel.LoadSimpleFinderConfiguration();

            // Enumerated attributes are loaded once. The allowed modalities go both to this
            // controller and to DisplayController, and the body parts go only to
            // DisplayController.
            EnumeratedAttributesLoader loader = MakeEnumeratedAttributesLoader();
            loader.LoadEnumeratedAttributes();

            this.allowedModalities = loader.AllowedModalities;
            DisplayController.AllowedModalitiesList = loader.AllowedModalities;
            DisplayController.BodyPartsList = loader.BodyPartsList;

			log.Info("PrepareApplication: setting up application view");

			// Finder permissions are checked in order of precedence. A user holding both
			// permissions gets Advanced, and a user holding neither gets None.
			if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.FINDER.ADVANCED"))
                ApplicationConfiguration.Current.FinderToUse = ApplicationConfiguration.AvailableFinders.Advanced;
            else if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.FINDER.SIMPLE"))
                ApplicationConfiguration.Current.FinderToUse = ApplicationConfiguration.AvailableFinders.Simple;
            else
                ApplicationConfiguration.Current.FinderToUse = ApplicationConfiguration.AvailableFinders.None;

            // The monitor and screen settings are copied to the view before SetupGUI, and all view
            // properties are set before Initialize is called.
            applicationView.NumberOfMonitorsForImageDisplay = ApplicationConfiguration.Current.GuiSetup.NumberOfMonitorsForImageDisplay;
            applicationView.ShowImageDisplayOnWhichScreen = ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen;
            applicationView.ShowListOnWhichScreen = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;
            applicationView.SetupGUI(ApplicationConfiguration.Current.GuiSetup);

            applicationView.IncludeTextArea = LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.TEXT_AREA.ENABLE");
            applicationView.IncludeConfigArea = ConfigAreaHelper.IsUserAuthorizedForAnyAccess();

            applicationView.RoleSwitchingEnabled = LoginSessionManager.GetDefaultSession().LoginInitialization.IsRoleSwitchingEnabled;
            applicationView.LoggedInUserName = LoggedInUserName;
            applicationView.ImpersonationUserName = this.impersonationUserName;
            loggedInUserRole = LoginSessionManager.GetDefaultSession().Role;
            applicationView.LoggedInUserRole = loggedInUserRole;
            applicationView.BarcodePrefix = ApplicationConfiguration.Current.BarcodePrefix;
            applicationView.BarcodePostfix = ApplicationConfiguration.Current.BarcodePostfix;
            applicationView.BarcodeAttributeName = ApplicationConfiguration.Current.BarcodeAttributeName;

            applicationView.Closed += new EventHandler(applicationView_Closed);
            applicationView.cancelAllWorklistQueriesEvent += new ApplicationView.CancelAllWorklistQueriesEvent(applicationView_cancelAllWorklistQueryEvent);
            applicationView.showDisplayWindowEvent += new ApplicationView.ShowDisplayWindowEvent(applicationView_showDisplayWindowEvent);
            applicationView.hideDisplayWindowEvent += new ApplicationView.HideDisplayWindowEvent(applicationView_hideDisplayWindowEvent);
            applicationView.showTextAreaEvent += new ApplicationView.ShowTextAreaEvent(applicationView_showTextAreaEvent);
            applicationView.keyUpEvent += new ApplicationView.KeyUpEvent(applicationView_keyUpEvent);
            applicationView.KeyDown += new KeyEventHandler(applicationView_KeyDown);
            applicationView.barcodeStartEvent += new ApplicationView.BarcodeStartEvent(applicationView_barcodeStartEvent);
            applicationView.barcodeEvent += new ApplicationView.BarcodeEvent(applicationView_barcodeEvent);
            applicationView.switchLicenseEvent += new ApplicationView.SwitchLicenseEvent(applicationView_switchLicenseEvent);
            applicationView.ConfigAreaItemSelected += new ApplicationView.ConfigAreaItemSelectedHandler(applicationView_ConfigAreaItemSelected);
            applicationView.passwordChangeRequestedEvent += new ApplicationView.PasswordChangeRequestedEvent(applicationView_passwordChangeRequestedEvent);
            applicationView.applicationResizeEvent += new ApplicationView.ApplicationResizeEvent(applicationView_applicationResizeEvent);
            applicationView.ImpersonationEnded += new EventHandler(applicationView_ImpersonationEndedEvent);
            applicationView.helpActionEvent += new ApplicationView.HelpActionEvent(applicationView_helpActionEvent);
            applicationView.showImageViewerPopupEvent += new ApplicationView.ShowImageViewerPopupEvent(applicationView_showImageViewerPopupEvent);
            applicationView.OnStationConfigurationRequested += new ApplicationView.StationConfigurationRequestedDelegate(applicationView_OnStationConfigurationRequested);
            applicationView.OnPreferencesConfigurationRequested += new ApplicationView.PreferencesConfigurationRequestedDelegate(applicationView_OnPreferencesConfigurationRequested);
            applicationView.OnSwitchRoleRequested += new ApplicationView.SwitchRoleRequested(OnSwitchRoleRequested);
            applicationView.OnBRSErrorButtonClicked += new ApplicationView.BRSErrorButtonClicked(OnBRSErrorButtonClicked);

            // The image display is embedded in a panel only when one monitor is used for images,
            // the image screen is the list screen, and no DisplayContainer exists. For example, 1
            // monitor with both on screen 0 and no container gives true, while 2 monitors gives
            // false. With a container present, the flag keeps its earlier value.
            if ((ApplicationConfiguration.Current.GuiSetup.NumberOfMonitorsForImageDisplay == 1) &&
               (ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen == ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen))
            {
                if (DisplayContainer == null)
                    showDisplayInPanel = true;
            }
            else
            {
                showDisplayInPanel = false;
            }

            applicationView.ShowDisplayInPanel = showDisplayInPanel;

            // Initialize runs only after every property and handler above is in place.
            applicationView.Initialize();

			log.Info("PrepareApplication: finished setting up application view");

			// The job monitor is created only in the Impax client state and only for users holding
			// the job manager permission.
			if (ApplicationConfiguration.ApplicationState == ApplicationConfiguration.ApplicationStates.ImpaxClientState && LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.JOB_MANAGER.ENABLE"))
            {
                SetupJobMonitor();
            }

			log.Info("PrepareApplication: setting up pacs study cache");
            // Each run gives the study cache a new WorkList query interface.
            PacsStudyCache.GetInstance().QueryStudyInterface = new WorkList.QueryStudyInterface();
			log.Info("PrepareApplication: finished setting up pacs study cache");

			// Both the retrieving and the preparing notifications go to the same job monitor
			// refresh handler.
			StudyRetrieveManager.Instance.retrievingStudies += new StudyRetrieveManager.RetrievingStudies(StudyRetrieveManagerRefreshJobMonitor);
            StudyRetrieveManager.Instance.preparingStudies += new StudyRetrieveManager.PreparingStudies(StudyRetrieveManagerRefreshJobMonitor);
            StudyRetrieveManager.Instance.startingRetrieveJobEvent += new StudyRetrieveManager.StartRetrieveJobDelegate(StudyRetrieveManagerStartingRetrieveJobEvent);

            // A forced lockout from the login module of the default session is routed to this
            // controller.
            LoginSessionManager.GetDefaultSession().LoginModule.ApplicationForcedLockout += LoginModule_ApplicationForcedLockout;

			Enterprise.EnterpriseUtilities.RefreshEnterpriseSearchLocationsFromPreferences();

			log.Info("PrepareApplication: finished preparing application");
        }

        /// <summary>
        /// Builds two web service proxies, each pointing at the URI configured under its own
        /// service name. The key object service is bound to the default login session. The admin
        /// service is the Framework.Services implementation held through the proxy type. Both
        /// proxies go into the loader together with the shared static data cache and the login
        /// session store.
        /// </summary>
        private static EnumeratedAttributesLoader MakeEnumeratedAttributesLoader()
        {
            ZenlaDex.Pacs.Web.Services.Proxy.KeyObjectService keyObjectService = new ZenlaDex.Pacs.Web.Services.Proxy.KeyObjectService(LoginSessionManager.GetDefaultSession())
                                                {Url = ApplicationConfiguration.GetServiceUri("KeyObjectWebService").ToString()};

            ZenlaDex.Pacs.Web.Services.Proxy.AdminConfigService adminConfigService = new ZenlaDex.Framework.Services.AdminConfigService
                                                    {
                                                        Url =
                                                            ApplicationConfiguration.GetServiceUri(
                                                                "EnumeratedValuesWebService")
                                                            .
                                                            ToString()
                                                    };
            return new EnumeratedAttributesLoader(StaticDataCache.Instance, adminConfigService, keyObjectService, LoginSessionStore.Instance);
        }


        /// <summary>
        /// Does nothing while no config area controller exists. The wait cursor is shown only for
        /// the duration of the standalone preferences call.
        /// </summary>
        private void applicationView_OnPreferencesConfigurationRequested(object sender)
        {
            if (configAreaController != null)
            {
                Cursor.Current = Cursors.WaitCursor;
                configAreaController.ShowStandalonePreferencesConfig(applicationView);
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Same pattern as the preferences handler, but opens the standalone station configuration.
        /// </summary>
        private void applicationView_OnStationConfigurationRequested(object sender)
        {
            if (configAreaController != null)
            {
                Cursor.Current = Cursors.WaitCursor;
                configAreaController.ShowStandaloneStationConfig(applicationView);
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// View is read only after Initialize. The view is attached only when the application view
        /// already exists, which is always the case when PrepareApplication calls this.
        /// </summary>
        private void SetupJobMonitor()
        {
            jobMonitorController = new JobMonitorController();
            jobMonitorController.Initialize();
            jobMonitorView = jobMonitorController.View;
            if (applicationView != null)
                applicationView.JobMonitorView = jobMonitorView;
        }
    }
    
}
