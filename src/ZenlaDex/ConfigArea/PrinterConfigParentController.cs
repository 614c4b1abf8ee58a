/*
 * Runs the printer configuration screen. A parent view is split into a navigator pane and a
 * details pane, each driven by its own child controller, and a model fetches and removes installed
 * printers. Initialize builds the model, the view and then the two child controllers in that
 * order, wires their events to the private handlers here, and asks the model for the printer list.
 * The model answers through events, and those handlers push the list into both panes. This
 * controller owns the current installed-printer list and disposes it when it is replaced or at
 * shutdown, while the loading, refresh and error flags carry state between Initialize and the
 * handlers.
 */
using ZenlaDex.LanguageResources;
using System;
using System.Text;
using System.Windows;
using ZenlaDex.Pacs.Data;

namespace ZenlaDex.ConfigArea
{
    using System;


    /// <summary>
    /// Child controllers talk to each other only through this class: navigator and details events
    /// are routed here, then forwarded to the model or to the other pane.
    /// </summary>
    public class PrinterConfigParentController : BaseConfigController
    {
        #region private fields

        /// <summary>
        /// Hosts both panes; SplitterPosition reads and writes straight through to it, so the
        /// property needs Initialize to have created the view.
        /// </summary>
        private PrinterConfigParentView view;

        private PrinterNavigatorController printerNavigatorController;

        private PrinterConfigDetailsController printerConfigDetailsController;

        private PrinterConfigParentModel parentModel;

        /// <summary>
        /// Set by the connection-failed handler so that a failure raised while loading is true can
        /// still be shown at the end of Initialize.
        /// </summary>
        private bool displayError;

        private string errorMessage = "";

        /// <summary>
        /// True for the whole of Initialize; while set, navigator selections are ignored and
        /// connection errors are only recorded, not displayed.
        /// </summary>
        private bool loading;

        /// <summary>
        /// Set when the navigator asks for a refresh and cleared when the new list arrives; in
        /// between, selecting a container node skips reloading the list that is about to be
        /// replaced.
        /// </summary>
        private bool refreshCalled;

        /// <summary>
        /// Splitter position remembered across HideView and ShowView and mirrored into user
        /// preferences under the LastPrintersSplitterPosition key.
        /// </summary>
        private int stickySplitterPosition;

        /// <summary>
        /// Most recent list delivered by the model; the same object is given to both panes, and
        /// this class disposes it when a different list replaces it or at shutdown.
        /// </summary>
        private PrinterConfigInstalledData installedPrinterList;

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.ConfigArea.PrinterConfigParentController");
        #endregion private fields

        #region public properties
        /// <summary>
        /// Gets or sets value of spitter position
        /// </summary>
        public override int SplitterPosition
        {
            get
            {
                return this.view.SplitterPosition;
            }

            set
            {
                this.view.SplitterPosition = value;
            }
        }

        #endregion public properties


        /// <summary>
        /// Always reports success without asking either child controller to validate or save
        /// anything.
        /// </summary>
        public override bool ValidateAndSave()
        {
            return true;
        }

