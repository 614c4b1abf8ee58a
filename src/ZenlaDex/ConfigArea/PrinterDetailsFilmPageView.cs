/*
 * Edits a printer's film configuration, either as one step of the add or copy sequence or as a
 * single edit view, with a checked list of film size and medium pairs on the left and a checked
 * list of film destinations on the right. LoadPrinterData stores the edit mode and the data sets.
 * LoadForm then sets up the buttons and step text, and LoadEditData fills both lists from the
 * SelectedFilmSize and SelectedFilmDestinations rows. While the user checks items, the ItemCheck
 * handlers refuse unchecks that presets depend on, and they raise dataModifiedEvent by comparing
 * the list state with each row's stored Selected flag. On Next, Back or ValidateChanges,
 * validateFields runs first. gatherChanges then writes the check states back to the rows and keeps
 * the InstalledWYSIWYGFilmBorders table in step with the selected film sizes.
 */
#region Includes
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using log4net;

using ZenlaDex;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Data;
#endregion 

namespace ZenlaDex.ConfigArea
{
    public class PrinterDetailsFilmPageView : BasicConfigDetailsPageView
    {
        #region Logging
        /// <summary>
        /// Logger under the class's full name; this class uses it only to report a failed base
        /// Initialize.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.PrinterDetailsFilmPageView");
        #endregion 

        #region Control Fields
        /// <summary>
        /// Set at the end of Initialize and cleared by ShutDown. fixLayout does nothing while it is
        /// false, so layout runs only once colours and fonts have been applied.
        /// </summary>
        bool initialized;
        Label lblFilmSize;
        CheckedListBox lbFilmSize;
        Label lblDestination;
        CheckedListBox lbDestination;
        Label stepLabel;
        Label notApplicableLabel;
        #endregion 

        #region Other Data Fields
        /// <summary>
        /// Read by LoadForm to choose which buttons appear and what the step label says.
        /// </summary>
        private PrinterDetailsEditMode editMode;
        /// <summary>
        /// True for the whole of LoadPrinterData, so ItemCheck events raised while the lists are
        /// filled, including the automatic check of a single destination, are ignored and report no
        /// modification.
        /// </summary>
        private bool loadingData = false;
        /// <summary>
        /// Alias of the printer being copied; it appears only in COPY mode's step text.
        /// </summary>
        private string sourcePrinterAlias;
        /// <summary>
        /// The installed configuration that the lists are filled from and that gatherChanges writes
        /// check states and film border rows into. It is also handed to Next and Back subscribers
        /// and returned by ValidateChanges.
        /// </summary>
        private PrinterConfigInstalledData pciData;
        private PrinterConfigInstalledData originalPciData;
        /// <summary>
        /// Stored by LoadPrinterData and cleared by ShutDown.
        /// </summary>
        private PrinterConfigSupportedData pcsData;
        private System.ComponentModel.Container components;
        #endregion

        #region Events
        /// <summary>
        /// Cancel and Save are forwarded with only the sender; subscribers decide what follows.
        /// </summary>
        public delegate void CancelButtonEvent(object sender);
        public event CancelButtonEvent cancelButtonEvent;

        /// <summary>
        /// Raised by cmdNext_Click only after validation passed and changes were gathered and
        /// accepted; it carries the updated installed data.
        /// </summary>
        public delegate void NextButtonEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData);
        public event NextButtonEvent nextButtonEvent;

