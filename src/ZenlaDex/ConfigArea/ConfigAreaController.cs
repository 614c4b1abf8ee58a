/*
 * Hosts the configuration area by creating one child config controller per area name on first
 * selection, subject to the session's rights, and caching it in a hashtable keyed by that name.
 * Switching areas first validates and saves the area being left; a failed save cancels the switch.
 * It then shows the chosen child and hides all others. The two standalone areas use the same path
 * but place their child in a modal dialog's container, and afterwards the previously shown area is
 * restored. Initialize must succeed before any area is selected, and ShutDown stores the active
 * area, shuts down the children and releases the dialogs and view.
 */
using System;
using System.Collections;
using System.Text;
using log4net;
using ZenlaDex;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.ConfigArea.impax_client_config_services;

namespace ZenlaDex.ConfigArea
{
    public class ConfigAreaController : BaseController
    {
        /// <summary>
        /// Starting splitter position given to each shown child. It is replaced by a child's own
        /// position whenever that child saves successfully with a non-negative value.
        /// </summary>
        private const int DEFAULT_SPLITTER_POSITION = 300;

        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.ConfigAreaController");

        /// <summary>
        /// Raised with null EventArgs whenever a station child raises its own OnViewLogFiles.
        /// </summary>
        public event EventHandler OnViewLogFiles;
        public Control ComponentContainer { get; set; } // the container into which to put the DSS layout holder
        /// <summary>
        /// These four addresses are copied into a child only when InitializeChildArea creates it,
        /// so a later change does not reach children that already exist.
        /// </summary>
        public Uri AdminServiceUrl { get; set; }
        public Uri AdminConfigServiceUrl { get; set; }
        public Uri UserServiceUrl { get; set; }
        public Uri StationServiceUrl { get; set; }

        /// <summary>
        /// Passes an empty user array to the base controller.
        /// </summary>
        public ConfigAreaController(IEventAggregator eventAggregator)
            : base(eventAggregator, new IControllerUser[] { })
        {
        }

        /// <summary>
        /// Setting runs SetCurrentConfigArea only for a non-null name that differs from the current
        /// one. The loading flag drops any set that arrives while a switch is still running, so
        /// switches never nest.
        /// </summary>
        public string CurrentView
        {
            set
            {
                if (!loading)
                {
                    loading = true;
                    try
                    {
                        if (value != null && currentView != value)
                            SetCurrentConfigArea(value);
                    }
                    finally
                    {
                        // Cleared in finally so the flag is reset even when SetCurrentConfigArea
                        // rethrows; otherwise every later set would be ignored.
                        loading = false;
                    }
                }
            }
            get
            {
                return currentView;
            }
        }

        /// <summary>
        /// Creates the area table and the view that SetCurrentConfigArea and InitializeChildArea
        /// rely on. If the base fails, it returns false before creating either of them.
        /// </summary>
        public override bool Initialize()
        {
            if (!base.Initialize())
            {
                log.Error("Initialize: call to base.Initalize() failed");
                return false;
            }

            splitterPosition = DEFAULT_SPLITTER_POSITION;

            configAreasHT = new Hashtable();

            configAreaView = new ConfigAreaView();
            configAreaView.Parent = ComponentContainer;
            configAreaView.Initialize();

            currentView = null;

            return true;
        }

        public override void ShutDown()
        {
            log.Debug("ShutDown: shutting down the child config controllers");

            try
            {
                try
                {
                    if (CurrentView != null)
                    {
                        try
                        {
                            // Stores the active area name under the sticky preferences key. A
                            // failure here goes to the helper and the rest of shutdown still runs.
                            UserPreferences.Set("zenlaDex-PreferencesImpaxConfigAreaSticky", "ActiveConfigArea", CurrentView, false);
                        }
                        catch (Exception e)
                        {
                            ConfigAreaHelper.HandleSetStickyException(e);
                        }
                    }

                    // Each cached child is shut down before the dialogs that may hold its
                    // container are disposed.
                    if (configAreasHT != null)
                    {
                        IDictionaryEnumerator enumerator = configAreasHT.GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            BaseConfigController controller = enumerator.Value as BaseConfigController;
                            if (controller != null)
                            {
                                controller.ShutDown();
                            }
                        }
                    }

                    if (standaloneStationConfigDialog != null)
                    {
                        standaloneStationConfigDialog.Dispose();
                        standaloneStationConfigDialog = null;
                    }

                    if (standalonePreferencesConfigDialog != null)
                    {
                        standalonePreferencesConfigDialog.Dispose();
                        standalonePreferencesConfigDialog = null;
                    }

                    // Removes the view from ComponentContainer before shutting it down.
                    if (configAreaView != null)
                    {
                        configAreaView.Parent = null;
                        configAreaView.ShutDown();
                        configAreaView = null;
                    }

                    // Dropping subscribers means this controller no longer holds references to its
                    // listeners.
                    OnViewLogFiles = null;
                    UpdateXPanderPreviousItemEvent = null;
                    base.ShutDown();
                }
                catch (Exception e)
                {
                    ConfigAreaHelper.HandleShutDownException(e);
                }
            }
            finally
            {
                // Runs even when shutdown threw, so the table never keeps references to the child
                // controllers.
                if (configAreasHT != null) //Clear the hashtable
                {
                    configAreasHT.Clear();
                    configAreasHT = null;
                }
            }
        }

