/*
 * Runs an eight-page wizard for adding a printer configuration or copying one, with every page
 * hosted in panelLeft. Initialize builds each page once, subscribes this class's back, next and
 * cancel handlers to it, and hides it; LoadNewPrinterData (ADD) or LoadCopyPrinterData (COPY) then
 * shows the first page. In ADD mode the first page's Next raises
 * getPrinterTypeDetailsRequestEvent, and the wizard waits until ContinueAddNewPrinter supplies the
 * data set for the chosen type. Each later move stores the page's edited
 * PrinterConfigInstalledData into the shared newPrinterDataSet, hides that page and loads the
 * neighbouring page from the same object. Cancel on any page is forwarded as cancelEditEvent, and
 * Finish on the last page raises saveNewPrinterEvent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.Pacs.Data;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// Derives from BaseConfigDetailsPageView, which supplies panelMain, panelLeft, panelRight,
    /// ConfigProportion and the base Initialize and ShutDown that this class calls.
    /// </summary>
    public class PrinterDetailsWizardView : ZenlaDex.ConfigArea.BaseConfigDetailsPageView
    {
        /// <summary>
        /// The logger is looked up by the full type name as a string, and only Initialize writes to
        /// it, once for each failure.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.ConfigArea.PrinterDetailsWizardView");

        public delegate void CancelEditEvent(object sender);
        /// <summary>
        /// Raised by general_cancelButtonEvent when any of the eight pages is cancelled, with that
        /// page as sender; no printer data is passed back.
        /// </summary>
        public event CancelEditEvent cancelEditEvent;

        public delegate void SaveNewPrinterEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData);
        /// <summary>
        /// Raised only by simplificationView_finishButtonEvent, after the same data has been stored
        /// into newPrinterDataSet.
        /// </summary>
        public event SaveNewPrinterEvent saveNewPrinterEvent;

		public delegate void LoadWizardDataDelegate(PrinterConfigDataSets pcds);
        
        public delegate void GetPrinterTypeDetailsRequestEvent(object sender, string printerType, PrinterConfigInstalledData newPrinterConfigInstalledData);
        /// <summary>
        /// Raised in ADD mode when the chosen printer type differs from the last one or no data set
        /// exists yet; the wizard stays on the first page until ContinueAddNewPrinter is called.
        /// </summary>
        public event GetPrinterTypeDetailsRequestEvent getPrinterTypeDetailsRequestEvent;

        /// <summary>
        /// Only Dispose reads this container, and it skips it while null; nothing in this class
        /// assigns it.
        /// </summary>
        private System.ComponentModel.Container components;

        /// <summary>
        /// The pages are listed here in a different order from the wizard's steps:
        /// magnificationView is step 5 and tasteLutsView is step 6, matching the handler chain
        /// below. Which step is current is known only from which page is visible.
        /// </summary>
        private PrinterDetailsMainPageView mainView;
        private PrinterDetailsFilmPageView filmView;
        private PrinterDetailsBorderPageView bordersView;
        private PrinterDetailsFormatPageView formatView;
        private PrinterDetailsLutsPageView tasteLutsView;
        private PrinterDetailsMagnificationPageView magnificationView;
        private PrinterDetailsLogosPageView logosView;
        private PrinterDetailsSimplificationPageView simplificationView;

        /// <summary>
        /// The data set given to the last Load call; only the first page is loaded from it
        /// directly.
        /// </summary>
        private PrinterConfigDataSets pcDataSets;
        /// <summary>
        /// Taken from pcDataSets by both Load methods; in ADD mode it is copied into newPrinterData
        /// when a new type is requested.
        /// </summary>
        private PrinterConfigInstalledData printerConfigInstalledData;
        /// <summary>
        /// Shared by pages 2 to 8: in COPY it is the same object as pcDataSets, and in ADD it is
        /// the object passed to ContinueAddNewPrinter, so it stays null until then.
        /// </summary>
        private PrinterConfigDataSets newPrinterDataSet;
        /// <summary>
        /// Written in mainView_nextButtonEvent and cleared in ShutDown; no other code here reads
        /// it.
        /// </summary>
        private PrinterConfigInstalledData newPrinterData;
        /// <summary>
        /// Set by the Load methods, passed unchanged to every page load, and used to pick the
        /// branch in mainView_nextButtonEvent.
        /// </summary>
        private PrinterDetailsEditMode editMode;

        /// <summary>
        /// The printer type for which details were last requested; LoadNewPrinterData clears it so
        /// that the first Next in ADD mode always sends a request.
        /// </summary>
        private string currentPrinterType = "";
        /// <summary>
        /// Empty in ADD mode; in COPY mode it holds the alias passed in, and every page receives it
        /// as given.
        /// </summary>
        private string originalAlias = "";

        /// <summary>
        /// Dock is set between suspend and resume; ResumeLayout(false) leaves the layout pass to
        /// the next natural update.
        /// </summary>
        public PrinterDetailsWizardView()
        {
            InitializeComponent();
            SuspendLayout();
			this.Dock = DockStyle.Fill;
            ResumeLayout(false);
        }

        /// <summary>
        /// Returns false at the first failure, either the base call or any page's own Initialize,
        /// and leaves the pages created so far in place; ShutDown checks each page for null, so a
        /// partly built wizard can still be torn down.
        /// </summary>
        public override bool Initialize()
        {
			this.Dock = DockStyle.Fill;

            // The wizard stays hidden while it is set up; the pages are hidden one by one below
            // and shown only by the Load calls.
            Hide();
            this.panelMain.AutoScroll = false;

			//** Added for Setting panel Left Height as per the contaniner control height.
			this.panelLeft.Height = this.Height;

            // The base initializer runs after the local Dock and panel adjustments but before any
            // page is built.
            if (!base.Initialize())
            {
                log.Error("Initialize(): call to base.Initialize() failed");
                return false;
            }

            bool initStatus = false;

            // Step 1 view control
            mainView = new PrinterDetailsMainPageView();
            initStatus = mainView.Initialize();
            if (!initStatus)
            {
                log.Error("Initialize(): general mainView page view initialization failed");
                return false;
            }
            // Every page uses the same cancel handler; the first page has no Back, and the last
            // page raises Finish instead of Next.
            mainView.cancelButtonEvent += new PrinterDetailsMainPageView.CancelButtonEvent(general_cancelButtonEvent);
            mainView.nextButtonEvent += new PrinterDetailsMainPageView.NextButtonEvent(mainView_nextButtonEvent);
            // All pages share panelLeft as their parent, so hiding one and showing another is the
            // whole of the navigation.
            mainView.Parent = panelLeft;
            mainView.Hide();


            // Step 2 view control
            filmView = new PrinterDetailsFilmPageView();
            initStatus = filmView.Initialize();
            if (!initStatus)
            {
                log.Error("Initialize(): general filmView page view initialization failed");
                return false;
            }
            filmView.cancelButtonEvent += new PrinterDetailsFilmPageView.CancelButtonEvent(general_cancelButtonEvent);
            filmView.backButtonEvent += new PrinterDetailsFilmPageView.BackButtonEvent(filmView_backButtonEvent);
            filmView.nextButtonEvent += new PrinterDetailsFilmPageView.NextButtonEvent(filmView_nextButtonEvent);
            filmView.Parent = panelLeft;
            filmView.Hide();


            // Step 3 view control
            bordersView = new PrinterDetailsBorderPageView();
            initStatus = bordersView.Initialize();
            if (!initStatus)
            {
                log.Error("Initialize(): general bordersView page view initialization failed");
                return false;
            }
            bordersView.cancelButtonEvent += new PrinterDetailsBorderPageView.CancelButtonEvent(general_cancelButtonEvent);
            bordersView.nextButtonEvent += new PrinterDetailsBorderPageView.NextButtonEvent(bordersView_nextButtonEvent);
            bordersView.backButtonEvent += new PrinterDetailsBorderPageView.BackButtonEvent(bordersView_backButtonEvent);
            bordersView.Parent = panelLeft;
            bordersView.Hide();


            // Step 4 view control
            formatView = new PrinterDetailsFormatPageView();
            initStatus = formatView.Initialize();
            if (!initStatus)
            {
                log.Error("Initialize(): general formatView page view initialization failed");
                return false;
            }
            formatView.cancelButtonEvent += new PrinterDetailsFormatPageView.CancelButtonEvent(general_cancelButtonEvent);
            formatView.nextButtonEvent += new PrinterDetailsFormatPageView.NextButtonEvent(formatView_nextButtonEvent);
            formatView.backButtonEvent += new PrinterDetailsFormatPageView.BackButtonEvent(formatView_backButtonEvent);
            formatView.Parent = panelLeft;
            formatView.Hide();


            // Step 5 view control
            magnificationView = new PrinterDetailsMagnificationPageView();
            initStatus = magnificationView.Initialize();
            if (!initStatus)
            {
                log.Error("Initialize(): general magnificationView page view initialization failed");
                return false;
            }
            magnificationView.cancelButtonEvent += new PrinterDetailsMagnificationPageView.CancelButtonEvent(general_cancelButtonEvent);
            magnificationView.backButtonEvent += new PrinterDetailsMagnificationPageView.BackButtonEvent(magnificationView_backButtonEvent);
            magnificationView.nextButtonEvent += new PrinterDetailsMagnificationPageView.NextButtonEvent(magnificationView_nextButtonEvent);
            magnificationView.Parent = panelLeft;
            magnificationView.Hide();


            // Step 6 view control
            tasteLutsView = new PrinterDetailsLutsPageView();
            initStatus = tasteLutsView.Initialize();
            if (!initStatus)
            {
                log.Error("Initialize(): general filmView page view initialization failed");
                return false;
            }
            tasteLutsView.cancelButtonEvent += new PrinterDetailsLutsPageView.CancelButtonEvent(general_cancelButtonEvent);
            tasteLutsView.backButtonEvent += new PrinterDetailsLutsPageView.BackButtonEvent(tasteLutsView_backButtonEvent);
            tasteLutsView.nextButtonEvent += new PrinterDetailsLutsPageView.NextButtonEvent(tasteLutsView_nextButtonEvent);
            tasteLutsView.Parent = panelLeft;
            tasteLutsView.Hide();


            // Step 7 view control
            logosView = new PrinterDetailsLogosPageView();
            initStatus = logosView.Initialize();
            if (!initStatus)
            {
                log.Error("Initialize(): general logosView page view initialization failed");
                return false;
            }
            logosView.cancelButtonEvent += new PrinterDetailsLogosPageView.CancelButtonEvent(general_cancelButtonEvent);
            logosView.backButtonEvent += new PrinterDetailsLogosPageView.BackButtonEvent(logosView_backButtonEvent);
            logosView.nextButtonEvent += new PrinterDetailsLogosPageView.NextButtonEvent(logosView_nextButtonEvent);
            logosView.Parent = panelLeft;
            logosView.Hide();


            // Step 8 view control
            simplificationView = new PrinterDetailsSimplificationPageView();
            initStatus = simplificationView.Initialize();
            if (!initStatus)
            {
                log.Error("Initialize(): general simplificationView page view initialization failed");
                return false;
            }
            simplificationView.cancelButtonEvent += new PrinterDetailsSimplificationPageView.CancelButtonEvent(general_cancelButtonEvent);
            simplificationView.backButtonEvent += new PrinterDetailsSimplificationPageView.BackButtonEvent(simplificationView_backButtonEvent);
            // Finish replaces Next on the last step, and its handler is the only path that raises
            // saveNewPrinterEvent.
            simplificationView.finishButtonEvent += new PrinterDetailsSimplificationPageView.FinishButtonEvent(simplificationView_finishButtonEvent);
            simplificationView.Parent = panelLeft;
            simplificationView.Hide();
            
            return true;
        }



        /// <summary>
        /// Starts ADD mode. Clearing currentPrinterType and newPrinterDataSet makes the first Next
        /// on the main page always take the type-details request branch.
        /// </summary>
        public void LoadNewPrinterData(PrinterConfigDataSets printerConfigDataSets)
        {
            this.pcDataSets = printerConfigDataSets;
            this.editMode = PrinterDetailsEditMode.ADD;
            this.originalAlias = "";
            this.currentPrinterType = "";
            this.newPrinterDataSet = null;

            // pcDataSets is dereferenced without a check, so a null argument throws here.
            printerConfigInstalledData = pcDataSets.PrinterConfigInstalledEntity.printerConfigInstalledData;

            // ADD mode passes no installed-printer list to the first page.
            mainView.LoadPrinterData(this.pcDataSets, editMode, this.originalAlias, null);
            mainView.Show();
        }

        /// <summary>
        /// Starts COPY mode. newPrinterDataSet points at the caller's data set, so every page edits
        /// that object directly. currentPrinterType is left as it was, and the COPY branch never
        /// reads it.
        /// </summary>
        public void LoadCopyPrinterData(PrinterConfigDataSets printerConfigDataSets, string originalAliasIN, PrinterConfigInstalledData installedPrinterList)
        {
            this.pcDataSets = printerConfigDataSets;
            this.editMode = PrinterDetailsEditMode.COPY;
            this.printerConfigInstalledData = pcDataSets.PrinterConfigInstalledEntity.printerConfigInstalledData;
            this.originalAlias = originalAliasIN;

            this.newPrinterDataSet = printerConfigDataSets;

            mainView.LoadPrinterData(this.pcDataSets, editMode, this.originalAlias, installedPrinterList);
            mainView.Show();
        }


        /// <summary>
        /// Resumes ADD mode after the type-details request. A null argument returns early and
        /// leaves the first page showing; otherwise editMode and originalAlias from the earlier
        /// Load call are reused for the film page.
        /// </summary>
        public void ContinueAddNewPrinter(PrinterConfigDataSets printerConfigDataSets)
        {
            if (printerConfigDataSets == null)
            {
                return;
            }

            newPrinterDataSet = new PrinterConfigDataSets();
            // From here on newPrinterDataSet refers to the caller's object, not to a private copy.
            newPrinterDataSet = printerConfigDataSets;

            mainView.Hide();

            filmView.LoadPrinterData(this.newPrinterDataSet, editMode, originalAlias);
            filmView.Show();
        }



		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The components container is disposed only on an explicit dispose; the base call runs
			// in both cases.
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

        /// <summary>
        /// Handlers are removed with newly built delegates; delegate equality on the same target
        /// and method lets these remove the earlier subscriptions. Any exception goes to
        /// ConfigAreaHelper.HandleShutDownException, and the remaining steps after the throwing
        /// line are skipped.
        /// </summary>
        public override void ShutDown()
        {
            try
            {
                // unsubscribe events...
                if (mainView != null)
                {
                    mainView.cancelButtonEvent -= new PrinterDetailsMainPageView.CancelButtonEvent(general_cancelButtonEvent);
                    mainView.nextButtonEvent -= new PrinterDetailsMainPageView.NextButtonEvent(mainView_nextButtonEvent);
                }
                if (filmView != null)
                {
                    filmView.cancelButtonEvent -= new PrinterDetailsFilmPageView.CancelButtonEvent(general_cancelButtonEvent);
                    filmView.backButtonEvent -= new PrinterDetailsFilmPageView.BackButtonEvent(filmView_backButtonEvent);
                    filmView.nextButtonEvent -= new PrinterDetailsFilmPageView.NextButtonEvent(filmView_nextButtonEvent);
                }
                if (bordersView != null)
                {
                    bordersView.cancelButtonEvent -= new PrinterDetailsBorderPageView.CancelButtonEvent(general_cancelButtonEvent);
                    bordersView.nextButtonEvent -= new PrinterDetailsBorderPageView.NextButtonEvent(bordersView_nextButtonEvent);
                    bordersView.backButtonEvent -= new PrinterDetailsBorderPageView.BackButtonEvent(bordersView_backButtonEvent);
                }
                if (formatView != null)
                {
                    formatView.cancelButtonEvent -= new PrinterDetailsFormatPageView.CancelButtonEvent(general_cancelButtonEvent);
                    formatView.nextButtonEvent -= new PrinterDetailsFormatPageView.NextButtonEvent(formatView_nextButtonEvent);
                    formatView.backButtonEvent -= new PrinterDetailsFormatPageView.BackButtonEvent(formatView_backButtonEvent);
                }
                if (magnificationView != null)
                {
                    magnificationView.cancelButtonEvent -= new PrinterDetailsMagnificationPageView.CancelButtonEvent(general_cancelButtonEvent);
                    magnificationView.backButtonEvent -= new PrinterDetailsMagnificationPageView.BackButtonEvent(magnificationView_backButtonEvent);
                    magnificationView.nextButtonEvent -= new PrinterDetailsMagnificationPageView.NextButtonEvent(magnificationView_nextButtonEvent);
                }
                if (tasteLutsView != null)
                {
                    tasteLutsView.cancelButtonEvent -= new PrinterDetailsLutsPageView.CancelButtonEvent(general_cancelButtonEvent);
                    tasteLutsView.backButtonEvent -= new PrinterDetailsLutsPageView.BackButtonEvent(tasteLutsView_backButtonEvent);
                    tasteLutsView.nextButtonEvent -= new PrinterDetailsLutsPageView.NextButtonEvent(tasteLutsView_nextButtonEvent);
                }
                if (logosView != null)
                {
                    logosView.cancelButtonEvent -= new PrinterDetailsLogosPageView.CancelButtonEvent(general_cancelButtonEvent);
                    logosView.backButtonEvent -= new PrinterDetailsLogosPageView.BackButtonEvent(logosView_backButtonEvent);
                    logosView.nextButtonEvent -= new PrinterDetailsLogosPageView.NextButtonEvent(logosView_nextButtonEvent);
                }
                if (simplificationView != null)
                {
                    simplificationView.cancelButtonEvent -= new PrinterDetailsSimplificationPageView.CancelButtonEvent(general_cancelButtonEvent);
                    simplificationView.backButtonEvent -= new PrinterDetailsSimplificationPageView.BackButtonEvent(simplificationView_backButtonEvent);
                    simplificationView.finishButtonEvent -= new PrinterDetailsSimplificationPageView.FinishButtonEvent(simplificationView_finishButtonEvent);
                }


                // call shutdown on all 8 wizard steps
                if (mainView != null) mainView.ShutDown();
                if (filmView != null) filmView.ShutDown();
                if (bordersView != null) bordersView.ShutDown();
                if (formatView != null) formatView.ShutDown();
                if (tasteLutsView != null) tasteLutsView.ShutDown();
                if (magnificationView != null) magnificationView.ShutDown();
                if (logosView != null) logosView.ShutDown();
                if (simplificationView != null) simplificationView.ShutDown();

                // Clearing the fields makes the null checks above skip every page if ShutDown is
                // called again.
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

                newPrinterDataSet = null;
                newPrinterData = null;

                // The base class is shut down last, after all pages and data references are
                // released.
                base.ShutDown();
            }
            catch (Exception e)
            {
                ConfigAreaHelper.HandleShutDownException(e);
            }
        }




        #region Windows Form Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(976, 356);
            // 
            // panelLeft
            // 
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(966, 336);

			// 
			// panelRight
			// 
			this.panelRight.Location = new System.Drawing.Point(967, 0);
			this.panelRight.Name = "panelRight";
			this.panelRight.Size = new System.Drawing.Size(9, 256);

            this.ConfigProportion = 0.99D;

            // 
            // PrinterDetailsWizardView
            // 
            this.Name = "PrinterDetailsWizardView";
            this.Size = new System.Drawing.Size(976, 356);
            this.panelMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion








        // general view controls custom Event handeling

        private void general_cancelButtonEvent(object sender)
        {
            // Does nothing when no one is subscribed; the sender is the page whose Cancel was
            // pressed, not this wizard.
            if (cancelEditEvent != null)
            {
                cancelEditEvent(sender);
            }
        }

        /// <summary>
        /// Example in ADD mode: the first Next with type A finds currentPrinterType empty, requests
        /// details and returns; ContinueAddNewPrinter then shows the film page. If the user goes
        /// back and picks A again, the data set exists, so the code reaches the shared path below.
        /// Picking B sends a new request. COPY mode always goes straight through to the shared
        /// path.
        /// </summary>
        private void mainView_nextButtonEvent(object sender, String printerType, PrinterConfigInstalledData newPrinterConfigInstalledData)
        {
            switch (editMode)
            {
                case PrinterDetailsEditMode.ADD:
                    // In ADD mode, picking the same printer type as the previous pass, once its data
                    // set has been built, skips the type-details request and moves straight to the
                    // film page; a changed type or a missing data set raises
                    // getPrinterTypeDetailsRequestEvent and returns, leaving this page
                    // shown until ContinueAddNewPrinter is called with the rebuilt data.
                    if (currentPrinterType != printerType || newPrinterDataSet == null)
                    {
                        // For new printer being added, when user selects printer from different vendor, need to rebuild wizard data for printer type 
                        // chosen.  Only rebuild date if printer type has changed from previous, otherwise don't.
                        currentPrinterType = printerType;

                        // newPrinterData takes the installed data only when it is present;
                        // otherwise it keeps its earlier value.
                        if (printerConfigInstalledData != null)
                        {
                            newPrinterData = new PrinterConfigInstalledData();
                            newPrinterData = printerConfigInstalledData;
                        }

                        if (getPrinterTypeDetailsRequestEvent != null)
                        {
                            // The request carries the data just edited on the main page, not the
                            // stored printerConfigInstalledData.
                            getPrinterTypeDetailsRequestEvent(sender, printerType, newPrinterConfigInstalledData);
                        }
                        return;
                    }
                    break;
                case PrinterDetailsEditMode.COPY:
                    
                    // In COPY mode the edited data from the main page becomes newPrinterData, and
                    // the wizard continues without any request.
                    newPrinterData = new PrinterConfigInstalledData();
                    newPrinterData = newPrinterConfigInstalledData;

                    break;
            }

            // Reached only when newPrinterDataSet is set: in ADD mode through the guard above, in
            // COPY mode because LoadCopyPrinterData assigned it.
            newPrinterDataSet.PrinterConfigInstalledEntity.printerConfigInstalledData = newPrinterConfigInstalledData;

            mainView.Hide();

            filmView.LoadPrinterData(this.newPrinterDataSet, editMode, originalAlias);
            filmView.Show();
        }

        /// <summary>
        /// Going back to the first page uses LoadFromBackButton with the edited data, rather than
        /// the full LoadPrinterData used when the wizard starts.
        /// </summary>
        private void filmView_backButtonEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData)
        {
            // Each move first stores the leaving page's data, so the next page, loaded from the
            // same newPrinterDataSet, sees the edits whichever way the user moves.
            newPrinterDataSet.PrinterConfigInstalledEntity.printerConfigInstalledData = printerConfigInstalledData;

            filmView.Hide();

            mainView.LoadFromBackButton(printerConfigInstalledData);
            mainView.Show();
        }

        /// <summary>
        /// Step 2 to step 3; like all the Next handlers below, it stores, hides and then loads the
        /// next page from the updated shared data set.
        /// </summary>
        private void filmView_nextButtonEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData)
        {
            newPrinterDataSet.PrinterConfigInstalledEntity.printerConfigInstalledData = printerConfigInstalledData;

            filmView.Hide();

            bordersView.LoadPrinterData(this.newPrinterDataSet, editMode, originalAlias);
            bordersView.Show();
        }

        /// <summary>
        /// Step 3 to step 4, the format page.
        /// </summary>
        private void bordersView_nextButtonEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData)
        {
            newPrinterDataSet.PrinterConfigInstalledEntity.printerConfigInstalledData = printerConfigInstalledData;

            bordersView.Hide();

            formatView.LoadPrinterData(this.newPrinterDataSet, editMode, originalAlias);
            formatView.Show();
        }

        /// <summary>
        /// Step 3 back to step 2; the film page is fully reloaded from the shared data set rather
        /// than just shown again.
        /// </summary>
        private void bordersView_backButtonEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData)
        {
            newPrinterDataSet.PrinterConfigInstalledEntity.printerConfigInstalledData = printerConfigInstalledData;

            bordersView.Hide();

            filmView.LoadPrinterData(this.newPrinterDataSet, editMode, originalAlias);
            filmView.Show();
        }

        /// <summary>
        /// Step 4 to step 5, the magnification page.
        /// </summary>
        private void formatView_nextButtonEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData)
        {
            newPrinterDataSet.PrinterConfigInstalledEntity.printerConfigInstalledData = printerConfigInstalledData;

            formatView.Hide();

            magnificationView.LoadPrinterData(this.newPrinterDataSet, editMode, originalAlias);
            magnificationView.Show();
        }

        /// <summary>
        /// Step 4 back to step 3.
        /// </summary>
        private void formatView_backButtonEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData)
        {
            newPrinterDataSet.PrinterConfigInstalledEntity.printerConfigInstalledData = printerConfigInstalledData;

            formatView.Hide();

            bordersView.LoadPrinterData(this.newPrinterDataSet, editMode, originalAlias);
            bordersView.Show();
        }

        /// <summary>
        /// Step 5 back to step 4.
        /// </summary>
        private void magnificationView_backButtonEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData)
        {
            newPrinterDataSet.PrinterConfigInstalledEntity.printerConfigInstalledData = printerConfigInstalledData;

            magnificationView.Hide();
            
            formatView.LoadPrinterData(this.newPrinterDataSet, editMode, originalAlias);
            formatView.Show();
        }

        /// <summary>
        /// Step 5 to step 6, the LUT page.
        /// </summary>
        private void magnificationView_nextButtonEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData)
        {
            newPrinterDataSet.PrinterConfigInstalledEntity.printerConfigInstalledData = printerConfigInstalledData;

            magnificationView.Hide();

            tasteLutsView.LoadPrinterData(this.newPrinterDataSet, editMode, originalAlias);
            tasteLutsView.Show();
        }

        /// <summary>
        /// Step 6 back to step 5.
        /// </summary>
        private void tasteLutsView_backButtonEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData)
        {
            newPrinterDataSet.PrinterConfigInstalledEntity.printerConfigInstalledData = printerConfigInstalledData;

            tasteLutsView.Hide();

            magnificationView.LoadPrinterData(this.newPrinterDataSet, editMode, originalAlias);
            magnificationView.Show();
        }

        /// <summary>
        /// Step 6 to step 7, the logos page.
        /// </summary>
        private void tasteLutsView_nextButtonEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData)
        {
            newPrinterDataSet.PrinterConfigInstalledEntity.printerConfigInstalledData = printerConfigInstalledData;

            tasteLutsView.Hide();
			
			//it should go to logosview
			logosView.LoadPrinterData(this.newPrinterDataSet, editMode, originalAlias);
            logosView.Show();
        }

        /// <summary>
        /// Step 7 back to step 6.
        /// </summary>
        private void logosView_backButtonEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData)
        {
            newPrinterDataSet.PrinterConfigInstalledEntity.printerConfigInstalledData = printerConfigInstalledData;

            logosView.Hide();

            tasteLutsView.LoadPrinterData(this.newPrinterDataSet, editMode, originalAlias);
            tasteLutsView.Show();
        }

        /// <summary>
        /// Step 7 to step 8, the last page.
        /// </summary>
        private void logosView_nextButtonEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData)
        {
            newPrinterDataSet.PrinterConfigInstalledEntity.printerConfigInstalledData = printerConfigInstalledData;

            logosView.Hide();
			
			//it should go to simplificationview
			simplificationView.LoadPrinterData(this.newPrinterDataSet, editMode, originalAlias);
            simplificationView.Show();
        }

        /// <summary>
        /// Step 8 back to step 7.
        /// </summary>
        private void simplificationView_backButtonEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData)
        {
            newPrinterDataSet.PrinterConfigInstalledEntity.printerConfigInstalledData = printerConfigInstalledData;

            simplificationView.Hide();

            logosView.LoadPrinterData(this.newPrinterDataSet, editMode, originalAlias);
            logosView.Show();
        }

        /// <summary>
        /// Unlike the other handlers, Finish hides no page and loads none; the wizard stays on the
        /// last page after raising the save event.
        /// </summary>
        private void simplificationView_finishButtonEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData)
        {
            newPrinterDataSet.PrinterConfigInstalledEntity.printerConfigInstalledData = printerConfigInstalledData;

            if (saveNewPrinterEvent != null)
            {
                saveNewPrinterEvent(sender, printerConfigInstalledData);
            }
        }
    }

}
