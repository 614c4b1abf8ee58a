/*
 * Lets the user view or fill in a printer preset's name, printer, modality and default
 * colour/grayscale flags in an edit, add or copy mode, and hands the result to its host through
 * events. Initialize must run first, because it styles the controls and fills the radio array that
 * loading and Next read. LoadPresetData keeps an independent copy of the dataset for lookups and
 * works on the caller's own dataset, which it trims or clears down to one preset row and then
 * shows in the controls. While the user edits, each change is compared with that row and reported
 * through dataModifiedEvent. Next builds or updates the row and raises nextButtonEvent, while the
 * host's save path calls ValidateChanges to get the updated dataset or null.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex;
using ZenlaDex.Framework;
using log4net;
using ZenlaDex.Pacs.Data;

namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// Summary description for PresetDetailsMainPageView.
	/// </summary>
	public class PresetDetailsMainPageView : BasicPresetsConfigDetailsPageView
	{
		#region Logging
		
		/// <summary>
		/// Logger named after this view; used only when base initialization fails.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger ( "ZenlaDex.ConfigArea.PresetDetailsMainPageView");

		#endregion
        
        #region Events

        // This is for "Cancel" button
        public delegate void CancelButtonEvent(object sender);
        /// <summary>
        /// Raised by the Cancel button with the clicked button as sender; the view itself discards
        /// nothing.
        /// </summary>
        public event CancelButtonEvent cancelButtonEvent;

        // This is for "Next" button
        public delegate void NextButtonEvent(object sender, long printerAeRef, PrinterConfigInstalledData printerConfigInstalledData);
        /// <summary>
        /// Raised after a successful Next with the AeRef found for the selected printer name (0 if
        /// none matched) and the working dataset.
        /// </summary>
        public event NextButtonEvent nextButtonEvent;

        // This is for "Modality" combo box
        public delegate void ModalityUpdateEvent(object sender, string newModality);
        /// <summary>
        /// Raised when the selected modality changes outside loading, in add and copy modes only.
        /// </summary>
        public event ModalityUpdateEvent modalityUpdateEvent;

        // This is for "Save" button
        public delegate void SaveButtonEvent(object sender);
        /// <summary>
        /// Raised by Save; the host is expected to call ValidateChanges to obtain the data.
        /// </summary>
        public event SaveButtonEvent saveButtonEvent;

        // This is for data save events
        public delegate void DataModifiedEvent(object sender, bool displayModifiedLabel);
        /// <summary>
        /// The flag is true when any control differs from the working preset row, false when all
        /// match.
        /// </summary>
        public event DataModifiedEvent dataModifiedEvent;

        // This is for tab focus events
        public delegate void TabFocusEvent(object sender, int tabIndex);
        /// <summary>
        /// Raised with tab index 0 by ValidateChanges just before the validation dialog is shown.
        /// </summary>
        public event TabFocusEvent tabFocusEvent;

        #endregion

        #region Member variables
        
        /// <summary>
        /// Shows the mode heading and step text; empty in edit mode.
        /// </summary>
        private System.Windows.Forms.Label stepLabel;
		/// <summary>
		/// Maps to the preset's IsMonoDefault flag, "T" when checked and "F" otherwise.
		/// </summary>
		private System.Windows.Forms.CheckBox defaultGrayscaleCheckBox;
		/// <summary>
		/// Maps to the preset's IsColourDefault flag, "T" when checked and "F" otherwise.
		/// </summary>
		private System.Windows.Forms.CheckBox defaultColourCheckBox;
        private System.Windows.Forms.Label presetNameLabel;
        private System.Windows.Forms.TextBox presetNameTextBox;
        private System.Windows.Forms.Label printerLabel;
        private System.Windows.Forms.ComboBox printerComboBox;
        private System.Windows.Forms.Label modalityLabel;
		/// <summary>
		/// Drop-down list of distinct modalities, filled either from the selected formats of the
		/// working data or from the chosen printer's rows.
		/// </summary>
		private System.Windows.Forms.ComboBox modalityComboBox;

        // Copiing
        private System.Windows.Forms.RadioButton userPresetRadioButton;
        /// <summary>
        /// Visible only in copy mode; decides whether the copy is stored under the user profile ID
        /// or under "system".
        /// </summary>
        private System.Windows.Forms.RadioButton systemPresetRadioButton;
        /// <summary>
        /// Index 0 is the user radio and index 1 the system radio; filled in Initialize, so it
        /// holds nulls until then.
        /// </summary>
        readonly RadioButton[] arrRadio = new RadioButton[2];

        // Editable Data
		private PresetDetailsEditMode editMode;
        /// <summary>
        /// True while LoadPresetData fills the controls, so the change handlers do not report the
        /// program's own writes as user edits.
        /// </summary>
        private bool loadingData;
		/// <summary>
		/// Independent copy of the dataset passed in; used to list printers, map printer names to
		/// AeRef and check preset names for duplicates.
		/// </summary>
		private PrinterConfigInstalledData originalPciData;
		/// <summary>
		/// Same object as the dataset passed to LoadPresetData, so trimming, clearing and field
		/// writes here are visible to the caller.
		/// </summary>
		private PrinterConfigInstalledData newPciData;

        // Used with copying presets
		private long targetPreset;
        /// <summary>
        /// Set only by the four-argument LoadPresetData overload; an empty value in copy or add
        /// mode falls back to "system".
        /// </summary>
        private string userProfileGUID;

        /// <summary>
        /// Never assigned beyond null here, so Dispose skips it.
        /// </summary>
        private readonly System.ComponentModel.Container components = null;
		
		#endregion
		
		#region Constructor
		
		public PresetDetailsMainPageView()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		
		#endregion
		#region Dispose

        /// <summary>
        /// Releases the designer container when disposing, then lets the base class release the
        /// rest.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
			base.Dispose( disposing );
		}
		#endregion
		
		#region Public Methods

		/// <summary>
		/// Returns false without styling anything if the base class fails to initialize; must
		/// succeed before LoadPresetData, because copy mode indexes arrRadio.
		/// </summary>
		public override bool Initialize()
		{
			if (!base.Initialize())
			{
				log.Error ("Initialize(): call to base.Initialize() failed");
				return false;
			}

			// basic styling
			this.Dock = System.Windows.Forms.DockStyle.Fill;
			// Labels and check boxes use the area background, while input boxes get the
			// user-control colours so they stand out.
			this.BackColor = GuiColors.ConfigAreaBackground;

			// those in the panelLeft in the original VB version
			this.stepLabel.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
			this.stepLabel.BackColor = GuiColors.ConfigAreaBackground;
			this.stepLabel.Font = GuiFonts.LargeRegular(this);
            // AutoSize lets FixLayout stack the next control under each label's real Bottom.
            this.stepLabel.AutoSize = true;

            this.defaultGrayscaleCheckBox.BackColor = GuiColors.ConfigAreaBackground;
            this.defaultGrayscaleCheckBox.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            this.defaultGrayscaleCheckBox.AutoSize = true;

            this.defaultColourCheckBox.BackColor = GuiColors.ConfigAreaBackground;
            this.defaultColourCheckBox.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            this.defaultColourCheckBox.AutoSize = true;

			this.presetNameLabel.BackColor = GuiColors.ConfigAreaBackground;
			this.presetNameLabel.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
            this.presetNameLabel.AutoSize = true;

			this.presetNameTextBox.BackColor = GuiColors.ConfigAreaUserControlBackColor;
			this.presetNameTextBox.ForeColor = GuiColors.ConfigAreaUserControlTextColor;

			this.modalityLabel.BackColor = GuiColors.ConfigAreaBackground;
			this.modalityLabel.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
            this.modalityLabel.AutoSize = true;
			
			this.modalityComboBox.BackColor = GuiColors.ConfigAreaUserControlBackColor;
			this.modalityComboBox.ForeColor = GuiColors.ConfigAreaUserControlTextColor;

			this.printerLabel.BackColor = GuiColors.ConfigAreaBackground;
			this.printerLabel.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
            this.printerLabel.AutoSize = true;

			this.printerComboBox.BackColor = GuiColors.ConfigAreaUserControlBackColor;
			this.printerComboBox.ForeColor = GuiColors.ConfigAreaUserControlTextColor;

            this.userPresetRadioButton.BackColor = GuiColors.ConfigAreaBackground;
            this.userPresetRadioButton.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
            this.userPresetRadioButton.AutoSize = true;

            this.systemPresetRadioButton.BackColor = GuiColors.ConfigAreaBackground;
            this.systemPresetRadioButton.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
            this.systemPresetRadioButton.AutoSize = true;

            // radio arrays for easier manipulating
            arrRadio[0] = userPresetRadioButton;
            arrRadio[1] = systemPresetRadioButton;

			return true;
		}

		/// <summary>
		/// Each layout pass re-runs FixLayout, which reads editMode, so the positions follow the
		/// mode loaded last.
		/// </summary>
		protected override void LayoutChildControls()
		{
			base.LayoutChildControls ();
			FixLayout();
		}
		#endregion
				
		#region Windows Forms Designer

		/// <summary>
		/// Designer positions are placeholders; FixLayout replaces most locations and tab orders at
		/// layout time.
		/// </summary>
		private void InitializeComponent()
		{
			this.stepLabel = new System.Windows.Forms.Label();
			this.presetNameLabel = new System.Windows.Forms.Label();
			this.presetNameTextBox = new System.Windows.Forms.TextBox();
			this.printerLabel = new System.Windows.Forms.Label();
			this.modalityLabel = new System.Windows.Forms.Label();
			this.modalityComboBox = new System.Windows.Forms.ComboBox();
			this.printerComboBox = new System.Windows.Forms.ComboBox();
			this.defaultColourCheckBox = new System.Windows.Forms.CheckBox();
			this.defaultGrayscaleCheckBox = new System.Windows.Forms.CheckBox();
            this.userPresetRadioButton = new System.Windows.Forms.RadioButton();
            this.systemPresetRadioButton = new System.Windows.Forms.RadioButton();
			this.panelLeft.SuspendLayout();
			this.panelRight.SuspendLayout();
			this.SuspendLayout();

            //  panelLeft
            this.panelLeft.Controls.Add(this.stepLabel);
			this.panelLeft.Controls.Add(this.presetNameLabel);
			this.panelLeft.Controls.Add(this.presetNameTextBox);
			this.panelLeft.Controls.Add(this.printerLabel);
			this.panelLeft.Controls.Add(this.printerComboBox);
			this.panelLeft.Controls.Add(this.modalityLabel);
			this.panelLeft.Controls.Add(this.modalityComboBox);            
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(411, 477);
            
            // panelRight
            this.panelRight.Controls.Add(this.userPresetRadioButton);
            this.panelRight.Controls.Add(this.systemPresetRadioButton);
            this.panelRight.Controls.Add(this.defaultColourCheckBox);
            this.panelRight.Controls.Add(this.defaultGrayscaleCheckBox);
			this.panelRight.Location = new System.Drawing.Point(411, 0);
			this.panelRight.Name = "panelRight";
			this.panelRight.Size = new System.Drawing.Size(411, 477);
			
			// 
			// cmdCancel
			// 
			this.cmdCancel.Location = new System.Drawing.Point(727, 488);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// cmdNext
			// 
			this.cmdNext.Location = new System.Drawing.Point(647, 488);
			this.cmdNext.Name = "cmdNext";
			this.cmdNext.Click += new System.EventHandler(this.cmdNext_Click);
			// 
			// cmdBack
			// 
			this.cmdBack.Location = new System.Drawing.Point(567, 488);
			this.cmdBack.Name = "cmdBack";
			// 
			// cmdSave
			// 
			this.cmdSave.Location = new System.Drawing.Point(647, 488);
			this.cmdSave.Name = "cmdSave";
			this.cmdSave.Click += new System.EventHandler(this.cmdSave_Click);
			// 
			// cmdFinish
			// 
			this.cmdFinish.Location = new System.Drawing.Point(647, 488);
			this.cmdFinish.Name = "cmdFinish";
			// 
			// stepLabel
			// 
			this.stepLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.stepLabel.Location = new System.Drawing.Point(104, 64);
			this.stepLabel.Name = "stepLabel";
			this.stepLabel.Size = new System.Drawing.Size(82, 23);
			this.stepLabel.TabIndex = 10;
			// 
			// presetNameLabel
			// 
			this.presetNameLabel.Location = new System.Drawing.Point(8, 88);
			this.presetNameLabel.Name = "presetNameLabel";
			this.presetNameLabel.TabIndex = 11;
			// 
			// presetNameTextBox
			// 
			this.presetNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.presetNameTextBox.Location = new System.Drawing.Point(8, 24);
			this.presetNameTextBox.MaxLength = 64;
			this.presetNameTextBox.Name = "presetNameTextBox";
			this.presetNameTextBox.Size = new System.Drawing.Size(75, 22);
			this.presetNameTextBox.TabIndex = 12;
			this.presetNameTextBox.Text = "";
			this.presetNameTextBox.TextChanged += new System.EventHandler(this.generalText_configValueChangedEvent);
			// 
			// printerLabel
			//
			this.printerLabel.Location = new System.Drawing.Point(0, 0);
			this.printerLabel.Name = "printerLabel";
			this.printerLabel.TabIndex = 13;
			// 
			// modalityLabel
			// 
			this.modalityLabel.Location = new System.Drawing.Point(24, 152);
			this.modalityLabel.Name = "modalityLabel";
			this.modalityLabel.TabIndex = 14;
			// 
			// modalityComboBox
			// 
			this.modalityComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.modalityComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.modalityComboBox.Location = new System.Drawing.Point(232, 88);
			this.modalityComboBox.MaxLength = 1;
			this.modalityComboBox.Name = "modalityComboBox";
			this.modalityComboBox.Size = new System.Drawing.Size(103, 22);
			this.modalityComboBox.TabIndex = 15;
			this.modalityComboBox.SelectedValueChanged += new System.EventHandler(this.modalityComboBox_SelectedValueChanged);
			// 
			// printerComboBox
			// 
			this.printerComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.printerComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.printerComboBox.Location = new System.Drawing.Point(160, 200);
			this.printerComboBox.Name = "printerComboBox";
			this.printerComboBox.Size = new System.Drawing.Size(103, 22);
			this.printerComboBox.TabIndex = 13;
			this.printerComboBox.SelectedIndexChanged += new System.EventHandler(this.printerComboBox_SelectedIndexChanged);
			// 
			// defaultColourCheckBox
			// 
            this.defaultColourCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.defaultColourCheckBox.Location = new System.Drawing.Point(152, 64);
            this.defaultColourCheckBox.Name = "defaultColourCheckBox";
            this.defaultColourCheckBox.Size = new System.Drawing.Size(86, 24);
            this.defaultColourCheckBox.TabIndex = 3;
            this.defaultColourCheckBox.CheckedChanged += new EventHandler(this.defaultColorCheckBox_CheckedChanged);
			// 
			// defaultGrayscaleCheckBox
			// 
            this.defaultGrayscaleCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.defaultGrayscaleCheckBox.Location = new System.Drawing.Point(144, 104);
            this.defaultGrayscaleCheckBox.Name = "defaultGrayscaleCheckBox";
            this.defaultGrayscaleCheckBox.Size = new System.Drawing.Size(86, 24);
            this.defaultGrayscaleCheckBox.TabIndex = 3;
			this.defaultGrayscaleCheckBox.CheckedChanged += new EventHandler(this.defaultGrayscaleCheckBox_CheckedChanged);
            // 
            // userPresetRadioButton
            //
            this.userPresetRadioButton.Location = new System.Drawing.Point(144, 32);
            this.userPresetRadioButton.Name = "userPresetRadioButton";
            this.userPresetRadioButton.TabIndex = 0;
            // 
            // systemPresetRadioButton
            //
            this.systemPresetRadioButton.Location = new System.Drawing.Point(144, 144);
            this.systemPresetRadioButton.Name = "systemPresetRadioButton";
            this.systemPresetRadioButton.TabIndex = 1;
			// 
			// PresetDetailsMainPageView
			//  
			this.Name = "PresetDetailsMainPageView";
			this.Size = new System.Drawing.Size(822, 523);
			this.panelLeft.ResumeLayout(false);
			this.panelRight.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
				
		#region Private Methods

		/// <summary>
		/// Loads the localized captions and also clears the name box and both combo texts, so each
		/// load starts with empty values before the mode-specific fill.
		/// </summary>
		private void SetLRStrings()
		{
            this.presetNameLabel.Text = LanguageResources.LR.GetString("LR_PRESET_NAME");
			this.presetNameTextBox.Text = "";
            this.printerLabel.Text = LanguageResources.LR.GetString("LR_PRINTER");
			this.printerComboBox.Text = "";
			this.modalityLabel.Text = LanguageResources.LR.GetString("LR_MODALITY");
            this.userPresetRadioButton.Text = LanguageResources.LR.GetString("LR_COPY_PRESET_TO_USER");
            this.modalityComboBox.Text = "";
            this.defaultColourCheckBox.Text = LanguageResources.LR.GetString("LR_USE_AS_DEFAULT_COLOR_PRESET_PRINTER");
            this.defaultGrayscaleCheckBox.Text = LanguageResources.LR.GetString("LR_USE_AS_DEFAULT_GRAYSCALE_PRESET");
            this.systemPresetRadioButton.Text = LanguageResources.LR.GetString("LR_COPY_PRESET_TO_SYSTEM");
        }

		/// <summary>
		/// Stacks the left-panel controls top-down from the step label, each label followed by its
		/// input 5 pixels below and each pair separated by the standard vertical spacing.
		/// </summary>
		private void FixLayout()
		{
			this.SuspendLayout();

			this.stepLabel.Location = new System.Drawing.Point(GuiUtilities.HorizontalSpacing, GuiUtilities.VerticalSpacing);
			this.presetNameLabel.Location = new System.Drawing.Point(GuiUtilities.HorizontalSpacing, this.stepLabel.Bottom + GuiUtilities.VerticalSpacing);
			this.presetNameTextBox.Location = new System.Drawing.Point(this.presetNameLabel.Left, this.presetNameLabel.Bottom + 5);
			// Sized from panelRight's width minus a margin on each side; the printer and modality
			// combos copy this width.
			this.presetNameTextBox.Width = this.panelRight.Width - (GuiUtilities.HorizontalSpacing * 2);

			this.printerLabel.Location = new System.Drawing.Point(this.presetNameTextBox.Left, this.presetNameTextBox.Bottom + GuiUtilities.VerticalSpacing);
            this.printerComboBox.Location = new System.Drawing.Point(this.printerLabel.Left, this.printerLabel.Bottom + 5);
			this.printerComboBox.Width = this.presetNameTextBox.Width;

			this.modalityLabel.Location = new System.Drawing.Point(this.printerComboBox.Left, this.printerComboBox.Bottom + GuiUtilities.VerticalSpacing);
			this.modalityComboBox.Location = new System.Drawing.Point(this.modalityLabel.Left, this.modalityLabel.Bottom + 5);
			this.modalityComboBox.Width = this.presetNameTextBox.Width;

			// Tab order runs name, printer, modality, then the right-panel controls numbered by
			// mode below.
			this.presetNameTextBox.TabIndex = 1;
			this.printerComboBox.TabIndex = 2;
            this.modalityComboBox.TabIndex = 3;

            // COPY MODE   \\
            if (editMode == PresetDetailsEditMode.COPY)
            {
                // The radios sit in panelRight, so copying the text box's location aligns them at
                // the same offset inside the other panel.
                this.userPresetRadioButton.Location = this.presetNameTextBox.Location;
                this.systemPresetRadioButton.Location = new System.Drawing.Point(this.userPresetRadioButton.Left, this.userPresetRadioButton.Bottom + GuiUtilities.VerticalSpacing);
                // Copy mode puts the grayscale box below the system radio with double spacing to
                // separate the two groups.
                this.defaultGrayscaleCheckBox.Location = new System.Drawing.Point(this.systemPresetRadioButton.Left, this.systemPresetRadioButton.Bottom + GuiUtilities.VerticalSpacing * 2);
                this.userPresetRadioButton.TabIndex = 4;
                this.systemPresetRadioButton.TabIndex = 5;
                this.defaultGrayscaleCheckBox.TabIndex = 6;
                this.defaultColourCheckBox.TabIndex = 7;
            }
            // NORMAL MODE  \\
            else
            {
                // Without the radios, the grayscale box takes the top position of the right panel.
                this.defaultGrayscaleCheckBox.Location = this.presetNameTextBox.Location;
                this.defaultGrayscaleCheckBox.TabIndex = 4;
                this.defaultColourCheckBox.TabIndex = 5;
            }
            // In both modes the colour box sits one spacing below the grayscale box.
            this.defaultColourCheckBox.Location = new System.Drawing.Point(this.defaultGrayscaleCheckBox.Left, this.defaultGrayscaleCheckBox.Bottom + GuiUtilities.VerticalSpacing);

			// Each layout pass puts focus back on the name box.
			this.presetNameTextBox.Focus ();

            this.ResumeLayout ();
		}

		#endregion

		#region Actual Presets Code

        #region Public Methods

		/// <summary>
		/// Stores the profile ID before loading, because copy-mode setup in LoadForm reads it.
		/// </summary>
		public void LoadPresetData(PrinterConfigInstalledData printerConfigInstalledData, PresetDetailsEditMode editModeIn, long primaryPresetRef, string userProfileID)
		{
            this.userProfileGUID = userProfileID;
			LoadPresetData(printerConfigInstalledData, editModeIn, primaryPresetRef);
		}

		/// <summary>
		/// The caller's dataset becomes the working copy and is changed in place; a deep copy is
		/// kept first as the reference for lookups and duplicate-name checks.
		/// </summary>
		public void LoadPresetData(PrinterConfigInstalledData printerConfigInstalledData, PresetDetailsEditMode editModeIn, long primaryPresetRef)
		{
            // Set before any control is filled so the TextChanged, CheckedChanged and
            // SelectedValueChanged handlers return early.
            this.loadingData = true;
            
            // Used to decipher between edit, add, and
            //      copy
			this.editMode = editModeIn;

            // This is the original dataset first passed into the page
			this.originalPciData = new PrinterConfigInstalledData();
			// DataSet.Copy copies both schema and rows, so later deletes in the working data leave
			// this copy whole.
			this.originalPciData = (PrinterConfigInstalledData)printerConfigInstalledData.Copy();

            // This is the preset the user wants to change or view
			this.targetPreset = primaryPresetRef;

            // This is the data manipulated in the page by the user activity
			this.newPciData = new PrinterConfigInstalledData();
			// The caller's instance itself, not a copy.
			this.newPciData = printerConfigInstalledData;
			
            // LoadForm reads editMode, targetPreset, userProfileGUID and both datasets, so all of
            // them must be assigned before this call.
            LoadForm ();

			this.Dock = DockStyle.Fill;

            // From here on, control changes count as user edits.
            this.loadingData = false;
		}

        #endregion

        #region Private Methods

        /// <summary>
		///   Configuration window setup
		/// </summary>
		private void LoadForm()
		{
			// Resets captions and clears the inputs before any mode fills them.
			this.SetLRStrings ();

			this.cmdBack.Visible = false;
            // Save starts disabled in every mode; the host enables it through EnableSaveButton.
            this.cmdSave.Enabled = false;

            // The step text gets "1" and "7" as its two arguments and is appended to the add and
            // copy headings.
            string strStep = LanguageResources.LR.GetString("LR_STEP_BLAH_OF_BLAH", "1", "7");

            // The copy-target radios are hidden unless the copy branch shows them again.
            this.userPresetRadioButton.Visible = false;
            this.systemPresetRadioButton.Visible = false;			
			
            switch (this.editMode)
			{
				// Edit mode setup
				case PresetDetailsEditMode.EDIT:
					// Edit shows the preset's printer but locks it, and uses Save instead of Next.
					this.printerComboBox.Visible = true;
					this.printerComboBox.Enabled = false;
					this.stepLabel.Text = "";
					this.cmdSave.Visible = true;
					this.cmdNext.Visible = false;

					LoadEditData();
					break;

				// Add mode setup
				case PresetDetailsEditMode.ADD:
					// Add lets the user pick any installed printer and moves on with Next;
					// SetupNew clears the working presets.
					this.printerComboBox.Visible = true;
					this.printerComboBox.Enabled = true;

					this.stepLabel.Text = LanguageResources.LR.GetString("LR_ADDING_A_NEW_PRESET") + " " + strStep;

					this.cmdNext.Visible = true;
					this.cmdSave.Visible = false;

					SetupNew(); 
					break;

				// Copy mode setup
				case PresetDetailsEditMode.COPY:
					this.printerComboBox.Visible = true;
					this.printerComboBox.Enabled = true;

					this.userPresetRadioButton.Visible = true;
					this.systemPresetRadioButton.Visible = true;

                    // A null ID also passes this test and reaches string.Compare, which ranks null
                    // below any string.
                    if (userProfileGUID != "")
                    {
                        // Any result other than -1 is treated as the system profile: for example
                        // "System" compares equal (0), so both radios are locked with the system
                        // choice.
                        if (string.Compare(userProfileGUID, "system", true) != -1)
                        {
                            userProfileGUID = "system";
                            this.userPresetRadioButton.Enabled = false;
                            this.systemPresetRadioButton.Enabled = false;

                            arrRadio[1].Checked = true;
                        }
                        else
                        {
                            this.userPresetRadioButton.Enabled = true;
                            this.systemPresetRadioButton.Enabled = true;

                            // Other profiles start with the user radio chosen, and the user may
                            // switch to system.
                            arrRadio[0].Checked = true;
                        }
                    }
                    else
                    {
                        // With no profile ID, the copy can only go to "system", so the choice is
                        // locked.
                        userProfileGUID = "system";
                        this.userPresetRadioButton.Enabled = false;
                        this.systemPresetRadioButton.Enabled = false;

                        arrRadio[1].Checked = true;
                    }

					this.stepLabel.Text = LanguageResources.LR.GetString("LR_COPYING_PRESET") + " " + strStep;

					this.cmdNext.Visible = true;
					this.cmdSave.Visible = false;

					// Copy reuses the edit loader, which clears the copied name and lists all
					// printers.
					LoadEditData();
					break;
			}
            
		}
		
        /// <summary>
		///  This configuration window loads saved data from the selected
		///      preset for both edit and copy modes
		/// </summary>
		private void LoadEditData()
		{
			// remove other Presets from the new Presets table
			string strSelectString = string.Format("PresetRef <> {0}", targetPreset);
			// After these deletes and AcceptChanges, the target preset is the only row, so later
			// code reads it as Presets[0]; if targetPreset matches no row, those reads fail.
			foreach (DataRow pResetRow in this.newPciData.Presets.Select (strSelectString))
			{
                PrinterConfigInstalledData.PresetsRow presetRow = (PrinterConfigInstalledData.PresetsRow)pResetRow;
				presetRow.Delete ();
			}

			// AcceptChanges removes the deleted rows from the table, which is what makes
			// Presets[0] the target row.
			this.newPciData.AcceptChanges ();

            // This is in case someone is going to copy the preset
			if (this.editMode == PresetDetailsEditMode.COPY)
			{
				// Clear the name to make sure they can't save with the same name
				this.newPciData.Presets[0].Name = "";
                
				// Fill the printer combo box using the Installed
				//  Printer Configs table in the oriPciData dataset
				this.printerComboBox.Items.Clear();
				// Stays empty if no installed printer matches the preset's RelatedAeRef, leaving
				// no printer selected.
				string strPrinterName = "";
				foreach (PrinterConfigInstalledData.InstalledPrinterConfigRow aeRow in this.originalPciData.InstalledPrinterConfig.Rows)
				{
					this.printerComboBox.Items.Add(aeRow.Name);

					if (aeRow.AeRef == this.newPciData.Presets[0].RelatedAeRef)
					{
						strPrinterName = aeRow.Name;
					}
				}
				// Selecting the printer also fires SelectedIndexChanged, which reloads the
				// modality list; the explicit call below repeats it.
				this.printerComboBox.SelectedItem = strPrinterName;
                this.resetModalityList(this.printerComboBox.Text);
			}
				// Looks like they're just editing...
			else
			{
				// Edit lists only the first installed printer row of the working data and selects
				// it.
				this.printerComboBox.Items.Add(this.newPciData.InstalledPrinterConfig[0].Name);
				this.printerComboBox.SelectedIndex = 0;
			}
			
			this.presetNameTextBox.Text = this.newPciData.Presets[0].Name;
			// A preset named "DEFAULT" in any letter case cannot be renamed; every other name
			// stays editable.
			this.presetNameTextBox.Enabled = 
                (string.Compare(this.presetNameTextBox.Text, "DEFAULT", true,
                                System.Globalization.CultureInfo.CurrentUICulture) == 0) ? false : true;
			
			/*
				Filling the Modality Combo Box
			 */
			DataRow[] formatsModalities = this.newPciData.SelectedFormatsAndModalities.Select("SelectedB = true");
			// Copy mode reaches this point with the printer's own list; when selected rows exist
			// here they replace it with the distinct modalities of the working data.
			if (formatsModalities.Length > 0)
			{
				// ArrayList.Contains keeps the first occurrence of each modality, so for rows CT,
				// MR, CT the list becomes CT, MR.
				ArrayList memArray = new ArrayList();
				foreach (DataRow aRow in formatsModalities)
				{
					if (!memArray.Contains(aRow["Modality"]))
					{
						memArray.Add(aRow["Modality"]);
					}
				}

				this.modalityComboBox.Items.Clear();
                for (int i = 0; i < memArray.Count; i++)
                {
                    this.modalityComboBox.Items.Add(memArray[i].ToString());
                }
			}

			// If the stored modality is not in the list, the combo is left with no selection.
			this.modalityComboBox.SelectedItem = this.newPciData.Presets[0].Modality;

			// Default Colour check box
			if (this.newPciData.Presets[0].IsColourDefault == "T")
			{
				this.defaultColourCheckBox.Checked = true;
			}
			else
			{
				this.defaultColourCheckBox.Checked = false;
			}

			// Default Grayscale check box
			if (this.newPciData.Presets[0].IsMonoDefault == "T")
			{
				this.defaultGrayscaleCheckBox.Checked = true;
			}
			else
			{
				this.defaultGrayscaleCheckBox.Checked = false;
			}
		}

		/// <summary>
		///  Loads the form in add mode (so it starts new)
		/// </summary>
		private void SetupNew()
		{
			// Reset pciData
			this.newPciData.Presets.Clear ();
			// Clearing the presets leaves the table empty; cmdNext_Click checks for that emptiness
			// to build a new row.
			this.newPciData.AcceptChanges ();

			this.presetNameTextBox.Text = "";
			this.defaultGrayscaleCheckBox.Checked = false;
			this.defaultColourCheckBox.Checked = false;

			this.printerComboBox.Items.Clear();
			foreach (PrinterConfigInstalledData.InstalledPrinterConfigRow aeRow in this.originalPciData.InstalledPrinterConfig.Rows)
			{
				this.printerComboBox.Items.Add(aeRow.Name);
			}
            // Needs at least one installed printer; selecting index 0 of an empty list throws.
            this.printerComboBox.SelectedIndex = 0;

            // Fills the modality list from the first printer's rows and selects its first
            // modality.
            this.resetModalityList(this.printerComboBox.Text);
		}

		/// <summary>
		///  Validations of the form
		///  * Only values to worry about are Preset Name and Printer
		///  * This is in two parts, the second is in the PresetConfigPageView
		///          
		///    The Variable showMessage allows it to either return values or just return false
		///          (this is useful for using this method with some backend work)
		/// </summary>
		private bool ValidateFields(bool showMessage)
		{
			// Header for the missing-values dialog; only an empty preset name adds text under it.
			string displayMessage = LanguageResources.LR.GetString("LR_ENTER_REQUIRED_VALUES") + "\n\n";
			string errMessage = "";

            long aeRef = 0;
            // Maps the displayed printer name to its AeRef; the name is escaped because it is
            // placed inside a quoted filter expression.
            DataRow[] rows = this.originalPciData.InstalledPrinterConfig.Select("Name = '" + DataSetHelper.EscapeString(this.printerComboBox.Text) + "'");
            if (rows.Length != 0)
            {
                aeRef = Convert.ToInt64(rows[0]["AeRef"]);
            }

			if (this.presetNameTextBox.Text == "")
			{
				errMessage = errMessage + LanguageResources.LR.GetString("LR_PRESET_NAME") + ". " + "\n";
			}
			else
			{
                // Duplicate check against all presets of the original dataset, not the trimmed
                // working data.
                DataRow[] nameExists;
               
                // if no printer has been selected
                if (aeRef == 0)
                {
                    // With no printer matched, a name clashes with a preset of that name on any
                    // printer.
                    nameExists = this.originalPciData.Presets.Select("Name = '" + DataSetHelper.EscapeString(this.presetNameTextBox.Text) + "'");
                }
                else
                {
                    // With a printer matched, a name clashes only with presets on the same
                    // printer, so one name may be reused across printers.
                    nameExists = this.originalPciData.Presets.Select(
                        "Name = '" + DataSetHelper.EscapeString(this.presetNameTextBox.Text) + "' and RelatedAeRef = " + aeRef);
                }
               
                if (this.editMode == PresetDetailsEditMode.EDIT)
				{
					// In edit mode, keeping the preset's loaded name is allowed even though that
					// name is in the original data.
					if (this.newPciData.Presets[0].Name != this.presetNameTextBox.Text)
					{
						if (nameExists.Length > 0)
						{
							if (showMessage)
							{
								displayMessage = LanguageResources.LR.GetString("LR_PRESET_NAME_ALREADY_EXISTS", "") + "\n" + 
									LanguageResources.LR.GetString("LR_ENTER_UNIQUE_PRESET_NAME");
								GenericDialog.Show(this, displayMessage, LanguageResources.LR.GetString("LR_ERROR") + ": " + LanguageResources.LR.GetString("LR_ERROR_NON_UNIQUE_PRESET_NAME"), GenericDialog.GenericDialogButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
							}
							return false;
						}
					}
				}
				else
				{
					// Add and copy reject any clash; copy has cleared the working name, so reusing
					// the source name on the same printer fails here.
					if (nameExists.Length > 0)
					{
						if (showMessage)
						{
							displayMessage = LanguageResources.LR.GetString("LR_PRESET_NAME_ALREADY_EXISTS", "") + "\n" + 
								LanguageResources.LR.GetString("LR_ENTER_UNIQUE_PRESET_NAME");
							GenericDialog.Show(this, displayMessage, LanguageResources.LR.GetString("LR_ERROR") + ": " + LanguageResources.LR.GetString("LR_ERROR_NON_UNIQUE_PRESET_NAME"), GenericDialog.GenericDialogButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
						}
						return false;
					}
				}
			}

			// A name clash has already returned false, so only the missing-name case reaches this
			// point with a message.
			if (errMessage != "")
			{
				if (showMessage)
				{
					GenericDialog.Show(this, displayMessage + errMessage, LanguageResources.LR.GetString("LR_ERROR_MISSING_VALUES"), GenericDialog.GenericDialogButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				}
				return false;
			}
			else
			{
				return true;
			}			
		}

		/// <summary>
		///  Checks for changes on the page, 
		/// </summary>
		private void GatherChanges()
		{
			// Copies control values into the single working row; each field is assigned only when
			// it differs, so an unchanged field keeps its row state.
			if (this.newPciData.Presets[0].Name != this.presetNameTextBox.Text)
			{
				this.newPciData.Presets[0].Name = this.presetNameTextBox.Text;
			}

			if (this.newPciData.Presets[0].Modality != this.modalityComboBox.Text)
			{
				this.newPciData.Presets[0].Modality = this.modalityComboBox.Text;
			}

			// The check boxes map to the text flags "T" and "F" used throughout this view.
			if (this.defaultColourCheckBox.Checked)
			{
				if (this.newPciData.Presets[0].IsColourDefault != "T")
				{
					this.newPciData.Presets[0].IsColourDefault = "T";
				}
			}
			else
			{
				if (this.newPciData.Presets[0].IsColourDefault != "F")
				{
					this.newPciData.Presets[0].IsColourDefault = "F";
				}
			}

			if (this.defaultGrayscaleCheckBox.Checked)
			{
				if (this.newPciData.Presets[0].IsMonoDefault != "T")
				{
					this.newPciData.Presets[0].IsMonoDefault = "T";
				}
			}
			else
			{
				if (this.newPciData.Presets[0].IsMonoDefault != "F")
				{
					this.newPciData.Presets[0].IsMonoDefault = "F";
				}
			}
		}

		#endregion

		#region Preset Event Handlers

		/// <summary>
		///  Cancel Button - Simply close without saving changes
		/// </summary>

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            if (this.cancelButtonEvent != null)
            {
                this.cancelButtonEvent(sender);
            }
        }

        private void cmdSave_Click(object sender, EventArgs e)
        {
            if (this.saveButtonEvent != null)
            {
                this.saveButtonEvent(sender);
            }
        }

        /// <summary>
        /// Lets the host turn Save on once it has seen changes; LoadForm always turns it off.
        /// </summary>
        public void EnableSaveButton(bool enabled)
		{
			this.cmdSave.Enabled = enabled;
		}

        /// <summary>
        /// Runs the checks silently first so the host can switch to tab 0 through tabFocusEvent
        /// before the second, visible run shows the dialog over this page.
        /// </summary>
        public PrinterConfigInstalledData ValidateChanges()
		{
			if (!this.ValidateFields(false))
			{
                if (tabFocusEvent != null)
                {
                    tabFocusEvent(this, 0);
                }

                this.ValidateFields(true);

                // Null tells the caller the data was rejected; the working row is left unchanged.
                return null;
            }

			this.GatherChanges();

			// Returns the same working dataset instance that LoadPresetData received.
			return this.newPciData;
		}		

		/// <summary>
		///  Any time the data on the page is changed, the dataset is checked and updated
		/// </summary>
		private void generalText_configValueChangedEvent(object sender, System.EventArgs e)
		{
			// A new preset's row is built only on Next (GatherNewData): until then there is nothing to compare with.
			if (this.loadingData || this.newPciData.Presets.Count == 0)
				return;

			// Shared by the name box, both check boxes and the modality combo: it recompares all
			// four fields each time rather than only the control that fired.
			bool displayModifiedLabel = false;
			//Check if preset name is changed

			if ((this.newPciData.Presets[0].Name != this.presetNameTextBox.Text)) 
			{
				displayModifiedLabel = true;
			}

			if (this.newPciData.Presets[0].Modality != this.modalityComboBox.Text)
			{
				displayModifiedLabel = true;
			}

			// CheckState is compared against Checked, so both Unchecked and Indeterminate expect
			// "F".
			if (defaultColourCheckBox.CheckState == CheckState.Checked)
			{
				if (this.newPciData.Presets[0].IsColourDefault != "T")
				{
					displayModifiedLabel = true;
				}
            }
            else
			{
				if (this.newPciData.Presets[0].IsColourDefault != "F")
				{
					displayModifiedLabel = true;
				}
			}

			if (defaultGrayscaleCheckBox.CheckState == CheckState.Checked)
			{
				if (this.newPciData.Presets[0].IsMonoDefault != "T")
				{
					displayModifiedLabel = true;
				}
			}
			else
			{
				if (this.newPciData.Presets[0].IsMonoDefault != "F")
				{
					displayModifiedLabel = true;
				}
			}

            // Raised with false when all controls match the row again, for example after a name is
            // typed and then reverted.
            if (this.dataModifiedEvent != null)
            {
                this.dataModifiedEvent(this, displayModifiedLabel);
            }
        }

		/// <summary>
		///   Event that watches for changes to the Default Grayscale checkbox
		/// </summary>
		private void defaultGrayscaleCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			// Routes the check box change into the shared comparison.
			this.generalText_configValueChangedEvent(sender, e);
		}

		/// <summary>
		///   Event that watches for changes to the Default Colour checkbox
		/// </summary>
		private void defaultColorCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			// Routes the check box change into the shared comparison.
			this.generalText_configValueChangedEvent(sender, e);
		}

        /// <summary>
        ///   Next button - Validates information is there, build recordset 
        ///     and move to next page of the wizard
        /// </summary>
        private void cmdNext_Click(object sender, System.EventArgs e)
		{
            // Stays 0 when no installed printer has the displayed name; the host receives that
            // value.
            Int64 printerAeRef = 0;

            DataRow[] rows = this.originalPciData.InstalledPrinterConfig.Select("Name = '" + DataSetHelper.EscapeString(this.printerComboBox.Text) + "'");
            if (rows.Length != 0)
            {
                // A direct unbox, so the AeRef column must hold Int64 values for this cast to
                // succeed.
                printerAeRef = (Int64)rows[0]["AeRef"];
            }

            // This handles ADD, so it wipes out any data and starts new
            if (this.newPciData.Presets.Rows.Count == 0)
            {
                // The row is built before validation, so a failed check leaves it in the table;
                // the next click finds it and takes the other branch, where add mode only copies
                // fields through GatherChanges.
                GatherNewData();

                if (!ValidateFields(true))
                {
                    return;
                }
            }
            else
            {
                if (!ValidateFields(true))
                {
                    return;
                }

                switch (editMode)
                {
                    case PresetDetailsEditMode.COPY:
                        // A copy keeps the source settings but is re-pointed: it takes the chosen
                        // printer, PresetRef -1 as GatherNewData uses for a new row, and an owner
                        // chosen by the radios.
                        GatherChanges();

                        newPciData.Presets[0].RelatedAeRef = printerAeRef;
                        newPciData.Presets[0].PresetRef = -1;

                        // The user radio stores the profile ID; the system radio stores "system".
                        newPciData.Presets[0].UserID = arrRadio[0].Checked ? userProfileGUID : "system";                        
                        break;
                    case PresetDetailsEditMode.ADD:
                        GatherChanges();
                        break;
                }
            }

            // Commits the working rows so the next page starts from unchanged rows.
            newPciData.AcceptChanges();

            if (this.nextButtonEvent != null)
            {
                nextButtonEvent(sender, printerAeRef, this.newPciData);
            }
		}		

		/// <summary>
		///  This method is used when the Next button is clicked in Adding mode
		/// </summary>
        private void GatherNewData()
        {
            // clear PresetRow and set up a new one
            if (this.newPciData.Presets.Rows.Count >= 1)
            {
                // Drops any earlier row so exactly one new preset exists after this method.
                this.newPciData.Presets.Rows.Clear();
            }

            long aeRef = 0;
            DataRow[] rows = this.originalPciData.InstalledPrinterConfig.Select("Name = '" + DataSetHelper.EscapeString(this.printerComboBox.Text) + "'");
            if (rows.Length != 0)
            {
                aeRef = Convert.ToInt64(rows[0]["AeRef"]);
            }

            PrinterConfigInstalledData.PresetsRow preset = this.newPciData.Presets.NewPresetsRow();
            preset.PresetRef = -1;
            preset.Name = this.presetNameTextBox.Text;
            preset.RelatedAeRef = aeRef;

            // An empty profile ID is stored as "system"; a null ID passes this test and is stored
            // as null.
            preset.UserID = (userProfileGUID != "") ? userProfileGUID : "system";
            preset.Polarity = "NORMAL";
            preset.CSTable = -1;
            preset.CopyMode = "SESSION";

            // don't care about the below, deprecated variables

            preset.FormatName = "";
            preset.FilmDestination = "";
            preset.FilmSize = "";
            preset.IsColourPreset = "F";
            preset.Logo1 = "";
            preset.Logo2 = "";
            preset.Logo3 = "";
            preset.Logo4 = "";
            preset.Logo5 = "";
            preset.Logo6 = "";
            preset.Trim = "N";
            preset.Magnification = "";
            preset.Medium = "";
            preset.SmoothingFactor = "";
            preset.SmoothingType = "";
            preset.TasteLutID = "";
            preset.TrueSize = "F";
            preset.NonExpDensity = "";
            preset.BorderDensity = "";
            preset.DensityMaximum = "";
            preset.DensityMinimum = "";
            preset.OverrideCassetteOrientation = "F";
            preset.HasCustomConfig = "F";
            preset.CustomConfig = "";
            // The default flags and modality come from the controls; name, printer and owner were
            // set above.
            preset.IsColourDefault = this.defaultColourCheckBox.Checked ? "T" : "F";
            preset.IsMonoDefault = this.defaultGrayscaleCheckBox.Checked ? "T" : "F";
            preset.Modality = modalityComboBox.Text;
            
            // page isn't collecting this information, sets it to landscape
            preset.Orientation = "LANDSCAPE";

            // Adding the row makes Presets.Count 1, which the change handler and the later Next
            // branch depend on.
            this.newPciData.Presets.AddPresetsRow(preset);
        }

		/// <summary>
		///  Configuration Wizard/Base Presets
		///   In case the user needs to go back a page this loads the
		///   modified dataset back into the page
		/// </summary>
		public void LoadFromBackButton(ZenlaDex.Pacs.Data.PrinterConfigInstalledData printerConfigInstalledData)
		{
			// Swaps in the returned dataset without refilling the controls, so they keep what the
			// user last saw.
			this.newPciData = printerConfigInstalledData;
		}

		/// <summary>
		///  Adds changes in the modality page for updating more info
		///  This is to exploit the dictionary variable on the parent
		/// </summary>
        private void modalityComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            // Ignored while loading so programmatic selection neither reports an edit nor notifies
            // the host.
            if (this.loadingData)
                return;

            generalText_configValueChangedEvent(sender, e);

            // Edit mode still reports the change as an edit but does not pass the new modality on;
            // a null SelectedItem would make ToString throw.
            if (editMode != PresetDetailsEditMode.EDIT && this.modalityUpdateEvent != null)
            {
                modalityUpdateEvent(this, modalityComboBox.SelectedItem.ToString());
            }
        }

		/// <summary>
		///  This allows the preset page to manipulate the modality combo box
		///  Preset Details Page Selection Protocol Reset
		/// </summary>
		private void printerComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			//.Text is for text-based dropdown lists
			resetModalityList(this.printerComboBox.Text);
		}

        /// <summary>
        /// Looks up the printer's AeRef by exact name in the original data; an unknown name leaves
        /// the modality list as it is.
        /// </summary>
        private void resetModalityList(string printerName)
        {
            Int64 printerAeRef = 0;

            // Get the printer ref
            foreach (PrinterConfigInstalledData.InstalledPrinterConfigRow aeRow in this.originalPciData.InstalledPrinterConfig.Rows)
            {
                if (printerName == aeRow.Name)
                {
                    printerAeRef = aeRow.AeRef;
                    break;
                }
            }

            // An AeRef of 0 means no printer name matched.
            if (printerAeRef == 0)
                return;

            DataRow[]aRows = this.originalPciData.SelectedFormatsAndModalities.Select("AeRef = " + printerAeRef);
            // A printer with no modality rows also leaves the previous list in place.
            if (aRows.Length > 0)
            {
                ArrayList memArray = new ArrayList();
                foreach (DataRow aRow in aRows)
                {
                    if (!memArray.Contains(aRow["Modality"]))
                    {
                        memArray.Add(aRow["Modality"]);
                    }
                }

                this.modalityComboBox.Items.Clear();
                for (int i = 0; i < memArray.Count; i++)
                {
                    // Adds the raw column values, unlike LoadEditData which adds their string
                    // forms; duplicates are dropped in first-seen order.
                    this.modalityComboBox.Items.Add(memArray[i]);
                }
                // Always selects the first modality, replacing whatever the preset had stored.
                this.modalityComboBox.SelectedIndex = 0;
            }
        }
		#endregion

		#endregion
	}
}