        /// <summary>
        /// Work method to switch the creation of the DSS view to the assigned container
        /// and to dock the container in the proper place within the configuration area.
        /// </summary>
        /// <param name="selectedController">The new Child Controller</param>
        private void SwitchConfigAreas(string selectedController)
        {
            // Returns quietly when the table is null, as it is after ShutDown.
            IDictionaryEnumerator enumerator;
            if (configAreasHT != null)
            {
                enumerator = configAreasHT.GetEnumerator();
            }
            else
            {
                return;
            }

            try
            {
                while (enumerator.MoveNext())
                {
                    BaseConfigController view = enumerator.Value as BaseConfigController;
                    if (view != null)
                    {
                        // Only the entry whose key equals the name is shown, and every other entry
                        // is hidden. When ShowConfigDialog passes null because no area was active
                        // before, no key matches and every area is hidden.
                        if (selectedController == enumerator.Key as string)
                        {
                            // Set container for menu & menu data
                            if (selectedController == "Standalone Client" && standaloneStationConfigDialog != null)
                            {
                                // A standalone area is pointed at its dialog's container on every
                                // switch, not only when it is created.
                                view.ComponentContainer = standaloneStationConfigDialog.ComponentContainer;
                            }
                            else if (selectedController == "Standalone Preferences" && standalonePreferencesConfigDialog != null)
                            {
                                view.ComponentContainer = standalonePreferencesConfigDialog.ComponentContainer;
                            }

                            // The shown area receives the position last saved by any area, so the
                            // divider carries over. For example, if Users saved 250, Printers then
                            // opens at 250.
                            view.SplitterPosition = splitterPosition;
                            view.RefreshViewContent();

                            view.ShowView();
                        }
                        else
                        {
                            view.HideView();
                        }
                    }
                }

            }
            catch (Exception e)
            {
                // After logout the failure is only logged at debug level. Otherwise it is passed
                // to ExceptionLogger and is not rethrown from here.
                if (!LoginSessionManager.GetDefaultSession().IsValid())
                {
                    log.Debug("SwitchConfigAreas: user has logged out. No need to switch config areas anymore.");
                }
                else
                {
                    ExceptionLogger.LogException(e, "SwitchConfigAreas: could not switch config area views", true, true);
                }
            }
        }

