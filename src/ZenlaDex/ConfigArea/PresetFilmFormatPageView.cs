/*
 * Edits the film size and medium, film destination, orientation and format of one print preset,
 * either as step 2 of the add or copy flow or as an edit page. Callers hand over supported-printer
 * data first, then the installed data; loading keeps only the target preset row, so Presets[0] is
 * the row read and written everywhere. Changing film size or orientation rebuilds the orientation
 * and format lists, and the loadingData flag stops programmatic selections from being reported as
 * user edits. Back, Next and ValidateChanges check for empty fields, copy the combo selections
 * into the preset row and hand the data set to the owner through events or a return value.
 */
#region Using Directives

using System;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;

using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;
using ZenlaDex.LanguageResources;
#endregion

namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// Preset Film/Format View
	/// </summary>
	public class PresetFilmFormatPageView : BasicPresetsConfigDetailsPageView
	{
		#region Fields

/// <summary>
/// LOGGER field
/// </summary>
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.ConfigArea.PresetFilmFormatPageView");
		#endregion
		#region Delegate definitions
		/// <summary>
		/// Raised on Cancel with the clicked button as sender; nothing is validated or gathered
		/// first.
		/// </summary>
		public delegate void CancelButtonEvent(object sender);
		public event CancelButtonEvent cancelButtonEvent;

		/// <summary>
		/// Raised on Next only after validation passes, carrying the installed data with the combo
		/// selections written in and accepted.
		/// </summary>
		public delegate void NextButtonEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData);
		public event NextButtonEvent nextButtonEvent;

		/// <summary>
		/// Raised on Back under the same conditions as Next, carrying the same data set.
		/// </summary>
		public delegate void BackButtonEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData);
		public event BackButtonEvent backButtonEvent;

		/// <summary>
		/// Raised on Save with no validation or gathering; the owner can call ValidateChanges to
		/// get the edited data.
		/// </summary>
		public delegate void SaveButtonEvent(object sender);
		public event SaveButtonEvent saveButtonEvent;

		/// <summary>
		/// The flag is true when any combo selection differs from the preset row. It is never
		/// raised in ADD mode or while loadingData is set.
		/// </summary>
		public delegate void DataModifiedEvent(object sender, bool displayModifiedLabel);
		public event DataModifiedEvent dataModifiedEvent;

		/// <summary>
		/// Carries the database medium of the selected film size; it is an empty string when no
		/// film size row matches the combo text.
		/// </summary>
		public delegate void UpdateFilmMediumEvent(object sender, string newMedium);
		public event UpdateFilmMediumEvent updateFilmMediumEvent;

		/// <summary>
		/// Raised by ValidateChanges with index 0 when a required field is empty.
		/// </summary>
		public delegate void TabFocusEvent(object sender, int tabIndex);
		public event TabFocusEvent tabFocusEvent;
		#endregion
		#region Controls
		/// <summary>
		/// Container
		/// </summary>
		private System.ComponentModel.Container components;

		/// <summary>
		/// Shows the step text in ADD and COPY modes and is blank in EDIT mode.
		/// </summary>
		private System.Windows.Forms.Label stepLabel;
		private System.Windows.Forms.Label filmSizeTypeLabel;
		/// <summary>
		/// Items are "FilmSize_GUI Medium_GUI" strings, and that exact text is how a selection is
		/// matched back to its SelectedFilmSize row.
		/// </summary>
		private System.Windows.Forms.ComboBox filmSizeTypeComboBox;
		private System.Windows.Forms.Label filmDestinationLabel;
		private System.Windows.Forms.ComboBox filmDestinationComboBox;
		private System.Windows.Forms.Label orientationLabel;
		private System.Windows.Forms.ComboBox orientationComboBox;
		private System.Windows.Forms.Label formatLabel;
		private System.Windows.Forms.ComboBox formatComboBox;
		#endregion
		#region Members
		/// <summary>
		/// Chooses which buttons show, whether SetupNew runs, and whether changes are reported.
		/// </summary>
		PresetDetailsEditMode editMode;

		/// <summary>
		/// Used to indicate whether we are in the middle of loading data for this
		/// form.
		/// </summary>
		private bool loadingData = false;

		/// <summary>
		/// The caller's own data set, not a copy, so pruning and gathered edits change the caller's
		/// object.
		/// </summary>
		private Pacs.Data.PrinterConfigInstalledData pciData;
		/// <summary>
		/// Snapshot taken in LoadPresetData before the other presets are deleted, so it still holds
		/// every preset.
		/// </summary>
		private Pacs.Data.PrinterConfigInstalledData originalPciData;
		/// <summary>
		/// Tells which orientations and formats each film size allows; it must be set before
		/// LoadPresetData because SetupNew and FormatLoad read it.
		/// </summary>
		private Pacs.Data.PrinterConfigSupportedData pcsData;
		/// <summary>
		/// PresetRef of the only preset row kept in pciData.
		/// </summary>
		private long targetPreset;
		#endregion

		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		public PresetFilmFormatPageView()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		#endregion

		#region Overrides
		/// <summary>
		/// Disposes the designer components first, then lets the base release its own controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Do NOT call SetLRStrings in this method.
		/// It is taken care of in the LoadForm() method.
		/// </summary>
		public override bool Initialize()
		{
			// When the base fails, no styling is applied and false goes back to the caller.
			if (!base.Initialize())
			{
				log.Error("Initialize(): call to base.Initialize() failed");
				return false;
			}

			this.Dock = System.Windows.Forms.DockStyle.Fill;
			this.BackColor = GuiColors.ConfigAreaBackground;
			stepLabel.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
			stepLabel.BackColor = GuiColors.ConfigAreaBackground;
			stepLabel.Font = GuiFonts.LargeRegular(this);
			stepLabel.AutoSize = true;

			filmSizeTypeLabel.BackColor = GuiColors.ConfigAreaBackground;
			filmSizeTypeLabel.ForeColor = GuiColors.ConfigAreaRegularTextColor;
			filmSizeTypeLabel.AutoSize = true;

			filmSizeTypeComboBox.BackColor = GuiColors.ConfigAreaUserControlBackColor;
			filmSizeTypeComboBox.ForeColor = GuiColors.ConfigAreaUserControlTextColor;

			filmDestinationLabel.BackColor = GuiColors.ConfigAreaBackground;
			filmDestinationLabel.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
			filmDestinationLabel.AutoSize = true;

			filmDestinationComboBox.BackColor = GuiColors.ConfigAreaUserControlBackColor;
			filmDestinationComboBox.ForeColor = GuiColors.ConfigAreaUserControlTextColor;

			orientationLabel.BackColor = GuiColors.ConfigAreaBackground;
			orientationLabel.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
			orientationLabel.AutoSize = true;

			orientationComboBox.BackColor = GuiColors.ConfigAreaUserControlBackColor;
			orientationComboBox.ForeColor = GuiColors.ConfigAreaUserControlTextColor;

			formatLabel.BackColor = GuiColors.ConfigAreaBackground;
			formatLabel.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
			formatLabel.AutoSize = true;

			formatComboBox.BackColor = GuiColors.ConfigAreaUserControlBackColor;
			formatComboBox.ForeColor = GuiColors.ConfigAreaUserControlTextColor;

			return true;
		}

		/// <summary>
		/// The base places the panels and buttons first, because FixLayout sizes the combo boxes
		/// from panelRight's width.
		/// </summary>
		protected override void LayoutChildControls()
		{
			base.LayoutChildControls();
			FixLayout();
		}
		#endregion


		#region InitializeComponet
		/// <summary>
		///	InitializeComponet
		/// </summary>
		private void InitializeComponent()
		{
			this.stepLabel = new System.Windows.Forms.Label();
			this.filmSizeTypeLabel = new System.Windows.Forms.Label();
			this.filmSizeTypeComboBox = new System.Windows.Forms.ComboBox();
			this.filmDestinationLabel = new System.Windows.Forms.Label();
			this.filmDestinationComboBox = new System.Windows.Forms.ComboBox();
			this.orientationLabel = new System.Windows.Forms.Label();
			this.orientationComboBox = new System.Windows.Forms.ComboBox();
			this.formatLabel = new System.Windows.Forms.Label();
			this.formatComboBox = new System.Windows.Forms.ComboBox();
			this.panelLeft.SuspendLayout();
			this.panelRight.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelLeft
			// 
			this.panelLeft.Controls.Add(this.stepLabel);
			this.panelLeft.Controls.Add(this.filmSizeTypeLabel);
			this.panelLeft.Controls.Add(this.filmSizeTypeComboBox);
			this.panelLeft.Controls.Add(this.filmDestinationLabel);
			this.panelLeft.Controls.Add(this.filmDestinationComboBox);
			this.panelLeft.Name = "panelLeft";
			this.panelLeft.Size = new System.Drawing.Size(436, 477);
			// 
			// panelRight
			// 
			this.panelRight.Controls.Add(this.orientationLabel);
			this.panelRight.Controls.Add(this.orientationComboBox);
			this.panelRight.Controls.Add(this.formatLabel);
			this.panelRight.Controls.Add(this.formatComboBox);
			this.panelRight.Location = new System.Drawing.Point(437, 0);
			this.panelRight.Name = "panelRight";
			this.panelRight.Size = new System.Drawing.Size(436, 477);
			// 
			// cmdCancel
			// 
			this.cmdCancel.Location = new System.Drawing.Point(778, 488);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// cmdNext
			// 
			this.cmdNext.Location = new System.Drawing.Point(698, 488);
			this.cmdNext.Name = "cmdNext";
			this.cmdNext.Click += new System.EventHandler(this.cmdNext_Click);
			// 
			// cmdBack
			// 
			this.cmdBack.Location = new System.Drawing.Point(618, 488);
			this.cmdBack.Name = "cmdBack";
			this.cmdBack.Click += new System.EventHandler(this.cmdBack_Click);
			// 
			// cmdSave
			// 
			this.cmdSave.Location = new System.Drawing.Point(698, 488);
			this.cmdSave.Name = "cmdSave";
			this.cmdSave.Click += new System.EventHandler(this.cmdSave_Click);
			// 
			// cmdFinish
			// 
			this.cmdFinish.Location = new System.Drawing.Point(698, 488);
			this.cmdFinish.Name = "cmdFinish";
			// 
			// stepLabel
			// 
			this.stepLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.stepLabel.Location = new System.Drawing.Point(16, 40);
			this.stepLabel.Name = "stepLabel";
			this.stepLabel.Size = new System.Drawing.Size(107, 23);
			this.stepLabel.TabIndex = 10;
			// 
			// filmSizeTypeLabel
			// 
			this.filmSizeTypeLabel.Location = new System.Drawing.Point(32, 88);
			this.filmSizeTypeLabel.Name = "filmSizeTypeLabel";
			this.filmSizeTypeLabel.TabIndex = 11;
			// 
			// filmSizeTypeComboBox
			// 
			this.filmSizeTypeComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.filmSizeTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.filmSizeTypeComboBox.Location = new System.Drawing.Point(160, 64);
			this.filmSizeTypeComboBox.Name = "filmSizeTypeComboBox";
			this.filmSizeTypeComboBox.Size = new System.Drawing.Size(128, 22);
			this.filmSizeTypeComboBox.TabIndex = 12;
			this.filmSizeTypeComboBox.SelectedValueChanged += new System.EventHandler(this.filmSizeTypeComboBox_SelectedValueChanged);
			// 
			// filmDestinationLabel
			// 
			this.filmDestinationLabel.Location = new System.Drawing.Point(32, 8);
			this.filmDestinationLabel.Name = "filmDestinationLabel";
			this.filmDestinationLabel.TabIndex = 13;			
			// 
			// filmDestinationComboBox
			// 
			this.filmDestinationComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.filmDestinationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.filmDestinationComboBox.Location = new System.Drawing.Point(160, 104);
			this.filmDestinationComboBox.Name = "filmDestinationComboBox";
			this.filmDestinationComboBox.Size = new System.Drawing.Size(128, 22);
			this.filmDestinationComboBox.TabIndex = 14;
			this.filmDestinationComboBox.SelectedValueChanged += new System.EventHandler(this.filmDestinationComboBox_SelectedValueChanged);
			// 
			// orientationLabel
			// 
			this.orientationLabel.Location = new System.Drawing.Point(120, 16);
			this.orientationLabel.Name = "orientationLabel";
			this.orientationLabel.TabIndex = 0;
			// 
			// orientationComboBox
			// 
			this.orientationComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.orientationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.orientationComboBox.Location = new System.Drawing.Point(48, 56);
			this.orientationComboBox.Name = "orientationComboBox";
			this.orientationComboBox.Size = new System.Drawing.Size(128, 22);
			this.orientationComboBox.TabIndex = 1;
			this.orientationComboBox.SelectedValueChanged += new System.EventHandler(this.orientationComboBox_SelectedValueChanged);
			// 
			// formatLabel
			// 
			this.formatLabel.Location = new System.Drawing.Point(8, 24);
			this.formatLabel.Name = "formatLabel";
			this.formatLabel.TabIndex = 2;
			// 
			// formatComboBox
			// 
			this.formatComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.formatComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.formatComboBox.Location = new System.Drawing.Point(56, 80);
			this.formatComboBox.Name = "formatComboBox";
			this.formatComboBox.Size = new System.Drawing.Size(128, 22);
			this.formatComboBox.TabIndex = 3;
			this.formatComboBox.SelectedValueChanged += new System.EventHandler(this.formatComboBox_SelectedValueChanged);
			// 
			// PresetFilmFormatPageView
			// 
			this.Name = "PresetFilmFormatPageView";
			this.Size = new System.Drawing.Size(873, 523);
			this.panelLeft.ResumeLayout(false);
			this.panelRight.ResumeLayout(false);			
			this.ResumeLayout(false);
		}
		#endregion

		#region SetLRStrings
		/// <summary>
		/// The combo text is cleared here and real selections are set later by LoadEditData.
		/// </summary>
		private void SetLRStrings()
		{
			// This text is only a placeholder; LoadForm overwrites it for every edit mode.
			stepLabel.Text = LR.GetString("LR_ADDING_PRESET_HINT", "2");
			filmSizeTypeLabel.Text = LR.GetString("LR_FILM_SIZE_AND_TYPE");
			filmSizeTypeComboBox.Text = "";
			filmDestinationLabel.Text = LR.GetString("LR_FILM_DESTINATION");
			filmDestinationComboBox.Text = "";
			orientationLabel.Text = LR.GetString("LR_ORIENTATION");
			orientationComboBox.Text = "";
			formatLabel.Text = LR.GetString("LR_FORMAT");
			formatComboBox.Text = "";
		}
		#endregion

		#region FixLayout
		/// <summary>
		/// Stacks each left-column label and combo below the previous one: a label sits
		/// VerticalSpacing below the control above it, and a combo sits 5 pixels below its label.
		/// The right column starts at the same height as the film size label.
		/// </summary>
		private void FixLayout()
		{
			this.SuspendLayout();

			stepLabel.Location = new System.Drawing.Point(GuiUtilities.HorizontalSpacing, GuiUtilities.VerticalSpacing);

			filmSizeTypeLabel.Location = new System.Drawing.Point(stepLabel.Left, stepLabel.Bottom + GuiUtilities.VerticalSpacing);
			filmSizeTypeComboBox.Location = new System.Drawing.Point(filmSizeTypeLabel.Left, filmSizeTypeLabel.Bottom + 5);
			// Width is the panel width less a margin on each side; as an example, a 436-pixel
			// panel with a spacing of 8 gives 436 - 16 = 420.
			filmSizeTypeComboBox.Size = new System.Drawing.Size(panelRight.Width - GuiUtilities.HorizontalSpacing * 2, filmSizeTypeComboBox.Height);

			filmDestinationLabel.Location = new System.Drawing.Point(filmSizeTypeComboBox.Left, filmSizeTypeComboBox.Bottom + GuiUtilities.VerticalSpacing);
			filmDestinationComboBox.Location = new System.Drawing.Point(filmDestinationLabel.Left, filmDestinationLabel.Bottom + 5);
			filmDestinationComboBox.Size = filmSizeTypeComboBox.Size;

			//Right column
			orientationLabel.Location = filmSizeTypeLabel.Location;
			orientationComboBox.Location = new System.Drawing.Point(orientationLabel.Left, orientationLabel.Bottom + 5);
			orientationComboBox.Width = panelRight.Width - GuiUtilities.HorizontalSpacing * 2;

			formatLabel.Location = new System.Drawing.Point(orientationComboBox.Left, orientationComboBox.Bottom + GuiUtilities.VerticalSpacing);
			formatComboBox.Location = new System.Drawing.Point(formatLabel.Left, formatLabel.Bottom + 5);
			formatComboBox.Width = panelRight.Width - GuiUtilities.HorizontalSpacing * 2;

			// preset new --> set the TabIndex up from here
			filmSizeTypeComboBox.TabIndex = 1;
			// Tab order runs film size, destination, orientation, format, matching the order the
			// fields are filled in.
			filmDestinationComboBox.TabIndex = 2;
			orientationComboBox.TabIndex = 3;
			formatComboBox.TabIndex = 4;
			// Focus goes to the first combo only when focus is not already inside this view, so a
			// relayout does not pull focus off a control the user is on.
			if (!this.ContainsFocus)
			{
				filmSizeTypeComboBox.Focus();
			}

			this.ResumeLayout();
		}
		#endregion		

		#region LoadSupportedPrinterData
		/// <summary>
		/// Called prior to "LoadPresetData" to load supported printer data
		/// </summary>
		/// <param name="printerConfigSupportedData"></param>
		public void LoadSupportedPrinterData(Pacs.Data.PrinterConfigSupportedData printerConfigSupportedData)
		{
			// Stores the caller's object; this must be called before LoadPresetData.
			this.pcsData = new PrinterConfigSupportedData();
			this.pcsData = printerConfigSupportedData;
		}
		#endregion

		#region LoadOriginalCopyData
		/// <summary>
		/// Set up Installed Printer Config itself to contain only the data needed for
		/// the current Preset
		/// </summary>
		/// <param name="printerConfigInstalledData">Printer config installed</param>
		/// <param name="editModeIn">Edit mode</param>
		/// <param name="presetRef">Preset reference</param>
		public void LoadPresetData(Pacs.Data.PrinterConfigInstalledData printerConfigInstalledData, PresetDetailsEditMode editModeIn, long presetRef)
		{
			// The flag stays set for the whole load so the SelectedValueChanged handlers neither
			// report changes nor rebuild lists while combos are filled.
			this.loadingData = true;
			this.editMode = editModeIn;
			this.targetPreset = 0;

			originalPciData = new PrinterConfigInstalledData();
			// The copy is taken before LoadEditData deletes the other presets from pciData.
			originalPciData = (PrinterConfigInstalledData)printerConfigInstalledData.Copy();
			
			this.targetPreset = presetRef;
			this.pciData = new PrinterConfigInstalledData();
			// From here on, edits go straight into the object the caller passed in.
			this.pciData = printerConfigInstalledData;

			LoadForm();
			this.loadingData = false;
		}
		#endregion

		#region Updated theModality field
		/// <summary>
		/// The format list is filtered by modality, so it is rebuilt here and its selection resets
		/// to the first matching format.
		/// </summary>
		public void UpdateModality(string newModality)
		{
			pciData.Presets[0].Modality = newModality;
			FormatLoad();
		}
		#endregion

		#region Field validation
		/// <summary>
		/// Verify that required fields have values.
		/// </summary>
		/// <returns>Whether or not the fields contain values that may be saved</returns>
		private bool ValidateFields(bool showMessage)
		{
			// Each empty combo adds its label line to warnings; for example, an empty destination
			// and an empty format give two lines under the heading.
			string message = LR.GetString("LR_ENTER_REQUIRED_VALUES") + "\n\n";
			string warnings = "";

			if (filmSizeTypeComboBox.Text == "")
			{
				warnings += LR.GetString("LR_FILM_SIZE_AND_TYPE") + ". \n";
			}

			if (filmDestinationComboBox.Text == "")
			{
				warnings += LR.GetString("LR_FILM_DESTINATION") + ". \n";
			}

			if (orientationComboBox.Text == "")
			{
				warnings += LR.GetString("LR_ORIENTATION") + ". \n";
			}

			if (formatComboBox.Text == "")
			{
				warnings += LR.GetString("LR_FORMAT") + ". \n";
			}

			// If we've established that there have been problems, let the user know
			if (warnings != "")
			{
				// With showMessage false the dialog is skipped, but the result is still false.
				if (showMessage)
				{
					GenericDialog.Show(this, message + warnings, LR.GetString("LR_ERROR_MISSING_VALUES"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Hand);
				}

				return false;
			}
			else
			{
				return true;
			}
		}
		#endregion

		#region Load form

		/// <summary>
		/// Call LoadForm after completing the initialization of the preset details
		/// </summary>
		private void LoadForm()
		{
			SetLRStrings();
			// Save stays disabled until the owner calls EnableSaveButton.
			cmdSave.Enabled = false;

			// Both numbers are passed as format arguments, giving text such as step 2 of 7.
			string strStepOfText = LR.GetString("LR_STEP_BLAH_OF_BLAH", "2", "7");

			switch (editMode)
			{
				// EDIT mode shows only Save, with no wizard navigation.
				case PresetDetailsEditMode.EDIT:
					stepLabel.Text = "";
					cmdSave.Visible = true;
					cmdNext.Visible = false;
					cmdBack.Visible = false;

					LoadEditData();
					break;

				case PresetDetailsEditMode.ADD:
					stepLabel.Text = LR.GetString("LR_ADDING_A_NEW_PRESET") + " " + strStepOfText;
					stepLabel.AutoSize = true;
					cmdNext.Visible = true;
					cmdSave.Visible = false;
					cmdBack.Visible = true;
					// Empty preset fields are given defaults before the combos are filled, so
					// LoadEditData has values to select.
					SetupNew();
					LoadEditData();
					break;

				// COPY keeps the copied preset's values, so no defaults are applied.
				case PresetDetailsEditMode.COPY:
					stepLabel.Text = LR.GetString("LR_COPYING_PRESET") + " " + strStepOfText;
					stepLabel.AutoSize = true;
					cmdNext.Visible = true;
					cmdSave.Visible = false;
					cmdBack.Visible = true;
					LoadEditData();
					break;

				// Any other mode leaves the combos empty.
				default:
					break;
			}
		}


		/// <summary>
		/// Removes every preset except targetPreset, fills each combo from the selected rows and
		/// picks the entries matching the preset row.
		/// </summary>
		private void LoadEditData()
		{
			this.loadingData = true;

			//Cleanup from the previous preset
			foreach (PrinterConfigInstalledData.PresetsRow deleteMe in pciData.Presets.Rows)
			{
				// Rows whose PresetRef differs are marked deleted, and AcceptChanges below removes
				// them so Presets[0] is the target.
				if (deleteMe.PresetRef != targetPreset)
					deleteMe.Delete();
			}
			pciData.AcceptChanges();

			try
			{				
				filmSizeTypeComboBox.Items.Clear();
				string newValue = "";
				foreach (PrinterConfigInstalledData.SelectedFilmSizeRow row in pciData.SelectedFilmSize.Rows)
				{
					// Only selected film sizes are listed; a row is preselected when its DB size
					// matches and its DB medium equals the preset medium in upper case.
					if (row.SelectedB)
					{
						filmSizeTypeComboBox.Items.Add(row.FilmSize_GUI + " " + row.Medium_GUI);

						if ((row.FilmSize_DB == pciData.Presets[0].FilmSize)
							&& (row.Medium_DB == pciData.Presets[0].Medium.ToUpper()))
						{
							newValue = row.FilmSize_GUI + " " + row.Medium_GUI;
						}
					}
				}
				filmSizeTypeComboBox.SelectedItem = newValue;


				filmDestinationComboBox.Items.Clear();
				string newFilmDestinationValue = "";
				// With no destination rows the destination combo is hidden rather than left empty.
				if (pciData.SelectedFilmDestinations.Rows.Count > 0)
				{
					filmDestinationComboBox.Visible = true;

					foreach (PrinterConfigInstalledData.SelectedFilmDestinationsRow row in pciData.SelectedFilmDestinations.Rows)
					{
						if (row.SelectedB)
						{
							filmDestinationComboBox.Items.Add(row.Destination_GUI);

							if (row.Destination_DB == pciData.Presets[0].FilmDestination)
							{
								newFilmDestinationValue = row.Destination_GUI;
							}
						}
					}
					// Sorting reorders the items, so the selection is made by item value, not by
					// index.
					filmDestinationComboBox.Sorted = true;
					filmDestinationComboBox.Refresh();
					filmDestinationComboBox.SelectedItem = newFilmDestinationValue;
				}		
				else
				{
					filmDestinationComboBox.Visible = false;
				}

				
				string newOrientationValue = "";
				// Any stored orientation other than LANDSCAPE is shown as portrait.
				if (pciData.Presets[0].Orientation == "LANDSCAPE")
				{
					newOrientationValue = LR.GetString("LR_LANDSCAPE");
				}
				else
				{
					newOrientationValue = LR.GetString("LR_PORTRAIT");
				}
				orientationComboBox.SelectedItem = newOrientationValue;

				// load up the proper format for the modality
				DataRow[] formatRow = pciData.SelectedFormatsAndModalities.Select("Modality = '" + pciData.Presets[0].Modality  + "' and SelectedB = true");
				string newFormatValue = "";
				// When several selected rows for the modality share the preset's format name, the
				// last one's display name wins.
				if (formatRow.Length != 0)
				{
					foreach (DataRow row in formatRow)
					{
						if (row["Format_DB"].ToString() == pciData.Presets[0].FormatName)
						{
							newFormatValue = row["Format_GUI"].ToString();
						}
					}
				}
				
				// FormatLoad refills the orientation and format lists from the chosen film size,
				// which clears their selections, so the saved values are applied again afterwards.
				FormatLoad();

				//Cannot load these first because the then FormatLoad stomps them.
				orientationComboBox.SelectedItem = newOrientationValue;
				formatComboBox.SelectedItem = newFormatValue;
			}
			catch(Exception e)
			{
				// Errors are written to the console only, and loadingData is still cleared below.
				System.Console.WriteLine(e.Message);
			}

			this.loadingData = false;
		}

		/// <summary>
		/// Rebuilds the orientation and format combos for the current film size, orientation and
		/// modality, and reports a medium change to the owner outside loading.
		/// </summary>
		private void FormatLoad()
		{
			string desiredModality = pciData.Presets[0].Modality;

			#region find the filmSize and medium
			string filmSize = "";
			string medium = "";
			string orientation = "";

			foreach (PrinterConfigInstalledData.SelectedFilmSizeRow row in pciData.SelectedFilmSize.Rows)
			{
				string filmSizeMedium = (row.FilmSize_GUI + " " + row.Medium_GUI);
				// Maps the combo text back to DB size and medium, taking the first match; with no
				// match both stay empty and no supported formats are found.
				if (filmSizeMedium == this.filmSizeTypeComboBox.Text)
				{
					filmSize = row.FilmSize_DB;
					medium = row.Medium_DB;
					break;
				}
			}

			//medium changed , inform upper layer
			if ((string.Compare(medium, this.pciData.Presets[0].Medium, true, CultureInfo.InvariantCulture) != 0) && (this.updateFilmMediumEvent != null)&&(!loadingData))
			{
				this.updateFilmMediumEvent(this, medium);
			}
			#endregion

			// Uses the displayed orientation upper-cased and falls back to the preset's stored
			// value when nothing is shown.
			orientation = (this.orientationComboBox.Text).ToUpper(CultureInfo.CurrentUICulture);
			if (orientation.Length == 0)
			{
				orientation = this.pciData.Presets[0].Orientation;
			}

			#region update orientationComboBox.Text with the values from the database
			// Sets loadingData only if it was clear and restores it only in that case, so a call
			// made during a load leaves the flag on. Clearing and reselecting items fires
			// SelectedValueChanged, which would otherwise re-enter FormatLoad.
			bool prevLoadingData = loadingData;
			if (!this.loadingData)
			{
				this.loadingData = true;
				prevLoadingData = false;
			}	

			orientationComboBox.Items.Clear();

			DataRow[] supportedFormatsForFilmSizeRowPortrait = pcsData.SupportedFormatsForFilmSizes.Select("FilmSize_DB = '" + filmSize + "' and Orientation = 'PORTRAIT'");
			// Portrait is offered only when the size has portrait formats, otherwise landscape is
			// forced; the landscape check below does the reverse. With neither, the list is empty
			// and PORTRAIT wins because it is assigned last.
			if (supportedFormatsForFilmSizeRowPortrait.Length > 0)
			{
				orientationComboBox.Items.Add(LR.GetString("LR_PORTRAIT"));
			}
			else
			{
				orientation = "LANDSCAPE";
			}
			
			DataRow[] supportedFormatsForFilmSizeRowLandscape = pcsData.SupportedFormatsForFilmSizes.Select("FilmSize_DB = '" + filmSize + "' and Orientation = 'LANDSCAPE'");
			if (supportedFormatsForFilmSizeRowLandscape.Length > 0)
			{
				orientationComboBox.Items.Add(LR.GetString("LR_LANDSCAPE"));
			}
			else
			{
				orientation = "PORTRAIT";
			}

			// Accepts either the localized landscape text, compared without case, or the DB value;
			// for example, a shown landscape entry upper-cased still matches here and is
			// normalized to LANDSCAPE.
			if ((string.Compare(orientation, LR.GetString("LR_LANDSCAPE"), true, CultureInfo.CurrentUICulture) == 0 ) || (orientation == "LANDSCAPE"))
			{
				orientationComboBox.SelectedItem = LR.GetString("LR_LANDSCAPE");
				orientation = "LANDSCAPE";
			}
			else
			{
				orientationComboBox.SelectedItem = LR.GetString("LR_PORTRAIT");
				orientation = "PORTRAIT";
			}

			if (!prevLoadingData)
			{
				this.loadingData = false;
				prevLoadingData = true;
			}
			#endregion

			// Supported formats for exactly this film size and the orientation just settled.
			DataRow[] supportedFormatsForFilmsizeRows = pcsData.SupportedFormatsForFilmSizes.Select("FilmSize_DB = '" + filmSize + "' and Orientation = '" + orientation + "'");

			#region load the formatComboBox
			{
				// A format is listed when it is selected for the modality and supported for the
				// size and orientation; the order follows SelectedFormatsAndModalities and the
				// break keeps one entry per row.
				DataRow[] formatAndModalityRows = pciData.SelectedFormatsAndModalities.Select("Modality = '" + desiredModality + "' and SelectedB = true");
				formatComboBox.Items.Clear();
				if (formatAndModalityRows.Length > 0)
				{
					foreach (DataRow fmRow in formatAndModalityRows)
					{
						foreach (DataRow fsRow in supportedFormatsForFilmsizeRows)
						{
							if (fmRow["Format_DB"].ToString() == fsRow["FormatName_DB"].ToString())
							{
								formatComboBox.Items.Add(fmRow["Format_GUI"].ToString());
								break;
							}
						}
					}
				}
				if (formatComboBox.Items.Count > 0)
				{
					// The first format is always selected; outside loading this fires the change
					// handler.
					formatComboBox.SelectedIndex = 0;
				}
			}
			#endregion
		}		  
		/// <summary>
		/// Fills empty medium, film size, destination and format fields of the new preset with
		/// defaults.
		/// </summary>
		private void SetupNew()
		{
			if ((pciData.Presets[0].Medium == "") || (pciData.Presets[0].FilmSize == ""))
			{
				// Takes the first row flagged selected and copies both its medium and its film
				// size.
				DataRow[] filmSizeRow = pciData.SelectedFilmSize.Select("Selected = 'T'");
				if (filmSizeRow.Length > 0)
				{
					pciData.Presets[0].Medium = filmSizeRow[0]["Medium_DB"].ToString();
					pciData.Presets[0].FilmSize = filmSizeRow[0]["FilmSize_DB"].ToString();
				}
			}

			if (pciData.Presets[0].FilmDestination == "")
			{
				DataRow[] filmDestinationRow = pciData.SelectedFilmDestinations.Select("Selected = 'T'");
				if (filmDestinationRow.Length > 0)
				{
					pciData.Presets[0].FilmDestination = filmDestinationRow[0]["Destination_DB"].ToString();
				}
			}

			if (pciData.Presets[0].FormatName == "")
			{
				string formatName = "";
				// Landscape is tried first; an exact STANDARD\1,1 format wins at once, otherwise
				// the first landscape format for the size is kept. Orientation becomes LANDSCAPE
				// as soon as any landscape row matches.
				foreach (PrinterConfigSupportedData.SupportedFormatsForFilmSizesRow formatRow in pcsData.SupportedFormatsForFilmSizes.Rows)
				{
					if ((string.Compare(formatRow.Orientation, "LANDSCAPE", true) == 0 ) && (formatRow.FilmSize_DB == pciData.Presets[0].FilmSize))
					{
						pciData.Presets[0].Orientation = "LANDSCAPE";
						if (formatRow.FormatName_DB == "STANDARD\\1,1")
						{
							formatName = formatRow.FormatName_DB;
							break;
						}
						else if (formatName == "")
						{
							formatName = formatRow.FormatName_DB;
						}
					}
				}

				// Portrait is only tried when the film size has no landscape format.
				if (formatName == "")
				{
					foreach (PrinterConfigSupportedData.SupportedFormatsForFilmSizesRow formatRow in pcsData.SupportedFormatsForFilmSizes.Rows)
					{
						if ((string.Compare(formatRow.Orientation, "PORTRAIT", true) == 0) && (formatRow.FilmSize_DB == pciData.Presets[0].FilmSize))
						{
							pciData.Presets[0].Orientation = "PORTRAIT";
							if (formatRow.FormatName_DB == "STANDARD\\1,1")
							{
								formatName = formatRow.FormatName_DB;
								break;
							}
							else if (formatName == "")
							{
								formatName = formatRow.FormatName_DB;
							}
						}
					}
				}

				// Stays empty when the film size has no supported format in either orientation.
				pciData.Presets[0].FormatName = formatName;
			}
		}

		/// <summary>
		/// Writes the current combo selections into the preset row without accepting them; callers
		/// decide when to call AcceptChanges.
		/// </summary>
		private void GatherChanges()
		{
			#region filmsize
			foreach (PrinterConfigInstalledData.SelectedFilmSizeRow row in pciData.SelectedFilmSize.Rows)
			{
				string filmSizeMedium = (row.FilmSize_GUI + " " + row.Medium_GUI);
				if (filmSizeMedium == this.filmSizeTypeComboBox.Text)
				{
					if (row.FilmSize_DB != pciData.Presets[0].FilmSize)
					{
						pciData.Presets[0].FilmSize = row.FilmSize_DB;
					}
					if (row.Medium_DB != pciData.Presets[0].Medium)
					{
						pciData.Presets[0].Medium = row.Medium_DB;
					}
				}
			}
			#endregion

			
			#region format
			// The format is matched by the preset's modality and the displayed name, so a format
			// outside the current modality is never written.
			foreach (PrinterConfigInstalledData.SelectedFormatsAndModalitiesRow row in pciData.SelectedFormatsAndModalities.Rows)
			{
				if (row.SelectedB)
				{
					if ((row.Modality == pciData.Presets[0].Modality) && (row.Format_GUI == formatComboBox.Text))
					{
						if (pciData.Presets[0].FormatName != row.Format_DB)
						{
							// set up the proper format name
							pciData.Presets[0].FormatName = row.Format_DB;
						}
					}
				}		
			}

			#endregion

			#region orientation
			// Anything other than the localized portrait text, including an empty combo, is stored
			// as LANDSCAPE.
			if (this.orientationComboBox.Text == LR.GetString("LR_PORTRAIT"))
			{
				if (pciData.Presets[0].Orientation != "PORTRAIT")
				{
					pciData.Presets[0].Orientation = "PORTRAIT";
				}
			}
			else
			{
				if (pciData.Presets[0].Orientation != "LANDSCAPE")
				{
					pciData.Presets[0].Orientation = "LANDSCAPE";
				}
			}
			#endregion

			#region Film destination
			// Only selected destinations whose display text equals the combo text are written; a
			// hidden, empty combo leaves the stored destination alone.
			foreach (PrinterConfigInstalledData.SelectedFilmDestinationsRow row in pciData.SelectedFilmDestinations.Rows)
			{
				if (row.SelectedB)
				{                                            
					string filmDestination = row.Destination_GUI;
					if ((filmDestinationComboBox.Text == filmDestination) && (pciData.Presets[0].FilmDestination != row.Destination_DB))
					{
				   			pciData.Presets[0].FilmDestination = row.Destination_DB;
					}
				}
			}
			#endregion

		}
		#endregion

		#region Event handlers

		/// <summary>
		/// Fires whenever a value has changed.  Checks to
		/// determine if any differ from the original values, and
		/// reports the result through the data modified event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void general_configValueChangedEvent(object sender, EventArgs e)
		{
			// Makes the same comparisons as GatherChanges but only records whether any value
			// differs; nothing is reported in ADD mode or during loads.
			if (this.loadingData||(editMode==PresetDetailsEditMode.ADD)) return;

			bool foundDiff = false;

			#region filmsize
			foreach (PrinterConfigInstalledData.SelectedFilmSizeRow row in pciData.SelectedFilmSize.Rows)
			{
				string filmSizeMedium = (row.FilmSize_GUI + " " + row.Medium_GUI);
				if (filmSizeMedium == this.filmSizeTypeComboBox.Text)
				{
					if (row.FilmSize_DB != pciData.Presets[0].FilmSize)
					{
						foundDiff = true;
					}
					if (row.Medium_DB != pciData.Presets[0].Medium)
					{
						foundDiff = true;
					}
				}
			}
			#endregion

			#region format
			foreach (PrinterConfigInstalledData.SelectedFormatsAndModalitiesRow row in pciData.SelectedFormatsAndModalities.Rows)
			{
				if (row.SelectedB)
				{
					if ((row.Modality == pciData.Presets[0].Modality) && (row.Format_GUI == formatComboBox.Text))
					{
						if (pciData.Presets[0].FormatName != row.Format_DB)
						{
							foundDiff = true;
						}
					}
				}
			}
			#endregion

			#region orientation
			if (this.orientationComboBox.Text == LR.GetString("LR_PORTRAIT"))
			{
				if (pciData.Presets[0].Orientation != "PORTRAIT")
				{
					foundDiff = true;
				}
			}
			else
			{
				if (pciData.Presets[0].Orientation != "LANDSCAPE")
				{
					foundDiff = true;
				}
			}
			#endregion

			#region Film destination
			foreach (PrinterConfigInstalledData.SelectedFilmDestinationsRow row in pciData.SelectedFilmDestinations.Rows)
			{
				if (row.SelectedB)
				{
					string filmDestination = row.Destination_GUI;

					if ((filmDestinationComboBox.Text == filmDestination) && (pciData.Presets[0].FilmDestination != row.Destination_DB))
					{
						foundDiff = true;
					}
				}
			}
			#endregion
			
			// The owner receives false when every selection matches the row, so it can clear a
			// modified marker.
			if (this.dataModifiedEvent != null)
			{
				this.dataModifiedEvent(this, foundDiff);
			}
		}		

		/// <summary>
		/// Format changes only report modification; they do not rebuild any list.
		/// </summary>
		private void formatComboBox_SelectedValueChanged(object sender, EventArgs e)
		{
			general_configValueChangedEvent(sender, e);
		}

		/// <summary>
		/// Destination changes only report modification.
		/// </summary>
		private void filmDestinationComboBox_SelectedValueChanged(object sender, EventArgs e)
		{
			general_configValueChangedEvent(sender, e);
		}
		
		private void orientationComboBox_SelectedValueChanged(object sender, EventArgs e)
		{
			// Orientation limits the allowed formats, so the format list is rebuilt after
			// reporting.
			if (this.loadingData) return;
			general_configValueChangedEvent(sender, e);
			FormatLoad();
		}

		private void filmSizeTypeComboBox_SelectedValueChanged(object sender, EventArgs e)
		{
			// Film size decides both orientation and format choices, so both lists are rebuilt
			// after reporting.
			if (this.loadingData) return;
			general_configValueChangedEvent(sender, e);
			FormatLoad();
		}

		private void cmdCancel_Click(object sender, EventArgs e)
		{
			// With no subscriber, Cancel does nothing.
			if (this.cancelButtonEvent != null)
			{
				this.cancelButtonEvent(sender);
			}
		}

		private void cmdSave_Click(object sender, EventArgs e)
		{
			// With no subscriber, Save does nothing.
			if (this.saveButtonEvent != null)
			{
				this.saveButtonEvent(sender);
			}
		}

		private void cmdBack_Click(object sender, EventArgs e)
		{
			// On failure the dialog lists the missing fields and the view stays on this step.
			if (!ValidateFields(true))
			{
				return;
			}

			// gets all the selected values from the UI field
			GatherChanges();
			// Accepting commits the gathered values so the owner receives rows with no pending
			// changes.
			pciData.AcceptChanges();

			if (this.backButtonEvent != null)
			{
				this.backButtonEvent(sender, pciData);
			}
		}

		private void cmdNext_Click(object sender, EventArgs e)
		{
			// Same flow as Back: validate, gather, accept, then hand the data on.
			if (!ValidateFields(true))
			{
				return;
			}

			// gets all the selected values from the UI field
			GatherChanges();
			pciData.AcceptChanges();

			if (this.nextButtonEvent != null)
			{
				this.nextButtonEvent(sender, pciData);
			}
		}
		#endregion

		#region Other public methods
		/// <summary>
		/// Used to programmatically take the "access denied" approach to editing
		/// items based on role assignment.
		/// </summary>
		/// <param name="enabled"></param>
		public void EnableSaveButton(bool enabled)
		{
			// Only toggles Enabled; visibility is still set by LoadForm's edit mode.
			cmdSave.Enabled = enabled;
		}

		/// <summary>
		/// Checks silently first; on failure asks the parent to show tab 0, then shows the dialog
		/// and returns null. On success it gathers changes but, unlike Back and Next, leaves them
		/// unaccepted.
		/// </summary>
		public PrinterConfigInstalledData ValidateChanges()
		{
			bool validationOk = ValidateFields(false);
			
			if (!validationOk)
			{
				if (this.tabFocusEvent != null)
				{                                                            
					// raise a tab event to the parent control, telling the parent control to set focus on
					// tab 0, which is this details page.
					this.tabFocusEvent(this, 0);
				}                    
				
				validationOk = ValidateFields(true);
				
				return null;				
			}
			else
			{                                
				GatherChanges();	

				return pciData;
			}
		}		
		#endregion
	}
}
