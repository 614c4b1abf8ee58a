/*
 * Coordinates a preference editing screen in which one host controller builds a sub-controller for
 * each area inside named containers of a shared details view, then loads, saves or discards them
 * together. A navigator selection arrives through UpdateCurrentStatus. SetupTabs then records the
 * selected role or profile row and derives an entity key from the node. RetrieveTabs pushes that
 * key into every area and loads it, and the view is told which tabs to list. Saving first hands
 * the shared ChildDNs list to the areas, then asks each to validate and save, and the same routine
 * runs before the view leaves an expander. Initialize must run before any load or save because the
 * areas are created there, and ShutDown releases them.
 */
namespace ZenlaDex.ConfigArea
{
    using ZenlaDex.Framework;
    using ZenlaDex.Pacs.Framework;
    using static ZenlaDex.User.Data.RoleData;
    using Crownwood.Magic.Controls;
    using log4net;
    using System;
    using System.Collections;
    using System.Data;
    using System.Windows.Forms;

    /// <summary>
    /// Hosts the preference areas for whichever role, user or own profile is selected, hands each
    /// area its entity key, and saves them as one unit. Each sub-controller may be null, so every
    /// use outside the save path is guarded.
    /// </summary>
    internal class PreferenceConfigDetailsController : BaseConfigController, IHandleLocal<PreferenceConfigDisplayAreaSelectedTabChangedEvent>
    {
        /// <summary>
        /// Logger named after this class's full type name, used for the failed base initialization
        /// and for debug traces when the configured flag is written.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.PreferenceConfigDetailsController");
        /// <summary>
        /// Source of every area's container and the target of tab toggling, tab selection, cursor
        /// changes and sticky settings. It is set to null in ShutDown.
        /// </summary>
        private IPreferenceConfigDetailsView preferenceConfigDetailsView;
        /// <summary>
        /// Each area field below is assigned in Initialize and reset to null in ShutDown, except
        /// presetController, which is supplied by the constructor. virtualSearchController stays
        /// null unless both the enterprise flag and the user-preferences permission hold.
        /// </summary>
        private RelevantPriorsController priorsController;
        private VirtualLocationsController virtualSearchController;
        /// <summary>
        /// searchController and transmitController share the LocationsController type; Initialize
        /// tells them apart only by the LocationType passed to their model.
        /// </summary>
        private LocationsController searchController;
        private LocationsController transmitController;
        private CompositeLayoutEditorController compositeLayoutEditorController;
        private PrinterPreferencesController printerPreferencesController;
        private WorklistController worklistController;
        private PatientDataFormatsController patientDataFormatsController;
        private ReportingController reportingController;
        private BehaviorController behaviorController;
        private StudyCommentsConfigController studyCommentsConfigConfigController;
        private ConfigurationOptionsController configurationOptionsController;
        /// <summary>
        /// Exists from construction onward, before Initialize has built any other area. ShutDown
        /// releases this reference but does not call ShutDown on it.
        /// </summary>
        private IPresetConfigDetailsController presetController;
        private LRMappingsController lrMappingsController;
        /// <summary>
        /// Both row fields are assigned from the same row by as-casts in SetupTabs. A row of
        /// neither type leaves both null, and then neither the configured flag nor the preset list
        /// is tied to a role or profile.
        /// </summary>
        private RoleRow currentRoleRow;
        private UserProfileRow currentProfileRow;
        /// <summary>
        /// Every area Initialize and Retrieve call is passed through this wrapper as a delegate
        /// rather than called directly.
        /// </summary>
        private ThrowableCallWrapper callWrapper = new ThrowableCallWrapper();
        /// <summary>
        /// Holds the DN-style key that GetUserID derives for the selected node, or an empty string
        /// for an unrecognised Tag. SetupTabs sets it back to null after loading a top-level role.
        /// </summary>
        private string currentUserID;
        /// <summary>
        /// Set only while Initialize builds the areas, so that LeavingXPander does not start a save
        /// while containers are still being filled.
        /// </summary>
        private bool loading;
        /// <summary>
        /// Raised only for a user profile, after its IsPreferenceConfigured flag changes, so
        /// listeners can refresh how that profile is shown. A role change does not raise it.
        /// </summary>
        public event UserPreferencesConfiguredUpdatedDelegate UserPreferencesConfiguredUpdated;

        /// <summary>
        /// Signatures matching an area's Initialize, which returns bool, and its Retrieve, which
        /// returns nothing, so these methods can be handed to callWrapper.
        /// </summary>
        private delegate bool DelegateControllerInitialize();
        private delegate void DelegateModelRetrieve();
        public delegate void UserPreferencesConfiguredUpdatedDelegate(object sender, UserProfileRow updatedProfile);

        /// <summary>
        /// Only stores the preset controller and the view. The other areas do not exist until
        /// Initialize runs.
        /// </summary>
        public PreferenceConfigDetailsController(IEventAggregator eventAggregator, IPresetConfigDetailsController presetConfigDetailsController, IPreferenceConfigDetailsView configDetailsView)
            : base(eventAggregator)
        {
            this.presetController = presetConfigDetailsController;
            this.preferenceConfigDetailsView = configDetailsView;
        }

        /// <summary>
        /// When true, the screen edits the signed-in user's own settings (or the impersonated
        /// user's), and the navigator node is ignored when resolving the user ID.
        /// </summary>
        public bool Standalone { get; set; }