        /// <summary>
        /// Initializes the controller for the child tab (config area).
        /// </summary>
        /// <param name="selectedController"></param>
        /// <returns>The controller for the new config area, or null if an error occurred</returns>
        private BaseConfigController InitializeChildArea(string selectedController)
        {
            // Maps an area name to a new controller only when the session holds the matching
            // right. Clients and Standalone Client share a type and rights, as do Preferences and
            // Standalone Preferences, and ALLOW_USER_CONFIG opens all four. An unknown name or a
            // missing right leaves controller null, which the caller treats as failure.
            log.Debug("InitializeChildControllers: setting up Initialization of " + selectedController + " child controller");

            BaseConfigController controller = null;

            try
            {
                switch (selectedController)
                {
                    case "Clients":
                        if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONFIG_AREA.CLIENTS") || LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONFIG_AREA.ALLOW_USER_CONFIG"))
                        {
                            // Log-file requests from the station child are forwarded by
                            // ViewLogFilesListener to this controller's OnViewLogFiles.
                            controller = new StationConfigController();
                            ((StationConfigController)controller).OnViewLogFiles += new EventHandler(ViewLogFilesListener);
                        }
                        break;
                    case "Standalone Client":
                        if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONFIG_AREA.CLIENTS") || LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONFIG_AREA.ALLOW_USER_CONFIG"))
                        {
                            controller = new StationConfigController();
                            ((StationConfigController)controller).OnViewLogFiles += new EventHandler(ViewLogFilesListener);
                        }
                        break;
                    case "Preferences":
                        if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONFIG_AREA.USER_PREFERENCES") || LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONFIG_AREA.ALLOW_USER_CONFIG"))
                        {
                            controller = new PreferenceConfigController(EventAggregator);
                            // Every created preferences controller subscribes, so UpdateUserDN
                            // reaches both the embedded and the standalone one once both exist.
                            UpdateUserDNEvent += new UpdateUserDNDelegate(((PreferenceConfigController)controller).UpdateUserDN);
                        }
                        break;
                    case "Standalone Preferences":
                        if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONFIG_AREA.USER_PREFERENCES") || LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONFIG_AREA.ALLOW_USER_CONFIG"))
                        {
                            controller = new PreferenceConfigController(EventAggregator);
                            UpdateUserDNEvent += new UpdateUserDNDelegate(((PreferenceConfigController)controller).UpdateUserDN);
                        }
                        break;
                    case "Users":
                        if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONFIG_AREA.USER_MANAGEMENT"))
                        {
                            controller = new UserConfigController();
                        }
                        break;
                    case "Printers":
                        if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONFIG_AREA.PRINTERS"))
                        {
                            controller = new PrinterConfigParentController();
                        }
                        break;
                    case "Services":
                        if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONFIG_AREA.SERVICE"))
                        {
                            controller = new ServicePortalController();
                        }
                        break;
                    default:
                        break;
                }

                if (controller != null)
                {
                    // A standalone area goes into its dialog's container and is flagged
                    // Standalone, but only if that dialog exists; otherwise the child goes into
                    // the view's ConfigArea container. The casts hold because these two names only
                    // ever produce StationConfigController and PreferenceConfigController.
                    if (selectedController == "Standalone Client" && standaloneStationConfigDialog != null)
                    {
                        controller.ComponentContainer = standaloneStationConfigDialog.ComponentContainer;
                        ((StationConfigController)controller).Standalone = true;
                    }
                    else if (selectedController == "Standalone Preferences" && standalonePreferencesConfigDialog != null)
                    {
                        controller.ComponentContainer = standalonePreferencesConfigDialog.ComponentContainer;
                        ((PreferenceConfigController)controller).Standalone = true;
                    }
                    else
                    {
                        controller.ComponentContainer = configAreaView.GetContainer("ConfigArea");
                    }

                    // The addresses, the parent and the container are all assigned before the
                    // child's Initialize runs.
                    controller.AdminServiceUrl = this.AdminServiceUrl;
                    controller.StationServiceUrl = this.StationServiceUrl;
                    controller.AdminConfigServiceUrl = this.AdminConfigServiceUrl;
                    controller.UserServiceUrl = this.UserServiceUrl;
                    controller.Parent = this;

                    // On failure the UpdateUserDN subscription is removed again and the child is
                    // shut down before null is returned. Removal by a new delegate instance works
                    // because delegates compare by target and method.
                    if (!controller.Initialize())
                    {
                        log.Error("InitializeChildControllers: initialization of the child config controller failed");
                        if (controller is PreferenceConfigController)
                            UpdateUserDNEvent -= new UpdateUserDNDelegate(((PreferenceConfigController)controller).UpdateUserDN);
                        controller.ShutDown();
                        return null;
                    }
                }
            }
            catch (Exception e)
            {
                log.Error("InitializeChildControllers: Exception instantiating child controller", e);
                // Logs the exception and rethrows it with its original stack; SetCurrentConfigArea
                // then decides whether to swallow it.
                throw;
            }

            return controller;
        }

        private void ViewLogFilesListener(object sender, EventArgs e)
        {
            // Re-raises with this controller as sender, so listeners never see the child.
            if (OnViewLogFiles != null)
                OnViewLogFiles(this, null);
        }

        /// <summary>
        /// Sets the current config area it changes the view and the navigation pane
        /// It also validates the old view and sets the prefernces of the current 
        /// selected items
        /// </summary>
        /// <param name="currentConfigArea"></param>
        private void SetCurrentConfigArea(string currentConfigArea)
        {
            try
            {
                // A failed save of the area being left returns before anything changes. For
                // example, leaving Users with invalid input keeps Users current, and Printers is
                // not created.
                if (currentView != null && (!ValidateAndSave(currentView)))
                {
                    return;
                }

                if (currentConfigArea != "Standalone Client" && currentConfigArea != "Standalone Preferences")
                {
                    // DoEvents lets the empty panel paint before a possibly slow child creation.
                    // Standalone areas skip this because they are shown in their own dialog.
                    configAreaView.showEmptyPanel(true);
                    System.Windows.Forms.Application.DoEvents();
                    configAreaView.Cursor = Cursors.WaitCursor;
                }

                // Children are cached by name, so each area is created once and keeps its state
                // across switches until ShutDown clears the table.
                if (!configAreasHT.ContainsKey(currentConfigArea))
                {
                    BaseConfigController controller = InitializeChildArea(currentConfigArea);
                    // When creation fails nothing is cached and currentView still names the old
                    // area.
                    if (controller == null)
                    {
                        string msg = "SetCurrentConfigArea: A configuration area controller was not properly initialized: " + currentConfigArea;
                        log.Error(msg);
                        return;
                    }

                    //add the view to the list of views so we can get any values from it
                    //when saving, also it won't intialize until we do it here
                    configAreasHT.Add(currentConfigArea, controller);
                }

                // currentView is updated only once the new controller is in the table.
                currentView = currentConfigArea;
                // Switching only after currentView is updated keeps the shown area and currentView
                // in agreement.
                SwitchConfigAreas(currentConfigArea);

                if (currentConfigArea != "Standalone Client" && currentConfigArea != "Standalone Preferences")
                {
                    if (configAreaView != null)
                    {
                        configAreaView.showEmptyPanel(false);
                        configAreaView.Cursor = Cursors.Default;
                    }
                }
                else
                {
                    // For standalone areas, the standalone area's name is passed to
                    // UpdateXPanderPreviousItemEvent subscribers instead of restoring the panel
                    // and cursor.
                    UpdateXPanderPreviousItemEvent(currentConfigArea);
                }
            }
            catch (Exception)
            {
                if (!LoginSessionManager.GetDefaultSession().IsValid())
                {
                    log.Debug("SetCurrentConfigArea: user has logged out. No need to set the current config area anymore.");
                }
                else
                {
                    // While the session is still valid, the exception propagates to the caller.
                    throw;
                }
            }
        }

        /// <summary>
        /// calls every child controller to validate and save
        /// </summary>
        /// <returns></returns>
        private bool ValidateAndSave(string oldConfigArea)
        {
            // Returns the save result of the entry matching the given name, and false when no
            // entry matches, which also blocks a switch. A successful save with SplitterPosition
            // -1 leaves the stored position unchanged, while 250 replaces it.
            IDictionaryEnumerator enumerator = configAreasHT.GetEnumerator();
            while (enumerator.MoveNext())
            {
                BaseConfigController controller = enumerator.Value as BaseConfigController;
                if (controller != null)
                {
                    if (oldConfigArea.Equals(enumerator.Key))
                    {
                        if (controller.ValidateAndSave())
                        {
                            if (controller.SplitterPosition >= 0)
                                splitterPosition = controller.SplitterPosition;
                            return true;
                        }
                        else
                            return false;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Discards changes made to a config controller
        /// </summary>
        /// <returns></returns>
        private void DiscardChanges(string oldConfigArea)
        {
            // Only the matching child discards its changes; an unmatched name does nothing.
            IDictionaryEnumerator enumerator = configAreasHT.GetEnumerator();
            while (enumerator.MoveNext())
            {
                BaseConfigController controller = enumerator.Value as BaseConfigController;
                if (controller != null)
                {
                    if (oldConfigArea.Equals(enumerator.Key))
                    {
                        controller.DiscardChanges();
                    }
                }
            }
        }

        /// <summary>
        /// validate descendants (tell child controllers to validate).
        /// </summary>
        /// <returns>true if validation succeeded</returns>
        public bool ValidateDescendants()
        {
            // Stops at the first child whose save fails, so children later in the hashtable's
            // unspecified order are not saved in that call.
            bool bValidationSucceeded = true;
            IDictionaryEnumerator enumerator = configAreasHT.GetEnumerator();
            while (enumerator.MoveNext())
            {
                BaseConfigController controller = enumerator.Value as BaseConfigController;
                if (controller != null)
                {
                    if (!controller.ValidateAndSave())
                    {
                        bValidationSucceeded = false;
                        break;
                    }
                }
            }
            return bValidationSucceeded;
        }


        /// <summary>
        /// Raised by SetCurrentConfigArea with the standalone area's name after that area is shown.
        /// </summary>
        public delegate void UpdateXPanderPreviousItemDelegate(string previousItem);
        public event UpdateXPanderPreviousItemDelegate UpdateXPanderPreviousItemEvent;

        /// <summary>
        /// Fans out to every PreferenceConfigController that subscribed when it was created.
        /// </summary>
        public delegate void UpdateUserDNDelegate();
        public event UpdateUserDNDelegate UpdateUserDNEvent;


        /// <summary>
        /// The dialog is created once and reused until ShutDown disposes it. It must exist before
        /// ShowConfigDialog runs, so that InitializeChildArea places the area in it.
        /// </summary>
        public void ShowStandaloneStationConfig(Form view)
        {
            if (standaloneStationConfigDialog == null)
            {
                standaloneStationConfigDialog = new StandaloneConfigurationDialog();
                standaloneStationConfigDialog.Text = LR.GetString("LR_STATION_CONFIGURATION");
            }
            ShowConfigDialog(view, standaloneStationConfigDialog, "Standalone Client");
        }

        public void ShowStandalonePreferencesConfig(Form view)
        {
            if (standalonePreferencesConfigDialog == null)
            {
                standalonePreferencesConfigDialog = new StandaloneConfigurationDialog();
                standalonePreferencesConfigDialog.Text = LR.GetString("LR_PREFERENCES");
            }
            ShowConfigDialog(view, standalonePreferencesConfigDialog, "Standalone Preferences");
        }

        /// <summary>
        /// Utility function to show the config dialog
        /// used by both the servies staiton config and the client
        /// station config
        /// </summary>
        /// <param name="view"></param>
        /// <param name="standaloneConfigDialog"></param>
        /// <param name="configAreaType"></param>
        private void ShowConfigDialog(Form view, StandaloneConfigurationDialog standaloneConfigDialog, string configAreaType)
        {
            // Remembers the embedded area, then switches to the standalone area, which first saves
            // the embedded one. It shows the dialog modally, saves on OK, discards on Cancel and
            // does neither for any other result.
            string previousView = currentView;
            SetCurrentConfigArea(configAreaType);
            try
            {
                DialogResult result = standaloneConfigDialog.ShowDialog(view);
                if (result == DialogResult.OK)
                {
                    ValidateAndSave(configAreaType);
                }
                else if (result == DialogResult.Cancel)
                {
                    DiscardChanges(configAreaType);
                }
                // The config area in the main window shows again the section it showed before.
                SwitchConfigAreas(previousView);
                // Set directly rather than through CurrentView, so the way back does not validate
                // or save the standalone area again.
                currentView = previousView;
            }
            catch (Exception)
            {
                if (!LoginSessionManager.GetDefaultSession().IsValid())
                {
                    log.Debug("ShowConfigDialog: user has logged out.  Preference dialog will not be displayed.");
                }
                else
                {
                    throw;
                }
            }
        }


        /// <summary>
        /// Only the embedded Preferences child is notified, and only if it has already been
        /// created; the standalone one is not reached here.
        /// </summary>
        public void UserPreferencesConfigured(string userDn)
        {
            if (configAreasHT.ContainsKey("Preferences"))
            {
                PreferenceConfigController configController = configAreasHT["Preferences"] as PreferenceConfigController;
                if (configController != null)
                {
                    configController.UserPreferencesConfigured(userDn);
                }
            }
        }

        public void UpdateUserDN()
        {
            // Checked for null because no subscriber exists until a preferences area has been
            // created.
            if (UpdateUserDNEvent != null)
            {
                UpdateUserDNEvent();
            }
        }

        #region Data Members
        /// <summary>
        /// The view is created in Initialize and released in ShutDown.
        /// </summary>
        private ConfigAreaView configAreaView = null;
        private StandaloneConfigurationDialog standaloneStationConfigDialog = null;
        private StandaloneConfigurationDialog standalonePreferencesConfigDialog = null;
        private string currentView = null;
        /// <summary>
        /// Maps area name strings to their BaseConfigController. It is null before Initialize and
        /// after ShutDown.
        /// </summary>
        private Hashtable configAreasHT = null;
        /// <summary>
        /// Shared splitter position, updated by ValidateAndSave and pushed to each shown child.
        /// </summary>
        private int splitterPosition;
        /// <summary>
        /// Re-entry guard for the CurrentView setter.
        /// </summary>
        private bool loading = false;
        #endregion
    }
}
