/*
 * Hosts the eight printer configuration pages (identification, film, printable area, formats,
 * magnification, LUTs, logos, simplification) as tabs of one detail view and runs them as a single
 * edit session. Initialize builds the tabs, then creates, initializes and subscribes to each page;
 * LoadPrinterData then pushes the same PrinterConfigDataSets into every page. Each page reports
 * edits through its data-modified event, which sets one flag per page. UpdateLabel folds those
 * flags and the last save outcome into one modified indicator and one enabled state for every save
 * button. A save from any page runs SaveAll, which validates and merges the modified pages in a
 * fixed order and raises saveEditEvent; ShutDown detaches the handlers and shuts the pages down.
 */
using System;
using System.Windows.Forms;
using System.Data;
using ZenlaDex.Pacs.Data;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// Handling the Printer Configuration View
    /// </summary>
    public partial class PrinterDetailsTabView : BaseConfigDetailsTabView
    {
        /// <summary>
        /// log4net logger under a fixed name, shared by all instances; here only Initialize writes
        /// to it, to record which setup step failed.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.ConfigArea.PrinterDetailsTabView");

        // delegate and events
        public delegate void CancelEditEvent(object sender);
        /// <summary>
        /// Raised by SaveAll once every modified page has validated; the dataset argument is the
        /// installed-printer data with all page results merged in.
        /// </summary>
        public delegate void SaveEditEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData);
        /// <summary>
        /// Raised from mainView_saveButtonEvent with the new alias text when the identification
        /// page reports an alias change.
        /// </summary>
        public delegate void AliasModifiedEvent(object sender, string aliasText);
        /// <summary>
        /// Carries true while any page holds unsaved changes or the last save attempt stopped on a
        /// validation failure, false otherwise; UpdateLabel is the only place that raises it.
        /// </summary>
        public delegate void DisplayModifiedEvent(object sender, bool displayModifiedLabel);
        /// <summary>
        /// Carries the printer reference and film size from the borders page unchanged.
        /// </summary>
        public delegate void PrintTestEvent(object sender, long printerAeRef, string filmSize);
        /// <summary>
        /// Events start null and every raise site checks for null first, so raising with no
        /// subscriber does nothing.
        /// </summary>
        public event CancelEditEvent cancelEditEvent = null;
        public event SaveEditEvent saveEditEvent = null;
        public event AliasModifiedEvent aliasModifiedEvent = null;
        public event DisplayModifiedEvent displayModifiedEvent = null;
        public event PrintTestEvent printTestEvent = null;

        // subviews
        private PrinterDetailsMainPageView mainView;
        /// <summary>
        /// Like mainView, each page field is set in Initialize and nulled in ShutDown; updateTabs
        /// and EnableSaveButtons dereference all of them without null checks, so both need a
        /// completed Initialize.
        /// </summary>
        private PrinterDetailsFilmPageView filmView;
        private PrinterDetailsBorderPageView bordersView;
        private PrinterDetailsFormatPageView formatView;
        private PrinterDetailsLutsPageView tasteLutsView;
        private PrinterDetailsMagnificationPageView magnificationView;
        private PrinterDetailsLogosPageView logosView;
        private PrinterDetailsSimplificationPageView simplificationView;

        // data
        private PrinterConfigDataSets pcDataSets;
        private PrinterConfigInstalledData printerConfigInstalledData;
        /// <summary>
        /// The installed-printer list passed to LoadPrinterData; only the identification page
        /// receives it, through updateTabs.
        /// </summary>
        private PrinterConfigInstalledData installedPrinterListing;
        /// <summary>
        /// AeRef of the printer currently shown, 0 before the first load; Initialize resets it to
        /// 0.
        /// </summary>
        private long currentPrinterRef;

        // modified flags
        private bool mainIsModified;
        /// <summary>
        /// Page flags, including mainIsModified above: each is written by its page's data-modified
        /// handler, cleared by LoadPrinterData, and cleared by SaveAll once that page's changes are
        /// validated and merged. The borders page maps to printAreaIsModified and the LUTs page to
        /// lutsIsModified.
        /// </summary>
        private bool filmIsModified;
        private bool printAreaIsModified;
        private bool lutsIsModified;
        private bool magnificationIsModified;
        private bool simplificationIsModified;
        private bool formatsIsModified;
        private bool logosIsModified;

        /// <summary>
        /// Starts true and is reset to true by LoadPrinterData; SaveAll sets it false on entry and
        /// back to true only after all modified pages validated, so a stopped save keeps
        /// UpdateLabel reporting modified until a later save completes or a new load.
        /// </summary>
        private bool successfullSave = true;

        /// <summary>
        /// Constructor
        /// </summary>
        public PrinterDetailsTabView()
        {
            // Designer setup runs first so the control has its name and default size before
            // docking is applied.
            InitializeComponent();
            this.SuspendLayout();
            // Fill docking makes the view take the whole client area of its parent;
            // ResumeLayout(false) ends the suspension without forcing an immediate layout pass.
            this.Dock = DockStyle.Fill;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Initializes the view, called by the framework
        /// </summary>
        /// <returns><c>true</c> on success, else <c>false</c></returns>
        public override bool Initialize()
        {
            // Base initialization must succeed before tab pages can be added; on failure nothing
            // else is built.
            bool initializeSuccess = base.Initialize();
            if (!initializeSuccess)
            {
                log.Error("Initialize(): call to base.Initialize() failed");
                return false;
            }

            // create tabpages
            AddTabPage("tabPageMain", LR.GetString("LR_IDENTIFICATION"));
            // These names must match the GetTabPage calls below, which parent each page view to
            // its tab by name. The order of the calls gives the tab order.
            AddTabPage("tabPageFilm", LR.GetString("LR_FILM"));
            AddTabPage("tabPagePrintArea", LR.GetString("LR_PRINTABLE_AREA_STR"));
            AddTabPage("tabPageModalityFormat", LR.GetString("LR_FORMATS"));
            AddTabPage("tabPageMagnification", LR.GetString("LR_MAGNIFICATION"));
            AddTabPage("tabPageLuts", LR.GetString("LR_LUTS"));
            AddTabPage("tabPageLogo", LR.GetString("LR_LOGO"));
            AddTabPage("tabPageSimplification", LR.GetString("LR_SIMPLIFICATION"));

            // 0 marks no printer loaded, so the next LoadPrinterData takes the AeRef of the first
            // installed-printer row.
            currentPrinterRef = 0;

            // Create subviews
            bool success = false;

            // mainView
            mainView = new PrinterDetailsMainPageView();
            // Every page follows the same steps: create, Initialize, subscribe, then parent to its
            // tab page. The first failing Initialize returns false at once, leaving earlier pages
            // created and subscribed and later fields null; the null checks in ShutDown cover that
            // partial state.
            success = mainView.Initialize();
            if (!success)
            {
                log.Error("Initialize(): general mainView page view initialization failed");
                return false;
            }
            mainView.cancelButtonEvent += new PrinterDetailsMainPageView.CancelButtonEvent(general_cancelButtonEvent);
            mainView.dataModifiedEvent += new PrinterDetailsMainPageView.DataModifiedEvent(mainView_dataModifiedEvent);
            mainView.saveButtonEvent += new PrinterDetailsMainPageView.SaveButtonEvent(mainView_saveButtonEvent);
            // Cancel from any page goes to general_cancelButtonEvent; only the identification
            // page's save goes through mainView_saveButtonEvent, since it also reports alias
            // changes, while the other pages save through general_saveButtonEvent.
            mainView.tabFocusEvent += new PrinterDetailsMainPageView.TabFocusEvent(general_tabFocusEvent);
            // assign main view to page 1
            mainView.Parent = GetTabPage("tabPageMain");

            // filmView
            filmView = new PrinterDetailsFilmPageView();
            success = filmView.Initialize();
            if (!success)
            {
                log.Error("Initialize(): general filmView page view initialization failed");
                return false;
            }
            filmView.cancelButtonEvent += new PrinterDetailsFilmPageView.CancelButtonEvent(general_cancelButtonEvent);
            filmView.dataModifiedEvent += new PrinterDetailsFilmPageView.DataModifiedEvent(filmView_dataModifiedEvent);
            filmView.saveButtonEvent += new PrinterDetailsFilmPageView.SaveButtonEvent(general_saveButtonEvent);
            filmView.tabFocusEvent += new PrinterDetailsFilmPageView.TabFocusEvent(general_tabFocusEvent);
            // assign film view to page 2
            filmView.Parent = GetTabPage("tabPageFilm");

            // bordersView
            bordersView = new PrinterDetailsBorderPageView();
            success = bordersView.Initialize();
            if (!success)
            {
                log.Error("Initialize(): general bordersView page view initialization failed");
                return false;
            }
            bordersView.cancelButtonEvent += new PrinterDetailsBorderPageView.CancelButtonEvent(general_cancelButtonEvent);
            bordersView.dataModifiedEvent += new PrinterDetailsBorderPageView.DataModifiedEvent(bordersView_dataModifiedEvent);
            bordersView.saveButtonEvent += new PrinterDetailsBorderPageView.SaveButtonEvent(general_saveButtonEvent);
            // The borders page subscribes to print test rather than tab focus; its test requests
            // are passed outward by bordersView_printTestEvent.
            bordersView.printTestEvent += new PrinterDetailsBorderPageView.PrintTestEvent(bordersView_printTestEvent);
            // assign borders view to page 3
            bordersView.Parent = GetTabPage("tabPagePrintArea");

            // formatView
            formatView = new PrinterDetailsFormatPageView();
            success = formatView.Initialize();
            if (!success)
            {
                log.Error("Initialize(): general formatView page view initialization failed");
                return false;
            }
            formatView.cancelButtonEvent += new PrinterDetailsFormatPageView.CancelButtonEvent(general_cancelButtonEvent);
            formatView.dataModifiedEvent += new PrinterDetailsFormatPageView.DataModifiedEvent(formatView_dataModifiedEvent);
            // The format page, like the simplification page below, gets no tab focus subscription,
            // so neither can switch tabs through general_tabFocusEvent.
            formatView.saveButtonEvent += new PrinterDetailsFormatPageView.SaveButtonEvent(general_saveButtonEvent);
            // assign format view to page 4
            formatView.Parent = GetTabPage("tabPageModalityFormat");

            // magnificationView
            magnificationView = new PrinterDetailsMagnificationPageView();
            success = magnificationView.Initialize();
            if (!success)
            {
                log.Error("Initialize(): general magnificationView page view initialization failed");
                return false;
            }
            magnificationView.cancelButtonEvent += new PrinterDetailsMagnificationPageView.CancelButtonEvent(general_cancelButtonEvent);
            magnificationView.dataModifiedEvent += new PrinterDetailsMagnificationPageView.DataModifiedEvent(magnificationView_dataModifiedEvent);
            magnificationView.saveButtonEvent += new PrinterDetailsMagnificationPageView.SaveButtonEvent(general_saveButtonEvent);
            magnificationView.tabFocusEvent += new PrinterDetailsMagnificationPageView.TabFocusEvent(general_tabFocusEvent);
            // assign magnification view to page 5
            magnificationView.Parent = GetTabPage("tabPageMagnification");

            // tasteLutsView
            tasteLutsView = new PrinterDetailsLutsPageView();
            success = tasteLutsView.Initialize();
            if (!success)
            {
                log.Error("Initialize(): general filmView page view initialization failed");
                return false;
            }
            tasteLutsView.cancelButtonEvent += new PrinterDetailsLutsPageView.CancelButtonEvent(general_cancelButtonEvent);
            tasteLutsView.dataModifiedEvent += new PrinterDetailsLutsPageView.DataModifiedEvent(tasteLutsView_dataModifiedEvent);
            tasteLutsView.saveButtonEvent += new PrinterDetailsLutsPageView.SaveButtonEvent(general_saveButtonEvent);
            tasteLutsView.tabFocusEvent += new PrinterDetailsLutsPageView.TabFocusEvent(general_tabFocusEvent);
            // assign taste/luts view to page 6
            tasteLutsView.Parent = GetTabPage("tabPageLuts");

            // logosView
            logosView = new PrinterDetailsLogosPageView();
            success = logosView.Initialize();
            if (!success)
            {
                log.Error("Initialize(): general logosView page view initialization failed");
                return false;
            }
            logosView.cancelButtonEvent += new PrinterDetailsLogosPageView.CancelButtonEvent(general_cancelButtonEvent);
            logosView.dataModifiedEvent += new PrinterDetailsLogosPageView.DataModifiedEvent(logosView_dataModifiedEvent);
            logosView.saveButtonEvent += new PrinterDetailsLogosPageView.SaveButtonEvent(general_saveButtonEvent);
            logosView.tabFocusEvent += new PrinterDetailsLogosPageView.TabFocusEvent(general_tabFocusEvent);
            // assign logos view to page 7
            logosView.Parent = GetTabPage("tabPageLogo");

            // simplificationView
            simplificationView = new PrinterDetailsSimplificationPageView();
            success = simplificationView.Initialize();
            if (!success)
            {
                log.Error("Initialize(): general simplificationView page view initialization failed");
                return false;
            }
            simplificationView.cancelButtonEvent += new PrinterDetailsSimplificationPageView.CancelButtonEvent(general_cancelButtonEvent);
            simplificationView.dataModifiedEvent += new PrinterDetailsSimplificationPageView.DataModifiedEvent(simplificationView_dataModifiedEvent);
            simplificationView.saveButtonEvent += new PrinterDetailsSimplificationPageView.SaveButtonEvent(general_saveButtonEvent);
            // assign simplification view to page 8
            simplificationView.Parent = GetTabPage("tabPageSimplification");
            
            // Tabs are shown only after all eight pages were created and parented.
            ShowTabs();

            return true;
        }

        /// <summary>
        /// Load printer data
        /// </summary>
        /// <param name="printerConfigDataSets">The printerConfigDataSets</param>
        public void LoadPrinterData(PrinterConfigDataSets printerConfigDataSets, PrinterConfigInstalledData installedPrinterList)
        {
            // clear the modified flags
            mainIsModified = false;
            // LoadPrinterData does not call UpdateLabel itself; the indicator and save buttons
            // change when a page next raises its data-modified event.
            filmIsModified = false;
            printAreaIsModified = false;
            lutsIsModified = false; ;
            magnificationIsModified = false;
            simplificationIsModified = false;
            formatsIsModified = false;
            logosIsModified = false;
            // A reload also discards the state left by a save that stopped on validation.
            successfullSave = true;

            // store the printerconfig dataset
            pcDataSets = printerConfigDataSets;

            // if we show another printer, update the subviews
            if (currentPrinterRef == 0)
            {
                // fresh start
                currentPrinterRef = pcDataSets.PrinterConfigInstalledEntity.printerConfigInstalledData.InstalledPrinterConfig[0].AeRef;
            }
            else if (currentPrinterRef != pcDataSets.PrinterConfigInstalledEntity.printerConfigInstalledData.InstalledPrinterConfig[0].AeRef)
            {
                // fresh start
                currentPrinterRef = pcDataSets.PrinterConfigInstalledEntity.printerConfigInstalledData.InstalledPrinterConfig[0].AeRef;
            }

            // Whichever branch ran above, currentPrinterRef now equals the AeRef of row 0 of
            // InstalledPrinterConfig, which therefore needs at least one row; for example, after
            // printer 12, loading printer 15 sets it to 15 and reloading 15 leaves it at 15. The
            // list must be stored before updateTabs, which hands it to the identification page,
            // and updateTabs needs a completed Initialize.
            installedPrinterListing = installedPrinterList;
            // update the tab views
            updateTabs();

            // Save the data for deletion handling
            printerConfigInstalledData = pcDataSets.PrinterConfigInstalledEntity.printerConfigInstalledData;
        }

        /// <summary>
        /// Releases the unmanaged resources used by this PrinterDetailsView and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged
        /// resources; <c>false</c> to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // components stays null unless designer code creates it, and InitializeComponent here
            // does not, so this normally goes straight to base.Dispose.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Method to shutdown the View by releasing any used resources.
        /// 
        /// Called by the framework
        /// </summary>
        public override void ShutDown()
        {
            // Handlers are detached before any page is shut down, so events raised while a page
            // shuts down no longer reach this view.
            try
            {
                if (mainView != null)
                {
                    // Removing with a freshly built delegate works because delegates compare equal
                    // when target and method match, so this removes the instance added in
                    // Initialize; the removals mirror the subscriptions one for one.
                    mainView.cancelButtonEvent -= new PrinterDetailsMainPageView.CancelButtonEvent(general_cancelButtonEvent);
                    mainView.dataModifiedEvent -= new PrinterDetailsMainPageView.DataModifiedEvent(mainView_dataModifiedEvent);
                    mainView.saveButtonEvent -= new PrinterDetailsMainPageView.SaveButtonEvent(mainView_saveButtonEvent);
                    mainView.tabFocusEvent -= new PrinterDetailsMainPageView.TabFocusEvent(general_tabFocusEvent);
                }
                if (filmView != null)
                {
                    filmView.cancelButtonEvent -= new PrinterDetailsFilmPageView.CancelButtonEvent(general_cancelButtonEvent);
                    filmView.dataModifiedEvent -= new PrinterDetailsFilmPageView.DataModifiedEvent(filmView_dataModifiedEvent);
                    filmView.saveButtonEvent -= new PrinterDetailsFilmPageView.SaveButtonEvent(general_saveButtonEvent);
                    filmView.tabFocusEvent -= new PrinterDetailsFilmPageView.TabFocusEvent(general_tabFocusEvent);
                }
                if (bordersView != null)
                {
                    bordersView.cancelButtonEvent -= new PrinterDetailsBorderPageView.CancelButtonEvent(general_cancelButtonEvent);
                    bordersView.dataModifiedEvent -= new PrinterDetailsBorderPageView.DataModifiedEvent(bordersView_dataModifiedEvent);
                    bordersView.saveButtonEvent -= new PrinterDetailsBorderPageView.SaveButtonEvent(general_saveButtonEvent);
                    bordersView.printTestEvent -= new PrinterDetailsBorderPageView.PrintTestEvent(bordersView_printTestEvent);
                }
                if (formatView != null)
                {
                    formatView.cancelButtonEvent -= new PrinterDetailsFormatPageView.CancelButtonEvent(general_cancelButtonEvent);
                    formatView.dataModifiedEvent -= new PrinterDetailsFormatPageView.DataModifiedEvent(formatView_dataModifiedEvent);
                    formatView.saveButtonEvent -= new PrinterDetailsFormatPageView.SaveButtonEvent(general_saveButtonEvent);
                }
                if (magnificationView != null)
                {
                    magnificationView.cancelButtonEvent -= new PrinterDetailsMagnificationPageView.CancelButtonEvent(general_cancelButtonEvent);
                    magnificationView.dataModifiedEvent -= new PrinterDetailsMagnificationPageView.DataModifiedEvent(magnificationView_dataModifiedEvent);
                    magnificationView.saveButtonEvent -= new PrinterDetailsMagnificationPageView.SaveButtonEvent(general_saveButtonEvent);
                    magnificationView.tabFocusEvent -= new PrinterDetailsMagnificationPageView.TabFocusEvent(general_tabFocusEvent);
                }
                if (tasteLutsView != null)
                {
                    tasteLutsView.cancelButtonEvent -= new PrinterDetailsLutsPageView.CancelButtonEvent(general_cancelButtonEvent);
                    tasteLutsView.dataModifiedEvent -= new PrinterDetailsLutsPageView.DataModifiedEvent(tasteLutsView_dataModifiedEvent);
                    tasteLutsView.saveButtonEvent -= new PrinterDetailsLutsPageView.SaveButtonEvent(general_saveButtonEvent);
                    tasteLutsView.tabFocusEvent -= new PrinterDetailsLutsPageView.TabFocusEvent(general_tabFocusEvent);
                }
                if (logosView != null)
                {
                    logosView.cancelButtonEvent -= new PrinterDetailsLogosPageView.CancelButtonEvent(general_cancelButtonEvent);
                    logosView.dataModifiedEvent -= new PrinterDetailsLogosPageView.DataModifiedEvent(logosView_dataModifiedEvent);
                    logosView.saveButtonEvent -= new PrinterDetailsLogosPageView.SaveButtonEvent(general_saveButtonEvent);
                    logosView.tabFocusEvent -= new PrinterDetailsLogosPageView.TabFocusEvent(general_tabFocusEvent);
                }
                if (simplificationView != null)
                {
                    simplificationView.cancelButtonEvent -= new PrinterDetailsSimplificationPageView.CancelButtonEvent(general_cancelButtonEvent);
                    simplificationView.dataModifiedEvent -= new PrinterDetailsSimplificationPageView.DataModifiedEvent(simplificationView_dataModifiedEvent);
                    simplificationView.saveButtonEvent -= new PrinterDetailsSimplificationPageView.SaveButtonEvent(general_saveButtonEvent);
                }

                // Page shutdown order differs from creation order (LUTs before magnification); a
                // page is skipped if Initialize never created it.
                if (mainView != null)
                {
                    mainView.ShutDown();
                }
                if (filmView != null)
                {
                    filmView.ShutDown();
                }
                if (bordersView != null)
                {
                    bordersView.ShutDown();
                }
                if (formatView != null)
                {
                    formatView.ShutDown();
                }
                if (tasteLutsView != null)
                {
                    tasteLutsView.ShutDown();
                }
                if (magnificationView != null)
                {
                    magnificationView.ShutDown();
                }
                if (logosView != null)
                {
                    logosView.ShutDown();
                }
                if (simplificationView != null)
                {
                    simplificationView.ShutDown();
                }
                // With the references nulled, a second ShutDown skips every page, while updateTabs
                // or EnableSaveButtons would throw NullReferenceException if called afterwards.
                mainView = null;
                filmView = null;
                bordersView = null;
                formatView = null;
                tasteLutsView = null;
                magnificationView = null;
                logosView = null;
                simplificationView = null;
                pcDataSets = null;
                printerConfigInstalledData = null;
                installedPrinterListing = null;

                // Base shutdown runs last, after the pages and data are released; if any earlier
                // step throws, it is skipped and the exception goes to the helper.
                base.ShutDown();
            }
            catch (Exception e)
            {
                // The exception is not rethrown here; the helper decides how it is reported.
                ConfigAreaHelper.HandleShutDownException(e);
            }
        }

        /// <summary>
        /// Update all the tab views.
        /// </summary>
        void updateTabs()
        {
            // Every page gets the same dataset in EDIT mode with an empty string as third
            // argument; only the identification page also gets the installed printer list.
            mainView.LoadPrinterData(pcDataSets, PrinterDetailsEditMode.EDIT, "", installedPrinterListing);
            filmView.LoadPrinterData(pcDataSets, PrinterDetailsEditMode.EDIT, "");
            bordersView.LoadPrinterData(pcDataSets, PrinterDetailsEditMode.EDIT, "");
            formatView.LoadPrinterData(pcDataSets, PrinterDetailsEditMode.EDIT, "");
            magnificationView.LoadPrinterData(pcDataSets, PrinterDetailsEditMode.EDIT, "");
            tasteLutsView.LoadPrinterData(pcDataSets, PrinterDetailsEditMode.EDIT, "");
            logosView.LoadPrinterData(pcDataSets, PrinterDetailsEditMode.EDIT, "");
            simplificationView.LoadPrinterData(pcDataSets, PrinterDetailsEditMode.EDIT, "");
        }
        
        #region callbacks

        private void mainView_dataModifiedEvent(object sender, bool displayModifiedLabel)
        {
            // The page's bool becomes the flag as-is, so a page reporting false clears only its
            // own flag; the overall state is recomputed from all flags in UpdateLabel.
            mainIsModified = displayModifiedLabel;

            this.UpdateLabel();
        }

        void filmView_dataModifiedEvent(object sender, bool displayModifiedLabel)
        {
            filmIsModified = displayModifiedLabel;

            this.UpdateLabel();
        }

        /// <summary>
        /// Borders page edits map to the printable area flag.
        /// </summary>
        void bordersView_dataModifiedEvent(object sender, bool displayModifiedLabel)
        {
            printAreaIsModified = displayModifiedLabel;

            this.UpdateLabel();
        }

        void formatView_dataModifiedEvent(object sender, bool displayModifiedLabel)
        {
            formatsIsModified = displayModifiedLabel;

            this.UpdateLabel();
        }

        private void magnificationView_dataModifiedEvent(object sender, bool displayModifiedLabel)
        {
            magnificationIsModified = displayModifiedLabel;

            this.UpdateLabel();
        }

        private void tasteLutsView_dataModifiedEvent(object sender, bool displayModifiedLabel)
        {
            lutsIsModified = displayModifiedLabel;

            this.UpdateLabel();
        }

        void logosView_dataModifiedEvent(object sender, bool displayModifiedLabel)
        {
            logosIsModified = displayModifiedLabel;

            this.UpdateLabel();
        }

        void simplificationView_dataModifiedEvent(object sender, bool displayModifiedLabel)
        {
            simplificationIsModified = displayModifiedLabel;

            this.UpdateLabel();
        }

        /// <summary>
        /// Derives one modified state from the eight page flags and successfullSave, then both
        /// notifies the owner and sets every page's save button to match, so the buttons stay in
        /// step across tabs.
        /// </summary>
        void UpdateLabel()
        {
            // Unmodified only when every page flag is false and the last save did not stop early.
            // Example: only lutsIsModified true raises displayModifiedEvent(true) and enables all
            // save buttons; after SaveAll merges the LUTs page that flag clears, successfullSave
            // is true, and the next call raises false and disables them.
            if ((!mainIsModified) &&
                (!filmIsModified) &&
                (!printAreaIsModified) &&
                (!lutsIsModified) &&
                (!magnificationIsModified) &&
                (!simplificationIsModified) &&
                (!formatsIsModified) &&
                (!logosIsModified) &&
                successfullSave)
            {
                // The button update below runs whether or not anyone listens to
                // displayModifiedEvent.
                if (displayModifiedEvent != null)
                {
                    displayModifiedEvent(this, false);
                }
                EnableSaveButtons(false);
            }
            else
            {
                if (displayModifiedEvent != null)
                {
                    displayModifiedEvent(this, true);
                }
                EnableSaveButtons(true);
            }
        }

        /// <summary>
        /// Enable the save buttons of all subviews
        /// </summary>
        /// <param name="enabled"></param>
        void EnableSaveButtons(bool enabled)
        {
            // The same state goes to all eight pages, so every page field must be set.
            mainView.EnableSaveButton(enabled);
            filmView.EnableSaveButton(enabled);
            bordersView.EnableSaveButton(enabled);
            formatView.EnableSaveButton(enabled);
            magnificationView.EnableSaveButton(enabled);
            tasteLutsView.EnableSaveButton(enabled);
            logosView.EnableSaveButton(enabled);
            simplificationView.EnableSaveButton(enabled);
        }

        void general_saveButtonEvent(object sender)
        {
            // Saves from every page run the same combined save, so one click on any tab saves the
            // modified data of all tabs.
            this.SaveAll();
        }

        void general_tabFocusEvent(object sender, int tabIndex)
        {
            // A page asks for a tab switch by index; SetTabIndex from the base view does the
            // switch.
            this.SetTabIndex(tabIndex);
        }

        void general_cancelButtonEvent(object sender)
        {
            // Passes the page as sender, not this view, to subscribers.
            if (this.cancelEditEvent != null)
            {
                this.cancelEditEvent(sender);
            }
        }
        #endregion

        void SaveAll()
        {
            // Set false first so that an early return on a failed validation leaves the view
            // reporting modified.
            successfullSave = false;

            // combine all datasets
            PrinterConfigInstalledData totalPrinterDataset = new PrinterConfigInstalledData();

            // take the alias overview to combine the datasets into this one
            totalPrinterDataset = pcDataSets.PrinterConfigInstalledEntity.printerConfigInstalledData;
            // validate main/identification data
            if (mainIsModified)
            {
                // Pages are validated in fixed order: identification, film, printable area,
                // formats, magnification, LUTs, logos, simplification; a null from ValidateChanges
                // stops the save. Example: identification and film modified, identification
                // validates, film returns null: identification is already merged and its flag
                // cleared, filmIsModified stays true, successfullSave stays false, and
                // saveEditEvent is not raised.
                PrinterConfigInstalledData mainDsResult = new PrinterConfigInstalledData();
                mainDsResult = mainView.ValidateChanges();
                if (mainDsResult == null)
                {
                    return;
                }
                // The page result is merged into the combined dataset taken from pcDataSets, so
                // later pages merge on top of earlier ones.
                totalPrinterDataset.Merge(mainDsResult);
                // Cleared only after a successful merge, so a retried save does not validate pages
                // that were already merged.
                mainIsModified = false;
            }

            // Pages whose flag is false are neither validated nor merged; the film page then
            // repeats the validate, merge and clear steps.
            if (filmIsModified)
            {
                PrinterConfigInstalledData filmDsResult = new PrinterConfigInstalledData();
                filmDsResult = filmView.ValidateChanges();
                if (filmDsResult == null)
                {
                    return;
                }
                totalPrinterDataset.Merge(filmDsResult);
                filmIsModified = false;
            }

            // validate print area data
            if (printAreaIsModified)
            {
                PrinterConfigInstalledData printAreaDsResult = new PrinterConfigInstalledData();
                printAreaDsResult = bordersView.ValidateChanges();
                if (printAreaDsResult == null)
                {
                    return;
                }
                totalPrinterDataset.Merge(printAreaDsResult);
                printAreaIsModified = false;
            }

            // validate format data
            if (formatsIsModified)
            {
                PrinterConfigInstalledData formatDsResult = new PrinterConfigInstalledData();
                formatDsResult = formatView.ValidateChanges();
                if (formatDsResult == null)
                {
                    return;
                }
                totalPrinterDataset.Merge(formatDsResult);
                formatsIsModified = false;
            }

            // validate magnification data
            if (magnificationIsModified)
            {
                PrinterConfigInstalledData magnificationDsResult = new PrinterConfigInstalledData();
                magnificationDsResult = magnificationView.ValidateChanges();
                if (magnificationDsResult == null)
                {
                    return;
                }
                totalPrinterDataset.Merge(magnificationDsResult);
                magnificationIsModified = false;
            }

            // validate luts data
            if (lutsIsModified)
            {
                PrinterConfigInstalledData lutsDsResult = new PrinterConfigInstalledData();
                lutsDsResult = tasteLutsView.ValidateChanges();
                if (lutsDsResult == null)
                {
                    return;
                }
                totalPrinterDataset.Merge(lutsDsResult);
                lutsIsModified = false;
            }

            // validate logos data
            if (logosIsModified)
            {
                PrinterConfigInstalledData logosDsResult = new PrinterConfigInstalledData();
                logosDsResult = logosView.ValidateChanges();
                if (logosDsResult == null)
                {
                    return;
                }
                totalPrinterDataset.Merge(logosDsResult);
                logosIsModified = false;
            }

            // validate simplification data
            if (simplificationIsModified)
            {
                PrinterConfigInstalledData simplificationDsResult = new PrinterConfigInstalledData();
                simplificationDsResult = simplificationView.ValidateChanges();
                if (simplificationDsResult == null)
                {
                    return;
                }
                totalPrinterDataset.Merge(simplificationDsResult);
                simplificationIsModified = false;
            }

            // Reached only when every modified page validated, so all page flags are now false and
            // UpdateLabel reports unmodified and disables the save buttons before the owner is
            // told.
            successfullSave = true;
            this.UpdateLabel();

            // The owner receives the combined dataset; with no modified pages it is the loaded
            // data with nothing merged in.
            if (this.saveEditEvent != null)
            {
                this.saveEditEvent(this, totalPrinterDataset);
            }
        }

        /// <summary>
        /// Calls the general_ save button event and handles the event.
        /// </summary>
        void mainView_saveButtonEvent(object sender, bool aliasChanged, string newAlias)
        {
            // The alias notification fires before the save runs, so it is raised even when a
            // page's validation then stops the save.
            if (aliasChanged && this.aliasModifiedEvent != null)
            {
                // inform everyone that the alias has changed
                this.aliasModifiedEvent(sender, newAlias);
            }

            // From here identification page saves follow the same combined path as every other
            // page.
            this.general_saveButtonEvent(sender);
        }

        #region boarders page event handling
        /// <summary>
        /// Handles the printTestEvent comming from the borders page
        /// </summary>
        /// <param name="sender">sender who called the event</param>
        /// <param name="printerAeRef">The printer ref</param>
        void bordersView_printTestEvent(object sender, long printerAeRef, string filmSize)
        {
            // Passes the borders page as sender along with its arguments unchanged; with no
            // subscriber the request is dropped.
            if (this.printTestEvent != null)
            {
                this.printTestEvent(sender, printerAeRef, filmSize);
            }
        }
        #endregion

    }
}
