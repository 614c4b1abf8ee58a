namespace ZenlaDex.ConfigArea
{
    #region Using

    using System;
    using System.Windows.Forms;
    using ZenlaDex.Framework;
    using ZenlaDex.Pacs.Data;

    #endregion

    /// <summary>
    /// Controls the Printer Preferences Controller panel
    /// </summary>
    public class PrinterPreferencesController : BaseConfigController
    {
        #region Fields

        /// <summary>
        /// Hides the base class logger so entries carry this controller's type name.
        /// </summary>
        private new static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Delegate used to wrap calls to the view's save method
        /// </summary>
        /// <returns>A boolean indicating whether the save was successful or not</returns>
        private delegate bool DelegateViewSave();

        // The model
        private PrinterPreferencesModel model = null;

        // The view
        private PrinterPreferencesView view = null;

        // current UserID
        private string currentUserID;

        /// <summary>
        /// Runs the view's save, and its result is returned by ValidateAndSave.
        /// </summary>
        private ThrowableCallWrapper callWrapper = new ThrowableCallWrapper();

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public PrinterPreferencesController(string InitialUserIdentification)
        {
            currentUserID = InitialUserIdentification;
        }
        #endregion


        #region Public

        /// <summary>
        /// Indicates if the "General" tab has changed
        /// </summary>
        /// <value><c>true</c> if this instance is dirty; otherwise, <c>false</c>.</value>
        public bool IsDirty
        {
            get
            {
                return view.IsDirty;
            }
        }

        /// <summary>
        /// Overrides <see cref="BaseConfigController.Initialize"/>.
        /// </summary>
        /// <returns>True or False</returns>
        public override bool Initialize()
        {
            // Create model.
            model = new PrinterPreferencesModel();
            model.CurrentUserID = currentUserID;
            // Subscribed before the model is initialized, so a list that arrives during
            // initialization still reaches the view.
            model.getInstalledPrinterListWorkCompletedEvent += new PrinterPreferencesModel.GetInstalledPrinterListWorkCompletedEvent(GetInstalledPrinterListWorkCompleted);

            // Initialize model.
            if (!model.Initialize())
            {
                log.Error("Initialize : initializing the printer config model failed");
                return false;
            }

            // Create view.
            view = new PrinterPreferencesView();
            view.Parent = this.ComponentContainer;
            view.updatePrinterDetails += new PrinterPreferencesView.UpdatePrinterDetails(view_updatePrinterDetails);

            // Initialize view.
            if (!view.Initialize())
            {
                // Logged when the view fails to initialize.
                log.Error("Initialize : initializing the printer config model failed");
                return false;
            }

            // Success.
            return true;
        }

        /// <summary>
        /// Shuts down this controller.
        /// </summary>
        public override void ShutDown()
        {
            try
            {
                if (this.model != null)
                {
                    // A new delegate over the same method and target compares equal, so removing
                    // it undoes the earlier subscription.
                    this.model.getInstalledPrinterListWorkCompletedEvent -= new PrinterPreferencesModel.GetInstalledPrinterListWorkCompletedEvent(GetInstalledPrinterListWorkCompleted);
                }

                if (this.view != null)
                {
                    this.view.updatePrinterDetails -= new PrinterPreferencesView.UpdatePrinterDetails(view_updatePrinterDetails);
                }

                // Shutdown model.
                if (this.model != null)
                {
                    this.model.ShutDown();
                }

                // Shutdown view.
                if (this.view != null)
                {
                    this.view.ShutDown();
                }

                // Call base.
                base.ShutDown();
            }
            catch (System.Exception exc)
            {
                // Any exception during shutdown is passed here and not thrown, so the remaining
                // steps are skipped.
                ConfigAreaHelper.HandleShutDownException(exc);
            }
        }

        /// <summary>
        /// Shows the view.
        /// </summary>
        public override void ShowView()
        {
            if (this.view != null)
            {
                this.view.Show();
            }
        }

        /// <summary>
        /// Hides the view.
        /// </summary>
        public override void HideView()
        {
            if (this.view != null)
            {
                this.view.Hide();
            }
        }

        /// <summary>
        /// Refreshes this controller after new data has arrived and we want to show it.
        /// </summary>
        public override void RefreshViewContent()
        {
            NewSelection();
        }

        /// <summary>
        /// New item has been selected
        /// </summary>
        public void NewSelection()
        {
            if (this.model != null)
            {
                // The printer list comes back through GetInstalledPrinterListWorkCompleted, which
                // then reloads the view.
                this.model.GetInstalledPrinterList(this.currentUserID);
            }
        }

        /// <summary>
        /// Validates the entered values and commits any changes
        /// </summary>
        /// <returns>Returns whether the save succeeded</returns>
        public override bool ValidateAndSave()
        {
            bool retVal = true;
            if (this.view != null)
            {
                // Save runs only when validation passes; a failed save returns false.
                retVal = view.CheckValidity();
                if (retVal)
                {
                    retVal = callWrapper.WrapCall(new DelegateViewSave(this.view.Save), new object[0]) == ThrowableCallWrapperResult.Success
                        && (bool)callWrapper.WrapCallReturnObject;

                }
            }
            return retVal;
        }

        /// <summary>
        /// Clears the error provider of the view.
        /// </summary>
        public void ClearErrorProvider()
        {
            view.ClearErrorProvider();
        }

        /// <summary>
        /// Gets the name of the selected tab.
        /// </summary>
        /// <value>The name of the selected tab.</value>
        public string SelectedTabName
        {
            get
            {
                return view.SelectedTabName;
            }
        }

        /// <summary>
        /// Selects the tab.
        /// </summary>
        /// <param name="tabPageName">Name of the tab page.</param>
        public void SelectTab(string tabPageName)
        {
            view.SelectTab(tabPageName);
        }

        /// <summary>
        /// Discards the changes.
        /// </summary>
        public override void DiscardChanges()
        {
            // Throws away edits by reloading the printer list from the model.
            RefreshViewContent();
        }


        /// <summary>
        /// Gets or sets the current user identification.
        /// </summary>
        /// <value>The current user identification.</value>
        public string CurrentUserID
        {
            get
            {
                return currentUserID;
            }

            set
            {
                currentUserID = value;

                if (this.view != null)
                {
                    view.CurrentUserID = value;
                }
                if (this.model != null)
                {
                    this.model.CurrentUserID = this.currentUserID;
                    // Changing the user reloads that user's printers at once.
                    this.model.GetInstalledPrinterList(this.currentUserID);
                }

            }
        }

        #endregion

        #region Private

        /// <summary>
        /// Gets the installed printer list work completed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="printerConfigInstalledData">The printer config installed data.</param>
        /// <param name="printerConfigSystemInstalledData">The printer config system installed data.</param>
        private void GetInstalledPrinterListWorkCompleted(System.Object sender,
            PrinterConfigInstalledData printerConfigInstalledData, PrinterConfigInstalledData printerConfigSystemInstalledData)
        {
            // The view fields are set before LoadView because LoadView reads them.
            this.view.InstalledPrinters = printerConfigInstalledData;
            this.view.InstalledSystemPrinters = printerConfigSystemInstalledData;
            this.view.LoadView();
        }

        /// <summary>
        /// Called when [updatePrinterDetails] is fired.
        /// </summary>
        /// <param name="pciData">The PCI data.</param>
        /// <param name="profileId">The profile id.</param>
        /// <param name="colorAeRef">Color the Ae REF.</param>
        /// <param name="monoAeRef">Mono the Ae REF.</param>
        private void view_updatePrinterDetails(PrinterConfigInstalledData pciData, string profileId, long colorAeRef, long monoAeRef)
        {
            model.UpdatePrinterDetails(pciData, profileId, colorAeRef, monoAeRef);
        }

        #endregion
    }
}