        /// <summary>
        /// To initialize PrinterConfigParentController
        /// </summary>
        /// <returns>Returns true if initialized successfully, false otherwise</returns>
        public override bool Initialize()
        {
            // Set before any child is created, so events fired during setup are held back until
            // the checks at the end of this method.
            this.loading = true;
            // initialize the base class
            if (!base.Initialize())
            {
                log.Error("Initialize(): call to base.Initalize() failed");
                return false;
            }

            bool success = false;

            // create the printer config parent model and initialize it
            this.parentModel = new PrinterConfigParentModel();
            // The model is initialized before its events are attached and before any view exists,
            // so a failure here returns before anything else is created.
            success = this.parentModel.Initialize();
            if (!success)
            {
                log.Error("Initialize(): initialization of the ParentModel failed");
                return false;
            }

            // install printerConfigParentModel events
            this.parentModel.getInstalledPrinterListWorkCompletedEvent += new PrinterConfigParentModel.GetInstalledPrinterListWorkCompletedEvent(this.parentModel_getInstalledPrinterListWorkCompletedEvent);
            // Handlers are attached before GetInstalledPrinterList is called below, so a list
            // result or a connection failure reaches this controller; ShutDown detaches the same
            // three.
            this.parentModel.removeInstalledPrinterWorkCompletedEvent += new PrinterConfigParentModel.RemoveInstalledPrinterWorkCompletedEvent(this.parentModel_removeInstalledPrinterWorkCompletedEvent);
            this.parentModel.connectionFailedEvent += new PrinterConfigParentModel.ConnectionFailedEvent(this.parentModel_connectionFailedEvent);

            // create the printer config parent view and initialize it
            this.view = new PrinterConfigParentView();
            // The parent container is assigned before view.Initialize so the view is built inside
            // this controller's area.
            this.view.Parent = this.ComponentContainer;
            success = this.view.Initialize();
            if (!success)
            {
                log.Error("Initialize(): initialization of the printer config view failed");
                return false;
            }

            // create the printer navigator controller and initialize it
            this.printerNavigatorController = new PrinterNavigatorController();
            // The navigator's container is taken from the view, which is why the view has to be
            // initialized first.
            this.printerNavigatorController.ComponentContainer = this.view.GetContainer(BaseConfigView.EConfigViewContainers.Navigator);
            success = this.printerNavigatorController.Initialize();
            if (!success)
            {
                log.Error("Initialize(): initialization of the printer navigator controller failed");
                return false;
            }

            // install navigatorController events
            this.printerNavigatorController.navigatorItemSelectedEvent += new PrinterNavigatorController.NavigatorItemSelectedEvent(this.printerConfigNavigatorController_navigatorItemSelectedEvent);
            // Refresh and remove requests from the navigator are turned into model calls by the
            // handlers below.
            this.printerNavigatorController.navigatorRefreshEvent += new PrinterNavigatorController.NavigatorRefreshEvent(this.printerNavigatorController_navigatorRefreshEvent);
            this.printerNavigatorController.navigatorRemovePrinterEvent += new PrinterNavigatorController.NavigatorRemovePrinterEvent(this.printerNavigatorController_navigatorRemovePrinterEvent);

            // create the printer config details controller and initialize it
            this.printerConfigDetailsController = new PrinterConfigDetailsController();
            // The details pane gets the view's Details container in the same way the navigator
            // gets the Navigator container.
            this.printerConfigDetailsController.ComponentContainer = this.view.GetContainer(BaseConfigView.EConfigViewContainers.Details);
            success = this.printerConfigDetailsController.Initialize();
            if (!success)
            {
                log.Error("Initialize(): initialization of the station config details controller failed");
                return false;
            }

            // The details pane raises refresh, selection-sync and multi-remove requests, which
            // this controller forwards to the navigator or to the model.
            this.printerConfigDetailsController.refreshEvent += new PrinterConfigDetailsController.RefreshEvent(this.details_refreshEvent);
            this.printerConfigDetailsController.updateNavigatorSelectionEvent += new PrinterConfigDetailsController.UpdateNavigatorSelectionEvent(this.details_updateNavigatorEvent);
            this.printerConfigDetailsController.removeSelectedPrintersEvent += new PrinterConfigDetailsController.RemoveSelectedPrintersEvent(this.printerConfigDetailsController_removeSelectedPrintersEvent);

            // load the printers list
            this.parentModel.GetInstalledPrinterList();

            // If the model reported a connection failure while loading was true, the handler only
            // stored the message; it is shown in the details pane here instead.
            if (displayError)
            {
                this.printerConfigDetailsController.ShowView();
                this.printerConfigDetailsController.DisplayError(errorMessage);
            }

            // Cleared only after the error check, and before the sticky splitter value is read on
            // the next line, with the view's current position passed as the last argument.
            this.loading = false;

            // Load the sticky splitter setting
            stickySplitterPosition = Framework.UserPreferences.GetInt("zenlaDex-PreferencesImpaxConfigAreaSticky", "LastPrintersSplitterPosition", false, this.SplitterPosition);
            return true;

        }