        /// <summary>
        /// Unhooks the view and validation events before shutting down the sub-controllers, then
        /// drops every reference. Any exception goes to the shared shutdown handler instead of
        /// propagating, so a partly built controller can still be shut down.
        /// </summary>
        public override void ShutDown()
        {
            // The whole teardown sits in one try block, so an exception in any step skips every
            // later step, including the field resets further down.
            try
            {
                base.ShutDown();

                if (this.preferenceConfigDetailsView != null)
                {
                    // Removal uses fresh delegate instances. This works because C# delegate
                    // removal matches on target object and method, not on the instance.
                    this.preferenceConfigDetailsView.PrinterPreferencesNeedsLoadingEvent -= new PreferenceConfigDetailsView.PrinterPreferencesNeedsLoading(this.preferenceConfigDetailsView_PrinterPreferencesNeedsLoadingEvent);
                    this.preferenceConfigDetailsView.LeavingXPander -= new System.ComponentModel.CancelEventHandler(this.preferenceConfigDetailsView_LeavingXPander);
                }

                // Validation handlers are detached here, before the areas that raise them are shut
                // down further below.
                if (this.worklistController != null)
                {
                    this.worklistController.ValidationFailed -= new WorklistController.DelegateValidationFailed(this.worklistController_ValidationFailed);
                }

                if (this.reportingController != null)
                {
                    this.reportingController.ValidationFailed -= new ReportingController.DelegateValidationFailed(this.reportingController_ValidationFailed);
                }

                if (this.lrMappingsController != null)
                {
                    this.lrMappingsController.ValidationFailed -= new LRMappingsController.DelegateValidationFailed(this.lrMappingsController_ValidationFailed);
                }

                // Each area is shut down only if it was created, in this fixed order. The preset
                // controller is not shut down here.
                if (this.priorsController != null)
                {
                    this.priorsController.ShutDown();
                }

                if (this.searchController != null)
                {
                    this.searchController.ShutDown();
                }

                if (this.virtualSearchController != null)
                {
                    this.virtualSearchController.ShutDown();
                }

                if (this.transmitController != null)
                {
                    this.transmitController.ShutDown();
                }

                if (this.compositeLayoutEditorController != null)
                {
                    this.compositeLayoutEditorController.ShutDown();
                }

                if (this.printerPreferencesController != null)
                {
                    this.printerPreferencesController.ShutDown();
                }

                if (this.worklistController != null)
                {
                    this.worklistController.ShutDown();
                }

                if (this.patientDataFormatsController != null)
                {
                    this.patientDataFormatsController.ShutDown();
                }

                if (this.reportingController != null)
                {
                    this.reportingController.ShutDown();
                }

                if (this.behaviorController != null)
                {
                    this.behaviorController.ShutDown();
                }

                if (this.studyCommentsConfigConfigController != null)
                {
                    this.studyCommentsConfigConfigController.ShutDown();
                }

                if (this.configurationOptionsController != null)
                {
                    this.configurationOptionsController.ShutDown();
                }

                if (this.lrMappingsController != null)
                {
                    this.lrMappingsController.ShutDown();
                }

                // ChildDNs is cleared first and then set to null, so any sub-controller still
                // holding the same list also sees it empty.
                if (this.ChildDNs != null)
                {
                    this.ChildDNs.Clear();
                }

                // Once these are null, the null-guarded members, such as ShowView,
                // RefreshViewContent and DiscardChanges, do nothing if they are called later.
                this.preferenceConfigDetailsView = null;
                this.priorsController = null;
                this.searchController = null;
                this.virtualSearchController = null;
                this.transmitController = null;
                this.compositeLayoutEditorController = null;
                this.printerPreferencesController = null;
                this.worklistController = null;
                this.patientDataFormatsController = null;
                this.reportingController = null;
                this.behaviorController = null;
                this.studyCommentsConfigConfigController = null;
                this.configurationOptionsController = null;
                this.presetController = null;
                this.lrMappingsController = null;
                this.currentRoleRow = null;
                this.currentProfileRow = null;
                this.callWrapper = null;
                this.ChildDNs = null;
            }
            catch (System.Exception shutDownException)
            {
                ConfigAreaHelper.HandleShutDownException(shutDownException);
            }
        }

