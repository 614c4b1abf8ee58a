/*
 * Shows a printer's taste LUT rows as a checked list, lets the user choose which are selected, and
 * reports edits and button presses to its host through events. LoadPrinterData keeps the installed
 * and supported data objects, sets the edit mode and fills the list from SelectedTasteLuts while
 * loadingData keeps the ItemCheck handler quiet. Each user check change is compared with the rows'
 * Selected flags to raise dataModifiedEvent, and unchecking a LUT that a Presets row refers to is
 * refused. Back, Next and ValidateChanges need at least one checked LUT, then copy the check
 * states into the rows before handing pciData on. Initialize must succeed before fixLayout places
 * any control.
 */
using System;
using System.Text;
using System.Data;
using System.Windows.Forms;
using ZenlaDex;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using System.Drawing;
using log4net;

namespace ZenlaDex.ConfigArea
{
    public class PrinterDetailsLutsPageView : BasicConfigDetailsPageView
    {
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #region public events
        public delegate void CancelButtonEvent(object sender);
        public event CancelButtonEvent cancelButtonEvent;

        /// <summary>
        /// Raised by cmdNext_Click with pciData after the check states are copied into its rows and
        /// AcceptChanges has run; BackButtonEvent is raised the same way by cmdBack_Click.
        /// </summary>
        public delegate void NextButtonEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData);
        public event NextButtonEvent nextButtonEvent;