        /// <summary>
        /// Raised the same way from cmdBack_Click. Both directions validate first, so an invalid
        /// page cannot be left through Back either.
        /// </summary>
        public delegate void BackButtonEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData);
        public event BackButtonEvent backButtonEvent;

        public delegate void SaveButtonEvent(object sender);
        public event SaveButtonEvent saveButtonEvent;

        /// <summary>
        /// Raised on every ItemCheck that gets past the preset check. The flag is true when any
        /// item differs from its row's stored Selected flag and false when all match again, so a
        /// subscriber can show or hide a modified indicator.
        /// </summary>
        public delegate void DataModifiedEvent(object sender, bool displayModifiedLabel);
        public event DataModifiedEvent dataModifiedEvent;

        /// <summary>
        /// Asks the subscriber to bring a tab forward; ValidateChanges sends 1 before showing its
        /// error dialog.
        /// </summary>
        public delegate void TabFocusEvent(object sender, int tabIndex);
        public event TabFocusEvent tabFocusEvent;
        #endregion 

        public PrinterDetailsFilmPageView()
            : base()
        {
            // Builds the child controls and wires the button and list handlers; styling waits
            // until Initialize.
            InitializeComponent();
        }

        /// <summary>
        /// Applies config area colours and the large bold step font only after base initialization
        /// succeeds. When the base fails, it returns false and styles nothing. The not applicable
        /// label starts hidden until LoadEditData finds no destinations.
        /// </summary>
        public override bool Initialize()
        {
            if (!base.Initialize()) 
            {
                log.Error("Initialize(): call to base.Initialize() failed");
                return false;
            }

            this.Dock = DockStyle.Fill;
            this.BackColor = GuiColors.ConfigAreaBackground;
            stepLabel.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
            stepLabel.BackColor = GuiColors.ConfigAreaBackground;
            stepLabel.Font = GuiFonts.LargeBold(this);

            lblFilmSize.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
            lblFilmSize.BackColor = GuiColors.ConfigAreaBackground;
            lblDestination.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
            lblDestination.BackColor = GuiColors.ConfigAreaBackground;
            notApplicableLabel.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
            notApplicableLabel.BackColor = GuiColors.ConfigAreaBackground;
            notApplicableLabel.Visible = false;

            lbFilmSize.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            lbFilmSize.ForeColor = GuiColors.ConfigAreaUserControlTextColor;

            lbDestination.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            lbDestination.ForeColor = GuiColors.ConfigAreaUserControlTextColor;

            initialized = true;
            return true;
        }

        protected override void LayoutChildControls()
        {
            // Lets the base lay out its panels first, because fixLayout sizes the controls from
            // the widths and heights of panelLeft and panelRight.
            base.LayoutChildControls(); 
            fixLayout();
        }

        private void setLRStrings()
        {
            // Placeholder text only. LoadForm replaces it with empty text in EDIT mode and with
            // the step text in ADD and COPY mode.
            stepLabel.Text = "stepLabel";
            lblFilmSize.Text = LR.GetString("LR_FILM_SIZE_AND_TYPE"); 
            notApplicableLabel.Text = LR.GetString("LR_NOT_APPLICABLE");
            lblDestination.Text = LR.GetString("LR_FILM_DESTINATION");
        }

        /// <summary>
        /// Stacks the step label, film size label and film size list down the left panel, with the
        /// list filling the remaining height, and mirrors the label and list on the right panel.
        /// </summary>
        private void fixLayout()
        {
            if (!initialized)
                return;

            SuspendLayout();

            //Left side of panel
            stepLabel.Location = new Point(GuiUtilities.HorizontalSpacing, GuiUtilities.VerticalSpacing);
            stepLabel.Width = panelLeft.Width - (GuiUtilities.HorizontalSpacing * 2);
            stepLabel.Height = GuiUtilities.ControlHeight(stepLabel);

            lblFilmSize.Location = new Point(GuiUtilities.HorizontalSpacing, stepLabel.Bottom + GuiUtilities.VerticalSpacing);
            lblFilmSize.Width = panelLeft.Width - (GuiUtilities.HorizontalSpacing * 2);
            lblFilmSize.Height = GuiUtilities.ControlHeight(lblFilmSize);
            lblFilmSize.BringToFront();

            lbFilmSize.Location = new Point(GuiUtilities.HorizontalSpacing, lblFilmSize.Bottom);
            // The height runs from the list's top to one spacing above the panel bottom. For
            // example, with a panel height of 649, a Top of 80 and a spacing of 8, the list is 561
            // pixels high.
            lbFilmSize.Size = new Size(panelLeft.Width - (GuiUtilities.HorizontalSpacing * 2), panelLeft.Height - lbFilmSize.Top - GuiUtilities.VerticalSpacing);

            //Right side of panel
            lblDestination.Location = new Point(GuiUtilities.HorizontalSpacing, stepLabel.Bottom + GuiUtilities.VerticalSpacing);
            lblDestination.Width = panelRight.Width - (GuiUtilities.HorizontalSpacing * 2);
            lblDestination.Height = GuiUtilities.ControlHeight(lblFilmSize);
            lblDestination.BringToFront();

            lbDestination.Location = new Point(GuiUtilities.HorizontalSpacing, lblDestination.Bottom);
            // Uses lbFilmSize.Top because both labels sit at the same Y and get the same height,
            // so both lists start at the same Top and come out equally tall.
            lbDestination.Size = new Size(panelRight.Width - (GuiUtilities.HorizontalSpacing * 2), panelRight.Height - lbFilmSize.Top - GuiUtilities.VerticalSpacing);

            // Centres the label in the right panel using integer division. With the designer sizes
            // (panel 429 by 649, label 200 by 24) it lands at Left 114, Top 312.
            notApplicableLabel.Top = (panelRight.Height / 2) - (notApplicableLabel.Height / 2);
            notApplicableLabel.Left = (panelRight.Width / 2) - (notApplicableLabel.Width / 2);

            // Tabs through film sizes first and destinations second, replacing the designer's tab
            // indexes.
            lbFilmSize.TabIndex = 0;
            lbDestination.TabIndex = 1;

            ResumeLayout();
        }

        /// <summary>
        /// Fields must be set before LoadForm, because LoadForm reads editMode and
        /// sourcePrinterAlias. loadingData stays true until both lists are filled.
        /// </summary>
        public void LoadPrinterData(PrinterConfigDataSets printerConfigDataSets, PrinterDetailsEditMode editModeIn, string sourcePrinterAliasIN)
        {
            loadingData = true;

            editMode = editModeIn;
            sourcePrinterAlias = sourcePrinterAliasIN;

            // this will contain any changes,but not be committed to the datasource, so we can pass it back without taking action.
            pciData = new PrinterConfigInstalledData();
            pciData = printerConfigDataSets.PrinterConfigInstalledEntity.printerConfigInstalledData;

            originalPciData = new PrinterConfigInstalledData();
            originalPciData = printerConfigDataSets.PrinterConfigInstalledEntity.printerConfigInstalledData;

            pcsData = new PrinterConfigSupportedData();
            pcsData = printerConfigDataSets.PrinterConfigSupportedEntity.printerConfigSupportedData;

            LoadForm();
            loadingData = false;
        }

        public void EnableSaveButton(bool enabled)
        {
            // Save starts disabled after every load; only this method turns it back on.
            cmdSave.Enabled = enabled;
        }

        /// <summary>
        /// Returns pciData with the gathered changes, or null when validation fails. The first,
        /// silent check lets the page raise tabFocusEvent so the film tab is visible before the
        /// second call shows the dialog. Unlike Next and Back, it does not call AcceptChanges, so
        /// the row states stay modified for the caller.
        /// </summary>
        public PrinterConfigInstalledData ValidateChanges()
        {
            if (!validateFields(false))
            {
                if (tabFocusEvent != null)
                    tabFocusEvent(this, 1); //1 identifies 'film page tab'
                validateFields(true);
                return null;
            }

            gatherChanges();

            return pciData;
        }

        /// <summary>
        /// At least one film size must be checked. When the printer has any destination rows, at
        /// least one destination must be checked too; with none, that rule is skipped. A page
        /// failing both rules gets both messages in one dialog.
        /// </summary>
        private bool validateFields(bool showMessage)
        {
            String missingValuesMessage = "";
            if (lbFilmSize.CheckedIndices.Count == 0)
            {
                missingValuesMessage = LR.GetString("LR_ERROR_SELECT_FILM_SIZE") + "\n\r";
            }
            if (pciData.SelectedFilmDestinations.Rows.Count != 0 && lbDestination.CheckedIndices.Count == 0)
            {
                missingValuesMessage += LR.GetString("LR_ERROR_SELECT_FILM_DESTINATION");
            }

            if (missingValuesMessage != "")
            {
                if(showMessage)
                    GenericDialog.Show(this, missingValuesMessage, LR.GetString("LR_ERROR_MISSING_VALUES"),
                                GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Hand);
                return false;
            }

            return true;
        }

        /// <summary>
        /// EDIT mode shows only Save. ADD and COPY show Back and Next with "step 2 of 8" text. A
        /// mode matching none of the three cases leaves both lists unfilled.
        /// </summary>
        private void LoadForm()
        {
            setLRStrings();
            cmdSave.Enabled = false;
            
            switch (editMode)
            {
                case PrinterDetailsEditMode.EDIT:
                    this.stepLabel.Text = "";
                    cmdSave.Visible = true;
                    cmdNext.Visible = false;
                    cmdBack.Visible = false;
                    LoadEditData();
                    break;
                    
                case PrinterDetailsEditMode.ADD:
                    this.stepLabel.Text = (LR.GetString("LR_ADDING_A_NEW_PRINTER") + " " + LR.GetString("LR_STEP_BLAH_OF_BLAH", "2", "8"));
                    cmdNext.Visible = true;
                    cmdSave.Visible = false;
                    cmdBack.Visible = true;
                    LoadEditData();
                    break;

                case PrinterDetailsEditMode.COPY:
                    stepLabel.Text = (LR.GetString("LR_COPYING_PRINTER", sourcePrinterAlias) + " "
                        + LR.GetString("LR_STEP_BLAH_OF_BLAH", "2", "8"));
                    cmdNext.Visible = true;
                    cmdSave.Visible = false;
                    cmdBack.Visible = true;
                    LoadEditData();
                    break;
            }
        }

        /// <summary>
        /// Each film item's text is FilmSize_GUI and Medium_GUI joined by a space. gatherChanges,
        /// lbFilmSize_ItemCheck and FilmSizeHasChanges find the row by rebuilding that text, so the
        /// format must stay the same in all four places. Initial check states come from SelectedB.
        /// </summary>
        private void LoadEditData()
        {
            try
            {
                lbFilmSize.Items.Clear();
                foreach (PrinterConfigInstalledData.SelectedFilmSizeRow row in pciData.SelectedFilmSize.Rows)
                {
                    lbFilmSize.Items.Add(row.FilmSize_GUI + " " + row.Medium_GUI, row.SelectedB);
                }
                lbFilmSize.Refresh();

                lbDestination.Items.Clear();

                // With no destination rows, the list is hidden and the not applicable label is
                // shown instead; validateFields and gatherChanges also skip destinations in that
                // case.
                if (pciData.SelectedFilmDestinations.Rows.Count != 0)
                {
                    lbDestination.Visible = true;
                    notApplicableLabel.Visible = false;
                    lbDestination.DataBindings.Clear();
                    foreach (PrinterConfigInstalledData.SelectedFilmDestinationsRow row in pciData.SelectedFilmDestinations.Rows)
                    {
                        lbDestination.Items.Add(row.Destination_GUI, row.SelectedB);
                    }
                    // Only one check, so apply for the user.
                    if (lbDestination.Items.Count == 1)
                    {
                        this.lbDestination.SetItemChecked(0, true);
                    }
                    // Sorting reorders the items after they are added, so list indexes need not
                    // follow row order; every later lookup matches by text, not by index.
                    lbDestination.Sorted = true;
                    lbDestination.Refresh();
                }
                else
                {
                    lbDestination.Visible = false;
                    notApplicableLabel.Visible = true;
                }
            }
            catch (Exception ex)
            {
                // Load errors are only written to the console; the page stays up with whatever
                // items were added before the error.
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Copies list check states into each row's Selected ("T"/"F") and SelectedB. Only if at
        /// least one flag changed does it bring the film border table in line: one border row per
        /// distinct selected FilmSize_DB, adding missing rows and deleting rows no longer selected.
        /// </summary>
        private void gatherChanges()
        {
            bool changesMade = false;
            for (int index = 0; index < lbFilmSize.Items.Count; index++)
            {
                foreach (PrinterConfigInstalledData.SelectedFilmSizeRow row in pciData.SelectedFilmSize.Rows)
                {
                    // Film items match case-insensitively under the current UI culture, whereas
                    // destinations below use exact string equality.
                    if (String.Compare(this.lbFilmSize.GetItemText(lbFilmSize.Items[index]), row.FilmSize_GUI + " " + row.Medium_GUI, true, System.Globalization.CultureInfo.CurrentUICulture) == 0)
                    {
                        // The row already agrees with the list, so it is left untouched and does
                        // not count as a change.
                        if (row.SelectedB == lbFilmSize.GetItemChecked(index))
                            break;
                        
                        if (lbFilmSize.GetItemCheckState(index) == CheckState.Checked)
                        {
                            row.Selected = "T";
                            row.SelectedB = true;
                        }
                        else
                        {
                            row.Selected = "F";
                            row.SelectedB = false;
                        }
                        changesMade = true;
                        break;
                    }
                }
            }
            if (pciData.SelectedFilmDestinations.Rows.Count != 0)
            {
                for (int index = 0; index < lbDestination.Items.Count; index++)
                {
                    foreach (PrinterConfigInstalledData.SelectedFilmDestinationsRow row in pciData.SelectedFilmDestinations.Rows)
                    {
                        if (this.lbDestination.GetItemText(lbDestination.Items[index]) == row.Destination_GUI)
                        {
                            if (row.SelectedB == lbDestination.GetItemChecked(index))
                                break;

                            if (lbDestination.GetItemCheckState(index) == CheckState.Checked)
                            {
                                row.Selected = "T";
                                row.SelectedB = true;
                            }
                            else
                            {
                                row.Selected = "F";
                                row.SelectedB = false;
                            }
                            changesMade = true;
                            break;
                        }
                    }
                }
            }

            // Without any flag change, the border table is left exactly as loaded.
            if (!changesMade)
                return;

            // work out which film sizes have been selected
            ArrayList selectedFilmSize = new ArrayList();
            // Several media can share one film size, so the Contains check keeps each FilmSize_DB
            // once. For example, size A checked with two media and size B with none yields just
            // [A].
            foreach (PrinterConfigInstalledData.SelectedFilmSizeRow row in pciData.SelectedFilmSize.Rows)
            {
                if (row.SelectedB && !selectedFilmSize.Contains(row.FilmSize_DB))
                {
                    selectedFilmSize.Add(row.FilmSize_DB);
                }
            }

            // An empty border table means every selected size needs a new row, so no lookup or
            // deletion is needed.
            if (pciData.InstalledWYSIWYGFilmBorders.Rows.Count == 0)
            {
                // we haven't got any film borders for this printer yet, so just slam the completed/checked films in
                for (int sizeIndex = 0; sizeIndex < selectedFilmSize.Count; sizeIndex++)
                {
                    // New border rows get zero portrait and landscape dimensions, the AeRef of the
                    // first InstalledPrinterConfig row, and BorderRef -1.
                    DataRow newRow = pciData.InstalledWYSIWYGFilmBorders.NewInstalledWYSIWYGFilmBordersRow();
                    newRow["FilmSize"] = selectedFilmSize[sizeIndex];
                    newRow["PortraitHeight"] = 0;
                    newRow["PortraitWidth"] = 0;
                    newRow["LandscapeHeight"] = 0;
                    newRow["LandscapeWidth"] = 0;
                    newRow["AeRef"] = pciData.InstalledPrinterConfig[0].AeRef;
                    newRow["BorderRef"] = -1;

                    // The display name comes from the first SelectedFilmSize row with this
                    // database size; when no such row exists, the database value itself is used.
                    DataRow[] foundRows = pciData.SelectedFilmSize.Select("FilmSize_DB = '" + selectedFilmSize[sizeIndex] + "'");
                    if (foundRows.Length != 0)
                        newRow["FilmSize_GUI"] = foundRows[0]["FilmSize_GUI"];
                    else
                        newRow["FilmSize_GUI"] = selectedFilmSize[sizeIndex];

                    pciData.InstalledWYSIWYGFilmBorders.Rows.Add(newRow);
                }
            }
            else
            {
                // find out which film sizes we want to add as new any new ones, ie those that don't exist already 
                for (int sizeIndex = 0; sizeIndex < selectedFilmSize.Count; sizeIndex++)
                {
                    // Border rows are keyed by FilmSize. Only sizes with no existing row get a new
                    // one, so existing dimensions are kept.
                    DataRow[] foundRows = pciData.InstalledWYSIWYGFilmBorders.Select("FilmSize = '" + (string)selectedFilmSize[sizeIndex] + "'");

                    if (foundRows.Length == 0)
                    {
                        DataRow newRow = pciData.InstalledWYSIWYGFilmBorders.NewInstalledWYSIWYGFilmBordersRow();
                        newRow["FilmSize"] = selectedFilmSize[sizeIndex].ToString();
                        newRow["PortraitHeight"] = 0;
                        newRow["PortraitWidth"] = 0;
                        newRow["LandscapeHeight"] = 0;
                        newRow["LandscapeWidth"] = 0;
                        newRow["AeRef"] = pciData.InstalledPrinterConfig[0].AeRef;
                        newRow["BorderRef"] = -1;

                        DataRow[] filmRows = pciData.SelectedFilmSize.Select("FilmSize_DB = '" + selectedFilmSize[sizeIndex] + "'");
                        if (filmRows.Length != 0)
                            newRow["FilmSize_GUI"] = filmRows[0]["FilmSize_GUI"];
                        else
                            newRow["FilmSize_GUI"] = selectedFilmSize[sizeIndex];

                        pciData.InstalledWYSIWYGFilmBorders.Rows.Add(newRow);
                    }
                }

                // now find the ones that have been unchecked. 
                foreach (PrinterConfigInstalledData.InstalledWYSIWYGFilmBordersRow bRow in pciData.InstalledWYSIWYGFilmBorders.Rows)
                {
                    // Every row added just above belongs to a selected size, so only rows present
                    // before this call are deleted. Delete only marks them, and AcceptChanges in
                    // Next or Back then removes them.
                    if (!selectedFilmSize.Contains(bRow.FilmSize))
                    {
                        bRow.Delete();
                    }
                }
            }
        }

    #region Designer-Generated Code

        #region Dispose
        /// <summary>
        /// Standard component disposal, followed by the base class's own disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Shutdown
        /// <summary>
        /// Clears initialized so fixLayout stops, detaches every handler attached in
        /// InitializeComponent, disposes both checked lists and drops the data references before
        /// the base shuts down. Any exception goes to ConfigAreaHelper instead of propagating.
        /// </summary>
        public override void ShutDown()
        {
            try
            {
                initialized = false;

                if (cmdCancel != null)
                {
                    cmdCancel.Click -= this.cmdCancel_Click;
                }
                if (cmdNext != null)
                {
                    cmdNext.Click -= this.cmdNext_Click;
                }
                if (cmdBack != null)
                {
                    cmdBack.Click -= this.cmdBack_Click;
                }
                if (cmdSave != null)
                {
                    cmdSave.Click -= this.cmdSave_Click;
                }
                if (lbFilmSize != null)
                {
                    lbFilmSize.ItemCheck -= this.lbFilmSize_ItemCheck;
                }
                if (lbDestination != null)
                {
                    lbDestination.ItemCheck -= this.lbDestination_ItemCheck;
                }

                if (lbFilmSize != null)
                {
                    lbFilmSize.Dispose();
                }
                if (lbDestination != null)
                {
                    lbDestination.Dispose();
                }

                lbFilmSize = null;
                lbDestination = null;
                originalPciData = null;
                pciData = null;
                pcsData = null;

                base.ShutDown();
            }
            catch (Exception ex)
            {
                ConfigAreaHelper.HandleShutDownException(ex);
            }
        }
        #endregion

        #region InitializeComponent
        /// <summary>
        /// Places the controls on the panels and buttons inherited from BasicConfigDetailsPageView
        /// and hooks the click and ItemCheck handlers. The sizes and locations set here are
        /// replaced by fixLayout once the page is initialized.
        /// </summary>
        private void InitializeComponent()
        {
            this.stepLabel = new System.Windows.Forms.Label();
            this.lblFilmSize = new System.Windows.Forms.Label();
            this.notApplicableLabel = new System.Windows.Forms.Label();
            this.lbFilmSize = new System.Windows.Forms.CheckedListBox();
            this.lblDestination = new System.Windows.Forms.Label();
            this.lbDestination = new System.Windows.Forms.CheckedListBox();
            this.panelLeft.SuspendLayout();
            this.panelRight.SuspendLayout();

            // panelLeft
            this.panelLeft.Controls.Add(this.lbFilmSize);
            this.panelLeft.Controls.Add(this.lblFilmSize);
            this.panelLeft.Controls.Add(this.stepLabel);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(429, 649);

            // panelRight
            this.panelRight.Controls.Add(this.lbDestination);
            this.panelRight.Controls.Add(this.lblDestination);
            this.panelRight.Controls.Add(this.notApplicableLabel);
            this.panelRight.Location = new System.Drawing.Point(430, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(429, 649);

            // cmdCancel, cmdNext, cmdBack,cmdSave
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            this.cmdNext.Click += new System.EventHandler(this.cmdNext_Click);
            this.cmdBack.Click += new System.EventHandler(this.cmdBack_Click);
            this.cmdSave.Click += new System.EventHandler(this.cmdSave_Click);

            // stepLabel
            this.stepLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
                        | System.Windows.Forms.AnchorStyles.Right;
            this.stepLabel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.stepLabel.ForeColor = System.Drawing.Color.Silver;
            this.stepLabel.Location = new System.Drawing.Point(8, 16);
            this.stepLabel.Name = "stepLabel";
            this.stepLabel.Size = new System.Drawing.Size(415, 22);
            this.stepLabel.TabIndex = 10;
            this.stepLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // lblFilmSize
            this.lblFilmSize.Location = new System.Drawing.Point(32, 56);
            this.lblFilmSize.Name = "lblFilmSize";
            this.lblFilmSize.Size = new System.Drawing.Size(200, 24);
            this.lblFilmSize.TabIndex = 11;

            // notApplicableLabel
            this.notApplicableLabel.Location = new System.Drawing.Point(32, 56);
            this.notApplicableLabel.Name = "lblFilmSize";
            this.notApplicableLabel.Size = new System.Drawing.Size(200, 24);
            this.notApplicableLabel.TabIndex = 11;
            
            // lbFilmSize
            this.lbFilmSize.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                        | System.Windows.Forms.AnchorStyles.Left
                        | System.Windows.Forms.AnchorStyles.Right;
            this.lbFilmSize.Location = new System.Drawing.Point(32, 80);
            this.lbFilmSize.Name = "lbFilmSize";
            this.lbFilmSize.Size = new System.Drawing.Size(368, 514);
            this.lbFilmSize.TabIndex = 1;
            this.lbFilmSize.SelectionMode = System.Windows.Forms.SelectionMode.One;
            this.lbFilmSize.CheckOnClick = true;
            this.lbFilmSize.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lbFilmSize_ItemCheck);
            this.lbFilmSize.HorizontalScrollbar = true;
            
            // lblDestination
            this.lblDestination.Location = new System.Drawing.Point(40, 56);
            this.lblDestination.Name = "lblDestination";
            this.lblDestination.Size = new System.Drawing.Size(168, 16);
            this.lblDestination.TabIndex = 5;

            // lbDestination
            this.lbDestination.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                        | System.Windows.Forms.AnchorStyles.Left
                        | System.Windows.Forms.AnchorStyles.Right;
            this.lbDestination.Location = new System.Drawing.Point(40, 80);
            this.lbDestination.Name = "lbDestination";
            this.lbDestination.Size = new System.Drawing.Size(368, 514);
            this.lbDestination.TabIndex = 2;
            this.lbDestination.CheckOnClick = true;
            this.lbDestination.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lbDestination_ItemCheck);
            this.lbDestination.HorizontalScrollbar = true;

            // PrinterDetailsFilmPageView
            this.Name = "PrinterDetailsFilmPageView";
            this.Size = new System.Drawing.Size(859, 649);

            this.panelLeft.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
        }
        #endregion

        #region Events Handlers
        /// <summary>
        /// Cancel and Save only forward the click to subscribers; neither validates nor gathers
        /// changes here.
        /// </summary>
        private void cmdCancel_Click(object sender, EventArgs e)
        {
            if (cancelButtonEvent != null)
                cancelButtonEvent(sender);
        }

        private void cmdSave_Click(object sender, EventArgs e)
        {
            if (saveButtonEvent != null)
                saveButtonEvent(sender);
        }

        /// <summary>
        /// ItemCheck fires before the list updates, so e.NewValue is the pending state while the
        /// list still reports the old state for this index.
        /// </summary>
        private void lbFilmSize_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (loadingData)
                return;

            bool changesMade = false;

            foreach (PrinterConfigInstalledData.SelectedFilmSizeRow row in pciData.SelectedFilmSize.Rows)
            {
                if (String.Compare(this.lbFilmSize.GetItemText(lbFilmSize.Items[e.Index]), row.FilmSize_GUI + " " + row.Medium_GUI, true, System.Globalization.CultureInfo.CurrentUICulture) == 0)
                {
                    if (e.NewValue == CheckState.Unchecked)
                    {
                        // Unchecking a size and medium pair that any preset uses is refused. A
                        // warning is shown and NewValue is reset to CurrentValue, so the item
                        // stays checked and no modification is reported.
                        DataRow[] presetDataRows = pciData.Presets.Select("FilmSize = '" + row.FilmSize_DB + "' and Medium = '" + row.Medium_DB + "'");
                        if (presetDataRows.Length != 0)
                        {
                          string warningMessage = LR.GetString("LR_PRINTER_FILM_SIZE_DEPENDENCY") + "\n" 
                                + LR.GetString("LR_PRINTER_PRESET_DELETE_WARNING");
                          GenericDialog.Show(this, warningMessage, LR.GetString("LR_PRESET_DEPENDENCY_FOUND"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Exclamation);
                          e.NewValue = e.CurrentValue;
                          return;
                        }
                    }

                    // Compares against the stored Selected text, which only gatherChanges updates.
                    // Clicking an item back to its stored state is therefore not a change by
                    // itself.
                    if ((row.Selected == "F" && e.NewValue == CheckState.Unchecked) || (row.Selected == "T" && e.NewValue == CheckState.Checked))
                        break;

                    changesMade = true;
                    break;
                }
            }
            // Passing e.Index makes the rescan skip this item, whose list state is still the old
            // one; -1 skips no destination.
            CheckChanges(changesMade, e.Index, -1);
        }

        private void lbDestination_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (loadingData)
                return;

            bool changesMade = false;

            foreach (PrinterConfigInstalledData.SelectedFilmDestinationsRow row in pciData.SelectedFilmDestinations.Rows)
            {
                if (this.lbDestination.GetItemText(lbDestination.Items[e.Index]) == row.Destination_GUI)
                {
                    if (e.NewValue == CheckState.Unchecked)
                    {
                        // Destinations are refused the same way when any preset uses the
                        // destination's database value.
                        DataRow[] presetDataRows = pciData.Presets.Select("FilmDestination = '" + row.Destination_DB + "'");
                        if (presetDataRows.Length != 0)
                        {
                          string warningMessage = LR.GetString("LR_PRINTER_FILM_DESTINATION_DEPENDENCY") + "\n" 
                                + LR.GetString("LR_PRINTER_PRESET_DELETE_WARNING");
                          GenericDialog.Show(this, warningMessage, LR.GetString("LR_PRESET_DEPENDENCY_FOUND"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Exclamation);
                          e.NewValue = e.CurrentValue;
                          return;
                        }
                    }

                    if ((row.Selected == "F" && e.NewValue == CheckState.Unchecked) || (row.Selected == "T" && e.NewValue == CheckState.Checked))
                        break;

                    changesMade = true;
                    break;
                }
            }
            // Mirrors the film handler: this destination index is skipped in the rescan, and -1
            // skips no film item.
            CheckChanges(changesMade, -1, e.Index);
        }

        /// <summary>
        /// When the clicked item alone does not differ, the other items decide. For example,
        /// unchecking a size back to its stored state while another size is still changed still
        /// reports true. A change found among film sizes short-circuits the destination scan.
        /// </summary>
        private void CheckChanges(bool changesMade, int filmIndex, int destIndex)
        {
            if(!changesMade)
            {
                 changesMade = FilmSizeHasChanges(filmIndex) || FilmDestinationHasChanges(destIndex);
            }
            if (changesMade)
            {
                if (dataModifiedEvent != null)
                    dataModifiedEvent(this, true);
            }
            else
            {
                if (dataModifiedEvent != null)
                    dataModifiedEvent(this, false);
            }
        }

        private bool FilmSizeHasChanges(int filmIndex)
        {
            bool changesMade = false;
            for (int index = 0; index < lbFilmSize.Items.Count; index++)
            {
                foreach (PrinterConfigInstalledData.SelectedFilmSizeRow row in pciData.SelectedFilmSize.Rows)
                {
                    // Each list item is compared with its matching row, except the item whose
                    // pending state the caller has already judged.
                    if (String.Compare(this.lbFilmSize.GetItemText(lbFilmSize.Items[index]), row.FilmSize_GUI + " " + row.Medium_GUI, true, System.Globalization.CultureInfo.CurrentUICulture) == 0 && index != filmIndex)
                    {
                        if ((row.Selected == "F" && lbFilmSize.GetItemCheckState(index) == CheckState.Unchecked) || (row.Selected == "T" && lbFilmSize.GetItemCheckState(index) == CheckState.Checked))
                            break;

                        changesMade = true;
                        break;
                    }
                }
            }
            return changesMade;
        }

        private bool FilmDestinationHasChanges(int destIndex)
        {
            bool changesMade = false;
            for (int index = 0; index < lbDestination.Items.Count; index++)
            {
                foreach (PrinterConfigInstalledData.SelectedFilmDestinationsRow row in pciData.SelectedFilmDestinations.Rows)
                {
                    if (this.lbDestination.GetItemText(lbDestination.Items[index]) == row.Destination_GUI && index != destIndex)
                    {
                        if ((row.Selected == "F" && lbDestination.GetItemCheckState(index) == CheckState.Unchecked) || (row.Selected == "T" && lbDestination.GetItemCheckState(index) == CheckState.Checked))
                            break;

                        changesMade = true;
                        break;
                    }
                }
            }
            return changesMade;
        }

        private void cmdBack_Click(object sender, EventArgs e)
        {
            // validateFields shows its own dialog. On failure, nothing is gathered and no event is
            // raised.
            if (!validateFields(true))
                return;

            gatherChanges();
            // AcceptChanges commits every row state in pciData: rows deleted by gatherChanges are
            // removed and the current flags become the new baseline before the data is handed on.
            pciData.AcceptChanges();
            if (backButtonEvent != null)
                backButtonEvent(sender, pciData);
        }

        private void cmdNext_Click(object sender, EventArgs e)
        {
            if (!validateFields(true))
                return;

            gatherChanges();
            // Same commit as Back, so whichever step comes next receives data whose pending edits
            // are already accepted.
            pciData.AcceptChanges();
            if (nextButtonEvent != null)
                nextButtonEvent(sender, pciData);
        }
        #endregion
    }

    #endregion
}
