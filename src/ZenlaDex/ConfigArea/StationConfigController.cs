using System;
using System.Text;
using System.Collections.Generic;

using ZenlaDex.Framework;
using ZenlaDex.Framework.ExceptionHandling;
using ZenlaDex.Pacs.Framework;
using log4net;
using ZenlaDex.User.Data;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// Hosts the station settings area. It builds a view with a navigator tree and a details pane,
    /// and it coordinates validate, save, load and clear as the selection in the tree changes.
    /// </summary>
    public class StationConfigController : BaseConfigController
    {
        /* Member Variables/Constructors:
         */
        /* Used for logging/debugging.
         */
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.StationConfigController");

        // Preferences group that holds the sticky settings of the config area.
        private const string StickyPreferencesGroupName = "zenlaDex-PreferencesImpaxConfigAreaSticky";

        /* Events we raise to the main config host. Main config host adds the links need to react
         * to these events.
         */
        private EventHandler viewLogFilesHandler = null;  // OnViewLogFiles

        // The controllers and views that we use.
        private StationConfigView view = null;
        private StationConfigNavigatorController stationConfigNavigatorController = null;
        private StationConfigDetailsController stationConfigDetailsController = null;

        // True if we have been started by config tool in standalone mode, false if started from client.
        private bool standalone = false;

        // Store the last splitter position when we on user selects another config area.
        private int stickySplitterPosition;

        /* Event Methods:
         */
        #region Events
        /* Fired when the view logs file button is clicked.
         */
        public event EventHandler OnViewLogFiles
        {
            // This is a lock-free subscribe. Read the current delegate, build the combined one,
            // and publish it only if no other thread changed the field in the meantime. Otherwise
            // retry, so concurrent subscriptions are never lost.
            add
            {
                EventHandler eventHandlerOrig;
                EventHandler eventHandlerCurrent;
                do
                {
                    eventHandlerOrig = viewLogFilesHandler;
                    EventHandler eventHandlerNew = (EventHandler)System.Delegate.Combine(eventHandlerOrig, value);
                    eventHandlerCurrent = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.viewLogFilesHandler, eventHandlerNew, eventHandlerOrig);
                } while (eventHandlerCurrent != eventHandlerOrig);
            }
            // This mirrors add. Delegate.Remove yields null once the last handler is gone, and
            // that null is swapped in the same way.
            remove
            {
                EventHandler eventHandlerOrig;
                EventHandler eventHandlerCurrent;
                do
                {
                    eventHandlerOrig = viewLogFilesHandler;
                    EventHandler eventHandlerNew = (EventHandler)System.Delegate.Remove(eventHandlerOrig, value);
                    eventHandlerCurrent = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.viewLogFilesHandler, eventHandlerNew, eventHandlerOrig);
                } while (eventHandlerCurrent != eventHandlerOrig);
            }
        }
        #endregion

        /* Properties:
         */
        #region Properties
        #endregion

        /* Gets and sets the position of the split.
         */
        public override int SplitterPosition
        {
            get
            {
                // The view exists only between Initialize and ShutDown, so using this property
                // outside that window throws a NullReferenceException.
                return view.SplitterPosition;
            }

            set
            {
                view.SplitterPosition = value;
            }
        }

        /* Gets or sets a boolean value that tells whether we are standalone or not.
         */
        public bool Standalone
        {
            get
            {
                return standalone;
            }

            set
            {
                this.standalone = value;
            }
        }

        /* Interface Methods:
         */
        #region Interface Methods
        /*-------------------------------------------------------Initialize -----------------------------------------------------
        // Description  : Implementation of the required interface method to initialize the class, we will attempt to 
        //                initialize everything that is needed for the controller to run. On errors we will log the error
        //                and also return failure if the parent can't be initialized so that activation aborts.
        // Arguments    : N/A
        // Returns      : Success (bool) - true if initialization was successful, false otherwise
        ----------------------------------------------------------------------------------------------------------------------*/
        public override bool Initialize()
        {
            // Make sure that the base class initializes properly.
            if (!base.Initialize())
            {
                // Returning false makes the host abort activation. Nothing below this point is
                // created.
                log.Error("Initialize: call to base.Initalize() failed");
                return false;
            }

            // Initialize our view and all child views.
            view = new StationConfigView();
            // The view needs its parent before Initialize, and its containers must exist before
            // the child controllers are given them below.
            view.Parent = ComponentContainer;
            bool result = view.Initialize();

            if (!result)
            {
                log.Error("Initialize: initialization of the station config view failed");
                return false;
            }

            // Initialize our controllers and assign their container, parent, and other properties.
            stationConfigNavigatorController = new StationConfigNavigatorController();
            stationConfigNavigatorController.ComponentContainer = view.GetContainer(BaseConfigView.EConfigViewContainers.Navigator);
            stationConfigNavigatorController.Parent = this;
            // Handlers are attached before the navigator initializes, so selection events raised
            // during its initialization already reach this controller.
            stationConfigNavigatorController.navigatorItemSelectedEvent += new StationConfigNavigatorController.NavigatorItemSelectedEvent(stationConfigNavigatorController_navigatorItemSelectedEvent);
            stationConfigNavigatorController.navigatorItemConfigClearedEvent += new StationConfigNavigatorController.NavigatorItemConfigClearedEvent(stationConfigNavigatorController_navigatorItemConfigClearedEvent);
            stationConfigNavigatorController.navigatorItemConfigRenamedEvent += new StationConfigNavigatorController.NavigatorItemConfigRenamedEvent(stationConfigNavigatorController_navigatorItemConfigRenamedEvent);
            result = stationConfigNavigatorController.Initialize();

            if (!result)
            {
                log.Error("Initialize: initialization of the station config navigator controller failed");
                return false;
            }

            stationConfigDetailsController = new StationConfigDetailsController();
            stationConfigDetailsController.ValidateAndSaveRequired += new System.ComponentModel.CancelEventHandler(stationConfigDetailsController_ValidateAndSaveRequired);
            stationConfigDetailsController.OnViewLogFiles += new EventHandler(stationConfigDetailsController_OnViewLogFiles);
            stationConfigDetailsController.ComponentContainer = view.GetContainer(BaseConfigView.EConfigViewContainers.Details);
            stationConfigDetailsController.Parent = this;
            // Standalone is copied once here. Changing the Standalone property after Initialize
            // does not reach the details controller.
            stationConfigDetailsController.Standalone = standalone;
            result = stationConfigDetailsController.Initialize();

            if (!result)
            {
                log.Error("Initialize: initialization of the station config details controller failed");
                return false;
            }

            // Lastly, load the current station.
            LoadCurrentStationItems();

            // Hides the navigator tree for users that do not have the config area clients authority and that have the user launch config authority
            if ((!LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONFIG_AREA.CLIENTS")
                && LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONFIG_AREA.ALLOW_USER_CONFIG")) || standalone)
            {
                // The tree is hidden in standalone mode, and for users who may configure only
                // their own station but lack the clients authority.
                view.HideNavPanel();
            }

            // If we were successful in initializing everything, return success as we were able to initialize.
            return true;
        }

        /*--------------------------------------------stationConfigDetailsController_OnViewLogFiles-------------------------------
        // Description  : Forwards the view log files request of the details controller to our listeners.
        // Arguments    : N/A
        // Returns      : N/A
        ----------------------------------------------------------------------------------------------------------------------*/
        private void stationConfigDetailsController_OnViewLogFiles(object sender, EventArgs e)
        {
            // Listeners always get this controller as sender and null event args, not the details
            // controller's values.
            if (viewLogFilesHandler != null)
                viewLogFilesHandler(this, null);
        }

        /*--------------------------------------------------------ShutDown  ------------------------------------------------------
        // Description  : Implementation of the required interface method to shut down the class, this is where we have an
        //                opportunity to shut down any of our controllers or views. We shut down our resources in the reverse
        //                order that we initialized them.
        // Arguments    : N/A
        // Returns      : N/A
        ----------------------------------------------------------------------------------------------------------------------*/
        public override void ShutDown()
        {
            try
            {
                // This must run first. It reads the navigator selection, the splitter and the
                // details panel state, all of which are shut down and nulled below.
                SaveStickyItems();

                if (stationConfigNavigatorController != null)
                {
                    // Removing with a new delegate instance works because delegate equality
                    // compares target and method.
                    stationConfigNavigatorController.navigatorItemSelectedEvent -= new StationConfigNavigatorController.NavigatorItemSelectedEvent(stationConfigNavigatorController_navigatorItemSelectedEvent);
                    stationConfigNavigatorController.navigatorItemConfigClearedEvent -= new StationConfigNavigatorController.NavigatorItemConfigClearedEvent(stationConfigNavigatorController_navigatorItemConfigClearedEvent);
                    stationConfigNavigatorController.navigatorItemConfigRenamedEvent -= new StationConfigNavigatorController.NavigatorItemConfigRenamedEvent(stationConfigNavigatorController_navigatorItemConfigRenamedEvent);
                }

                if (stationConfigDetailsController != null)
                {
                    stationConfigDetailsController.ValidateAndSaveRequired -= new System.ComponentModel.CancelEventHandler(stationConfigDetailsController_ValidateAndSaveRequired);
                    // The details controller is shut down before the navigator, and the view last.
                    // This is the reverse of the creation order in Initialize.
                    stationConfigDetailsController.ShutDown();
                }
                
                if (stationConfigNavigatorController != null)
                {
                    stationConfigNavigatorController.ShutDown();
                }
                stationConfigNavigatorController = null;
                stationConfigDetailsController = null;

                if (view != null)
                {
                    view.ShutDown();
                    view = null;
                }

                // Dropping all listeners ensures nothing is raised from a controller that has been
                // shut down.
                viewLogFilesHandler = null;

                // Invoke the base class shut down.
                base.ShutDown();
            }
            catch (Exception exc)
            {
                // Any exception ends the shutdown at the step that threw; the steps after it are
                // skipped.
                ConfigAreaHelper.HandleShutDownException(exc);
            }
        }

        /*------------------------------------------------------ShowView ------------------------------------------------------
        // Description  : Implementation of the required interface method to show the class's view's gui. We simply utilize the
        //                views method.
        // Arguments    : N/A
        // Returns      : N/A
        ----------------------------------------------------------------------------------------------------------------------*/
        public override void ShowView()
        {
            // Show the view.
            if (view != null)
            {
                view.Show();

                // Restore the splitter position from the view.
                SplitterPosition = stickySplitterPosition;
            }
            
            if ( standalone == false &&
                 standalone == false )
                {
                // Preferences are written only when running inside the client, never in standalone
                // mode.
                ZenlaDex.Framework.UserPreferences.Set(StickyPreferencesGroupName, 
                                                     "LastStationSplitterPosition", 
                                                      stickySplitterPosition.ToString(),
                                                      false);
                }

        }

        /* --------------------------------------------------HideView -----------------------------------------------------
        // Description  : Implementation of the required interface method to hide the class's view's gui. We simply utilize 
        //                the views method.
        // Arguments    : N/A
        // Returns      : N/A
        ----------------------------------------------------------------------------------------------------------------------*/
        public override void HideView()
        {
            // Hide the view.
            if (view != null)
            {
                view.Hide();

                // Update our local splitter position member so that we can use it when we show the view again.
                stickySplitterPosition = SplitterPosition;
            }

            if ( standalone == false &&
                 standalone == false )
            {
                ZenlaDex.Framework.UserPreferences.Set(StickyPreferencesGroupName, 
                                                     "LastStationSplitterPosition", 
                                                      stickySplitterPosition.ToString(),
                                                      false);
        }
        }

        /* ------------------------------------------------ValidateAndSave ---------------------------------------------------
        // Description  : Implementation of the required interface method used to validate the controller and save any info we
        //                have. This is the public version of this method, it is called from an external source, and expects
        //                certain UI and or behavior to happen.
        // Arguments    : N/A
        // Returns      : Success (bool) - false if an error occurs, true if not
        ----------------------------------------------------------------------------------------------------------------------*/
        public override bool ValidateAndSave()
        {
            // This short-circuits, so Save runs only if Validate returned true. That covers valid
            // data, and also the case where the user chose to discard the invalid changes.
            return Validate() && Save();
        }

        /*------------------------------------------------DiscardChanges -----------------------------------------------------
        // Description  : Implementation of the required interface method to discard changes that have been made in the controllers.
        // Arguments    : N/A
        // Returns      : N/A
        ----------------------------------------------------------------------------------------------------------------------*/
        public override void DiscardChanges()
        {
            // Forward on the Discard changes command to the details controller
            stationConfigDetailsController.DiscardChanges();
        }
        #endregion // Interface Methods

        /* Private Methods:
         */
        #region Private Methods
        /*-------------------------------------------------SaveItemToWrap -----------------------------------------------------
        // Description  : A method declared to be called by other classes in the call back to ThrowableCallWrapper.
        // Arguments    : args (object[]) - receives the save result and the new name
        ----------------------------------------------------------------------------------------------------------------------*/
        private void SaveItemToWrap(ref object[] args)
        {
            // Argument layout: args[0] receives the save result as a bool, and args[1] receives
            // the new item name. The array must hold at least two slots.
            string newName = "";
            bool result = stationConfigDetailsController.SaveItem(ref newName);
            args[0] = result;
            args[1] = newName;
        }

        /*------------------------------------------------LoadItemToWrap ------------------------------------------------------
        // Description  : A method declared to be called by other classes in the call back to ThrowableCallWrapper.
        // Arguments    : args (object[]) - holds the item to load and receives the load result
        ----------------------------------------------------------------------------------------------------------------------*/
        private void LoadItemToWrap(ref object[] args)
        {
            // Argument layout: args[0] must hold the StationEntity to load, and args[1] receives
            // the load result as a bool.
            StationEntity item = (StationEntity)(args[0]);
            bool result = stationConfigDetailsController.LoadItem(item);
            args[1] = result;
        }

        /*---------------------------------------------------Save -------------------------------------------------------------
        // Description  : Our routine callback after a user has clicked the Save button. We tell our details controller to save
        //                its changes. The user is informed when saving fails.
        // Arguments    : N/A
        ----------------------------------------------------------------------------------------------------------------------*/
        private bool Save()
        {
            string name = "";
            bool saveResult = stationConfigDetailsController.SaveItem(ref name);

            if (!saveResult)
            {
                log.Error("Save: call to station config details controller 'SaveItem' failed");

                GenericDialog.GenericDialogResult dialogResult = view.ShowSaveFailureMessage();

                // Both dialog answers return false. CANCEL additionally resets the cursor.
                if (dialogResult == GenericDialog.GenericDialogResult.Cancel)
                {
                    log.Debug("Save: saved failed, continue anyways");
                    // Reset the cursor to the default background/cursor.
                    view.Cursor = System.Windows.Forms.Cursors.Default; 
                }

                return false;
            }

            return true;
        }

        /*--------------------------------------------------- Validate -----------------------------------------------------
        // Description  : Our routine callback after a user has selected another node. We tell our details controller to validate.
        // Arguments    : N/A
        ----------------------------------------------------------------------------------------------------------------------*/
        private bool Validate()
        {
            if (!stationConfigDetailsController.Validate())
            {
                // Show the validation message.
                GenericDialog.GenericDialogResult dialogResult = view.ShowValidationMessage();
                // CANCEL means reject all changes and continue as valid. Any other answer leaves the
                // user on the invalid tab and blocks the caller.
                if (dialogResult == GenericDialog.GenericDialogResult.Cancel)
                {
                    stationConfigDetailsController.RejectAllChanges();
                }
                else
                {
                    stationConfigDetailsController.SelectInvalidTab();
                    return false;
                }
            }
            return true;
        }

        /*-----------------------------------------------LoadCurrentStationItems--------------------------------------------
        // Description  : Called to load the items needed for our initial display.
        // Arguments    : N/A
        ----------------------------------------------------------------------------------------------------------------------*/
        private void LoadCurrentStationItems()
        {
            try
            {
                NodeItemArgs currentNodeItem;

                // This selects the tree node for this workstation's station DN. A null result
                // means the node was not found, and nothing is loaded.
                currentNodeItem = stationConfigNavigatorController.SelectNode(ApplicationConfiguration.Current.StationDN);
                if (currentNodeItem == null)
                {
                    log.Debug("LoadCurrentStationItems: could not load current station");
                    return;
                }

                // Container nodes carry no settings, so only the no-configuration view is shown.
                if (currentNodeItem.NodeItemType == NodeItemArgs.ENodeItemType.CONTAINER)
                {
                    log.Debug("LoadCurrentStationItems: item selected is a container, no configuration available");
                    stationConfigDetailsController.ShowNoConfigurationView(true);
                    return;
                }

                StationEntity item = new StationEntity();
                item.DataSrcName = currentNodeItem.NodeID;
                item.Name = currentNodeItem.ItemName;
                item.ParentDataSrcName = currentNodeItem.ParentNodeID;
                item.ObjectClass = currentNodeItem.NodeItemTypeString;
                item.IsParentConfig = currentNodeItem.IsConfigOverriden;
                item.IsConfigured = currentNodeItem.IsItemConfigured;

                /* Load the station into the details area through the exception handling wrapper.
                 */
                ThrowableCallWrapper_Old tcw = new ThrowableCallWrapper_Old();
                tcw.MethodWrapper += new MethodWrapper(LoadItemToWrap);
                object[] args = new object[2];
                args.SetValue(item, 0);
                view.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                ThrowableCallWrapperResult result = tcw.InvokeMethodWrapper(ref args);
                view.Cursor = System.Windows.Forms.Cursors.Default;

                if (result != ThrowableCallWrapperResult.Success)
                {
                    log.Error("LoadCurrentStationItems: could not load sticky station '" + currentNodeItem.NodeID + "'");
                    return;
                }

                StringBuilder nameBuf = new StringBuilder();
                nameBuf.Append(currentNodeItem.ItemName);
                stationConfigDetailsController.UpdateStationNameLabel(nameBuf.ToString());
                stationConfigDetailsController.ShowNoConfigurationView(false);
                stationConfigDetailsController.NodeItemType = currentNodeItem.NodeItemType;

                // When no value is stored, the view's current splitter position is kept as the
                // default. The value is applied in ShowView.
                stickySplitterPosition = Framework.UserPreferences.GetInt(StickyPreferencesGroupName,
                                                                          "LastStationSplitterPosition",
                                                                          false,
                                                                          SplitterPosition);
                // An empty string is passed on when no expander or tab was stored.
                string lastActiveExpander = UserPreferences.GetString(StickyPreferencesGroupName, "LastActiveClientExpander", false, "");
                string lastActiveTab      = UserPreferences.GetString(StickyPreferencesGroupName, "LastActiveClientTab", false, "");
                stationConfigDetailsController.SelectXPanderTab(lastActiveExpander, lastActiveTab);
            }
            catch (Exception exc)
            {
                // Any failure here is only logged. Initialize still reports success, and the
                // details area stays as it was.
                log.Error("LoadCurrentStationItems: Exception loading the current station configuration details: " + exc.Message);
            }
        }

        /* ---------------------------------------------------SaveStickyItems ---------------------------------------------------
        // Description  : Save the current users settings so that next time they access the tool their configuration settings 
        //                remain as they left them.
        // Arguments    : N/A
        ----------------------------------------------------------------------------------------------------------------------*/
        public void SaveStickyItems()
        {
            // Preferences are left untouched in standalone mode.
            if ( standalone == false && 
                 standalone == false )
            {
                ZenlaDex.Framework.UserPreferences.Set(StickyPreferencesGroupName, 
                                                     "LastStationSplitterPosition"              , 
                                                     SplitterPosition.ToString(),
                                                     false);
            }


            string lastActiveItem = stationConfigNavigatorController.SelectedNodeId;
            // An empty id means no node is selected, so nothing is stored.
            if (lastActiveItem != "")
            {
                try
                {
                    ZenlaDex.Framework.UserPreferences.Set(StickyPreferencesGroupName, 
                                                                              "LastActiveClient", 
                                                                              lastActiveItem,
                                                                              false);
                }
                catch (Exception exc)
                {
                    // Each preference write has its own try block, so one failure does not prevent
                    // the remaining writes.
                    ConfigAreaHelper.HandleSetStickyException(exc);
                }
            }

            // Save the 'expando panel' states of the configuration controls.  Saving these details allows when the 
            // next reload and conifig area they UI is still set how the user left it.
            string activeExpandingPanelName;
            string activePanelTabName;

            // Both out values are stored as they come back, so the next load can reopen the same
            // expander and tab.
            stationConfigDetailsController.GetActiveXPanderTabName(out activeExpandingPanelName, out activePanelTabName);


            try
            {
                ZenlaDex.Framework.UserPreferences.Set(StickyPreferencesGroupName, 
                                                                          "LastActiveClientExpander", 
                                                                          activeExpandingPanelName,
                                                                          false);
            }
            catch (Exception exc)
            {
                ConfigAreaHelper.HandleSetStickyException(exc);
            }
            try
            {
                ZenlaDex.Framework.UserPreferences.Set(StickyPreferencesGroupName, 
                                                                          "LastActiveClientTab", 
                                                                          activePanelTabName,
                                                                          false);
            }
            catch (Exception exc)
            {
                ConfigAreaHelper.HandleSetStickyException(exc);
            }
        }
        #endregion // Private Methods

        /* Event Handlers:
         */
        #region Event Handlers
        /*--------------------------------stationConfigNavigatorController_NavigatorItemSelectedEvent------------------------------
        // Description  : Fired when the navigator controller has selected an item in the tree.
        // Arguments    : sender (object) - not used
        //                nodeItemEventArgs (NodeItemEventArgs) - contains all of the current node item information and a
        //                                                        boolean variable that we can use to tell the navigator
        //                                                        that selecting an item was cancelled.
        // Registered In: Initialize method.
        ----------------------------------------------------------------------------------------------------------------------*/
        void stationConfigNavigatorController_navigatorItemSelectedEvent(object sender, NodeItemEventArgs nodeItemEventArgs)
        {
            NodeItemArgs nodeItem = nodeItemEventArgs.NodeItem;

            // Sanity check for null.
            if (nodeItem == null)
            {
                log.Error("stationConfigNavigatorController_navigatorItemSelectedEvent: node item args is null, returning immediately");
                return;
            }

            // Flag to determine whether we should save a item that was changed.
            bool save = true;

            // Validate items in the details area.
            if (!stationConfigDetailsController.Validate())
            {
                // Show the validation message.
                GenericDialog.GenericDialogResult dialogResult = view.ShowValidationMessage();
                if (dialogResult == GenericDialog.GenericDialogResult.Cancel)
                {
                    save = false;
                }
                else
                {
                    // Cancel the event, there were invalid items, we don't want to proceed.
                    nodeItemEventArgs.Cancel = true;

                    stationConfigDetailsController.SelectInvalidTab();
                    return;
                }
            }

            /* Hide the no configuration view we display that tells the user they don't have any
             * config options available.
             */
            if (nodeItem.NodeItemType == NodeItemArgs.ENodeItemType.CONTAINER)
            {
                // The return here skips both the save and the load steps below.
                stationConfigDetailsController.ShowNoConfigurationView(true);
                return;
            }
            stationConfigDetailsController.ShowNoConfigurationView(false);
            stationConfigDetailsController.NodeItemType = nodeItem.NodeItemType;

            /* Create a StationEntity that contains the items we want to populate.
             */
            StationEntity item = new StationEntity();
            item.DataSrcName = nodeItem.NodeID;
            item.Name = nodeItem.ItemName;
            item.ParentDataSrcName = nodeItem.ParentNodeID;
            item.ObjectClass = nodeItem.NodeItemTypeString;
            item.IsParentConfig = nodeItem.IsConfigOverriden;
            item.IsConfigured = nodeItem.IsItemConfigured;

            // Save any previously loaded item first.
            if (save)
            {
                // The details controller still holds the previously selected item at this point.
                // It must be saved before LoadItem replaces it.
                ThrowableCallWrapper_Old tcw = new ThrowableCallWrapper_Old();
                tcw.MethodWrapper += new MethodWrapper(SaveItemToWrap);
                object[] args = new object[2];
                // A wait cursor is shown for the duration of the save.
                view.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                ThrowableCallWrapperResult result = tcw.InvokeMethodWrapper(ref args);
                view.Cursor = System.Windows.Forms.Cursors.Default;
                if (result == ThrowableCallWrapperResult.Success)
                {
                    bool saveResult = (bool)args[0];
                    string newName = (string)args[1];
                    if (!saveResult)
                    {
                        log.Error("stationConfigNavigatorController_navigatorItemSelectedEvent: call to station config details controller 'SaveItem' failed");

                        GenericDialog.GenericDialogResult dialogResult = view.ShowSaveFailureMessage();

                        // CANCEL keeps the user on the old node with a Save error type. Any other
                        // answer goes on to load the new node.
                        if (dialogResult == GenericDialog.GenericDialogResult.Cancel)
                        {
                            nodeItemEventArgs.Cancel = true;
                            nodeItemEventArgs.ErrorType = NodeItemEventArgs.EErrorType.Save;

                            // Reset the cursor back to the default cursor.
                            view.Cursor = System.Windows.Forms.Cursors.Default;
                            return;
                        }
                    }
                    else
                    {
                        // Update the navigator controller.
                        stationConfigNavigatorController.UpdateNavigatorItem(newName);
                    }
                }
                else
                {
                    // Cancel the event, there were there was a save error, it was displayed to the use in the StationConfigDetailsView.SaveItem.
                    nodeItemEventArgs.Cancel = true;
                    return;
                }
            }

            // Attempt to load the details area.
            ThrowableCallWrapper_Old tcw1 = new ThrowableCallWrapper_Old();
            tcw1.MethodWrapper += new MethodWrapper(LoadItemToWrap);
            object[] args1 = new object[2];
            args1.SetValue(item, 0);
            view.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            ThrowableCallWrapperResult result1 = tcw1.InvokeMethodWrapper(ref args1);
            view.Cursor = System.Windows.Forms.Cursors.Default;

            if (result1 == ThrowableCallWrapperResult.Success)
            {
                StringBuilder nameBuf = new StringBuilder();
                nameBuf.Append(nodeItem.ItemName);
                stationConfigDetailsController.UpdateStationNameLabel(nameBuf.ToString());
                // Tell the navigator SelectNode to change the context, show tabs
                stationConfigNavigatorController.SelectNode(nodeItemEventArgs.NodeItem.NodeID);

                // If the same node is clicked twice the Expand Panel is removed (not insane :)
                stationConfigDetailsController.ReloadTab();
            }
            else
            {
                /* If we had an error loading the item, just go back to the old one. */
                stationConfigNavigatorController.SelectPreviousNode();
            }
        }

        /*-----------------------------stationConfigNavigatorController_NavigatorItemConfigClearedEvent--------------------------
        // Description  : Fired when the navigator controller has selected and cleared an item in the tree.
        // Arguments    : sender (object) - not used
        //                nodeItemEventArgs (NodeItemEventArgs) - contains all of the current node item information and a
        //                                                        boolean variable that we can use to tell the navigator
        //                                                        that selecting an item was cancelled.
        // Registered In: Initialize method.
        ----------------------------------------------------------------------------------------------------------------------*/
        void stationConfigNavigatorController_navigatorItemConfigClearedEvent(object sender, NodeItemEventArgs nodeItemEventArgs)
        {
            NodeItemArgs nodeItem = nodeItemEventArgs.NodeItem;

            // Sanity check for null.
            if (nodeItem == null)
            {
                log.Error("stationConfigNavigatorController_navigatorItemConfigClearedEvent: node item args is null, returning immediately");
                return;
            }

            // The wait cursor is reset only at the end of this method.
            view.Cursor = System.Windows.Forms.Cursors.WaitCursor;

            StationEntity item = new StationEntity();
            item.DataSrcName = nodeItem.NodeID;
            item.Name = nodeItem.ItemName;
            item.ParentDataSrcName = nodeItem.ParentNodeID;
            item.ObjectClass = nodeItem.NodeItemTypeString;
            bool result = stationConfigDetailsController.ClearItem(item);

            if (!result)
            {
                log.Error("stationConfigNavigatorController_navigatorItemConfigClearedEvent: call to station config details controller 'ClearItem' failed");

                // A Clear error type tells the navigator why the operation was cancelled.
                nodeItemEventArgs.Cancel = true;
                nodeItemEventArgs.ErrorType = NodeItemEventArgs.EErrorType.Clear;
            }
            else
            {
                log.Debug("stationConfigNavigatorController_navigatorItemConfigClearedEvent: call to station config details controller 'ClearItem' successful");

                // Upon a successful clear force the navigator item to update itself.
                stationConfigNavigatorController.UpdateNavigatorItem(nodeItem.NodeID);
            }

            view.Cursor = System.Windows.Forms.Cursors.Default;
        }

        /*------------------------------stationConfigNavigatorController_NavigatorItemConfigRenamedEvent--------------------------
        // Description  : Fired when the navigator controller has renamed an item in the tree. 
        // Arguments    : sender (object) - not used
        //                nodeItemEventArgs (NodeItemEventArgs) - contains all of the current node item information such as the node id
        // Registered In: Initialize method.
        ----------------------------------------------------------------------------------------------------------------------*/
        void stationConfigNavigatorController_navigatorItemConfigRenamedEvent(object sender, NodeItemEventArgs nodeItemEventArgs)
        {
            NodeItemArgs nodeItem = nodeItemEventArgs.NodeItem;
            
            // Sanity check for null.
            if (nodeItem == null)
            {
                log.Error("stationConfigNavigatorController_navigatorItemConfigRenamedEvent: node item args is null, returning immediately");
                return;
            }

            // Updates the station name label in the details area
            stationConfigDetailsController.UpdateStationNameLabel(nodeItem.ItemName);
        }
                
        /*------------------------------------------------------------------------------------------------------------------------
        stationConfigDetailsController_ValidateAndSaveRequired - This function handles validation and save requests from our detail controller
        Parameters - sender (object) :
                   - e (CancelEventArgs) : set to cancel when validation or saving failed
        ------------------------------------------------------------------------------------------------------------------------*/
        void stationConfigDetailsController_ValidateAndSaveRequired(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancel is set when validation is refused or the save fails. The details controller
            // then does not proceed.
            e.Cancel = !ValidateAndSave();
        }
        #endregion // Event Handlers
    }
}