        public delegate void BackButtonEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData);
        public event BackButtonEvent backButtonEvent;

        public delegate void SaveButtonEvent(object sender);
        public event SaveButtonEvent saveButtonEvent;

        /// <summary>
        /// The flag is true when any list item's check state differs from its row's Selected flag,
        /// and false once every item matches its row again.
        /// </summary>
        public delegate void DataModifiedEvent(object sender, bool displayModifiedLabel);
        public event DataModifiedEvent dataModifiedEvent;

        /// <summary>
        /// Raised only by ValidateChanges, with a fixed index, before the missing-LUT message is
        /// shown.
        /// </summary>
        public delegate void TabFocusEvent(object sender, Int32 tabIndex);
        public event TabFocusEvent tabFocusEvent;
        #endregion

        #region private properties
        /// <summary>
        /// Set by Initialize and cleared first in ShutDown; fixLayout does nothing while it is
        /// false.
        /// </summary>
        bool initialized;
        Label stepLabel;
        Label lblLuts;
        CheckedListBox lbTasteLuts;
        PrinterDetailsEditMode editMode;
        /// <summary>
        /// True only during LoadPrinterData, so any ItemCheck raised while the list is filled is
        /// not treated as a user edit.
        /// </summary>
        bool loadingData;
        string sourcePrinterAlias;
        /// <summary>
        /// gatherChanges writes into the rows of this object, and it is the same object the host
        /// receives from the Back and Next events and from ValidateChanges.
        /// </summary>
        private PrinterConfigInstalledData pciData;
        private PrinterConfigSupportedData pcsData;
        private System.ComponentModel.Container components;
        #endregion

        public PrinterDetailsLutsPageView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns false without styling any control when the base fails; otherwise sets colors and
        /// fonts and marks the page initialized, so later layout passes place the controls.
        /// </summary>
        public override bool Initialize()
        {
            if (!base.Initialize())
            {
                log.Error("Initialize(): call to base.Initialize() failed");
                return false;
            }

            this.Dock = DockStyle.Fill;

            // layout
            this.BackColor = GuiColors.ConfigAreaBackground;

            // labels
            stepLabel.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
            stepLabel.BackColor = GuiColors.ConfigAreaBackground;
            stepLabel.Font = GuiFonts.LargeBold(this);

            lblLuts.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
            lblLuts.BackColor = GuiColors.ConfigAreaBackground;

            // lists
            lbTasteLuts.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            lbTasteLuts.ForeColor = GuiColors.ConfigAreaUserControlTextColor;

            initialized = true;
            return true;
        }

        /// <summary>
        /// The base layout runs first; fixLayout then sizes this page's controls from the current
        /// size of panelLeft.
        /// </summary>
        protected override void LayoutChildControls()
        {
            base.LayoutChildControls();
            fixLayout();
        }

        /// <summary>
        /// loadingData must be set before LoadForm fills the list and cleared only after it, or
        /// filling the list could be reported as a user change.
        /// </summary>
        public void LoadPrinterData(PrinterConfigDataSets printerConfigDataSets, PrinterDetailsEditMode editModeIn, string sourcePrinterAliasIN)
        {
            loadingData = true;
            editMode = editModeIn;
            sourcePrinterAlias = sourcePrinterAliasIN;

            pciData = new PrinterConfigInstalledData();
            pciData = printerConfigDataSets.PrinterConfigInstalledEntity.printerConfigInstalledData;

            pcsData = new PrinterConfigSupportedData();
            pcsData = printerConfigDataSets.PrinterConfigSupportedEntity.printerConfigSupportedData;

            LoadForm();

            loadingData = false;
        }

        public void EnableSaveButton(bool enabled)
        {
            this.cmdSave.Enabled = enabled;
        }

        /// <summary>
        /// Returns null when no LUT is checked, after raising tabFocusEvent and showing the error;
        /// otherwise copies the check states into pciData and returns it. Unlike Back and Next it
        /// does not call AcceptChanges, so the row changes stay pending for the caller.
        /// </summary>
        public PrinterConfigInstalledData ValidateChanges()
        {
            // The first check is silent so that tabFocusEvent fires before the second call shows
            // the dialog.
            if (!validateFields(false))
            {
                if (this.tabFocusEvent != null)
                {
                    tabFocusEvent(this, 5);
                }
                validateFields(true);
                return null;
            }
            gatherChanges();
            return this.pciData;

        }

        /// <summary>
        /// stepLabel is cleared here; LoadForm sets its text afterwards for the ADD and COPY modes.
        /// </summary>
        private void setLRStrings()
        {
            stepLabel.Text = "";
            lblLuts.Text = LR.GetString("LR_TASTE_LUT");
        }

        private void fixLayout()
        {
            if (!initialized)
            {
                return;
            }

            SuspendLayout();

            ConfigProportion = 0.75;

            stepLabel.Location = new Point(GuiUtilities.HorizontalSpacing, GuiUtilities.VerticalSpacing);
            stepLabel.Width = this.panelLeft.Width - GuiUtilities.HorizontalSpacing * 2;
            stepLabel.Height = GuiUtilities.ControlHeight(stepLabel);

            lblLuts.Location = new Point(GuiUtilities.HorizontalSpacing, stepLabel.Bottom + GuiUtilities.VerticalSpacing);
            lblLuts.Width = this.panelLeft.Width - GuiUtilities.HorizontalSpacing * 2;
            lblLuts.Height = GuiUtilities.ControlHeight(lblLuts);

            lbTasteLuts.Location = new Point(GuiUtilities.HorizontalSpacing, lblLuts.Bottom);
            // The list is 40 pixels narrower than panelLeft and reaches down to one vertical
            // spacing above the panel's bottom; with panelLeft 327 wide the list is 287 wide.
            lbTasteLuts.Size = new Size(this.panelLeft.Width - 40, this.panelLeft.Height - (lbTasteLuts.Top + GuiUtilities.VerticalSpacing));

            ResumeLayout();
        }

        /// <summary>
        /// Save starts disabled on every load until the host calls EnableSaveButton. EDIT shows
        /// only Save, while ADD and COPY show Back and Next and add the localized step text built
        /// from the arguments 6 and 8.
        /// </summary>
        private void LoadForm()
        {
            cmdSave.Enabled = false;
            setLRStrings();
            String steps = LR.GetString("LR_STEP_BLAH_OF_BLAH", "6", "8");

            switch (editMode)
            {
                case PrinterDetailsEditMode.EDIT:
                    stepLabel.Text = "";
                    cmdSave.Visible = true;
                    cmdNext.Visible = false;
                    cmdBack.Visible = false;
                    LoadEditData();
                    break;
                case PrinterDetailsEditMode.ADD:
                    stepLabel.Text = LR.GetString("LR_ADDING_A_NEW_PRINTER") + " " + steps;
                    cmdNext.Visible = true;
                    cmdBack.Visible = true;
                    cmdSave.Visible = false;
                    LoadEditData();
                    break;
                case PrinterDetailsEditMode.COPY:
                    stepLabel.Text = LR.GetString("LR_COPYING_PRINTER", sourcePrinterAlias) + " " + steps;
                    cmdNext.Visible = true;
                    cmdBack.Visible = true;
                    cmdSave.Visible = false;
                    LoadEditData();
                    break;
                // Any other mode leaves the buttons and the list exactly as a previous load left
                // them.
                default:
                    break;
            }
        }

        private void LoadEditData()
        {
            // loadingData - this insures that the loading code doesn't mess up the status
            // of the Dirty flag. 
            // it has to do with checking the change status of the lutscombobox
            try
            {

                // Clearing first keeps a second load from adding the same LUTs twice.
                lbTasteLuts.Items.Clear();
                // Each row becomes one item whose text is its TasteLutID, checked from SelectedB;
                // the other methods match items to rows by this text, not by position.
                foreach (PrinterConfigInstalledData.SelectedTasteLutsRow lut in this.pciData.SelectedTasteLuts.Rows)
                {
                    this.lbTasteLuts.Items.Add(lut.TasteLutID, lut.SelectedB);
                }
                lbTasteLuts.Refresh();
            }
            catch (Exception e)
            {
                // A failure here empties the list and is logged, not thrown; with no LUT checked,
                // validateFields then refuses the page instead of going on with a partial list.
                Console.WriteLine(e.Message);
                log.Error("LoadEditData(): loading the table rows failed", e);
                lbTasteLuts.Items.Clear();
            }
        }

        /// <summary>
        /// The only rule checked is that at least one item is checked; showMessage decides whether
        /// the error dialog appears.
        /// </summary>
        private bool validateFields(bool showMessage)
        {
            if (lbTasteLuts.CheckedIndices.Count == 0)
            {
                if (showMessage)
                {
                    String message = LR.GetString("LR_ERROR_SELECT_TASTE_LUT");
                    GenericDialog.Show(this, message, LR.GetString("LR_ERROR_MISSING_VALUES"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Hand);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// For each list item it finds the first row whose TasteLutID equals the item's text and,
        /// when the check state differs from SelectedB, writes both Selected ("T" or "F") and
        /// SelectedB. Items with no matching row are skipped. The work grows as items times rows.
        /// </summary>
        private void gatherChanges()
        {
            for (int i = 0; i < lbTasteLuts.Items.Count; i++)
            {
                foreach (PrinterConfigInstalledData.SelectedTasteLutsRow lut in this.pciData.SelectedTasteLuts.Rows)
                {
                    if (lbTasteLuts.GetItemText(lbTasteLuts.Items[i]) == lut.TasteLutID)
                    {
                        // A row whose state already matches is left unwritten.
                        if (lut.SelectedB == lbTasteLuts.GetItemChecked(i))
                            break;
                        if (lbTasteLuts.GetItemCheckState(i) == CheckState.Checked)
                        {
                            lut.Selected = "T";
                            lut.SelectedB = true;
                        }
                        else
                        {
                            lut.Selected = "F";
                            lut.SelectedB = false;
                        }
                        break;
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// initialized is cleared first so a layout pass during teardown skips fixLayout, which
        /// would reach the list set to null below. Any exception is passed to
        /// ConfigAreaHelper.HandleShutDownException and not rethrown.
        /// </summary>
        public override void ShutDown()
        {
            try
            {
                initialized = false;

                // unbind events
                if (cmdCancel != null)
                {
                    cmdCancel.Click -= new EventHandler(cmdCancel_Click);
                }

                if (cmdNext != null)
                {
                    cmdNext.Click -= new EventHandler(cmdNext_Click);
                }

                if (cmdBack != null)
                {
                    cmdBack.Click -= new EventHandler(cmdBack_Click);
                }

                if (cmdSave != null)
                {
                    cmdSave.Click -= new EventHandler(cmdSave_Click);
                }

                if (lbTasteLuts != null)
                {
                    lbTasteLuts.ItemCheck -= new ItemCheckEventHandler(lbTasteLuts_ItemCheck);
                    // The list is disposed here and its field set to null below; the handlers are
                    // removed first so the list no longer calls back into this page.
                    lbTasteLuts.Dispose();
                }

                // free up controls
                lbTasteLuts = null; 
                pciData=null; 
                pcsData=null;

                base.ShutDown();
            }
            catch (Exception e)
            {
                ConfigAreaHelper.HandleShutDownException(e);
            }
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.stepLabel = new System.Windows.Forms.Label();
            this.lblLuts = new System.Windows.Forms.Label();
            this.lbTasteLuts = new System.Windows.Forms.CheckedListBox();
            this.panelLeft.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.lbTasteLuts);
            this.panelLeft.Controls.Add(this.lblLuts);
            this.panelLeft.Controls.Add(this.stepLabel);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(327, 477);
            // 
            // panelRight
            // 
            this.panelRight.Location = new System.Drawing.Point(327, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(327, 477);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Location = new System.Drawing.Point(559, 488);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdNext
            // 
            this.cmdNext.Location = new System.Drawing.Point(479, 488);
            this.cmdNext.Name = "cmdNext";
            this.cmdNext.Click += new System.EventHandler(this.cmdNext_Click);
            // 
            // cmdBack
            // 
            this.cmdBack.Location = new System.Drawing.Point(399, 488);
            this.cmdBack.Name = "cmdBack";
            this.cmdBack.Click += new System.EventHandler(this.cmdBack_Click);
            // 
            // cmdSave
            // 
            this.cmdSave.Location = new System.Drawing.Point(479, 488);
            this.cmdSave.Name = "cmdSave";
            this.cmdSave.Click += new System.EventHandler(this.cmdSave_Click);
            // 
            // cmdFinish
            // 
            this.cmdFinish.Location = new System.Drawing.Point(479, 488);
            this.cmdFinish.Name = "cmdFinish";
            // 
            // stepLabel
            // 
            this.stepLabel.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.stepLabel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.stepLabel.ForeColor = System.Drawing.Color.Silver;
            this.stepLabel.Location = new System.Drawing.Point(8, 16);
            this.stepLabel.Name = "stepLabel";
            this.stepLabel.Size = new System.Drawing.Size(313, 22);
            this.stepLabel.TabIndex = 10;
            this.stepLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLuts
            // 
            this.lblLuts.Location = new System.Drawing.Point(32, 48);
            this.lblLuts.Name = "lblLuts";
            this.lblLuts.TabIndex = 2;
            // 
            // lbTasteLuts
            // 
            this.lbTasteLuts.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            this.lbTasteLuts.CheckOnClick = true;
            this.lbTasteLuts.HorizontalScrollbar = true;
            this.lbTasteLuts.Location = new System.Drawing.Point(32, 80);
            this.lbTasteLuts.Name = "lbTasteLuts";
            this.lbTasteLuts.Size = new System.Drawing.Size(327, 480);
            this.lbTasteLuts.TabIndex = 1;
            this.lbTasteLuts.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lbTasteLuts_ItemCheck);
            // 
            // PrinterDetailsLutsPageView
            // 
            this.Name = "PrinterDetailsLutsPageView";
            this.Size = new System.Drawing.Size(654, 523);
            this.panelLeft.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            if (this.cancelButtonEvent != null)
            {
                cancelButtonEvent(sender);
            }

        }

        private void cmdSave_Click(object sender, EventArgs e)
        {
            if (this.saveButtonEvent != null)
            {
                saveButtonEvent(sender);
            }
        }

        /// <summary>
        /// ItemCheck is raised before the check state changes, so e.NewValue is the new state while
        /// the list still reports the old one. Unchecking a LUT named in any Presets row is vetoed
        /// by putting e.CurrentValue back after a warning; otherwise the new state is compared with
        /// the row's Selected flag and CheckChanges decides what dataModifiedEvent reports.
        /// </summary>
        private void lbTasteLuts_ItemCheck(object sender, ItemCheckEventArgs e)
        {

            if (loadingData)
                return;

            bool changesMade = false;

            foreach (PrinterConfigInstalledData.SelectedTasteLutsRow lut in this.pciData.SelectedTasteLuts.Rows)
            {
                if (lbTasteLuts.GetItemText(lbTasteLuts.Items[e.Index]) == lut.TasteLutID)
                {
                    if (e.NewValue == CheckState.Unchecked)
                    {
                        // Single quotes are doubled so that an ID such as a'b gives the valid
                        // filter TasteLutID = 'a''b'.
                        DataRow[] searchedLuts = this.pciData.Presets.Select("TasteLutID = '" + Convert.ToString(lut["TasteLutID"]).Replace("'", "''") + "'");

                        if (searchedLuts.Length > 0)
                        {
                            String message = LR.GetString("LR_PRINTER_LUT_DEPENDENCY");
                            GenericDialog.Show(this, message, LR.GetString("LR_PRESET_DEPENDENCY_FOUND"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Warning);
                            e.NewValue = e.CurrentValue;
                            return;
                        }
                    }
                    if ((lut.Selected == "F" && e.NewValue == CheckState.Unchecked) || (lut.Selected == "T" && e.NewValue == CheckState.Checked))
                        break;
                    else
                    {
                        changesMade = true;
                        break;
                    }
                }
            }

            CheckChanges(changesMade, e.Index);
        }

        /// <summary>
        /// Back and Next both validate with the message shown, copy the check states into the rows,
        /// then call AcceptChanges on pciData so the host receives it with its changes committed.
        /// </summary>
        private void cmdBack_Click(object sender, EventArgs e)
        {
            if (!validateFields(true))
                return;

            gatherChanges();

            this.pciData.AcceptChanges();

            if (backButtonEvent != null)
                backButtonEvent(sender, pciData);
        }

        private void cmdNext_Click(object sender, EventArgs e)
        {
            if (!validateFields(true))
                return;

            gatherChanges();

            this.pciData.AcceptChanges();

            if (nextButtonEvent != null)
                nextButtonEvent(sender, pciData);
        }

        /// <summary>
        /// When the clicked item alone shows no change, the other items are scanned too, so going
        /// back to the loaded state reports false and ends the modified state.
        /// </summary>
        private void CheckChanges(bool changesMade, int lutIndex)
        {
            if (!changesMade)
                changesMade = this.LutsHasChanges(lutIndex);
            
            if (changesMade)
            {
                if (this.dataModifiedEvent != null)
                    dataModifiedEvent(this, true);
            }
            else
                if (this.dataModifiedEvent != null)
                    dataModifiedEvent(this, false);
        }

        /// <summary>
        /// lutIndex is skipped because during ItemCheck that item still shows its old state, and
        /// the caller has already judged it from e.NewValue. Example: A is checked with row "T" and
        /// B is unchecked with row "F"; checking B reports true at once; unchecking B again matches
        /// "F", A still matches "T", so the result is false.
        /// </summary>
        private bool LutsHasChanges(int lutIndex)
        {
            bool changesMade = false;
            for (int i = 0; i < lbTasteLuts.Items.Count; i++)
            {
                foreach (PrinterConfigInstalledData.SelectedTasteLutsRow lut in this.pciData.SelectedTasteLuts.Rows)
                {
                    if (lbTasteLuts.GetItemText(lbTasteLuts.Items[i]) == lut.TasteLutID && i != lutIndex)
                    {
                        if ((lut.Selected == "F" && lbTasteLuts.GetItemCheckState(i) == CheckState.Unchecked) || (lut.Selected == "T" && lbTasteLuts.GetItemCheckState(i) == CheckState.Checked))
                            break;
                        else
                        {
                            changesMade = true;
                            break;
                        }
                    }
                }
            }
            return changesMade;
        }
    }
}