        /// <summary>
        /// To shutdown/finalize PrinterConfig and perform memory cleanup.
        /// </summary>
        public override void ShutDown()
        {
            // Every step runs inside one try; if any step throws, the rest, including
            // base.ShutDown, is skipped and the exception goes to
            // ConfigAreaHelper.HandleShutDownException.
            try
            {
                // remove PrinterConfigParentModel events
                if (this.parentModel != null)
                {
                    // The null checks allow shutdown after an Initialize that failed partway;
                    // removing a newly built delegate works because delegates compare equal by
                    // target and method.
                    this.parentModel.getInstalledPrinterListWorkCompletedEvent -= new PrinterConfigParentModel.GetInstalledPrinterListWorkCompletedEvent(this.parentModel_getInstalledPrinterListWorkCompletedEvent);
                    this.parentModel.removeInstalledPrinterWorkCompletedEvent -= new PrinterConfigParentModel.RemoveInstalledPrinterWorkCompletedEvent(this.parentModel_removeInstalledPrinterWorkCompletedEvent);
                    this.parentModel.connectionFailedEvent -= new PrinterConfigParentModel.ConnectionFailedEvent(this.parentModel_connectionFailedEvent);
                }

                // remove PrinterNavigatorController events
                if (this.printerNavigatorController != null)
                {
                    this.printerNavigatorController.navigatorItemSelectedEvent -= new PrinterNavigatorController.NavigatorItemSelectedEvent(this.printerConfigNavigatorController_navigatorItemSelectedEvent);
                    this.printerNavigatorController.navigatorRefreshEvent -= new PrinterNavigatorController.NavigatorRefreshEvent(this.printerNavigatorController_navigatorRefreshEvent);
                    this.printerNavigatorController.navigatorRemovePrinterEvent -= new PrinterNavigatorController.NavigatorRemovePrinterEvent(this.printerNavigatorController_navigatorRemovePrinterEvent);
                }

                // remove PrinterConfigDetailsController events
                if (this.printerConfigDetailsController != null)
                {
                    this.printerConfigDetailsController.refreshEvent -= new PrinterConfigDetailsController.RefreshEvent(this.details_refreshEvent);
                    this.printerConfigDetailsController.updateNavigatorSelectionEvent -= new PrinterConfigDetailsController.UpdateNavigatorSelectionEvent(this.details_updateNavigatorEvent);
                    this.printerConfigDetailsController.removeSelectedPrintersEvent -= new PrinterConfigDetailsController.RemoveSelectedPrintersEvent(this.printerConfigDetailsController_removeSelectedPrintersEvent);
                }

                // shutdown the view
                if (this.view != null)
                {
                    // The splitter position is saved before view.ShutDown because SplitterPosition
                    // reads it from the view.
                    Framework.UserPreferences.Set("zenlaDex-PreferencesImpaxConfigAreaSticky", "LastPrintersSplitterPosition", this.SplitterPosition.ToString(), false);
                    this.view.ShutDown();
                }

                // shutdown PrinterNavigatorController
                if (this.printerNavigatorController != null)
                {
                    this.printerNavigatorController.ShutDown();
                }

                // shutdown PrinterConfigDetailsController
                if (this.printerConfigDetailsController != null)
                {
                    this.printerConfigDetailsController.ShutDown();
                }

                // shutdown the models
                if (this.parentModel != null)
                {
                    this.parentModel.ShutDown();
                }

                // The list is owned here, so it is disposed once both panes have been shut down
                // and no longer use it.
                if (this.installedPrinterList != null)
                {
                    this.installedPrinterList.Dispose();
                }

                // Clearing the references makes the null checks in the handlers skip any late
                // event raised after shutdown.
                this.view = null;
                this.printerNavigatorController = null;
                this.printerConfigDetailsController = null;
                this.parentModel = null;
                this.installedPrinterList = null;

                base.ShutDown();
            }
            catch (Exception e)
            {
                ConfigAreaHelper.HandleShutDownException(e);
            }
        }

        /// <summary>
        /// To show the entire PrinterConfigView.
        /// </summary>
        public override void ShowView()
        {
            // Showing the view first and then applying the sticky value restores where the user
            // left the splitter, for example 300 after the user dragged it there before the last
            // hide.
            if (this.view != null)
            {
                this.view.Show();
                this.SplitterPosition = this.stickySplitterPosition;
            }

            // Runs even when the view is null, so the stored preference always matches the sticky
            // value.
            Framework.UserPreferences.Set("zenlaDex-PreferencesImpaxConfigAreaSticky", "LastPrintersSplitterPosition", this.stickySplitterPosition.ToString(), false);
        }