        /// <summary>
        /// Creates the controller of each preference area in its tab of the details view. The
        /// virtual locations area comes only where its tab is shown.
        /// </summary>
        public override bool Initialize()
        {
            // Base initialization has to succeed first. On failure no area is created and the
            // method returns false before loading is set.
            if (!base.Initialize())
            {
                log.Error("Initialize(): call to base.Initialize() failed");
                return false;
            }
            // Marks the build phase, so any expander change the view reports while containers fill
            // does not run ValidateAndSave.
            loading = true;
            // Each area is created and its events are hooked before InitializeArea runs. A
            // validation failure raised during its initialization therefore already reaches the
            // handler.
            lrMappingsController = new LRMappingsController();
            lrMappingsController.ValidationFailed += new LRMappingsController.DelegateValidationFailed(this.lrMappingsController_ValidationFailed);
            // The identifier picks a named container inside the details view. SetupTabs later
            // refers to the areas by similar names when it toggles tabs.
            InitializeArea(lrMappingsController, "lrMappings");
            priorsController = new RelevantPriorsController();
            InitializeArea(priorsController, "relevancyRules");
            searchController = new LocationsController(new LocationsModel(LocationType.Search));
            InitializeArea(searchController, "searchLocations");
            // Both conditions must hold. Otherwise virtualSearchController stays null, and the
            // null checks in loading, saving, discarding and tab setup skip it.
            if (ApplicationConfiguration.Current.SiteInformation.EnterpriseEnabled &&
                LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONFIG_AREA.USER_PREFERENCES"))
            {
                virtualSearchController = new VirtualLocationsController();
                InitializeArea(virtualSearchController, "virtualLocations");
            }
            transmitController = new LocationsController(new LocationsModel(LocationType.Transmit));
            InitializeArea(transmitController, "transmitLocations");
            worklistController = new WorklistController();
            worklistController.ValidationFailed += new WorklistController.DelegateValidationFailed(this.worklistController_ValidationFailed);
            InitializeArea(worklistController, "worklists");

            reportingController = new ReportingController();
            reportingController.ValidationFailed += new ReportingController.DelegateValidationFailed(this.reportingController_ValidationFailed);
            reportingController.EmbeddedWordSelected += new ReportingController.EmbeddedWordSelectedHandler(this.reportingController_EmbeddedWordSelected);
            InitializeArea(reportingController, "reporting");
            behaviorController = new BehaviorController();
            InitializeArea(behaviorController, "behavior");
            configurationOptionsController = new ConfigurationOptionsController();
            InitializeArea(configurationOptionsController, "configurationOptions");
            studyCommentsConfigConfigController = new StudyCommentsConfigController();
            InitializeArea(studyCommentsConfigConfigController, "studyCommentsConfig");

            compositeLayoutEditorController = new CompositeLayoutEditorController();
            InitializeArea(compositeLayoutEditorController, PreferenceConfigConstants.COMPOSITE_LAYOUT_EDITOR);
            // Receives currentUserID as it stands when Initialize runs. Later values reach this
            // area only through the CurrentUserID setter.
            printerPreferencesController = new PrinterPreferencesController(currentUserID);
            InitializeArea(printerPreferencesController, PreferenceConfigConstants.PRINTER_PREFERENCES);
            patientDataFormatsController = new PatientDataFormatsController();
            InitializeArea(patientDataFormatsController, PreferenceConfigConstants.PATIENT_DATA_FORMATS);

            // The view handlers call into the areas, so they are attached only after all areas
            // exist.
            preferenceConfigDetailsView.PrinterPreferencesNeedsLoadingEvent += new PreferenceConfigDetailsView.PrinterPreferencesNeedsLoading(this.preferenceConfigDetailsView_PrinterPreferencesNeedsLoadingEvent);
            preferenceConfigDetailsView.LeavingXPander += new System.ComponentModel.CancelEventHandler(this.preferenceConfigDetailsView_LeavingXPander);
            preferenceConfigDetailsView.Maximized += new PreferenceConfigDetailsView.MaximizedEventHandler(this.preferenceConfigDetailsView_maximizedEvent);
            loading = false;
            return true;
        }

        /// <summary>
        /// Gives the area its container from the view and makes this controller its parent before
        /// it initializes. The view must be a BaseComponentView, or the cast throws
        /// InvalidCastException.
        /// </summary>
        private void InitializeArea(BaseConfigController controller, string componentIdentifier)
        {
            controller.ComponentContainer = ((BaseComponentView)preferenceConfigDetailsView).GetContainer(componentIdentifier);
            controller.Parent = this;
            // The area's Initialize runs through the wrapper. The bool it returns is not read by
            // this method.
            this.callWrapper.WrapCall(new DelegateControllerInitialize(controller.Initialize));
        }

        /// <summary>
        /// Returns null when no application configuration is loaded, so callers must handle a
        /// missing address.
        /// </summary>
        private static Uri UserAdminServiceUrl
        {
            get
            {
                if(ApplicationConfiguration.Current != null)
                {
                    return ApplicationConfiguration.Current.GetUri("UserAdminWebService");
                }
                return null;
            }
        }

        /// <summary>
        /// Follows the same rule as UserAdminServiceUrl, for the network-management address: it is
        /// null when no configuration is loaded.
        /// </summary>
        private Uri NetworkManagementServiceUrl
        {
            get
            {
                if(ApplicationConfiguration.Current!=null)
                {
                    return ApplicationConfiguration.Current.GetUri("NetworkManagementWebService");
                }
                return null;
            }
        }

        // Controller View methods
        public override void ShowView()
        {
            // The view is null after ShutDown, which makes Show and Hide no-ops from then on.
            if (preferenceConfigDetailsView != null)
                preferenceConfigDetailsView.Show();
        }
        public override void HideView()
        {
            if (preferenceConfigDetailsView != null)
                preferenceConfigDetailsView.Hide();
        }
        /// <summary>
        /// Only the printer-preference and preset areas are refreshed here. The other areas keep
        /// their current content.
        /// </summary>
        public override void RefreshViewContent()
        {
            if (printerPreferencesController != null)
                printerPreferencesController.RefreshViewContent();

            if (presetController != null)
                presetController.RefreshViewContent();
        }

        /// <summary>
        /// Entry point for a navigator selection. Only a sender that is an
        /// IUserConfigNavigatorController reaches SetupTabs, and any other sender is ignored.
        /// statusInfo is the first label text, and row decides between role and profile handling.
        /// </summary>
        public void UpdateCurrentStatus(Object sender, String statusInfo, Object row)
        {
            IUserConfigNavigatorController navigatorController = sender as IUserConfigNavigatorController;

            if (navigatorController != null)
                SetupTabs(navigatorController, statusInfo, row);
        }

        /// <summary>
        /// Sets the configured flag on whichever of the profile row and role row is current. On
        /// failure after logout, the error is only logged at debug level rather than reported.
        /// </summary>
        public void UpdatePreferenceConfigured(bool isConfigured)
        {
            // The two branches are independent. The event fires only after the profile row's flag
            // has been written, so handlers read the new value.
            try
            {
                if (currentProfileRow != null)
                {
                    log.Debug("UpdatePreferenceConfigured: Setting preferences to configured for profile " + currentProfileRow.Name + " to " + isConfigured);
                    currentProfileRow.IsPreferenceConfigured = isConfigured;
                    // The null test stops the raise from throwing a NullReferenceException when no
                    // handler is attached.
                    if (this.UserPreferencesConfiguredUpdated != null)
                        this.UserPreferencesConfiguredUpdated(this, this.currentProfileRow);
                }
                if (currentRoleRow != null)
                {
                    log.Debug("UpdatePreferenceConfigured: Setting preferences to configured for role " + currentRoleRow.Name + " to " + isConfigured);
                    currentRoleRow.IsPreferenceConfigured = isConfigured;
                }
            }
            catch (Exception ex)
            {
                // The default session's validity separates a logged-out user from a real failure.
                // Only a real failure goes to ExceptionLogger.
                if (!LoginSessionManager.GetDefaultSession().IsValid())
                {
                    log.Debug("UpdatePreferenceConfigured: user has logged out. Cannot check to bold the updated preferences.");
                }
                else
                {
                    ExceptionLogger.LogException(ex, "UpdatePreferenceConfigured: could not update preferences", true, true);
                }
            }
        }

        /// <summary>
        /// In standalone mode the DN comes from the login session, and an impersonated user takes
        /// precedence. Otherwise the node's Tag is tested against each row type. Each later match
        /// overwrites an earlier one, so a RoleRow wins, and an unrecognised Tag yields "".
        /// </summary>
        public string GetUserID(Node currentNode)
        {
            // In standalone mode currentNode is never read, so a null node is accepted. Otherwise
            // a null node throws at the first Tag access.
            if (this.Standalone)
            {
                // Any nonzero ImpersonationMode counts as impersonating, and the impersonated DN
                // is returned.
                if (LoginSessionManager.ImpersonationMode != 0)
                {
                    return LoginSessionManager.ImpersonationUserProfileDN;
                }
                else
                {
                    return LoginSessionManager.GetDefaultSession().LoginResult.ProfileDn;
                }
            }
            string userID = "";

            // The unqualified UserRow and the fully qualified UserData.UserRow are distinct types,
            // each tested in turn. Example: a Tag holding a UserData.UserRow fails the first cast
            // and passes the second, giving its DataSrcName.
            UserRow userRow = currentNode.Tag as UserRow;
            if (userRow != null)
                userID = userRow.DataSrcName;

            ZenlaDex.User.Data.UserData.UserRow userInRoleRow = currentNode.Tag as ZenlaDex.User.Data.UserData.UserRow;
            if (userInRoleRow != null)
                userID = userInRoleRow.DataSrcName;

            UserProfileRow profileRow = currentNode.Tag as UserProfileRow;
            if (profileRow != null)
                userID = profileRow.DataSrcName;

            RoleRow roleRow = currentNode.Tag as RoleRow;
            if (roleRow != null)
                userID = roleRow.DataSrcName;

            return userID;
        }

        /// <summary>
        /// Uses the same Tag type order as GetUserID but returns the display Name. The variable is
        /// named userID, yet it holds a name.
        /// </summary>
        private string GetUserName(Node currentNode)
        {
            string userID = "";

            UserRow userRow = currentNode.Tag as UserRow;
            if (userRow != null)
                userID = userRow.Name;

            ZenlaDex.User.Data.UserData.UserRow userUnderRoleRow = currentNode.Tag as ZenlaDex.User.Data.UserData.UserRow;
            if (userUnderRoleRow != null)
                userID = userUnderRoleRow.Name;

            UserProfileRow profileRow = currentNode.Tag as UserProfileRow;
            if (profileRow != null)
                userID = profileRow.Name;

            RoleRow roleRow = currentNode.Tag as RoleRow;
            if (roleRow != null)
                userID = roleRow.Name;

            return userID;
        }

        /// <summary>
        /// Used by the framework and by LeavingXPander. It always allows the YesToAll dialog and
        /// lets a dirty, accepted save mark the entity configured.
        /// </summary>
        public override bool ValidateAndSave()
        {
            return ValidateAndSave(true);
        }

        /// <summary>
        /// Discards only the areas that report IsDirty.
        /// </summary>
        public override void DiscardChanges()
        {
            // Each area is checked for null and for IsDirty on its own, so a missing or unchanged
            // area is never touched. This includes the preset area.
            if (priorsController != null && priorsController.IsDirty)
            {
                priorsController.DiscardChanges();
            }
            if (searchController != null && searchController.IsDirty)
            {
                searchController.DiscardChanges();
            }
            if (virtualSearchController != null && virtualSearchController.IsDirty)
            {
                virtualSearchController.DiscardChanges();
            }
            if (transmitController != null && transmitController.IsDirty)
            {
                transmitController.DiscardChanges();
            }
            if (worklistController != null && worklistController.IsDirty)
            {
                worklistController.DiscardChanges();
            }
            if (patientDataFormatsController != null && patientDataFormatsController.IsDirty)
            {
                patientDataFormatsController.DiscardChanges();
            }
            if (reportingController != null && reportingController.IsDirty)
            {
                reportingController.DiscardChanges();
            }
            if (behaviorController != null && behaviorController.IsDirty)
            {
                behaviorController.DiscardChanges();
            }
            if (studyCommentsConfigConfigController != null && studyCommentsConfigConfigController.IsDirty)
            {
                studyCommentsConfigConfigController.DiscardChanges();
            }
            if (configurationOptionsController != null && configurationOptionsController.IsDirty)
            {
                configurationOptionsController.DiscardChanges();
            }
            if (presetController != null && presetController.IsDirty)
            {
                presetController.DiscardChanges();
            }
            if (printerPreferencesController != null && printerPreferencesController.IsDirty)
            {
                printerPreferencesController.DiscardChanges();
            }
            if (lrMappingsController != null && lrMappingsController.IsDirty)
            {
                lrMappingsController.DiscardChanges();
            }
        }

        /// <summary>
        /// Saves the areas in a fixed order and stops at the first failure, so later areas are left
        /// unsaved. Dirtiness is captured before any save because a successful save presumably
        /// clears it. Without the dialog, a failure returns false and nothing is marked configured.
        /// </summary>
        public bool ValidateAndSave(bool withDialog)
        {
            // valid starts true, and each save step below runs only while it is still true, so the
            // first false stops the chain.
            bool valid = true;

            // Because && binds tighter than ||, each null check pairs with its own IsDirty.
            // Example: only the transmit area dirty gives true. All areas clean gives false, so
            // even a successful save then leaves the configured flag alone.
            bool isDirty = priorsController != null && priorsController.IsDirty
                    || searchController != null && searchController.IsDirty
                    || (virtualSearchController != null && virtualSearchController.IsDirty)
                    || transmitController != null && transmitController.IsDirty
                    || worklistController != null && worklistController.IsDirty
                    || patientDataFormatsController != null && patientDataFormatsController.IsDirty
                    || reportingController != null && reportingController.IsDirty
                    || (behaviorController != null && behaviorController.IsDirty)
                    || (studyCommentsConfigConfigController != null && studyCommentsConfigConfigController.IsDirty)
                    || (configurationOptionsController != null && configurationOptionsController.IsDirty)
                    || (printerPreferencesController != null && printerPreferencesController.IsDirty)
                    || (lrMappingsController != null && lrMappingsController.IsDirty)
                    || (presetController != null && presetController.IsDirty);
            // Every area must receive the current ChildDNs before it saves.
            PopulateChildDNs();

            // Areas without a null check here are assumed to be created whenever this controller
            // is in use. Only the virtual search, study comments and printer-preference areas may
            // be absent.
            if (valid)
                valid = priorsController.ValidateAndSave();

            if (valid)
                valid = searchController.ValidateAndSave();

            if (valid && virtualSearchController != null)
                valid = virtualSearchController.ValidateAndSave();

            if (valid)
                valid = transmitController.ValidateAndSave();

            if (valid)
                valid = worklistController.ValidateAndSave();

            if (valid)
                valid = patientDataFormatsController.ValidateAndSave();

            if (valid)
                valid = reportingController.ValidateAndSave();

            if (valid)
                valid = behaviorController.ValidateAndSave();

            if (valid && studyCommentsConfigConfigController != null)
                valid = studyCommentsConfigConfigController.ValidateAndSave();

            if (valid)
                valid = configurationOptionsController.ValidateAndSave();

            // The preset area saves after the configuration options and before printer
            // preferences. A preset failure therefore leaves printer preferences and LR mappings
            // unsaved.
            if (valid)
                valid = presetController.ValidateAndSave();

            if (valid && printerPreferencesController != null)
                valid = printerPreferencesController.ValidateAndSave();

            if (valid)
                valid = lrMappingsController.ValidateAndSave();

            // Without the dialog, or when the user picks any answer other than YesToAll, valid
            // stays false. A caller such as LeavingXPander then cancels the move.
            if (!valid)
            {
                // Choosing YesToAll in the dialog accepts the invalid state: valid becomes true
                // and the error markers are cleared, so the tab change or save goes ahead.
                if (withDialog && GenericDialog.Show(this.preferenceConfigDetailsView) == GenericDialog.GenericDialogResult.YesToAll)
                {
                    valid = true;
                    priorsController.ClearErrorProvider();
                    searchController.ClearErrorProvider();
                    if (virtualSearchController != null)
                        virtualSearchController.ClearErrorProvider();
                    transmitController.ClearErrorProvider();
                    if (printerPreferencesController != null)
                        printerPreferencesController.ClearErrorProvider();
                    worklistController.ClearErrorProvider();
                    patientDataFormatsController.ClearErrorProvider();
                    reportingController.ClearErrorProvider();
                    lrMappingsController.ClearErrorProvider();
                }
            }

            // The preferences are flagged as configured only when something actually changed, the
            // save succeeded, and the dialog path was used.
            if (isDirty)
            {
                // Example: a dirty save with the dialog that either succeeds or is accepted with
                // YesToAll calls UpdatePreferenceConfigured(true). The same dirty save with
                // withDialog false returns true but leaves the flag unchanged.
                if (valid)
                {
                    if (withDialog)
                    {
                        UpdatePreferenceConfigured(true);
                    }
                }
            }

            return valid;
        }

        /// <summary>
        /// Only the priors area is cleared, although ChildDNs is pushed to all areas first.
        /// </summary>
        public void ClearAllPreferences()
        {
            // Precondition: Initialize has run, since PopulateChildDNs and the priors call both
            // use areas without null checks.
            PopulateChildDNs();

            priorsController.ClearAll();
        }

        /// <summary>
        /// The list is shared by reference with every area through PopulateChildDNs, not copied.
        /// </summary>
        public ArrayList ChildDNs { get; set; }

        /// <summary>
        /// Passes the printer area's selected sub-tab name to the view's sticky settings. Without a
        /// printer area nothing is recorded.
        /// </summary>
        public void UpdateStickySettings()
        {
            if (printerPreferencesController != null)
            {
                String selectedSubTabName = printerPreferencesController.SelectedTabName;
                this.preferenceConfigDetailsView.UpdateStickySettings(selectedSubTabName);
            }
        }

        /// <summary>
        /// The sub-tab lookup uses the view's expander name, so it runs after the view has restored
        /// its own sticky state.
        /// </summary>
        public void RecoverStickySettings()
        {
            this.preferenceConfigDetailsView.RecoverStickySettings();
            this.RecoverPrinterPreferencesSubTabs();
        }

        private void RecoverPrinterPreferencesSubTabs()
        {
            // Drawers are looked up by expander name in the static sticky settings of
            // PreferenceConfigController. With no stored drawer, or no printer area, the printer
            // sub-tab stays as it is.
            DrawerStickySettings drawer = PreferenceConfigController.StickySettings.GetDrawerByName(this.preferenceConfigDetailsView.DisplayXPanderName);
            if (drawer != null)
            {
                String printerPreferencesSubTabName = drawer.SubTabName;
                if (this.printerPreferencesController != null)
                {
                    this.printerPreferencesController.SelectTab(printerPreferencesSubTabName);
                }
            }
        }

        /// <summary>
        /// Setting this property also sends the current profile's Guid, not the value assigned
        /// here, to the printer-preference area. When no profile row is current it sends null.
        /// </summary>
        public string CurrentUserID
        {
            get
            {
                return this.currentUserID;
            }
            set
            {
                this.currentUserID = value;
                if (this.printerPreferencesController != null)
                {
                    this.printerPreferencesController.CurrentUserID = this.currentProfileRow == null?null:this.currentProfileRow.Guid;
                }
            }
        }

        /// <summary>
        /// Every area gets the same ArrayList reference, so later changes to the list are seen by
        /// all of them, and a null ChildDNs hands null to each. Precondition: Initialize has run,
        /// because most assignments are unguarded.
        /// </summary>
        private void PopulateChildDNs()
        {
            priorsController.ChildDNs = this.ChildDNs;
            searchController.ChildDNs = this.ChildDNs;
            if (virtualSearchController != null)
                virtualSearchController.ChildDNs = this.ChildDNs;
            transmitController.ChildDNs = this.ChildDNs;
            worklistController.ChildDNs = this.ChildDNs;
            patientDataFormatsController.ChildDNs = this.ChildDNs;
            reportingController.ChildDNs = this.ChildDNs;
            behaviorController.ChildDNs = this.ChildDNs;
            if (studyCommentsConfigConfigController != null)
                studyCommentsConfigConfigController.ChildDNs = this.ChildDNs;
            configurationOptionsController.ChildDNs = this.ChildDNs;
            lrMappingsController.ChildDNs = this.ChildDNs;
        }

        /// <summary>
        /// Reads the row and user ID from the selected node, loads every area, and then chooses
        /// which tabs to show. A role at the root clears currentUserID after loading and adds the
        /// LR mappings and composite layout tabs. A role below the root does not get the
        /// printer-preferences tab.
        /// </summary>
        private void SetupTabs(IUserConfigNavigatorController navigatorController, string statusInfo, Object row)
        {
            // The label first shows statusInfo and is overwritten a few lines below with the name
            // taken from the node.
            preferenceConfigDetailsView.EntityNameLabel = statusInfo;
            Node currentNode = navigatorController.SelectedNode;
            // A row of neither type leaves both fields null. The areas are still loaded below, but
            // none of the three branches toggles tabs.
            currentRoleRow = row as RoleRow;
            currentProfileRow = row as UserProfileRow;
            // SelectedNode must not be null. Even in standalone mode its Parent and its Tag,
            // through GetUserName, are read below.
            currentUserID = GetUserID(currentNode);

            // A node with no parent is treated as the top-level entity. Only at the root are the
            // LR mappings retrieved.
            bool isRootNode = currentNode.Parent == null;
            preferenceConfigDetailsView.EntityNameLabel = GetUserName(currentNode);
            // Areas are retrieved with the user ID before it is cleared for a root role.
            // Reordering these steps would load the role with a null key.
            RetrieveTabs(isRootNode, currentUserID, navigatorController);
            // Example: a top-level role node loads every area, including LR mappings, with the
            // role's DataSrcName. currentUserID then becomes null, and up to six list areas,
            // reporting, and up to four display areas are listed.
            if (isRootNode && currentRoleRow!=null) // role
            {
                // Assigning the field directly bypasses the CurrentUserID setter, so the printer
                // area's user ID is not changed here.
                currentUserID = null;
                // Each Toggle call receives only the names of areas that exist, and it is skipped
                // when its list is empty.
                ArrayList listAreaNames = new ArrayList();
                if (lrMappingsController != null)
                {
                    listAreaNames.Add("lrMappings");
                }
                if (priorsController != null)
                {
                    listAreaNames.Add("relevancyRules");
                }
                if (searchController != null)
                {
                    listAreaNames.Add("searchLocations");
                }
                if (virtualSearchController != null)
                {
                    listAreaNames.Add("virtualLocations");
                }
                if (transmitController != null)
                {
                    listAreaNames.Add("transmitLocations");
                }
                if (worklistController != null)
                {
                    listAreaNames.Add("worklists");
                }

                if (listAreaNames.Count > 0)
                {
                    preferenceConfigDetailsView.ToggleConfigurableItemsListArea(listAreaNames);
                }

                ArrayList textAreaNames = new ArrayList();
                if (reportingController != null)
                {
                    textAreaNames.Add("reporting");
                }
                if (textAreaNames.Count > 0)
                {
                    preferenceConfigDetailsView.ToggleConfigurableItemsTextArea(textAreaNames);
                }

                ArrayList displayAreaNames = new ArrayList();
                if (compositeLayoutEditorController != null)
                {
                    displayAreaNames.Add("compositeLayoutEditor");
                }
                if (presetController != null)
                {
                    displayAreaNames.Add("printerPresets");
                }
                if (printerPreferencesController != null)
                {
                    displayAreaNames.Add("printerPreferences");
                }
                if (patientDataFormatsController != null)
                {
                    displayAreaNames.Add("patientdataformats");
                }
                if (displayAreaNames.Count > 0)
                {
                    preferenceConfigDetailsView.ToggleConfigurableItemsDisplayArea(displayAreaNames);
                }
            }
            else if(currentRoleRow!=null)
            {
                ArrayList listAreaNames = new ArrayList();
                if (priorsController != null)
                {
                    listAreaNames.Add("relevancyRules");
                }
                if (searchController != null)
                {
                    listAreaNames.Add("searchLocations");
                }
                if (virtualSearchController != null)
                {
                    listAreaNames.Add("virtualLocations");
                }
                if (transmitController != null)
                {
                    listAreaNames.Add("transmitLocations");
                }
                if (worklistController != null)
                {
                    listAreaNames.Add("worklists");
                }
                if (listAreaNames.Count > 0)
                {
                    preferenceConfigDetailsView.ToggleConfigurableItemsListArea(listAreaNames);
                }

                ArrayList textAreaNames = new ArrayList();
                if (reportingController != null)
                {
                    textAreaNames.Add("reporting");
                }
                if (textAreaNames.Count > 0)
                {
                    preferenceConfigDetailsView.ToggleConfigurableItemsTextArea(textAreaNames);
                }

                ArrayList displayAreaNames = new ArrayList();
                if (presetController != null)
                {
                    displayAreaNames.Add("printerPresets");
                }
                if (patientDataFormatsController != null)
                {
                    displayAreaNames.Add("patientdataformats");
                }
                if (displayAreaNames.Count > 0)
                {
                    preferenceConfigDetailsView.ToggleConfigurableItemsDisplayArea(displayAreaNames);
                }
            }
            else if(currentProfileRow!=null) // user
            {
                ArrayList listAreaNames = new ArrayList();
                if (priorsController != null)
                {
                    listAreaNames.Add("relevancyRules");
                }
                if (searchController != null)
                {
                    listAreaNames.Add("searchLocations");
                }
                if (virtualSearchController != null)
                {
                    listAreaNames.Add("virtualLocations");
                }
                if (transmitController != null)
                {
                    listAreaNames.Add("transmitLocations");
                }
                if (worklistController != null)
                {
                    listAreaNames.Add("worklists");
                }
                if (listAreaNames.Count > 0)
                {
                    preferenceConfigDetailsView.ToggleConfigurableItemsListArea(listAreaNames);
                }

                ArrayList textAreaNames = new ArrayList();
                if (reportingController != null)
                {
                    textAreaNames.Add("reporting");
                }
                if (textAreaNames.Count > 0)
                {
                    preferenceConfigDetailsView.ToggleConfigurableItemsTextArea(textAreaNames);
                }

                ArrayList displayAreaNames = new ArrayList();
                if (presetController != null)
                {
                    displayAreaNames.Add("printerPresets");
                }
                if (printerPreferencesController != null)
                {
                    displayAreaNames.Add("printerPreferences");
                }
                if (patientDataFormatsController != null)
                {
                    displayAreaNames.Add("patientdataformats");
                }
                if (displayAreaNames.Count > 0)
                {
                    preferenceConfigDetailsView.ToggleConfigurableItemsDisplayArea(displayAreaNames);
                }
            }
        }

        /// <summary>
        /// Loads each existing area for userId. LR mappings are loaded only for the root, and
        /// priors also receive the navigator's current data row when a navigator is given. Each
        /// retrieve goes through callWrapper, so whether one failure stops the others depends on
        /// that wrapper.
        /// </summary>
        private void RetrieveTabs(bool rootNode, string userId, IUserConfigNavigatorController navigatorController)
        {
            // userId may be a DN, an empty string for an unrecognised Tag, or a profile DN from
            // UpdateUserDN. It is passed unchanged to each area.
            if (rootNode)
            {
                if (lrMappingsController != null)
                {
                    lrMappingsController.EntityID = userId;
                    this.callWrapper.WrapCall(new DelegateModelRetrieve(lrMappingsController.Retrieve));
                }
            }
            if (priorsController != null)
            {
                // navigatorController is null when UpdateUserDN calls this method, so the priors
                // area then keeps whatever CurrentDataRow it already had.
                if (navigatorController != null)
                {
                    priorsController.CurrentDataRow = navigatorController.CurrentDataRow;
                }
                // The priors area takes the key through EntityID, while the other areas use
                // EntityKey.
                priorsController.EntityID = userId;
                this.callWrapper.WrapCall(new DelegateModelRetrieve(priorsController.Retrieve));
            }
            if (searchController != null)
            {
                searchController.EntityKey = userId;
                this.callWrapper.WrapCall(new DelegateModelRetrieve(searchController.Retrieve));
            }
            if (virtualSearchController != null)
            {
                virtualSearchController.EntityKey = userId;
                this.callWrapper.WrapCall(new DelegateModelRetrieve(virtualSearchController.Retrieve));
            }
            if (transmitController != null)
            {
                transmitController.EntityKey = userId;
                this.callWrapper.WrapCall(new DelegateModelRetrieve(transmitController.Retrieve));
            }
            if (worklistController != null)
            {
                worklistController.EntityKey = userId;
                this.callWrapper.WrapCall(new DelegateModelRetrieve(worklistController.Retrieve));
            }
            if (reportingController != null)
            {
                reportingController.EntityKey = userId;
                this.callWrapper.WrapCall(new DelegateModelRetrieve(reportingController.Retrieve));
            }
            if (behaviorController != null)
            {
                behaviorController.EntityKey = userId;
                this.callWrapper.WrapCall(new DelegateModelRetrieve(behaviorController.Retrieve));
            }
            if (studyCommentsConfigConfigController != null)
            {
                studyCommentsConfigConfigController.EntityKey = userId;
                this.callWrapper.WrapCall(new DelegateModelRetrieve(studyCommentsConfigConfigController.Retrieve));
            }
            if (configurationOptionsController != null)
            {
                configurationOptionsController.EntityKey = userId;
                this.callWrapper.WrapCall(new DelegateModelRetrieve(configurationOptionsController.Retrieve));
            }
            if (patientDataFormatsController != null)
            {
                patientDataFormatsController.EntityKey = userId;
                this.callWrapper.WrapCall(new DelegateModelRetrieve(patientDataFormatsController.Retrieve));
            }
            // Presets load through LoadPresetList rather than callWrapper. Its try has only a
            // finally, so an exception from it reaches the caller.
            if (presetController != null)
            {
                LoadPresetList();
            }
        }

        /// <summary>
        /// A role loads presets with an empty profile key. A user whose Guid is null loads nothing
        /// after the list is reset. The wait cursor is restored even if a load throws.
        /// </summary>
        private void LoadPresetList()
        {
            // Checked again here because HandleEvent calls this method directly, without
            // RetrieveTabs' guard.
            if(presetController == null)
            {
                return;
            }

            this.preferenceConfigDetailsView.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            try
            {
            // The list is reset before an entity is chosen. When no branch matches, such as a
            // non-standalone call with neither row current, the list stays empty.
            presetController.PreparePresetListForNewEntity();

            // Standalone mode wins over any selected row. A nonzero ImpersonationMode selects the
            // impersonated Guid instead of the login's own.
            if (this.Standalone) // if current user
            {
                String currentProfileGuid = LoginSessionManager.ImpersonationMode == 0 ? LoginSessionManager.GetDefaultSession().LoginResult.ProfileGuid : LoginSessionManager.ImpersonationGuid;
                presetController.LoadPresetList(currentProfileGuid);
            }
            else if (currentRoleRow != null) // if role
            {
                presetController.LoadPresetList("");
            }
            else if (currentProfileRow != null && !currentProfileRow.IsGuidNull()) // if user
            {
                presetController.LoadPresetList(currentProfileRow.Guid);
            }
            }
            finally
            {
                this.preferenceConfigDetailsView.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        // PreferenceConfigDetailsView event handlers
        private void preferenceConfigDetailsView_PrinterPreferencesNeedsLoadingEvent(object sender)
        {
            // Runs only when a printer area exists. The wait cursor is reset even if NewSelection
            // throws.
            if (printerPreferencesController != null)
            {
                this.preferenceConfigDetailsView.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                try
                {
                    printerPreferencesController.NewSelection();
                }
                finally
                {
                    this.preferenceConfigDetailsView.Cursor = System.Windows.Forms.Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Vetoes leaving the current expander when the save fails. While loading is set, the check
        /// is skipped so changes made during loading do not trigger a save.
        /// </summary>
        private void preferenceConfigDetailsView_LeavingXPander(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!loading)
            {
                // Example: a failed save that the user does not accept with YesToAll returns
                // false, so Cancel becomes true and the view stays on the current expander.
                e.Cancel = !ValidateAndSave();
            }
        }

        /// <summary>
        /// Brings the failing list-area tab into view using the preference name the area reports.
        /// reason is not used.
        /// </summary>
        void worklistController_ValidationFailed(object sender, string reason, string preferenceName)
        {
            this.preferenceConfigDetailsView.SelectListAreaTab(preferenceName);
        }

        void lrMappingsController_ValidationFailed(object sender, string reason, string preferenceName)
        {
            this.preferenceConfigDetailsView.SelectListAreaTab(preferenceName);
        }

        /// <summary>
        /// Reporting failures select a text-area tab rather than a list-area tab.
        /// </summary>
        void reportingController_ValidationFailed(object sender, string reason, string preferenceName)
        {
            this.preferenceConfigDetailsView.SelectTextAreaTab(preferenceName);
        }

        /// <summary>
        /// Mirrors the reporting area's embedded checkbox onto whether the view's embedded word tab
        /// page is enabled.
        /// </summary>
        private void reportingController_EmbeddedWordSelected(object sender, bool embeddedIsChecked, EventArgs args)
        {
            this.preferenceConfigDetailsView.SetEnableEmbeddedWordTabPage(embeddedIsChecked);
        }


        /// <summary>
        /// Maximizing the view refreshes only the preset area.
        /// </summary>
        private void preferenceConfigDetailsView_maximizedEvent(object arg)
        {
            presetController.RefreshViewContent();
        }

        /// <summary>
        /// Reloads the areas for the signed-in or impersonated profile as a non-root entity, so LR
        /// mappings are not retrieved and no navigator row is passed.
        /// </summary>
        public void UpdateUserDN()
        {
            // A nonzero ImpersonationMode picks the impersonated DN. currentUserID and the current
            // rows are left unchanged, so only the areas receive the new key.
            String profileDn = LoginSessionManager.ImpersonationMode == 0 ? LoginSessionManager.GetDefaultSession().LoginResult.ProfileDn : LoginSessionManager.ImpersonationUserProfileDN;
            RetrieveTabs(false, profileDn, null);
        }

        #region IHandleLocal<PreferenceConfigDisplayAreaSelectedTabChangedEvent> Members

        /// <summary>
        /// A change of display-area tab reloads the preset list for the current entity.
        /// </summary>
        public void HandleEvent(PreferenceConfigDisplayAreaSelectedTabChangedEvent e)
        {
            // The event's data is not read. It only triggers the reload for whatever entity is
            // current.
            LoadPresetList();
        }

        #endregion
    }
}
