/*
 * Edits one printer preset's density settings (maximum, minimum, empty-space and border density,
 * plus whether borders are shown) as a page that appears both in the add/copy preset wizard and in
 * plain editing. LoadSupportedPrinterData must come before LoadPresetData, because loading reads
 * the printer's density range from row 0 of that data. LoadPresetData works on the caller's own
 * dataset and strips it down to the target preset, so every later read uses Presets[0]. While the
 * page is live, the four spinners keep each other's ranges in step, and in EDIT or COPY mode each
 * change is compared with the stored row and reported through dataModifiedEvent. Back and Next
 * copy the spinner values into the row, commit them and hand the dataset on, while ValidateChanges
 * returns it uncommitted for saving.
 */
#region

using System;
using System.Data;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Data;
using log4net;

#endregion

namespace ZenlaDex.ConfigArea
{
    public class PresetDensityPageView : BasicPresetsConfigDetailsPageView
    {
        /// <summary>
        /// Logger for this page; Initialize writes to it when the base class fails to initialize.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.PresetDensityPageView");
        /// <summary>
        /// True while LoadPresetData fills the controls, so the change handlers set ranges but
        /// neither report modifications nor toggle border visibility.
        /// </summary>
        private bool loadingData;

        /// <summary>
        /// Chooses the button set in LoadForm, and whether edits are compared and reported in
        /// general_configValueChangedEvent.
        /// </summary>
        private PresetDetailsEditMode editMode;
        private PrinterConfigInstalledData originalPciData;
        /// <summary>
        /// The dataset passed to LoadPresetData itself, not a copy, so removing rows and writing
        /// values here also changes the caller's object.
        /// </summary>
        private PrinterConfigInstalledData newPciData;
        /// <summary>
        /// Printer limits; only row 0 of AvailablePrinterData is read, for DensityMIN and
        /// DensityMAX.
        /// </summary>
        private PrinterConfigSupportedData pcsData;
        /// <summary>
        /// PresetRef of the preset to keep; every other preset row is deleted when data is loaded.
        /// </summary>
        private long targetPreset;

        public PresetDensityPageView()
        {
            this.InitializeComponent();
        }

        #region Events

        public delegate void CancelButtonEvent(object sender);

        public event CancelButtonEvent cancelButtonEvent;

        /// <summary>
        /// Subscribers get the dataset after this page's values have been written into it and
        /// committed.
        /// </summary>
        public delegate void NextButtonEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData);

        public event NextButtonEvent nextButtonEvent;