        /// <summary>
        /// To hide the entire PrinterConfigView.
        /// </summary>
        public override void HideView()
        {
            if (this.view != null)
            {
                this.view.Hide();
                // The position is captured on hide so the next ShowView puts the splitter back;
                // for example, if the user drags it to 300 and hides, the field and the preference
                // both become 300.
                this.stickySplitterPosition = this.SplitterPosition;
            }

            Framework.UserPreferences.Set("zenlaDex-PreferencesImpaxConfigAreaSticky", "LastPrintersSplitterPosition", this.stickySplitterPosition.ToString(), false);
        }

        #region event handlers

        /// <summary>
        /// To handle navigatorItemSelectedEvent fired by PrinterNavigatorController.
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="PrinterNodeItemArgs">PrinterNodeItemArgs containing node/printer info</param>
        private void printerConfigNavigatorController_navigatorItemSelectedEvent(object sender, PrinterNodeItemArgs PrinterNodeItemArgs)
        {
            // Selections fired while the navigator is being filled during Initialize are ignored;
            // the list handler already shows the full list in that case.
            if (this.loading)
            {
                return;
            }

            // validate input
            if (PrinterNodeItemArgs == null)
            {
                log.Error("printerConfigNavigatorController_navigatorItemSelectedEvent(): node item args is null, returning immediately");
                return;
            }

            // check what type of node has been selected
            if (PrinterNodeItemArgs.NodeItemType == PrinterNodeItemArgs.ENodeItemType.Container)
            {
                // A container node clears the printer name label and shows the whole installed
                // list instead of one printer.
                this.printerConfigDetailsController.UpdatePrinterNameLabel("");

                // During a refresh the stored list is about to be replaced; the list-completed
                // handler loads the new one, shows it and clears the flag.
                if (this.refreshCalled)
                {
                    return;
                }

                log.Debug("printerConfigNavigatorController_navigatorItemSelectedEvent(): item selected is a container, will show list view");
                this.printerConfigDetailsController.LoadList(this.installedPrinterList);
                this.printerConfigDetailsController.ShowView();
            }
            else
            {
                log.Debug("printerConfigNavigatorController_navigatorItemSelectedEvent(): item selected is either a station or station container, will show details view if it's hidden");
                
				// For a single printer the details pane is shown first, and a wait cursor on the
				// view, cast to a Windows Forms control, covers the label update and LoadItem
				// before it is set back to the default.
				this.printerConfigDetailsController.ShowView();
				
				((System.Windows.Forms.Control)this.view).Cursor = System.Windows.Forms.Cursors.WaitCursor;
				
				// The label text comes from a resource string filled with the node's display text,
				// and the item is loaded by the node's ID.
				this.printerConfigDetailsController.UpdatePrinterNameLabel(LR.GetString("LR_EDIT_COLON_BLAH", PrinterNodeItemArgs.ItemDisplayText.ToString()));
                this.printerConfigDetailsController.LoadItem(PrinterNodeItemArgs.NodeID);
				
                ((System.Windows.Forms.Control)this.view).Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// To handle event fired by PrinterConfigDetailsController to
        /// refresh Printer navigator on update.
        /// </summary>
        /// <param name="sender">Sender object</param>
        private void details_refreshEvent(object sender)
        {
            // Asks the navigator to redraw after the details pane reports an update; the check
            // skips the call once ShutDown has cleared the navigator.
            if (this.printerNavigatorController != null)
            {
                this.printerNavigatorController.RefreshNavigator();
            }
        }

        /// <summary>
        /// To handle event fired by PrinterConfigDetailsController to
        /// update Printer navigator selection.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="printerAERef">New selected node ID</param>
        private void details_updateNavigatorEvent(object sender, long printerAERef)
        {
            // Moves the navigator's selection to the node with this reference, which keeps both
            // panes showing the same printer.
            this.printerNavigatorController.UpdateNavigatorSelection(printerAERef);
        }

        /// <summary>
        /// To handle printerConfigParentModel getInstalledPrinterList work completed event
        /// </summary>
        /// <param name="sender">sender printer</param>
        /// <param name="printerConfigInstalledData">result</param>
        private void parentModel_getInstalledPrinterListWorkCompletedEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData)
        {
            // fill out the printer tree
            PrinterConfigInstalledData previousList = this.installedPrinterList;
            // The old list is kept in a local so it can be disposed only after both panes have
            // been given the new one.
            this.installedPrinterList = printerConfigInstalledData;

            if (this.printerNavigatorController != null)
            {
                // The navigator tree is rebuilt from the new list.
                this.printerNavigatorController.LoadNavigatorData(this.installedPrinterList);
            }

            if (this.printerConfigDetailsController != null)
            {
                this.printerConfigDetailsController.UpdatePrinterNameLabel("");
                this.printerConfigDetailsController.LoadList(this.installedPrinterList);
                // Each arriving list ends a refresh cycle, so container selections load the list
                // normally again.
                this.refreshCalled = false;
                this.printerConfigDetailsController.ShowView();
            }

            // Disposal is skipped when the model hands back the same object, since that object is
            // still in use by both panes; only a replaced, different list is disposed.
            if (previousList != null && previousList != printerConfigInstalledData)
            {
                previousList.Dispose();
            }
        }

        /// <summary>
        /// To handle printerConfigParentModel removeInstalledPrinter work completed event
        /// </summary>
        /// <param name="sender">sender printer</param>
        /// <param name="removeSuccess">result</param>
        private void parentModel_removeInstalledPrinterWorkCompletedEvent(object sender, bool removeSuccess)
        {
            // A successful removal triggers a fresh list fetch, which comes back through the list
            // handler and reloads both panes.
            if (removeSuccess)
            {
                if (this.parentModel != null)
                {
                    this.parentModel.GetInstalledPrinterList();
                }
            }
            else
            {
                // On failure nothing is reloaded and the error text is shown in the printer name
                // label.
                this.printerConfigDetailsController.UpdatePrinterNameLabel(LR.GetString("LR_FAILED_TO_DELETE_SELECTED_PRINTER"));
            }
        }

        /// <summary>
        /// To handle connecionFailedEvent.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="message">message</param>
        private void parentModel_connectionFailedEvent(object sender, string message)
        {
            // The failure is recorded, and outside of Initialize it is also shown in the details
            // area.
            this.displayError = true;
            this.errorMessage = message;    
            // While loading is true, display is left to the check at the end of Initialize, which
            // reads the flag and message stored here.
            if (!this.loading && this.printerConfigDetailsController != null)
            {
                this.printerConfigDetailsController.ShowView();
                this.printerConfigDetailsController.DisplayError(message);
            }
        }

        /// <summary>
        /// To handle event fired by PrinterConfigNavigatorController to
        /// refresh the Printer navigator
        /// </summary>
        /// <param name="sender">sender object</param>
        private void printerNavigatorController_navigatorRefreshEvent(object sender)
        {
			// The flag is set before the fetch so container selections made before the new list
			// arrives do not reload the old one.
			if (this.parentModel != null)
            {
                this.refreshCalled = true;
                this.parentModel.GetInstalledPrinterList();
            }
        }

        /// <summary>
        /// To handle event fired by PrinterConfigNavigatorController to
        /// delete the selected printer
        /// </summary>
        /// <param name="sender">sender printer</param>
        /// <param name="printerRef">printerRef</param>
        private void printerNavigatorController_navigatorRemovePrinterEvent(object sender, long printerRef)
        {
            // Removes one printer chosen in the navigator; the outcome comes back through the
            // removal-completed event.
            if (this.parentModel != null)
            {
                this.parentModel.RemovePrinter(printerRef);
            }
        }

        /// <summary>
        /// To handle event fired by printerConfigDetailsController to
        /// delete the selected printers
        /// </summary>
        /// <param name="sender">sender printer</param>
        /// <param name="printerAERefs">listview printers</param>
        private void printerConfigDetailsController_removeSelectedPrintersEvent(object sender, long[] printerAERefs)
        {
			// Removes several printers chosen in the details list; the list is reloaded only if
			// the model raises the removal-completed event with success.
			if (this.parentModel != null)
            {
                this.parentModel.RemovePrinters(printerAERefs);
            }
        }

        #endregion event handlers
    }
}
