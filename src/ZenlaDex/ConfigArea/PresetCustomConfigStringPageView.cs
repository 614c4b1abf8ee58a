namespace ZenlaDex.ConfigArea
{
    #region Using

    using ZenlaDex.Framework;
    using ZenlaDex.Pacs.Data;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Data;
    using System.Text;
    using System.Windows.Forms;

    #endregion


    /// <summary>
    /// PresetCustomConfigStringPageView allows administrator to enter a custom configuration string for a printer preset.
    /// </summary>
    public class PresetCustomConfigStringPageView : BasicPresetsConfigDetailsPageView
    {
        #region Fields

        /// <summary>
        /// Hides the base class logger so this page logs under its own type name.
        /// </summary>
        private new static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Decides which buttons show and whether value changes raise dataModifiedEvent; set by
        /// LoadPresetData.
        /// </summary>
        private PresetDetailsEditMode editMode;
        /// <summary>
        /// True while LoadPresetData fills the controls, so the CheckedChanged and TextChanged
        /// events it triggers are not reported as user edits.
        /// </summary>
        private bool loadingData;
        /// <summary>
        /// Detached copy of the data as it was passed in; it is never written to later.
        /// </summary>
        private PrinterConfigInstalledData originalPciData;
        /// <summary>
        /// The caller's own data set, not a copy, so trimming and edits here are visible to whoever
        /// passed it in.
        /// </summary>
        private PrinterConfigInstalledData newPciData;
        private PrinterConfigSupportedData pcsData;
        /// <summary>
        /// Reference of the one preset row kept in newPciData; every other row is deleted on load.
        /// </summary>
        private long targetPreset;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PresetCustomConfigStringPageView"/> class.
        /// </summary>
        public PresetCustomConfigStringPageView()
        {
            InitializeComponent();
        }

        #endregion

        #region Controls

        private System.Windows.Forms.Label stepLabel;
        private System.Windows.Forms.Label customConfigStringLabel;
        private System.Windows.Forms.TextBox customConfigStringTextBox;
        private System.Windows.Forms.CheckBox useConfigStringCheckbox;

        #endregion

        #region Methods

        /// <summary>
        /// Initializes this view.
        /// </summary>
        /// <returns>
        /// True if and only if the view is initialized successfully.
        /// </returns>
        public override bool Initialize()
        {
            if (!base.Initialize())
            {
                log.Error("Initialize(): call to base.Initialize() failed");
                return false;
            }

            Dock = DockStyle.Fill;
            BackColor = GuiColors.ConfigAreaBackground;

            stepLabel.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
            stepLabel.BackColor = GuiColors.ConfigAreaBackground;
            stepLabel.Font = GuiFonts.LargeRegular(this);
            stepLabel.AutoSize = true;

            customConfigStringLabel.BackColor = GuiColors.ConfigAreaBackground;
            customConfigStringLabel.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            customConfigStringLabel.AutoSize = true;

            customConfigStringTextBox.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            customConfigStringTextBox.ForeColor = GuiColors.ConfigAreaUserControlTextColor;
            // Provisional size only; FixLayout later stretches the text box to fill the left
            // panel.
            customConfigStringTextBox.Size = new Size(customConfigStringLabel.Width * 2, customConfigStringLabel.Height * 4);

            useConfigStringCheckbox.BackColor = GuiColors.ConfigAreaBackground;
            useConfigStringCheckbox.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
            useConfigStringCheckbox.AutoSize = true;
            return true;
        }

        #region Layout

        /// <summary>
        /// Sizes and locates child controls according to the current size of this control.
        /// </summary>
        protected override void LayoutChildControls()
        {
            // The base lays out the panels first, because FixLayout sizes the text box from
            // panelLeft's width and height.
            base.LayoutChildControls();
            FixLayout();
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if disposing</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor
        /// </summary>
        private void InitializeComponent()
        {
            this.stepLabel = new System.Windows.Forms.Label();
            this.customConfigStringLabel = new System.Windows.Forms.Label();
            this.customConfigStringTextBox = new System.Windows.Forms.TextBox();
            this.useConfigStringCheckbox = new System.Windows.Forms.CheckBox();
            this.panelLeft.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.stepLabel);
            this.panelLeft.Controls.Add(this.customConfigStringLabel);
            this.panelLeft.Controls.Add(this.customConfigStringTextBox);
            this.panelLeft.Controls.Add(this.useConfigStringCheckbox);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(731, 477);
            // 
            // panelRight
            // 
            this.panelRight.Location = new System.Drawing.Point(732, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(14, 477);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Location = new System.Drawing.Point(651, 488);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdNext
            // 
            this.cmdNext.Location = new System.Drawing.Point(571, 488);
            this.cmdNext.Name = "cmdNext";
            // 
            // cmdBack
            // 
            this.cmdBack.Location = new System.Drawing.Point(491, 488);
            this.cmdBack.Name = "cmdBack";
            this.cmdBack.Click += new System.EventHandler(this.cmdBack_Click);
            // 
            // cmdSave
            // 
            this.cmdSave.Location = new System.Drawing.Point(571, 488);
            this.cmdSave.Name = "cmdSave";
            this.cmdSave.Click += new System.EventHandler(this.cmdSave_Click);
            // 
            // cmdFinish
            // 
            this.cmdFinish.Location = new System.Drawing.Point(571, 488);
            this.cmdFinish.Name = "cmdFinish";
            this.cmdFinish.Click += new System.EventHandler(this.cmdFinish_Click);
            // 
            // stepLabel
            // 
            this.stepLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.stepLabel.Location = new System.Drawing.Point(0, 48);
            this.stepLabel.Name = "stepLabel";
            this.stepLabel.Size = new System.Drawing.Size(831, 23);
            this.stepLabel.TabIndex = 10;
            // 
            // customConfigStringLabel
            // 
            this.customConfigStringLabel.Location = new System.Drawing.Point(16, 80);
            this.customConfigStringLabel.Name = "customConfigStringLabel";
            this.customConfigStringLabel.TabIndex = 11;
            // 
            // customConfigStringTextBox
            // 
            this.customConfigStringTextBox.Location = new System.Drawing.Point(64, 144);
            this.customConfigStringTextBox.MaxLength = 255;
            this.customConfigStringTextBox.Multiline = true;
            this.customConfigStringTextBox.Name = "customConfigStringTextBox";
            this.customConfigStringTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.customConfigStringTextBox.Size = new System.Drawing.Size(100, 20);
            this.customConfigStringTextBox.TabIndex = 2;
            this.customConfigStringTextBox.Text = "";
            this.customConfigStringTextBox.TextChanged += new System.EventHandler(this.customConfigStringTextBox_TextChanged);
            // 
            // useConfigStringCheckbox
            // 
            this.useConfigStringCheckbox.Location = new System.Drawing.Point(48, 112);
            this.useConfigStringCheckbox.Name = "useConfigStringCheckbox";
            this.useConfigStringCheckbox.TabIndex = 1;
            this.useConfigStringCheckbox.CheckedChanged += new System.EventHandler(this.useConfigStringCheckbox_CheckedChanged);
            // 
            // PresetCustomConfigStringPageView
            // 
            this.ConfigProportion = 0.98;
            this.Name = "PresetCustomConfigStringPageView";
            this.Size = new System.Drawing.Size(746, 523);
            this.panelLeft.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Set the strings for the localized text elements
        /// </summary>
        void SetLRStrings()
        {
            // The step hint is replaced by LoadForm to suit the edit mode, so this text is only a
            // default.
            stepLabel.Text = LanguageResources.LR.GetString("LR_ADDING_PRESET_HINT", "7");
            customConfigStringLabel.Text = LanguageResources.LR.GetString("LR_CUSTOM_CONFIGURATION_STRING");
            // Cleared here and then refilled from the preset row in LoadEditData.
            customConfigStringTextBox.Text = "";
            useConfigStringCheckbox.Text = LanguageResources.LR.GetString("LR_USE_CUSTOM_CONFIG_STRING");
        }

        /// <summary>
        /// Fixes the layout.
        /// </summary>
        void FixLayout()
        {
            SuspendLayout();
            // Kept in line with the 0.98 set in InitializeComponent, because the base layout may
            // have changed it.
            ConfigProportion = 0.98;

            // Controls are stacked top to bottom, each one spaced below the previous, so they must
            // be placed in this order.
            stepLabel.Location = new Point(GuiUtilities.HorizontalSpacing,
                                           GuiUtilities.VerticalSpacing);
            useConfigStringCheckbox.Location = new Point(stepLabel.Left, stepLabel.Bottom + GuiUtilities.VerticalSpacing);
            customConfigStringLabel.Location = new Point(useConfigStringCheckbox.Left,
                                                         useConfigStringCheckbox.Bottom + GuiUtilities.VerticalSpacing);
            customConfigStringTextBox.Location = new Point(customConfigStringLabel.Left, customConfigStringLabel.Bottom + 5);
            // Fills the rest of panelLeft; for example a 731 wide panel with 10 spacing gives a
            // 711 wide box.
            customConfigStringTextBox.Size = new Size(panelLeft.Width - GuiUtilities.HorizontalSpacing * 2, panelLeft.Height - GuiUtilities.VerticalSpacing - customConfigStringTextBox.Top);

            if (!this.ContainsFocus)
            {
                useConfigStringCheckbox.Focus();
            }
            ResumeLayout();
        }

        /// <summary>
        /// Loads the supported printer data.
        /// </summary>
        /// <param name="printerConfigSupportedData">The printer config supported data.</param>
        public void LoadSupportedPrinterData(PrinterConfigSupportedData printerConfigSupportedData)
        {
            // The new instance is thrown away at once; only the reference from the caller is kept.
            pcsData = new PrinterConfigSupportedData();
            pcsData = printerConfigSupportedData;
        }

        ///<summary>
        /// Load Preset data in original and create a copy to edit
        ///</summary>
        ///<param name="printerConfigInstalledData">The printer config installed data.</param>
        ///<param name="editModeIn">The edit mode to know what operation is occuring.</param>
        public void LoadPresetData(PrinterConfigInstalledData printerConfigInstalledData, PresetDetailsEditMode editModeIn, long primaryPresetRef)
        {
            // Must stay true until LoadForm returns, or setting the checkbox and text would raise
            // dataModifiedEvent.
            loadingData = true;
            editMode = editModeIn;
            originalPciData = new PrinterConfigInstalledData();
            // The cast is needed because Copy returns the base DataSet type; the copy holds the
            // rows as passed in, before trimming.
            originalPciData = (PrinterConfigInstalledData)printerConfigInstalledData.Copy();
            targetPreset = primaryPresetRef;

            // Copy to a base PrinterConfigInstalledData
            newPciData = new PrinterConfigInstalledData();
            // Takes the caller's reference, not a copy, so LoadEditData deletes rows from the
            // caller's data.
            newPciData = printerConfigInstalledData;

            LoadForm();
            Dock = DockStyle.Fill;
            loadingData = false;
        }

        /// <summary>
        /// Loads the form.
        /// </summary>
        private void LoadForm()
        {
            SetLRStrings();

            // edit defaults for buttons
            cmdBack.Visible = false;
            // Save starts disabled; EnableSaveButton is how the parent turns it on.
            cmdSave.Enabled = false;

            // rebuild the step hint 
            string stepHint = LanguageResources.LR.GetString("LR_STEP_BLAH_OF_BLAH", "7", "7");

            // An edit mode not listed here leaves the controls empty, because LoadEditData is
            // never called.
            switch (editMode)
            {
                case PresetDetailsEditMode.EDIT:  // edit
                    // Editing saves in place, so there is no wizard step and no Back or Finish.
                    stepLabel.Text = ""; // no step hint for edit
                    cmdSave.Visible = true;
                    cmdFinish.Visible = false;
                    cmdBack.Visible = false;
                    LoadEditData();
                    break;

                case PresetDetailsEditMode.ADD:  // add
                    stepLabel.Text = LanguageResources.LR.GetString("LR_ADDING_A_NEW_PRESET") + ' ' + stepHint;
                    cmdFinish.Visible = true;
                    cmdBack.Visible = true;
                    cmdSave.Visible = false;
                    LoadEditData();
                    break;

                case PresetDetailsEditMode.COPY:  // copy
                    stepLabel.Text = LanguageResources.LR.GetString("LR_COPYING_PRESET") + ' ' + stepHint;
                    cmdFinish.Visible = true;
                    cmdBack.Visible = true;
                    cmdSave.Visible = false;
                    LoadEditData();
                    break;
            }
        }

        /// <summary>
        /// Loads the edit data.
        /// </summary>
        private void LoadEditData()
        {
            // Remove all but the target preset
            foreach (PrinterConfigInstalledData.PresetsRow row in newPciData.Presets.Rows)
            {
                // Presets[0] is then taken to be the target preset; if no row matches
                // targetPreset, that index fails.
                if (row.PresetRef != targetPreset)
                {
                    row.Delete();
                }
            }

            // Commits the deletions so the deleted rows leave the table before it is indexed by
            // position.
            newPciData.AcceptChanges();

            // The flag is stored as the string "T" or "F"; any other value unchecks the box.
            if (newPciData.Presets[0].HasCustomConfig == "T")
            {
                useConfigStringCheckbox.Checked = true;
            }
            else
            {
                useConfigStringCheckbox.Checked = false;
            }

            // The label and text box are enabled only while the custom string is switched on.
            customConfigStringLabel.Enabled = useConfigStringCheckbox.Checked;
            customConfigStringTextBox.Enabled = useConfigStringCheckbox.Checked;
            customConfigStringTextBox.Text = newPciData.Presets[0].CustomConfig;
        }

        /// <summary>
        /// Validate the fields for errors
        /// </summary>
        /// <param name="showMessage">if set to <c>true</c> [show message].</param>
        /// <returns>
        /// Boolean True if the validation is OK, false if not
        /// </returns>
        private bool validateFields(bool showMessage)
        {
            string messageText = LanguageResources.LR.GetString("LR_ENTER_REQUIRED_VALUES") + "\n\n";
            // Never filled, so this page always passes validation.
            string missingValues = "";

            if (missingValues != "")
            {
                if (showMessage)
                {
                    GenericDialog.Show(
                        this, messageText + missingValues,
                        LanguageResources.LR.GetString("LR_ERROR_MISSING_VALUES"),
                        GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Error
                        );
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Compare current values against old values to determine if a change was made.
        /// </summary>
        private void GatherChanges()
        {
            // A value is written only when it differs, so a column the user did not change gets no
            // row change.
            if (useConfigStringCheckbox.Checked)
            {
                if (newPciData.Presets[0].HasCustomConfig != "T")
                {
                    newPciData.Presets[0].HasCustomConfig = "T";
                }
            }
            else
            {
                if (newPciData.Presets[0].HasCustomConfig != "F")
                {
                    newPciData.Presets[0].HasCustomConfig = "F";
                }
            }

            // The text is stored even when the checkbox is off, so an unused string is kept.
            if (newPciData.Presets[0].CustomConfig != customConfigStringTextBox.Text)
            {
                newPciData.Presets[0].CustomConfig = customConfigStringTextBox.Text;
            }

        }

        /// <summary>
        /// Event handler for when the cancel button is clicked
        /// </summary>
        /// <param name="sender">Object source</param>
        /// <param name="e">The event arguments</param>
        void cmdCancel_Click(object sender, EventArgs e)
        {
            // call method to notify parent that cancel was selected
            if (cancelButtonEvent != null)
            {
                cancelButtonEvent(sender);
            }
        }

        /// <summary>
        /// Event handler for when the save button is clicked
        /// </summary>
        /// <param name="sender">Object source</param>
        /// <param name="e">The event arguments</param>
        void cmdSave_Click(object sender, EventArgs e)
        {
            // call method to notify parent that save was selected
            if (saveButtonEvent != null)
            {
                saveButtonEvent(sender);
            }
        }


        /// <summary>
        /// Event handler for when the back button is clicked
        /// </summary>
        /// <param name="sender">Object source</param>
        /// <param name="e">The event arguments</param>
        void cmdBack_Click(object sender, EventArgs e)
        {

            if (!validateFields(true))
            {
                return;
            }

            GatherChanges();
            // Commits the edits, so the row no longer reports itself as changed to the receiver.
            newPciData.AcceptChanges();

            // call method to notify parent that back was selected
            if (backButtonEvent != null)
            {
                backButtonEvent(sender, newPciData);
            }
        }

        /// <summary>
        /// Event handler for when the finish button is clicked
        /// </summary>
        /// <param name="sender">Object source</param>
        /// <param name="e">The event arguments</param>
        void cmdFinish_Click(object sender, EventArgs e)
        {
            if (!validateFields(true))
            {
                return;
            }

            GatherChanges();
            newPciData.AcceptChanges();

            // update to indicate, recommended preset that was selected is user created preset 
            newPciData.Presets[0].PresetRef = 0;
            newPciData.Presets[0].PresetRef = -1;

            // call method to notify parent that finish was selected
            if (finishButtonEvent != null)
            {
                finishButtonEvent(sender, newPciData);
            }
        }

        /// <summary>
        /// Enables the save button.
        /// </summary>
        /// <param name="enabled">if set to <c>true</c> [enabled].</param>
        public void EnableSaveButton(bool enabled)
        {
            cmdSave.Enabled = enabled;
        }

        /// <summary>
        /// Validates if there are any changes to commit
        /// </summary>
        /// <returns>The data or null if the fields are not valid</returns>
        public PrinterConfigInstalledData ValidateChanges()
        {
            // This first call does not show the dialog, so the General tab can be focused before
            // the message is shown by the second call.
            if (!validateFields(false))
            {
                if (this.tabFocusEvent != null)
                {
                    this.tabFocusEvent(this, (int)PrinterPreferenceTabItem.General);
                }

                validateFields(true);
                return null;
            }

            // Unlike Back and Finish, changes are not accepted here, so the caller can still see
            // the row as modified.
            GatherChanges();
            return newPciData;
        }

        /// <summary>
        /// Event handler for any value changed event
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        void general_configValueChangedEvent(object sender, EventArgs e)
        {
            // When not editing, changes are not reported and only the enabled state of the controls
            // is updated.
            if (!loadingData && editMode == PresetDetailsEditMode.EDIT)
            {
                // True when the checkbox or text differs from the values last stored in the row.
                bool displayModifiedLabel = false;

                if (useConfigStringCheckbox.Checked)
                {
                    if (newPciData.Presets[0].HasCustomConfig != "T")
                    {
                        displayModifiedLabel = true;
                    }
                }
                else
                {
                    if (newPciData.Presets[0].HasCustomConfig != "F")
                    {
                        displayModifiedLabel = true;
                    }
                }
                if (newPciData.Presets[0].CustomConfig != customConfigStringTextBox.Text)
                {
                    displayModifiedLabel = true;
                }


                customConfigStringLabel.Enabled = useConfigStringCheckbox.Checked;
                customConfigStringTextBox.Enabled = useConfigStringCheckbox.Checked;

                if (dataModifiedEvent != null)
                {
                    // Sent on every change, including false once the user restores the stored
                    // values.
                    dataModifiedEvent(this, displayModifiedLabel);
                }
            }
            else
            {
                // During loading nothing happens here; LoadEditData sets the enabled state itself.
                if (!loadingData)
                {
                    customConfigStringLabel.Enabled = useConfigStringCheckbox.Checked;
                    customConfigStringTextBox.Enabled = useConfigStringCheckbox.Checked;
                }
            }
        }

        /// <summary>
        /// Called when [checkedChanged] is fired.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void useConfigStringCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            general_configValueChangedEvent(sender, e);
        }

        /// <summary>
        /// Called when [textChanged] is fired.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void customConfigStringTextBox_TextChanged(object sender, EventArgs e)
        {
            general_configValueChangedEvent(sender, e);
        }
        #region Events

        /// <summary>
        /// Delegate for receiving cancel button event
        /// </summary>
        /// <param name="sender">The sender.</param>
        public delegate void CancelButtonEvent(System.Object sender);

        /// <summary>
        /// Cancel button event
        /// </summary>
        public event CancelButtonEvent cancelButtonEvent;

        /// <summary>
        /// Delegate for receiving finish button event
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="printerConfigInstalledData"> </param>
        public delegate void FinishButtonEvent(System.Object sender, PrinterConfigInstalledData printerConfigInstalledData);

        /// <summary>
        /// Finish button event
        /// </summary>
        public event FinishButtonEvent finishButtonEvent;

        /// <summary>
        /// Delegate for receiving back button event
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="printerConfigInstalledData"> </param>
        public delegate void BackButtonEvent(System.Object sender, PrinterConfigInstalledData printerConfigInstalledData);

        /// <summary>
        /// Back button event
        /// </summary>
        public event BackButtonEvent backButtonEvent;

        /// <summary>
        /// Delegate for receiving save button event
        /// </summary>
        /// <param name="sender">The sender.</param>
        public delegate void SaveButtonEvent(System.Object sender);

        /// <summary>
        /// Save button event
        /// </summary>
        public event SaveButtonEvent saveButtonEvent;

        /// <summary>
        /// Delegate for receiving general config value changed event
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="displayModifiedLabel">True if the modified indicator is to be displayed, otherwise false</param>
        public delegate void DataModifiedEvent(System.Object sender, bool displayModifiedLabel);

        /// <summary>
        /// Data modified event
        /// </summary>
        public event DataModifiedEvent dataModifiedEvent;

        /// <summary>
        /// Delegate for receiving data validation failure event
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="tabIndex">The tab Index, from <see cref="PrinterPreferenceTabItem"/></param>
        public delegate void TabFocusEvent(System.Object sender, int tabIndex);

        /// <summary>
        /// Tab focus event
        /// </summary>
        public event TabFocusEvent tabFocusEvent;
        #endregion

        #endregion
    }
}