        public delegate void BackButtonEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData);

        public event BackButtonEvent backButtonEvent;

        public delegate void SaveButtonEvent(object sender);

        public event SaveButtonEvent saveButtonEvent;

        /// <summary>
        /// The flag is true when any control differs from the stored preset row, and false when all
        /// match again.
        /// </summary>
        public delegate void DataModifiedEvent(object sender, bool displayModifiedLabel);

        public event DataModifiedEvent dataModifiedEvent;

        /// <summary>
        /// ValidateChanges raises this with index 0 before it shows the missing-values dialog.
        /// </summary>
        public delegate void TabFocusEvent(object sender, int tabIndex);

        public event TabFocusEvent tabFocusEvent;

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns false and leaves the controls unstyled when the base class fails to initialize;
        /// otherwise it fills the parent and applies the configuration-area colors and fonts.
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

            this.stepLabel.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
            this.stepLabel.BackColor = GuiColors.ConfigAreaBackground;
            this.stepLabel.Font = GuiFonts.LargeRegular(this);

            this.maxDensityLabel.BackColor = GuiColors.ConfigAreaBackground;
            this.maxDensityLabel.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            this.maxDensityNumUpDown.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            this.maxDensityNumUpDown.ForeColor = GuiColors.ConfigAreaUserControlTextColor;

            this.minDensityLabel.BackColor = GuiColors.ConfigAreaBackground;
            this.minDensityLabel.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
            this.minDensityNumUpDown.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            this.minDensityNumUpDown.ForeColor = GuiColors.ConfigAreaUserControlTextColor;

            this.emptySpaceDensityLabel.BackColor = GuiColors.ConfigAreaBackground;
            this.emptySpaceDensityLabel.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
            this.emptySpaceDensityNumUpDown.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            this.emptySpaceDensityNumUpDown.ForeColor = GuiColors.ConfigAreaUserControlTextColor;

            this.borderDensityLabel.BackColor = GuiColors.ConfigAreaBackground;
            this.borderDensityLabel.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
            this.borderDensityNumUpDown.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            this.borderDensityNumUpDown.ForeColor = GuiColors.ConfigAreaUserControlTextColor;

            this.showBordersCheckBox.BackColor = GuiColors.ConfigAreaBackground;
            this.showBordersCheckBox.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;

            return true;
        }

        /// <summary>
        /// Every layout pass from the base class ends in FixLayout, so the designer positions below
        /// are always replaced by computed ones.
        /// </summary>
        protected override void LayoutChildControls()
        {
            base.LayoutChildControls();
            FixLayout();
        }

        /// <summary>
        /// Creates the spinners, labels and check box and adds them to panelLeft and panelRight,
        /// which come from the base class along with the command buttons. Save, Next and Finish
        /// share one position, and LoadForm makes only Next or Save visible depending on the mode.
        /// All other positions are temporary, because FixLayout moves the controls again.
        /// </summary>
        private void InitializeComponent()
        {
            this.stepLabel = new Label();
            this.maxDensityLabel = new Label();
            this.maxDensityNumUpDown = new NumericUpDown();
            this.minDensityLabel = new Label();
            this.minDensityNumUpDown = new NumericUpDown();
            this.emptySpaceDensityLabel = new Label();
            this.emptySpaceDensityNumUpDown = new NumericUpDown();
            this.borderDensityLabel = new Label();
            this.borderDensityNumUpDown = new NumericUpDown();
            this.showBordersCheckBox = new CheckBox();
            this.panelLeft.SuspendLayout();
            this.panelRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.maxDensityNumUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.minDensityNumUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceDensityNumUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.borderDensityNumUpDown)).BeginInit();
            this.SuspendLayout();

            // panelLeft.
            this.panelLeft.Controls.Add(this.stepLabel);
            this.panelLeft.Controls.Add(this.maxDensityLabel);
            this.panelLeft.Controls.Add(this.maxDensityNumUpDown);
            this.panelLeft.Controls.Add(this.minDensityLabel);
            this.panelLeft.Controls.Add(this.minDensityNumUpDown);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(347, 477);

            // panelRight
            this.panelRight.Controls.Add(this.emptySpaceDensityLabel);
            this.panelRight.Controls.Add(this.emptySpaceDensityNumUpDown);
            this.panelRight.Controls.Add(this.borderDensityLabel);
            this.panelRight.Controls.Add(this.borderDensityNumUpDown);
            this.panelRight.Controls.Add(this.showBordersCheckBox);
            this.panelRight.Location = new System.Drawing.Point(347, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(347, 477);
            // cmdCancel
            this.cmdCancel.Location = new System.Drawing.Point(599, 488);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Click += new EventHandler(this.cmdCancel_Click);
            // cmdNext
            this.cmdNext.Location = new System.Drawing.Point(519, 488);
            this.cmdNext.Name = "cmdNext";
            this.cmdNext.Click += new EventHandler(this.cmdNext_Click);
            // cmdBack
            this.cmdBack.Location = new System.Drawing.Point(439, 488);
            this.cmdBack.Name = "cmdBack";
            this.cmdBack.Click += new EventHandler(this.cmdBack_Click);
            // cmdSave
            this.cmdSave.Location = new System.Drawing.Point(519, 488);
            this.cmdSave.Name = "cmdSave";
            this.cmdSave.Click += new EventHandler(this.cmdSave_Click);
            // cmdFinish
            this.cmdFinish.Location = new System.Drawing.Point(519, 488);
            this.cmdFinish.Name = "cmdFinish";
            // stepLabel
            this.stepLabel.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                                                    | AnchorStyles.Right)));
            this.stepLabel.Location = new System.Drawing.Point(0, 72);
            this.stepLabel.Name = "stepLabel";
            this.stepLabel.AutoSize = true;
            this.stepLabel.TabIndex = 10;
            // maxDensityLabel
            this.maxDensityLabel.Location = new System.Drawing.Point(88, 160);
            this.maxDensityLabel.Name = "maxDensityLabel";
            this.maxDensityLabel.TabIndex = 11;
            this.maxDensityLabel.AutoSize = true;
            // maxDensityNumUpDown
            this.maxDensityNumUpDown.Location = new System.Drawing.Point(96, 216);
            this.maxDensityNumUpDown.Name = "maxDensityNumUpDown";
            this.maxDensityNumUpDown.TabIndex = 12;
            this.maxDensityNumUpDown.ValueChanged += new EventHandler(this.maxDensityNumUpDown_ValueChanged);
            this.maxDensityNumUpDown.Leave += new EventHandler(this.maxDensityNumUpDown_Leave);
            // minDensityLabel
            this.minDensityLabel.Location = new System.Drawing.Point(0, 0);
            this.minDensityLabel.Name = "minDensityLabel";
            this.minDensityLabel.TabIndex = 13;
            this.minDensityLabel.AutoSize = true;
            // minDensityNumUpDown
            this.minDensityNumUpDown.Location = new System.Drawing.Point(0, 0);
            this.minDensityNumUpDown.Name = "minDensityNumUpDown";
            this.minDensityNumUpDown.TabIndex = 14;
            this.minDensityNumUpDown.ValueChanged += new EventHandler(this.minDensityNumUpDown_ValueChanged);
            this.minDensityNumUpDown.Leave += new EventHandler(this.minDensityNumUpDown_Leave);
            // emptySpaceDensityLabel
            this.emptySpaceDensityLabel.Location = new System.Drawing.Point(64, 128);
            this.emptySpaceDensityLabel.Name = "emptySpaceDensityLabel";
            this.emptySpaceDensityLabel.TabIndex = 0;
            this.emptySpaceDensityLabel.AutoSize = true;
            // emptySpaceDensityNumUpDown
            this.emptySpaceDensityNumUpDown.Location = new System.Drawing.Point(24, 56);
            this.emptySpaceDensityNumUpDown.Name = "emptySpaceDensityNumUpDown";
            this.emptySpaceDensityNumUpDown.TabIndex = 1;
            this.emptySpaceDensityNumUpDown.ValueChanged += new EventHandler(this.emptySpaceDensityNumUpDown_ValueChanged);
            this.emptySpaceDensityNumUpDown.Leave += new EventHandler(this.emptySpaceDensityNumUpDown_Leave);
            // borderDensityLabel
            this.borderDensityLabel.Location = new System.Drawing.Point(16, 16);
            this.borderDensityLabel.Name = "borderDensityLabel";
            this.borderDensityLabel.TabIndex = 2;
            this.borderDensityLabel.AutoSize = true;
            // borderDensityNumUpDown
            this.borderDensityNumUpDown.Location = new System.Drawing.Point(0, 0);
            this.borderDensityNumUpDown.Name = "borderDensityNumUpDown";
            this.borderDensityNumUpDown.TabIndex = 3;
            this.borderDensityNumUpDown.ValueChanged += new EventHandler(this.borderDensityNumUpDown_ValueChanged);
            this.borderDensityNumUpDown.Leave += new EventHandler(this.borderDensityNumUpDown_Leave);
            // showBordersCheckBox
            this.showBordersCheckBox.Location = new System.Drawing.Point(0, 0);
            this.showBordersCheckBox.Name = "showBordersCheckBox";
            this.showBordersCheckBox.TabIndex = 4;
            this.showBordersCheckBox.CheckedChanged += new EventHandler(this.showBordersCheckBox_CheckedChanged);
            this.showBordersCheckBox.AutoSize = true;
            // PresetDensityPageView
            this.Name = "PresetDensityPageView";
            this.Size = new System.Drawing.Size(694, 523);
            this.panelLeft.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.maxDensityNumUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.minDensityNumUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceDensityNumUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.borderDensityNumUpDown)).EndInit();
            this.ResumeLayout(false);
        }


        /// <summary>
        /// LoadForm calls this first; in each of its three modes it then replaces the step label
        /// text, so the hint set here stays only in the default mode.
        /// </summary>
        private void SetLRStrings()
        {
            this.stepLabel.Text = LR.GetString("LR_ADDING_PRESET_HINT", "4");

            this.maxDensityLabel.Text = LR.GetString("LR_MAXIMUM_IMAGE_DENSITY");
            this.maxDensityNumUpDown.Text = "";
            this.minDensityLabel.Text = LR.GetString("LR_MINIMUM_IMAGE_DENSITY");
            this.minDensityNumUpDown.Text = "";
            this.emptySpaceDensityLabel.Text = LR.GetString("LR_EMPTY_IMAGE_SPACE_DENSITY");
            this.emptySpaceDensityNumUpDown.Text = "";
            this.borderDensityLabel.Text = LR.GetString("LR_IMAGE_BORDER_DENSITY");
            this.borderDensityNumUpDown.Text = "";
            this.showBordersCheckBox.Text = LR.GetString("LR_SHOW_IMAGE_BORDERS");
        }

        /// <summary>
        /// Stacks each control under the one before it, with a 5-pixel gap between a label and its
        /// spinner and one vertical spacing between groups. The empty-space label takes the max
        /// label's coordinates, but because it sits in panelRight the right column lines up with
        /// the left. Spinners are twice the Cancel button's width, and the border label is indented
        /// two horizontal spacings under the check box.
        /// </summary>
        private void FixLayout()
        {
            this.SuspendLayout();
            this.stepLabel.Location = new System.Drawing.Point(GuiUtilities.HorizontalSpacing, GuiUtilities.VerticalSpacing);

            this.maxDensityLabel.Location = new System.Drawing.Point(this.stepLabel.Left,
                                                                    this.stepLabel.Bottom + GuiUtilities.VerticalSpacing);

            this.maxDensityNumUpDown.Location = new System.Drawing.Point(this.maxDensityLabel.Left,
                                                                    this.maxDensityLabel.Bottom + 5);
            this.maxDensityNumUpDown.Size = new System.Drawing.Size(this.cmdCancel.Width * 2,
                                                                    this.maxDensityNumUpDown.Height);
            this.minDensityLabel.Location =
                new System.Drawing.Point(this.maxDensityNumUpDown.Left, this.maxDensityNumUpDown.Bottom + GuiUtilities.VerticalSpacing);
            this.minDensityNumUpDown.Location = new System.Drawing.Point(this.minDensityLabel.Left,
                                                                    this.minDensityLabel.Bottom + 5);
            this.minDensityNumUpDown.Size = this.maxDensityNumUpDown.Size;
            this.emptySpaceDensityLabel.Location = new System.Drawing.Point(this.maxDensityLabel.Location.X, this.maxDensityLabel.Location.Y);
            this.emptySpaceDensityNumUpDown.Location = new System.Drawing.Point(this.emptySpaceDensityLabel.Left,
                                                       this.emptySpaceDensityLabel.Bottom + 5);
            this.emptySpaceDensityNumUpDown.Size = this.maxDensityNumUpDown.Size;
            this.showBordersCheckBox.Location = new System.Drawing.Point(this.emptySpaceDensityNumUpDown.Left,
                                                                    this.emptySpaceDensityNumUpDown.Bottom + GuiUtilities.VerticalSpacing);
            this.borderDensityLabel.Location = new System.Drawing.Point(this.showBordersCheckBox.Left + GuiUtilities.HorizontalSpacing * 2, this.showBordersCheckBox.Bottom + 5);

            this.borderDensityNumUpDown.Location = new System.Drawing.Point(this.borderDensityLabel.Left, this.borderDensityLabel.Bottom + 5);
            this.borderDensityNumUpDown.Size = this.maxDensityNumUpDown.Size;

            // Resets the tab order on every layout so the keyboard moves through max, min, empty
            // space, show borders and then border density.
            this.maxDensityNumUpDown.TabIndex = 1;
            this.minDensityNumUpDown.TabIndex = 2;
            this.emptySpaceDensityNumUpDown.TabIndex = 3;
            this.showBordersCheckBox.TabIndex = 4;
            this.borderDensityNumUpDown.TabIndex = 5;
            // Focus moves to the max spinner only when nothing on this page already has it, so a
            // layout pass does not pull focus away from a control the user is in.
            if (!this.ContainsFocus)
            {
                this.maxDensityNumUpDown.Focus();
            }
            this.ResumeLayout();
        }

        /// <summary>
        /// Must run before LoadPresetData, because LoadEditData and SetupNew read row 0 of this
        /// data.
        /// </summary>
        public void LoadSupportedPrinterData(PrinterConfigSupportedData printerConfigSupportedData)
        {
            this.pcsData = new PrinterConfigSupportedData();
            this.pcsData = printerConfigSupportedData;
        }

        /// <summary>
        /// Ends by clearing loadingData, so only changes made after loading are reported.
        /// </summary>
        public void LoadPresetData(PrinterConfigInstalledData printerConfigInstalledData, PresetDetailsEditMode editModeIn,
                                    long primaryPresetRef)
        {
            this.loadingData = true;
            this.editMode = editModeIn;
            this.originalPciData = new PrinterConfigInstalledData();
            this.originalPciData = (PrinterConfigInstalledData)printerConfigInstalledData.Copy();

            this.targetPreset = primaryPresetRef;

            this.newPciData = new PrinterConfigInstalledData();
            this.newPciData = printerConfigInstalledData;

            this.LoadForm();
            this.Dock = DockStyle.Fill;
            this.loadingData = false;
        }

        /// <summary>
        /// Save is disabled on every load, and only EnableSaveButton enables it again. In ADD mode
        /// SetupNew fills empty density fields with defaults before LoadEditData reads them, while
        /// COPY keeps the copied preset's values. Any other mode loads no data and leaves the
        /// controls as they are.
        /// </summary>
        private void LoadForm()
        {
            SetLRStrings();
            this.cmdBack.Visible = false;
            this.cmdSave.Enabled = false;

            // The step text gets 4 and 7 as its two format arguments, and ADD and COPY append it
            // to their headings.
            string stepString = LR.GetString("LR_STEP_BLAH_OF_BLAH", "4", "7");

            switch (this.editMode)
            {
                case PresetDetailsEditMode.EDIT:
                    this.stepLabel.Text = "";
                    this.cmdSave.Visible = true;
                    this.cmdNext.Visible = false;
                    this.cmdBack.Visible = false;
                    this.LoadEditData();
                    break;
                case PresetDetailsEditMode.ADD:
                    this.stepLabel.Text = LR.GetString("LR_ADDING_A_NEW_PRESET") + " " + stepString;
                    this.cmdNext.Visible = true;
                    this.cmdBack.Visible = true;
                    this.cmdSave.Visible = false;
                    this.SetupNew();
                    this.LoadEditData();
                    break;
                case PresetDetailsEditMode.COPY:
                    this.stepLabel.Text = LR.GetString("LR_COPYING_PRESET") + " " + stepString;
                    this.cmdNext.Visible = true;
                    this.cmdBack.Visible = true;
                    this.cmdSave.Visible = false;
                    this.LoadEditData();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Deletes every preset row except the target and commits that, so Presets[0] is the target
        /// from here on; with no matching row, the Presets[0] reads below fail. Each spinner's
        /// Maximum and Minimum are set before its Value, so the value lands in a range that already
        /// holds it. Setting max and min fires their ValueChanged handlers, which narrow the other
        /// spinners' ranges even while loading. The min spinner's range is set again afterwards, so
        /// it keeps the full printer range.
        /// </summary>
        private void LoadEditData()
        {
            foreach (PrinterConfigInstalledData.PresetsRow presetRow in this.newPciData.Presets.Rows)
            {
                if (presetRow.PresetRef != this.targetPreset)
                {
                    presetRow.Delete();
                }
            }
            this.newPciData.AcceptChanges();
            maxDensityNumUpDown.Maximum = Convert.ToInt32(this.pcsData.AvailablePrinterData[0].DensityMAX);
            maxDensityNumUpDown.Minimum = Convert.ToInt32(this.pcsData.AvailablePrinterData[0].DensityMIN);
            maxDensityNumUpDown.Value = Convert.ToInt32(this.newPciData.Presets[0].DensityMaximum);
            minDensityNumUpDown.Maximum = Convert.ToInt32(this.pcsData.AvailablePrinterData[0].DensityMAX);
            minDensityNumUpDown.Minimum = Convert.ToInt32(this.pcsData.AvailablePrinterData[0].DensityMIN);
            minDensityNumUpDown.Value = Convert.ToInt32(this.newPciData.Presets[0].DensityMinimum);
            emptySpaceDensityNumUpDown.Maximum = Convert.ToInt32(this.newPciData.Presets[0].DensityMaximum);
            emptySpaceDensityNumUpDown.Minimum = Convert.ToInt32(this.newPciData.Presets[0].DensityMinimum);
            emptySpaceDensityNumUpDown.Value = Convert.ToInt32(this.newPciData.Presets[0].NonExpDensity);
            // Only the exact text "Y" counts as showing borders; any other value, including empty,
            // leaves the box unchecked and hides the border spinner and its label.
            if (this.newPciData.Presets[0].Trim == "Y")
            {
                showBordersCheckBox.Checked = true;
                borderDensityNumUpDown.Visible = true;
            }
            else
            {
                showBordersCheckBox.Checked = false;
                borderDensityNumUpDown.Visible = false;
            }
            borderDensityLabel.Visible = borderDensityNumUpDown.Visible;
            borderDensityNumUpDown.Maximum = Convert.ToInt32(this.newPciData.Presets[0].DensityMaximum);
            borderDensityNumUpDown.Minimum = Convert.ToInt32(this.newPciData.Presets[0].DensityMinimum);
            borderDensityNumUpDown.Value = Convert.ToInt32(this.newPciData.Presets[0].BorderDensity);
        }

        /// <summary>
        /// Picks the row whose PresetRef matches the target and falls back to Presets[0] if none
        /// does, since it runs before LoadEditData has removed the other rows.
        /// </summary>
        private void SetupNew()
        {
            // If any one of the four values is empty, all four are reset together, so a partly
            // filled new preset loses its other values. Both densities get the middle of the
            // printer range: printer max 300 and min 100 give 100 + (300-100)/2 = 200.
            PrinterConfigInstalledData.PresetsRow targetRow = this.newPciData.Presets[0];
            foreach (PrinterConfigInstalledData.PresetsRow presetRow in this.newPciData.Presets.Rows)
            {
                if (presetRow.PresetRef == this.targetPreset)
                {
                    targetRow = presetRow;
                }
            }
            if (targetRow.NonExpDensity == "" || targetRow.BorderDensity == "" ||
                targetRow.DensityMaximum == "" || targetRow.DensityMinimum == "")
            {
                targetRow.NonExpDensity =
                    Convert.ToString(Convert.ToInt32(this.pcsData.AvailablePrinterData[0].DensityMIN) +
                                        (Convert.ToInt32(this.pcsData.AvailablePrinterData[0].DensityMAX) -
                                        Convert.ToInt32(this.pcsData.AvailablePrinterData[0].DensityMIN)) / 2);
                targetRow.BorderDensity = targetRow.NonExpDensity;
                targetRow.DensityMaximum = this.pcsData.AvailablePrinterData[0].DensityMAX;
                targetRow.DensityMinimum = this.pcsData.AvailablePrinterData[0].DensityMIN;
            }
        }

        /// <summary>
        /// Builds the dialog text from a localized heading plus the collected error text. When
        /// showMessage is true, a dialog is shown before returning false; otherwise false is
        /// returned silently.
        /// </summary>
        private bool validateFields(bool showMessage)
        {
            string errorString = LR.GetString("LR_ENTER_REQUIRED_VALUES") + "\n\n";
            string currentError = "";
            if (currentError != "")
            {
                if (showMessage)
                {
                    GenericDialog.Show(this, errorString + currentError, LR.GetString("LR_ERROR_MISSING_VALUES"),
                        GenericDialog.GenericDialogButtons.Close, MessageBoxIcon.Error);
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes a column only when its stored text differs from the control's Value.ToString(),
        /// so matching columns are left as they are. Border density is written even when the border
        /// spinner is hidden, and the check box is stored as "Y" or "N".
        /// </summary>
        private void GatherChanges()
        {
            if (newPciData.Presets[0].DensityMaximum != maxDensityNumUpDown.Value.ToString())
            {
                newPciData.Presets[0].DensityMaximum = maxDensityNumUpDown.Value.ToString();
            }

            if (newPciData.Presets[0].DensityMinimum != minDensityNumUpDown.Value.ToString())
            {
                newPciData.Presets[0].DensityMinimum = minDensityNumUpDown.Value.ToString();
            }

            if (newPciData.Presets[0].NonExpDensity != emptySpaceDensityNumUpDown.Value.ToString())
            {
                newPciData.Presets[0].NonExpDensity = emptySpaceDensityNumUpDown.Value.ToString();
            }

            if (showBordersCheckBox.Checked)
            {
                if (newPciData.Presets[0].Trim != "Y")
                {
                    newPciData.Presets[0].Trim = "Y";
                }
            }
            else
            {
                if (newPciData.Presets[0].Trim != "N")
                {
                    newPciData.Presets[0].Trim = "N";
                }
            }

            if (newPciData.Presets[0].BorderDensity != borderDensityNumUpDown.Value.ToString())
            {
                newPciData.Presets[0].BorderDensity = borderDensityNumUpDown.Value.ToString();
            }
        }

        #region Event handling

        /// <summary>
        /// The handlers below call their events only when there is a subscriber, so with none a
        /// click does nothing.
        /// </summary>
        private void cmdCancel_Click(object sender, System.EventArgs e)
        {
            if (this.cancelButtonEvent != null)
            {
                this.cancelButtonEvent(sender);
            }
        }

        private void cmdSave_Click(object sender, System.EventArgs e)
        {
            if (this.saveButtonEvent != null)
            {
                this.saveButtonEvent(sender);
            }
        }

        /// <summary>
        /// Back and Next do the same work: validate with a dialog, copy values into the row, then
        /// AcceptChanges. After that commit the row reads as unchanged, and the receiver gets the
        /// new values as current data rather than as pending edits.
        /// </summary>
        private void cmdBack_Click(object sender, EventArgs e)
        {
            if (this.validateFields(true) == false)
            {
                return;
            }
            else
            {
                this.GatherChanges();
                this.newPciData.AcceptChanges();
                if (this.backButtonEvent != null)
                {
                    this.backButtonEvent(sender, this.newPciData);
                }
            }
        }

        private void cmdNext_Click(object sender, System.EventArgs e)
        {
            if (this.validateFields(true) == false)
            {
                return;
            }
            else
            {
                this.GatherChanges();
                this.newPciData.AcceptChanges();
                if (this.nextButtonEvent != null)
                {
                    this.nextButtonEvent(sender, this.newPciData);
                }
            }
        }


        /// <summary>
        /// LoadForm disables Save on every load; this method is how a caller enables it again.
        /// </summary>
        public void EnableSaveButton(bool enabled)
        {
            this.cmdSave.Enabled = enabled;
        }

        /// <summary>
        /// Returns null when validation fails, after first raising tabFocusEvent so the owner can
        /// bring this page forward before the dialog opens. On success the values are gathered
        /// without AcceptChanges, so unlike Back and Next the row stays modified for the caller to
        /// save.
        /// </summary>
        public PrinterConfigInstalledData ValidateChanges()
        {
            if (this.validateFields(false) == false)
            {
                if (tabFocusEvent != null)
                {
                    tabFocusEvent(this, 0);
                }
                this.validateFields(true);
                return null;
            }
            else
            {
                this.GatherChanges();
                return this.newPciData;
            }


        }

        /// <summary>
        /// Returns at once during loading. In ADD mode it only keeps the border spinner and label
        /// visible in step with the check box, and reports nothing. In EDIT and COPY it compares
        /// each control with the row as text, for example a spinner at 201 against a stored "200",
        /// and sends the combined result. Because every field is checked each time, moving a value
        /// back to its stored number sends false.
        /// </summary>
        private void general_configValueChangedEvent(object sender, System.EventArgs e)
        {
            if (this.loadingData || (this.editMode == PresetDetailsEditMode.ADD))
            {
                if (this.loadingData == false)
                {
                    borderDensityNumUpDown.Visible = showBordersCheckBox.Checked;
                    borderDensityLabel.Visible = borderDensityNumUpDown.Visible;
                }
                return;
            }


            bool changed = false;

            if (this.newPciData.Presets[0].DensityMaximum != maxDensityNumUpDown.Value.ToString())
            {
                changed = true;
            }

            if (this.newPciData.Presets[0].DensityMinimum != minDensityNumUpDown.Value.ToString())
            {
                changed = true;
            }

            if (this.newPciData.Presets[0].NonExpDensity != emptySpaceDensityNumUpDown.Value.ToString())
            {
                changed = true;
            }

            if (this.newPciData.Presets[0].BorderDensity != borderDensityNumUpDown.Value.ToString())
            {
                changed = true;
            }

            if (showBordersCheckBox.Checked)
            {
                if (this.newPciData.Presets[0].Trim != "Y")
                {
                    changed = true;
                }
            }
            else
            {
                if (this.newPciData.Presets[0].Trim != "N")
                {
                    changed = true;
                }
            }

            // Border visibility follows the check box live, not only when data is loaded.
            borderDensityNumUpDown.Visible = showBordersCheckBox.Checked;
            borderDensityLabel.Visible = borderDensityNumUpDown.Visible;
            if (this.dataModifiedEvent != null)
            {
                this.dataModifiedEvent(this, changed);
            }
        }

        /// <summary>
        /// Makes the max value the upper bound for the min, empty-space and border spinners. When
        /// NumericUpDown gets a new Maximum below its current Value it pulls the Value down, which
        /// raises that spinner's own ValueChanged. For example, with empty space at 240, lowering
        /// max to 230 moves empty space to 230.
        /// </summary>
        private void maxDensityNumUpDown_ValueChanged(object sender, System.EventArgs e)
        {
            emptySpaceDensityNumUpDown.Maximum = maxDensityNumUpDown.Value;
            borderDensityNumUpDown.Maximum = maxDensityNumUpDown.Value;
            minDensityNumUpDown.Maximum = maxDensityNumUpDown.Value;
            this.general_configValueChangedEvent(sender, e);
        }

        /// <summary>
        /// The same cross-link from below: min becomes the lower bound of the max, empty-space and
        /// border spinners, and any of them lying below it is raised to it.
        /// </summary>
        private void minDensityNumUpDown_ValueChanged(object sender, System.EventArgs e)
        {
            emptySpaceDensityNumUpDown.Minimum = minDensityNumUpDown.Value;
            maxDensityNumUpDown.Minimum = minDensityNumUpDown.Value;
            borderDensityNumUpDown.Minimum = minDensityNumUpDown.Value;
            this.general_configValueChangedEvent(sender, e);
        }

        private void emptySpaceDensityNumUpDown_ValueChanged(object sender, EventArgs e)
        {
            this.general_configValueChangedEvent(sender, e);
        }

        private void borderDensityNumUpDown_ValueChanged(object sender, EventArgs e)
        {
            this.general_configValueChangedEvent(sender, e);
        }

        private void showBordersCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            this.general_configValueChangedEvent(sender, e);
        }

        /// <summary>
        /// On leaving the control, the value is pulled back inside the spinner's current Minimum
        /// and Maximum: the upper bound is checked first, and the method returns after one
        /// correction. The three Leave handlers below do the same for their own spinners.
        /// </summary>
        private void maxDensityNumUpDown_Leave(object sender, EventArgs e)
        {
            if (maxDensityNumUpDown.Value > maxDensityNumUpDown.Maximum)
            {
                maxDensityNumUpDown.Value = maxDensityNumUpDown.Maximum;
                return;
            }
            if (maxDensityNumUpDown.Value < maxDensityNumUpDown.Minimum)
            {
                maxDensityNumUpDown.Value = maxDensityNumUpDown.Minimum;
                return;
            }
        }

        private void minDensityNumUpDown_Leave(object sender, EventArgs e)
        {
            if (minDensityNumUpDown.Value > minDensityNumUpDown.Maximum)
            {
                minDensityNumUpDown.Value = minDensityNumUpDown.Maximum;
                return;
            }
            if (minDensityNumUpDown.Value < minDensityNumUpDown.Minimum)
            {
                minDensityNumUpDown.Value = minDensityNumUpDown.Minimum;
                return;
            }
        }

        private void emptySpaceDensityNumUpDown_Leave(object sender, EventArgs e)
        {
            if (emptySpaceDensityNumUpDown.Value > emptySpaceDensityNumUpDown.Maximum)
            {
                emptySpaceDensityNumUpDown.Value = emptySpaceDensityNumUpDown.Maximum;
                return;
            }
            if (emptySpaceDensityNumUpDown.Value < emptySpaceDensityNumUpDown.Minimum)
            {
                emptySpaceDensityNumUpDown.Value = emptySpaceDensityNumUpDown.Minimum;
                return;
            }
        }

        private void borderDensityNumUpDown_Leave(object sender, EventArgs e)
        {
            if (borderDensityNumUpDown.Value > borderDensityNumUpDown.Maximum)
            {
                borderDensityNumUpDown.Value = borderDensityNumUpDown.Maximum;
                return;
            }
            if (borderDensityNumUpDown.Value < borderDensityNumUpDown.Minimum)
            {
                borderDensityNumUpDown.Value = borderDensityNumUpDown.Minimum;
                return;
            }
        }

        #endregion

        private Label stepLabel;
        private Label maxDensityLabel;
        private NumericUpDown maxDensityNumUpDown;
        private Label minDensityLabel;
        private NumericUpDown minDensityNumUpDown;
        private Label emptySpaceDensityLabel;
        private NumericUpDown emptySpaceDensityNumUpDown;
        private Label borderDensityLabel;
        private NumericUpDown borderDensityNumUpDown;
        private CheckBox showBordersCheckBox;
        /// <summary>
        /// Designer component container; it is disposed in Dispose when disposing is true and it is
        /// not null.
        /// </summary>
        private System.ComponentModel.Container components = null;
    }
}
