/*
 * Shows and edits one printer preset's look-up table choice, colour flag, colour separation table
 * and polarity, as a wizard step or as a plain edit page. LoadSupportedPrinterData should come
 * first: it supplies the medium-to-table rows. LoadPresetData then trims the caller's dataset to
 * the target preset and fills the controls for the chosen mode. Every control change runs through
 * one handler, which reports to the host whether the controls differ from Presets[0]. Back, Next
 * and ValidateChanges each check the fields and write the control values back into Presets[0]
 * before returning the dataset or passing it on in an event.
 */
#region usings

using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;
using ZenlaDex.LanguageResources;
using log4net;

#endregion

namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// The command buttons and the left and right panels are not declared here, so they come from
	/// the base page; InitializeComponent only positions them and wires their clicks.
	/// </summary>
	public class PresetLutsPageView : BasicPresetsConfigDetailsPageView
	{
		private static readonly ILog log = LogManager.GetLogger(typeof (PresetLutsPageView));

		#region delegates
		/// <summary>
		/// Next and Back hand the edited dataset to the host so it can move to another step; Cancel
		/// and Save only report the click.
		/// </summary>
		public delegate void CancelButtonEvent(object sender);
		public delegate void NextButtonEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData);
		public delegate void BackButtonEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData);
		public delegate void SaveButtonEvent(object sender);
		/// <summary>
		/// The flag is true when at least one control value differs from the stored preset row.
		/// </summary>
		public delegate void DataModifiedEvent(object sender, bool displayModifiedLabel);
		/// <summary>
		/// ValidateChanges always raises this with tab index 0, so the host can bring this page
		/// forward before the error dialog appears.
		/// </summary>
		public delegate void TabFocusEvent(object sender, int tabIndex);

		#endregion

		#region events
		public event CancelButtonEvent cancelButtonEvent;
		public event NextButtonEvent nextButtonEvent;
		public event BackButtonEvent backButtonEvent;
		public event SaveButtonEvent saveButtonEvent;
		public event DataModifiedEvent dataModifiedEvent;
		public event TabFocusEvent tabFocusEvent;
		#endregion

		private System.ComponentModel.Container components = null;

		#region controls
		private System.Windows.Forms.Label stepLabel;
		private System.Windows.Forms.Label lutsLabel;
		private System.Windows.Forms.ComboBox lutsComboBox;
		private System.Windows.Forms.CheckBox colourPresetCheckBox;
		private System.Windows.Forms.Label colourSeperationTableLabel;
		private System.Windows.Forms.ComboBox colourSeperationTableComboBox;
		private System.Windows.Forms.GroupBox polarityGroupBox;
		private System.Windows.Forms.RadioButton normalPolarityRadioButton;
		private System.Windows.Forms.RadioButton reversePolarityRadioButton;
		#endregion

		#region internal variables
		/// <summary>
		/// Index 0 is the normal polarity button and index 1 the reverse one; the array is filled
		/// in Initialize, so LoadEditData, GatherChanges and the change handler all need Initialize
		/// to have run first.
		/// </summary>
		private RadioButton[] arrRadio = new RadioButton[2];
		private int midSpacer = (int) (GuiUtilities.HorizontalSpacing * 1.5);
		/// <summary>
		/// The mode decides which buttons are shown and whether control changes are reported as
		/// modifications.
		/// </summary>
		private PresetDetailsEditMode editMode;
		/// <summary>
		/// True while LoadPresetData fills the controls; setting their values fires the change
		/// events, and this flag makes the handler ignore them.
		/// </summary>
		private bool loadingData = false;
		/// <summary>
		/// Holds a copy of the dataset as it was passed in, taken before LoadEditData deletes the
		/// other preset rows.
		/// </summary>
		private PrinterConfigInstalledData originalPciData;
		/// <summary>
		/// Refers to the caller's own dataset, which is edited in place; after LoadEditData it
		/// holds only the target preset, so Presets[0] is that preset.
		/// </summary>
		private PrinterConfigInstalledData newPciData;
		private PrinterConfigSupportedData pcsData;
		private long targetPreset;
		#endregion

		#region constructors
		public PresetLutsPageView()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		#endregion

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion

		#region initialize
		/// <summary>
		/// Returns false at once if the base setup fails. Otherwise it applies the colours and
		/// fonts and fills arrRadio.
		/// </summary>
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

			lutsLabel.BackColor = GuiColors.ConfigAreaBackground;
			lutsLabel.ForeColor = GuiColors.ConfigAreaRegularTextColor;
			lutsLabel.AutoSize = true;

			lutsComboBox.BackColor = GuiColors.ConfigAreaUserControlBackColor;
			lutsComboBox.ForeColor = GuiColors.ConfigAreaUserControlTextColor;

			colourSeperationTableLabel.BackColor = GuiColors.ConfigAreaBackground;
			colourSeperationTableLabel.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
			colourSeperationTableLabel.AutoSize = true;

			colourSeperationTableComboBox.BackColor = GuiColors.ConfigAreaUserControlBackColor;
			colourSeperationTableComboBox.ForeColor = GuiColors.ConfigAreaUserControlTextColor;

			colourPresetCheckBox.BackColor = GuiColors.ConfigAreaBackground;
			colourPresetCheckBox.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
			colourPresetCheckBox.AutoSize = true;

			normalPolarityRadioButton.BackColor = GuiColors.ConfigAreaBackground;
			normalPolarityRadioButton.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
			normalPolarityRadioButton.AutoSize = true;

			reversePolarityRadioButton.BackColor = GuiColors.ConfigAreaBackground;
			reversePolarityRadioButton.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
			reversePolarityRadioButton.AutoSize = true;

			arrRadio[0] = normalPolarityRadioButton;
			arrRadio[1] = reversePolarityRadioButton;

			polarityGroupBox.BackColor = GuiColors.ConfigAreaBackground;
			polarityGroupBox.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
			// Gives the group box a starting size from the step label, for example 200x20 becomes
			// 300x60; FixLayout later replaces both the width and the height.
			polarityGroupBox.Size = new Size(stepLabel.Width + stepLabel.Width / 2, stepLabel.Height * 3);
			return true;
		}

		#endregion

		#region public overrided methods
		/// <summary>
		/// The base lays out the panels first, because FixLayout sizes controls from
		/// panelLeft.Width.
		/// </summary>
		protected override void LayoutChildControls()
		{
			base.LayoutChildControls();
			FixLayout();
		}

		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.stepLabel = new System.Windows.Forms.Label();
			this.lutsLabel = new System.Windows.Forms.Label();
			this.lutsComboBox = new System.Windows.Forms.ComboBox();
			this.colourPresetCheckBox = new System.Windows.Forms.CheckBox();
			this.colourSeperationTableLabel = new System.Windows.Forms.Label();
			this.colourSeperationTableComboBox = new System.Windows.Forms.ComboBox();
			this.polarityGroupBox = new System.Windows.Forms.GroupBox();
			this.normalPolarityRadioButton = new System.Windows.Forms.RadioButton();
			this.reversePolarityRadioButton = new System.Windows.Forms.RadioButton();
			this.panelLeft.SuspendLayout();
			this.panelRight.SuspendLayout();
			this.polarityGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelLeft
			// 
			this.panelLeft.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.stepLabel,
																					this.lutsLabel,
																					this.lutsComboBox,
																					this.colourPresetCheckBox,
																					this.colourSeperationTableLabel,
																					this.colourSeperationTableComboBox});
			this.panelLeft.Name = "panelLeft";
			this.panelLeft.Size = new System.Drawing.Size(347, 477);
			// 
			// panelRight
			// 
			this.panelRight.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.polarityGroupBox});
			this.panelRight.Location = new System.Drawing.Point(347, 0);
			this.panelRight.Name = "panelRight";
			this.panelRight.Size = new System.Drawing.Size(347, 477);
			// 
			// cmdCancel
			// 
			this.cmdCancel.Location = new System.Drawing.Point(599, 488);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// cmdNext
			// 
			this.cmdNext.Location = new System.Drawing.Point(519, 488);
			this.cmdNext.Name = "cmdNext";
			this.cmdNext.Click += new System.EventHandler(this.cmdNext_Click);
			// 
			// cmdBack
			// 
			this.cmdBack.Location = new System.Drawing.Point(439, 488);
			this.cmdBack.Name = "cmdBack";
			this.cmdBack.Click += new System.EventHandler(this.cmdBack_Click);
			// 
			// cmdSave
			// 
			this.cmdSave.Location = new System.Drawing.Point(519, 488);
			this.cmdSave.Name = "cmdSave";
			this.cmdSave.Click += new System.EventHandler(this.cmdSave_Click);
			// 
			// cmdFinish
			// 
			this.cmdFinish.Location = new System.Drawing.Point(519, 488);
			this.cmdFinish.Name = "cmdFinish";
			// 
			// stepLabel
			// 
			this.stepLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.stepLabel.Location = new System.Drawing.Point(16, 32);
			this.stepLabel.Name = "stepLabel";
			this.stepLabel.Size = new System.Drawing.Size(447, 23);
			this.stepLabel.TabIndex = 10;
			// 
			// lutsLabel
			// 
			this.lutsLabel.Location = new System.Drawing.Point(0, 96);
			this.lutsLabel.Name = "lutsLabel";
			this.lutsLabel.TabIndex = 11;
			// 
			// lutsComboBox
			// 
			this.lutsComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lutsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.lutsComboBox.Location = new System.Drawing.Point(-8, 168);
			this.lutsComboBox.Name = "lutsComboBox";
			this.lutsComboBox.Size = new System.Drawing.Size(468, 22);
			this.lutsComboBox.TabIndex = 12;
			this.lutsComboBox.SelectedValueChanged += new System.EventHandler(this.lutsComboBox_SelectedValueChanged);
			// 
			// colourPresetCheckBox
			// 
			this.colourPresetCheckBox.Location = new System.Drawing.Point(128, 64);
			this.colourPresetCheckBox.Name = "colourPresetCheckBox";
			this.colourPresetCheckBox.TabIndex = 13;
			this.colourPresetCheckBox.CheckedChanged += new System.EventHandler(this.colourPresetCheckBox_CheckedChanged);
			// 
			// colourSeperationTableLabel
			// 
			this.colourSeperationTableLabel.Location = new System.Drawing.Point(152, 120);
			this.colourSeperationTableLabel.Name = "colourSeperationTableLabel";
			this.colourSeperationTableLabel.TabIndex = 14;
			// 
			// colourSeperationTableComboBox
			// 
			this.colourSeperationTableComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.colourSeperationTableComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.colourSeperationTableComboBox.Location = new System.Drawing.Point(16, 224);
			this.colourSeperationTableComboBox.Name = "colourSeperationTableComboBox";
			this.colourSeperationTableComboBox.Size = new System.Drawing.Size(468, 22);
			this.colourSeperationTableComboBox.TabIndex = 15;
			this.colourSeperationTableComboBox.SelectedValueChanged += new System.EventHandler(this.colourSeperationTableComboBox_SelectedValueChanged);
			// 
			// polarityGroupBox
			// 
			this.polarityGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.polarityGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
																						   this.normalPolarityRadioButton,
																						   this.reversePolarityRadioButton});
			this.polarityGroupBox.Location = new System.Drawing.Point(16, 56);
			this.polarityGroupBox.Name = "polarityGroupBox";
			this.polarityGroupBox.Size = new System.Drawing.Size(547, 100);
			this.polarityGroupBox.TabIndex = 0;
			this.polarityGroupBox.TabStop = false;
			// 
			// normalPolarityRadioButton
			// 
			this.normalPolarityRadioButton.Location = new System.Drawing.Point(24, 32);
			this.normalPolarityRadioButton.Name = "normalPolarityRadioButton";
			this.normalPolarityRadioButton.TabIndex = 0;
			this.normalPolarityRadioButton.CheckedChanged += new System.EventHandler(this.normalPolarityRadioButton_CheckedChanged);
			// 
			// reversePolarityRadioButton
			// 
			this.reversePolarityRadioButton.Location = new System.Drawing.Point(152, 32);
			this.reversePolarityRadioButton.Name = "reversePolarityRadioButton";
			this.reversePolarityRadioButton.TabIndex = 1;
			// 
			// PresetLutsPageView
			// 
			this.Name = "PresetLutsPageView";
			this.Size = new System.Drawing.Size(694, 523);
			this.panelLeft.ResumeLayout(false);
			this.panelRight.ResumeLayout(false);
			this.polarityGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region private functions
		/// <summary>
		/// Passes "5" as the argument to the hint text. LoadForm then overwrites stepLabel with
		/// text for the edit mode.
		/// </summary>
		private void SetLRStrings()
		{
			stepLabel.Text = LR.GetString("LR_ADDING_PRESET_HINT", "5");
			lutsLabel.Text = LR.GetString("LR_TASTE_LUT");
			lutsComboBox.Text = "";
			colourSeperationTableComboBox.Text = "";
			colourPresetCheckBox.Text = LR.GetString("LR_THIS_IS_COLOR_PRESET");
			colourSeperationTableLabel.Text = LR.GetString("LR_COLOR_SEPERATION_TABLE");
			polarityGroupBox.Text = LR.GetString("LR_POLARITY");
			normalPolarityRadioButton.Text = LR.GetString("LR_NORMAL");
			reversePolarityRadioButton.Text = LR.GetString("LR_REVERSE");
		}

		/// <summary>
		/// Stacks the left-panel controls from the top, each placed from the bottom edge of the one
		/// above. The polarity group box takes lutsLabel's location inside the right panel, so both
		/// columns start at the same height.
		/// </summary>
		private void FixLayout()
		{
			this.SuspendLayout();
			stepLabel.Location = new Point(GuiUtilities.HorizontalSpacing, GuiUtilities.VerticalSpacing);
			lutsLabel.Location = new Point(stepLabel.Left, stepLabel.Bottom + GuiUtilities.VerticalSpacing);
			lutsComboBox.Location = new Point(lutsLabel.Left, lutsLabel.Bottom + 5);
			lutsComboBox.Size = new Size(panelLeft.Width - (GuiUtilities.HorizontalSpacing*2), lutsComboBox.Height);
			colourPresetCheckBox.Location = new Point(lutsComboBox.Left, lutsComboBox.Bottom + GuiUtilities.VerticalSpacing*2);
			colourPresetCheckBox.Width = panelLeft.Width - (GuiUtilities.HorizontalSpacing*2);
			colourPresetCheckBox.Height = GuiUtilities.ControlHeight(colourPresetCheckBox);
			colourSeperationTableLabel.Location = new Point(colourPresetCheckBox.Left + GuiUtilities.HorizontalSpacing,
				colourPresetCheckBox.Bottom + GuiUtilities.VerticalSpacing);
			colourSeperationTableComboBox.Location = new Point(colourSeperationTableLabel.Left, colourSeperationTableLabel.Bottom + 5);
			// The label is AutoSize, so the combo box takes the width of the label text.
			colourSeperationTableComboBox.Width = colourSeperationTableLabel.Width;
			polarityGroupBox.Location = lutsLabel.Location;
			polarityGroupBox.Width = panelLeft.Width - (GuiUtilities.HorizontalSpacing*2);
			normalPolarityRadioButton.Location = new Point(GuiUtilities.HorizontalSpacing, GuiUtilities.VerticalSpacing * 2);
			// The reverse button starts just past the middle of the group; for a width of 300 and
			// a spacing of 10, x = 150 + 5 = 155.
			reversePolarityRadioButton.Location = new Point(polarityGroupBox.Width/2 + GuiUtilities.HorizontalSpacing/2,
				GuiUtilities.VerticalSpacing * 2);
			// The group height fits the radio buttons plus one spacing, replacing the starting
			// size set in Initialize.
			polarityGroupBox.Height = reversePolarityRadioButton.Bottom + GuiUtilities.VerticalSpacing;
			
			lutsComboBox.TabIndex = 1;
			colourPresetCheckBox.TabIndex = 2;
			colourSeperationTableComboBox.TabIndex = 3;
			normalPolarityRadioButton.TabIndex = 4;
			reversePolarityRadioButton.TabIndex = 5;
			// Focus moves to the first field only when no child already has it, so a relayout does
			// not take focus from the control being used.
			if (!this.ContainsFocus)
			{
				lutsComboBox.Focus();
			}
			this.ResumeLayout();
		}

		#endregion

		#region public functions
		/// <summary>
		/// Without this call pcsData stays null, and LoadEditData shows only the not-applicable
		/// entry in the separation table list.
		/// </summary>
		public void LoadSupportedPrinterData(PrinterConfigSupportedData printerConfigSupportedData)
		{
			pcsData = new PrinterConfigSupportedData();
			pcsData = printerConfigSupportedData;
		}

		/// <summary>
		/// loadingData is raised before any control is filled and lowered only after LoadForm, so
		/// the change events that loading fires are not reported as edits.
		/// </summary>
		public void LoadPresetData(PrinterConfigInstalledData printerConfigInstalledData, PresetDetailsEditMode editModeIn,
			long primaryPresetRef)
		{
			loadingData = true;
			editMode = editModeIn;
			originalPciData = new PrinterConfigInstalledData();
			originalPciData = (PrinterConfigInstalledData) printerConfigInstalledData.Copy();
			targetPreset = primaryPresetRef;
			newPciData = new PrinterConfigInstalledData();
			// The dataset is not copied here, so the row deletions in LoadEditData and later edits
			// are seen by the caller.
			newPciData = printerConfigInstalledData;
			LoadForm();
			Dock = DockStyle.Fill;
			loadingData = false;
		}

		/// <summary>
		/// Rebuilds the separation table list for the new medium, matching medium names
		/// case-insensitively. With no match it shows the upper-case not-applicable entry, disables
		/// the combo box and sets CSTable to 0. Selecting index 0 fires the change handler.
		/// </summary>
		public void UpdateFilmMedium(string newMedium)
		{
			newPciData.Presets[0].Medium = newMedium;
			colourSeperationTableComboBox.Items.Clear();
			foreach (PrinterConfigSupportedData.SupportedMediumAndCSTableRow r in pcsData.SupportedMediumAndCSTable.Rows)
			{
				if (String.Compare(r.Medium, newPciData.Presets[0].Medium, true, CultureInfo.InvariantCulture) == 0)
				{
					colourSeperationTableComboBox.Items.Add(r.CSTable);
				}
			}
			if (colourSeperationTableComboBox.Items.Count == 0)
			{
				colourSeperationTableComboBox.Items.Add(LR.GetString("LR_NOT_APPLICABLE").ToUpper());
				colourSeperationTableComboBox.Enabled = false;
				newPciData.Presets[0].CSTable = 0;
			}
			colourSeperationTableComboBox.SelectedIndex = 0;
		}

		/// <summary>
		/// Save starts disabled until the host calls EnableSaveButton. The step text is built with
		/// "5" and "7" as its arguments. ADD runs SetupNew so that defaults are in the row before
		/// LoadEditData reads it.
		/// </summary>
		private void LoadForm()
		{
			SetLRStrings();
			cmdBack.Visible = false;
			cmdSave.Enabled = false;
			string stepString = LR.GetString("LR_STEP_BLAH_OF_BLAH", "5", "7");
			switch (editMode)
			{
				case PresetDetailsEditMode.EDIT:
					stepLabel.Text = "";
					cmdSave.Visible = true;
					cmdNext.Visible = false;
					cmdBack.Visible = false;
					LoadEditData();
					break;
				case PresetDetailsEditMode.ADD:
					stepLabel.Text = LR.GetString("LR_ADDING_A_NEW_PRESET") + " " + stepString;
					cmdNext.Visible = true;
					cmdSave.Visible = false;
					cmdBack.Visible = true;
					SetupNew();
					LoadEditData();
					break;
				case PresetDetailsEditMode.COPY:
					stepLabel.Text = LR.GetString("LR_COPYING_PRESET") + " " + stepString;
					cmdNext.Visible = true;
					cmdBack.Visible = true;
					cmdSave.Visible = false;
					LoadEditData();
					break;
			}
		}

		/// <summary>
		/// Deletes every preset row except the target, and AcceptChanges then removes those rows.
		/// Only then can Presets[0] stand for the target preset.
		/// </summary>
		private void LoadEditData()
		{
			foreach (PrinterConfigInstalledData.PresetsRow r in newPciData.Presets.Rows)
			{
				if (r.PresetRef != targetPreset)
				{
					r.Delete();
				}
			}
			newPciData.AcceptChanges();
			lutsComboBox.Items.Clear();
			// Only look-up tables whose SelectedB flag is set are offered.
			foreach (PrinterConfigInstalledData.SelectedTasteLutsRow r in newPciData.SelectedTasteLuts.Rows)
			{
				if (r.SelectedB)
				{
					lutsComboBox.Items.Add(r.TasteLutID);
				}
			}
			lutsComboBox.SelectedItem = newPciData.Presets[0].TasteLutID;
			// The separation table controls are enabled only for a preset whose colour flag is
			// "T".
			if (newPciData.Presets[0].IsColourPreset == "T")
			{
				colourPresetCheckBox.Checked = true;
				colourSeperationTableLabel.Enabled = true;
				colourSeperationTableComboBox.Enabled = true;
			}
			else
			{
				colourPresetCheckBox.Checked = false;
				colourSeperationTableLabel.Enabled = false;
				colourSeperationTableComboBox.Enabled = false;
			}
			colourSeperationTableComboBox.Items.Clear();
			if (pcsData != null)
			{
				foreach (PrinterConfigSupportedData.SupportedMediumAndCSTableRow r in pcsData.SupportedMediumAndCSTable.Rows)
				{
					if (String.Compare(r.Medium, newPciData.Presets[0].Medium, true, CultureInfo.InvariantCulture) == 0)
					{
						colourSeperationTableComboBox.Items.Add(r.CSTable);
					}
				}
				if (colourSeperationTableComboBox.Items.Count == 0)
				{
					colourSeperationTableComboBox.Items.Add(LR.GetString("LR_NOT_APPLICABLE").ToUpper());
					colourSeperationTableComboBox.SelectedIndex = 0;
					colourSeperationTableComboBox.Enabled = false;
				}
				else
				{
					// CSTable 0 marks no chosen table, so the first entry for the medium is shown
					// instead.
					if (newPciData.Presets[0].CSTable == 0)
					{
						colourSeperationTableComboBox.SelectedIndex = 0;
					}
					else
					{
						colourSeperationTableComboBox.SelectedItem = newPciData.Presets[0].CSTable;
					}
				}
			}
			else
			{
				colourSeperationTableComboBox.Items.Add(LR.GetString("LR_NOT_APPLICABLE").ToUpper());
				colourSeperationTableComboBox.SelectedIndex = 0;
				colourSeperationTableComboBox.Enabled = false;
			}
			// Any polarity value other than "NORMAL" checks the reverse button.
			if (newPciData.Presets[0].Polarity == "NORMAL")
			{
				arrRadio[0].Checked = true;
			}
			else
			{
				arrRadio[1].Checked = true;
			}
		}

		/// <summary>
		/// Fills defaults for a new preset. An empty look-up table ID takes the first row with
		/// Selected 'T'. A CSTable of -1 takes the first table listed for the preset's medium, or 0
		/// when there is none or no supported data.
		/// </summary>
		private void SetupNew()
		{
			if (newPciData.Presets[0].TasteLutID == "")
			{
				DataRow[] drSel = newPciData.SelectedTasteLuts.Select("Selected = 'T'");
				if (drSel.Length != 0)
				{
					newPciData.Presets[0].TasteLutID = drSel[0]["TasteLutID"].ToString();
				}
			}
			if (newPciData.Presets[0].CSTable == -1)
			{
				if (pcsData != null && pcsData.SupportedMediumAndCSTable.Rows.Count != 0)
				{
					// Single quotes are doubled so the medium can sit inside the filter's quoted
					// literal; a'b becomes 'a''b'.
					DataRow[] drCs = pcsData.SupportedMediumAndCSTable.Select("Medium = '" + newPciData.Presets[0].Medium.Replace("'", "''") + "'");
					if (drCs.Length != 0)
					{
						newPciData.Presets[0].CSTable = Convert.ToInt32(drCs[0]["CSTable"].ToString());
					}
					else
					{
						newPciData.Presets[0].CSTable = 0;
					}
				}
				else
				{
					newPciData.Presets[0].CSTable = 0;
				}
			}
		}

		/// <summary>
		/// The look-up table is always required. The separation table is required only while its
		/// combo box is enabled. Returns false when something is missing, and shows one dialog
		/// listing the missing fields only when showMessage is set.
		/// </summary>
		private bool validateFields(bool showMessage)
		{
			string errText = LR.GetString("LR_ENTER_REQUIRED_VALUES") + "\n\n";
			string missingFields = "";
			if (lutsComboBox.Text == "")
			{
				missingFields += LR.GetString("LR_TASTE_LUT") + "\n";
			}
			if (colourSeperationTableComboBox.Enabled && colourSeperationTableComboBox.Text == "")
			{
				missingFields += LR.GetString("LR_COLOR_SEPARATION_VALUE");
			}
			if (missingFields != "")
			{
				if (showMessage)
				{
					GenericDialog.Show(this, errText + missingFields, LR.GetString("LR_ERROR_MISSING_VALUES"),
						GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Error);
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// Copies the control values into Presets[0], writing each column only when it differs from
		/// the control.
		/// </summary>
		private void GatherChanges()
		{
			if (newPciData.Presets[0].TasteLutID != lutsComboBox.Text)
			{
				newPciData.Presets[0].TasteLutID = lutsComboBox.Text;
			}
			if (colourPresetCheckBox.Checked)
			{
				if (newPciData.Presets[0].IsColourPreset != "T")
				{
					newPciData.Presets[0].IsColourPreset = "T";
				}
			}
			else
			{
				if (newPciData.Presets[0].IsColourPreset != "F")
				{
					newPciData.Presets[0].IsColourPreset = "F";
				}
			}
			// A disabled table combo box stores 0, the value that marks no chosen table; when
			// enabled, its text is parsed as the table number.
			if (colourSeperationTableComboBox.Enabled)
			{
				if (newPciData.Presets[0].CSTable.ToString() != colourSeperationTableComboBox.Text)
				{
					newPciData.Presets[0].CSTable = Convert.ToInt32(colourSeperationTableComboBox.Text);
				}
			}
			else
			{
				newPciData.Presets[0].CSTable = 0;
			}
			if (arrRadio[0].Checked)
			{
				if (newPciData.Presets[0].Polarity != "NORMAL")
				{
					newPciData.Presets[0].Polarity = "NORMAL";
				}
			}
			else
			{
				if (newPciData.Presets[0].Polarity != "REVERSE")
				{
					newPciData.Presets[0].Polarity = "REVERSE";
				}
			}
		}

		#endregion

		#region control event handlers
		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
			if (cancelButtonEvent != null)
			{
				cancelButtonEvent(sender);
			}
		}

		private void cmdSave_Click(object sender, System.EventArgs e)
		{
			if (saveButtonEvent != null)
			{
				saveButtonEvent(sender);
			}
		}

		/// <summary>
		/// After a successful check the edits are accepted, so the dataset passed to the host holds
		/// them as current values.
		/// </summary>
		private void cmdBack_Click(object sender, System.EventArgs e)
		{
			if (validateFields(true))
			{
				GatherChanges();
				newPciData.AcceptChanges();
				if (backButtonEvent != null)
				{
					backButtonEvent(sender, newPciData);
				}
			}
		}

		private void cmdNext_Click(object sender, System.EventArgs e)
		{
			if (validateFields(true))
			{
				GatherChanges();
				newPciData.AcceptChanges();
				if (nextButtonEvent != null)
				{
					nextButtonEvent(sender, newPciData);
				}
			}
		}

		public void EnableSaveButton(bool enabled)
		{
			cmdSave.Enabled = enabled;
		}

		/// <summary>
		/// Checks silently first. On failure it asks the host to show tab 0, then checks again with
		/// the message, so the dialog appears over this page, and returns null. On success the
		/// edits are gathered but not accepted, so the row changes stay pending for the caller.
		/// </summary>
		public PrinterConfigInstalledData ValidateChanges()
		{
			if (!validateFields(false))
			{
				if (tabFocusEvent != null)
				{
					tabFocusEvent(this, 0);
				}
				validateFields(true);
				return null;
			}
			GatherChanges();
			return newPciData;
		}

		private void general_configValueChangedEvent(object sender, EventArgs e)
		{
			// During loading, and always in ADD mode, no modified flag is sent to the host. In
			// ADD mode it still keeps the separation table controls in step with the colour check
			// box unless the table shows the not-applicable entry.
			if (loadingData || editMode == PresetDetailsEditMode.ADD)
			{
				// The case-insensitive compare also matches the upper-case not-applicable entry,
				// which keeps that entry's disabled state.
				if (!loadingData && String.Compare(colourSeperationTableComboBox.Text, LR.GetString("LR_NOT_APPLICABLE"), true, CultureInfo.CurrentUICulture) != 0)
				{
					colourSeperationTableComboBox.Enabled = colourPresetCheckBox.Checked;
					colourSeperationTableLabel.Enabled = colourPresetCheckBox.Checked;
				}
				return;
			}
			// In EDIT and COPY modes each control is compared with Presets[0]; any one difference
			// makes the reported flag true.
			bool modified = false;
			if (newPciData.Presets[0].TasteLutID != lutsComboBox.Text)
			{
				modified = true;
			}
			if (colourPresetCheckBox.Checked)
			{
				if (newPciData.Presets[0].IsColourPreset != "T")
				{
					modified = true;
				}
			}
			else
			{
				if (newPciData.Presets[0].IsColourPreset != "F")
				{
					modified = true;
				}
			}
			// Keeps the table controls enabled only while the colour box is checked, except when
			// the not-applicable entry is shown, which stays disabled.
			if (colourSeperationTableComboBox.Text != LR.GetString("LR_NOT_APPLICABLE").ToUpper())
			{
				colourSeperationTableComboBox.Enabled = colourPresetCheckBox.Checked;
				colourSeperationTableLabel.Enabled = colourPresetCheckBox.Checked;
			}
			if (colourSeperationTableComboBox.Enabled)
			{
				// Compares text: a CSTable of 3 against a selected "3" counts as unchanged.
				if (newPciData.Presets[0].CSTable.ToString() != colourSeperationTableComboBox.Text)
				{
					modified = true;
				}
			}
			if (arrRadio[0].Checked)
			{
				if (newPciData.Presets[0].Polarity != "NORMAL")
				{
					modified = true;
				}
			}
			else
			{
				if (newPciData.Presets[0].Polarity != "REVERSE")
				{
					modified = true;
				}
			}
			if (dataModifiedEvent != null)
			{
				dataModifiedEvent(this, modified);
			}
		}

		private void lutsComboBox_SelectedValueChanged(object sender, System.EventArgs e)
		{
			general_configValueChangedEvent(sender, e);
		}

		private void colourPresetCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			general_configValueChangedEvent(sender, e);
		}

		private void colourSeperationTableComboBox_SelectedValueChanged(object sender, System.EventArgs e)
		{
			general_configValueChangedEvent(sender, e);
		}

		/// <summary>
		/// Reverse polarity has no handler of its own; the two buttons share a group, so this event
		/// fires when either one is chosen.
		/// </summary>
		private void normalPolarityRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			general_configValueChangedEvent(sender, e);
		}

		#endregion
	}

}
