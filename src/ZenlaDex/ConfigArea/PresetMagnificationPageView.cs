/*
 * Provides the magnification step of a preset editor, where the user picks a magnification and
 * smoothing pair, a smoothing value inside that pair's limits, and two true-size options. The host
 * calls LoadSupportedPrinterData and then LoadPresetData, which trims the preset table down to the
 * target preset and fills the controls from it and from the selected magnification rows. Control
 * change handlers compare the form with the loaded preset and report the result through
 * dataModifiedEvent, except while loading or in ADD mode. Back, Next and ValidateChanges validate
 * the form, copy it into the preset with GatherChanges, and hand the same data object back to the
 * host.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using ZenlaDex.Pacs.Data;
using ZenlaDex.Framework;

namespace ZenlaDex.ConfigArea
{
  /// <summary>
  /// Page view whose buttons come from the base class, which also supplies panelLeft, panelRight
  /// and the button layout. The host drives it through the public load methods and its events.
  /// </summary>
  public class PresetMagnificationPageView : BasicPresetsConfigDetailsPageView
  {
    //call-back function to home page
    public event CancelButtonEvent cancelButtonEvent;
    /// <summary>
    /// Raised only after validation and GatherChanges, carrying the edited data; Back does the same
    /// through backButtonEvent.
    /// </summary>
    public event NextButtonEvent nextButtonEvent;
    public event BackButtonEvent backButtonEvent;
    public event SaveButtonEvent saveButtonEvent;
    /// <summary>
    /// The flag is true when the form differs from the loaded preset and false when every value
    /// matches it again.
    /// </summary>
    public event DataModifiedEvent dataModifiedEvent;
    /// <summary>
    /// Raised with index 0 when ValidateChanges fails, before the error dialog is shown.
    /// </summary>
    public event TabFocusEvent tabFocusEvent;
    private static readonly log4net.ILog log 
      = log4net.LogManager.GetLogger( "ZenlaDex.ConfigArea.PresetMagnificationPageView" );
    // declare delegates to define function prototype
    public delegate void CancelButtonEvent(object sender);
    /// <summary>
    /// Next and Back pass the same instance the page edited, not a copy.
    /// </summary>
    public delegate void NextButtonEvent( object sender, PrinterConfigInstalledData printerConfigInstalledData );
    public delegate void BackButtonEvent( object sender, PrinterConfigInstalledData printerConfigInstalledData );
    public delegate void SaveButtonEvent(object sender);
    public delegate void DataModifiedEvent(object sender, bool displayModifiedLabel);
    public delegate void TabFocusEvent(object sender, int tabIndex);

    /// <summary>
    /// Designer container; it is disposed with the view.
    /// </summary>
    private Container components = null;

    private Label stepLabel;
    private Label magnificationSmoothingTypeLabel;
    private ComboBox magnificationSmoothingTypeComboBox;
    private Label smoothingValueLabel;
    private NumericUpDown smoothingValueNumUpDown;
    private Label minSmoothingValueLabel;
    private Label maxSmoothingValueLabel;
    private CheckBox trueSizeCheckBox;
    private CheckBox overrideCassOrientationCheckBox;
    private Label noteLabel;

    /// <summary>
    /// Chooses which buttons show and whether defaults are filled in by SetupNew.
    /// </summary>
    private PresetDetailsEditMode editMode;
    /// <summary>
    /// True while LoadPresetData fills the controls, so change handlers raise no modification
    /// events for values set by code.
    /// </summary>
    private bool loadingData;
    /// <summary>
    /// The caller's data object; LoadEditData deletes its other presets, so afterwards Presets[0]
    /// is the preset being edited.
    /// </summary>
    private PrinterConfigInstalledData pciData;
    /// <summary>
    /// Snapshot taken with Copy() before any rows are deleted or edited.
    /// </summary>
    private PrinterConfigInstalledData originalPciData;
    private PrinterConfigSupportedData pcsData;
    /// <summary>
    /// PresetRef of the preset this page edits; rows with any other reference are removed.
    /// </summary>
    private long targetPreset;

    /// <summary>
    /// Builds the controls only; colours and layout are applied later by Initialize and
    /// LayoutChildControls.
    /// </summary>
    public PresetMagnificationPageView()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();
    }

    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if(components != null)
          components.Dispose();
      }
      base.Dispose( disposing );
    }

    /// <summary>
    /// Returns false, without styling, if the base class fails to initialize; otherwise applies the
    /// config area colours and fonts and returns true.
    /// </summary>
    public override bool Initialize()
    {
      if (!base.Initialize())
      {
        log.Error("Initialize(): call to base.Initialize() failed");
        return (false);
      }

      Dock = DockStyle.Fill;
      BackColor = GuiColors.ConfigAreaBackground;
      
      stepLabel.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
      stepLabel.BackColor = GuiColors.ConfigAreaBackground;
      stepLabel.Font = GuiFonts.LargeRegular(this);
      stepLabel.AutoSize = true;

      magnificationSmoothingTypeLabel.BackColor = GuiColors.ConfigAreaBackground;
      magnificationSmoothingTypeLabel.ForeColor = GuiColors.ConfigAreaRegularTextColor;
      magnificationSmoothingTypeLabel.AutoSize = true;

      magnificationSmoothingTypeComboBox.BackColor = GuiColors.ConfigAreaUserControlBackColor;
      magnificationSmoothingTypeComboBox.ForeColor = GuiColors.ConfigAreaUserControlTextColor;
      
      trueSizeCheckBox.BackColor = GuiColors.ConfigAreaBackground;
      trueSizeCheckBox.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
      trueSizeCheckBox.AutoSize = true;

      overrideCassOrientationCheckBox.BackColor = GuiColors.ConfigAreaBackground;
      overrideCassOrientationCheckBox.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
      overrideCassOrientationCheckBox.AutoSize = true;
      
      smoothingValueLabel.BackColor = GuiColors.ConfigAreaBackground;
      smoothingValueLabel.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
      smoothingValueLabel.AutoSize = true;

      smoothingValueNumUpDown.BackColor = GuiColors.ConfigAreaUserControlBackColor;
      smoothingValueNumUpDown.ForeColor = GuiColors.ConfigAreaUserControlTextColor;
      
      minSmoothingValueLabel.BackColor = GuiColors.ConfigAreaBackground;
      minSmoothingValueLabel.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
      minSmoothingValueLabel.AutoSize = true;

      maxSmoothingValueLabel.BackColor = GuiColors.ConfigAreaBackground;
      maxSmoothingValueLabel.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
      maxSmoothingValueLabel.AutoSize = true;

      noteLabel.BackColor = GuiColors.ConfigAreaBackground;
      noteLabel.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;

      return (true);
    }

    /// <summary>
    /// Runs the base layout first so the panels and buttons have their sizes before FixLayout
    /// positions controls against them.
    /// </summary>
    protected override void LayoutChildControls()
    {
      base.LayoutChildControls();
      this.FixLayout();
    }
    
    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.stepLabel = new System.Windows.Forms.Label();
      this.magnificationSmoothingTypeLabel = new System.Windows.Forms.Label();
      this.magnificationSmoothingTypeComboBox = new System.Windows.Forms.ComboBox();
      this.trueSizeCheckBox = new System.Windows.Forms.CheckBox();
      this.overrideCassOrientationCheckBox = new System.Windows.Forms.CheckBox();
      this.minSmoothingValueLabel = new System.Windows.Forms.Label();
      this.maxSmoothingValueLabel = new System.Windows.Forms.Label();
      this.smoothingValueLabel = new System.Windows.Forms.Label();
      this.smoothingValueNumUpDown = new System.Windows.Forms.NumericUpDown();
      this.noteLabel = new System.Windows.Forms.Label();
      this.panelLeft.SuspendLayout();
      this.panelRight.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.smoothingValueNumUpDown)).BeginInit();
      this.SuspendLayout();
      // 
      // panelLeft
      // 
      this.panelLeft.Controls.Add(this.stepLabel);
      this.panelLeft.Controls.Add(this.magnificationSmoothingTypeLabel);
      this.panelLeft.Controls.Add(this.magnificationSmoothingTypeComboBox);
      this.panelLeft.Controls.Add(this.trueSizeCheckBox);
      this.panelLeft.Controls.Add(this.overrideCassOrientationCheckBox);
      this.panelLeft.Name = "panelLeft";
      this.panelLeft.Size = new System.Drawing.Size(347, 477);
      // 
      // panelRight
      // 
      this.panelRight.Controls.Add(this.minSmoothingValueLabel);
      this.panelRight.Controls.Add(this.maxSmoothingValueLabel);
      this.panelRight.Controls.Add(this.smoothingValueLabel);
      this.panelRight.Controls.Add(this.smoothingValueNumUpDown);
      this.panelRight.Controls.Add(this.noteLabel);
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

      this.stepLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
      this.stepLabel.Location = new System.Drawing.Point(8, 16);
      this.stepLabel.Name = "stepLabel";
      this.stepLabel.Size = new System.Drawing.Size(447, 23);
      this.stepLabel.TabIndex = 10;
      // 
      // magnificationSmoothingTypeLabel
      // 
      this.magnificationSmoothingTypeLabel.Location = new System.Drawing.Point(48, 112);
      this.magnificationSmoothingTypeLabel.Name = "magnificationSmoothingTypeLabel";
      this.magnificationSmoothingTypeLabel.TabIndex = 11;
      // 
      // magnificationSmoothingTypeComboBox
      // 
      this.magnificationSmoothingTypeComboBox.Location = new System.Drawing.Point(40, 80);
      this.magnificationSmoothingTypeComboBox.Name = "magnificationSmoothingTypeComboBox";
      this.magnificationSmoothingTypeComboBox.TabIndex = 12;
      this.magnificationSmoothingTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.magnificationSmoothingTypeComboBox_SelectedIndexChanged);
      this.magnificationSmoothingTypeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
      // 
      // trueSizeCheckBox
      // 
      this.trueSizeCheckBox.Location = new System.Drawing.Point(80, 144);
      this.trueSizeCheckBox.Name = "trueSizeCheckBox";
      this.trueSizeCheckBox.TabIndex = 13;
      this.trueSizeCheckBox.CheckedChanged += new System.EventHandler(this.trueSizeCheckBox_CheckedChanged);
      // 
      // overrideCassOrientationCheckBox
      // 
      this.overrideCassOrientationCheckBox.Location = new System.Drawing.Point(88, 176);
      this.overrideCassOrientationCheckBox.Name = "overrideCassOrientationCheckBox";
      this.overrideCassOrientationCheckBox.TabIndex = 14;
      this.overrideCassOrientationCheckBox.CheckedChanged += new System.EventHandler(this.overrideCassOrientationCheckBox_CheckedChanged);
      // 
      // minSmoothingValueLabel
      // 
      this.minSmoothingValueLabel.Location = new System.Drawing.Point(96, 112);
      this.minSmoothingValueLabel.Name = "minSmoothingValueLabel";
      this.minSmoothingValueLabel.TabIndex = 0;
      // 
      // maxSmoothingValueLabel
      // 
      this.maxSmoothingValueLabel.Location = new System.Drawing.Point(80, 72);
      this.maxSmoothingValueLabel.Name = "maxSmoothingValueLabel";
      this.maxSmoothingValueLabel.TabIndex = 1;
      // 
      // smoothingValueLabel
      // 
      this.smoothingValueLabel.Location = new System.Drawing.Point(152, 40);
      this.smoothingValueLabel.Name = "smoothingValueLabel";
      this.smoothingValueLabel.TabIndex = 2;
      // 
      // smoothingValueNumUpDown
      // 
      this.smoothingValueNumUpDown.Location = new System.Drawing.Point(88, 144);
      this.smoothingValueNumUpDown.Name = "smoothingValueNumUpDown";
      this.smoothingValueNumUpDown.TabIndex = 3;
      this.smoothingValueNumUpDown.ValueChanged += new System.EventHandler(this.smoothingValueNumUpDown_ValueChanged);
      this.smoothingValueNumUpDown.Leave += new System.EventHandler(this.smoothingValueNumUpDown_Leave);
      // 
      // noteLabel
      // 
      this.noteLabel.Location = new System.Drawing.Point(208, 192);
      this.noteLabel.Name = "noteLabel";
      this.noteLabel.TabIndex = 4;

      this.Name = "PresetMagnificationPageView";
      this.Size = new System.Drawing.Size(694, 523);
      this.panelLeft.ResumeLayout(false);
      this.panelRight.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.smoothingValueNumUpDown)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion

    /// <summary>
    /// Sets the captions; the limit labels get formatting arguments here that LoadEditData or
    /// MagnificationChange replace with the real limits.
    /// </summary>
    private void SetLRStrings()
    {
      magnificationSmoothingTypeLabel.Text = LanguageResources.LR.GetString("LR_MAGNIFICATION_SMOOTHING_TYPE");
      magnificationSmoothingTypeComboBox.Text = "";

      trueSizeCheckBox.Text = LanguageResources.LR.GetString("LR_TRUE_SIZE");
      overrideCassOrientationCheckBox.Text = LanguageResources.LR.GetString("LR_OVERRIDE_CASSETTE_ORIENTATION");

      minSmoothingValueLabel.Text = LanguageResources.LR.GetString("LR_MINIMUM_SMOOTHING_VALUE","100");
      maxSmoothingValueLabel.Text = LanguageResources.LR.GetString("LR_MAXIMUM_SMOOTHING_VALUE","299");
      smoothingValueLabel.Text = LanguageResources.LR.GetString("LR_SELECTED_SMOOTHING_VALUE");
      smoothingValueNumUpDown.Text = "";

      noteLabel.Text = LanguageResources.LR.GetString("LR_SMOOTHING_HINT");
    }

    #region Custom functions
    /// <summary>
    /// Stacks each control below the previous one using the shared spacing, then sets the tab
    /// order. The limit labels sit in panelRight but copy the combo box position from panelLeft, so
    /// both columns start at the same height.
    /// </summary>
    private void FixLayout()
    {
      SuspendLayout();

      stepLabel.Location = new System.Drawing.Point(GuiUtilities.HorizontalSpacing, GuiUtilities.VerticalSpacing);

      magnificationSmoothingTypeLabel.Location = new System.Drawing.Point(stepLabel.Left, stepLabel.Bottom + GuiUtilities.VerticalSpacing);
      magnificationSmoothingTypeComboBox.Location = new System.Drawing.Point(magnificationSmoothingTypeLabel.Left, magnificationSmoothingTypeLabel.Bottom + 5);
      // Sized from panelRight's width, which matches panelLeft in the designer sizes.
      magnificationSmoothingTypeComboBox.Width = panelRight.Width - GuiUtilities.HorizontalSpacing * 2;

      trueSizeCheckBox.Location = new System.Drawing.Point( magnificationSmoothingTypeComboBox.Left, magnificationSmoothingTypeComboBox.Bottom + 10);
      overrideCassOrientationCheckBox.Location = new System.Drawing.Point(GuiUtilities.HorizontalSpacing * 2, trueSizeCheckBox.Bottom + 10);

      // Position the limit indicators level with the combo box, and the value selector just
      // below them
      minSmoothingValueLabel.Location = magnificationSmoothingTypeComboBox.Location;

      maxSmoothingValueLabel.Location = new System.Drawing.Point(minSmoothingValueLabel.Left, minSmoothingValueLabel.Bottom + GuiUtilities.VerticalSpacing);

      smoothingValueLabel.Location = new System.Drawing.Point (maxSmoothingValueLabel.Left, maxSmoothingValueLabel.Bottom + GuiUtilities.VerticalSpacing);

      smoothingValueNumUpDown.Size = new Size(cmdCancel.Width, smoothingValueNumUpDown.Height);
      smoothingValueNumUpDown.Location = new System.Drawing.Point(smoothingValueLabel.Left, smoothingValueLabel.Bottom + 5);

      // Fill from the top of the note label to the bottom bounds
      noteLabel.Location = new System.Drawing.Point (smoothingValueNumUpDown.Left, smoothingValueNumUpDown.Bottom + GuiUtilities.VerticalSpacing);
      // The height runs down to one vertical spacing above the panel's bottom edge.
      noteLabel.Size = new Size(panelRight.Width - GuiUtilities.HorizontalSpacing * 2, panelRight.Height - GuiUtilities.VerticalSpacing - noteLabel.Top);

      // Allow tabbing in the requested order
      magnificationSmoothingTypeComboBox.TabIndex = 1;
      trueSizeCheckBox.TabIndex = 2;
      overrideCassOrientationCheckBox.TabIndex = 3;
      smoothingValueNumUpDown.TabIndex = 4;

      // Moves focus to the combo box only when focus is not already inside this view, so a
      // relayout does not take focus from a control the user is in.
      if (!this.ContainsFocus)
      {
        magnificationSmoothingTypeComboBox.Focus();
      }

      ResumeLayout();
    }

    /// <summary>
    /// Keeps a reference to the caller's object; the new object created first is replaced straight
    /// away.
    /// </summary>
    public void LoadSupportedPrinterData(PrinterConfigSupportedData printerConfigSupportedData)
    {
      pcsData = new PrinterConfigSupportedData();
      pcsData = printerConfigSupportedData;
    }

    /// <summary>
    /// Order matters: loadingData is set before LoadForm so the change events that filling the
    /// controls raises are ignored, and it is cleared once loading ends.
    /// </summary>
    public void LoadPresetData(PrinterConfigInstalledData printerConfigInstalledData, PresetDetailsEditMode editModeIn, long presetRef)
    {
      loadingData = true;
      editMode = editModeIn;
      targetPreset = 0;

      //Create a new blank printerConfigInstalledData
      originalPciData = new PrinterConfigInstalledData();
      originalPciData = (PrinterConfigInstalledData)printerConfigInstalledData.Copy();
      targetPreset = presetRef;
      pciData = new PrinterConfigInstalledData();
      // A reference to the caller's object, so the deletions in LoadEditData and later edits are
      // visible to the caller.
      pciData = printerConfigInstalledData;

      this.LoadForm();     
      
      loadingData = false;
    }

    public void EnableSaveButton(bool enabled)
    {
      cmdSave.Enabled = enabled;
    }

    /// <summary>
    /// Public path that validates and gathers in one call; returns null when validation fails,
    /// otherwise the updated pciData.
    /// </summary>
    public PrinterConfigInstalledData ValidateChanges()
    {
      // First checks silently, then asks the host to show this page's tab before the dialog
      // appears.
      if (!ValidateFields(false))
      {
        if(tabFocusEvent != null)
        {
          tabFocusEvent(this, 0);
        }
        this.ValidateFields(true);
        return null;
      }

      GatherChanges();
      return pciData;
    }

    /// <summary>
    /// Only the combo box is required. Because it is a DropDownList, its Text is empty exactly when
    /// no item is selected, which is the case when the preset matched none of the selected
    /// magnifications.
    /// </summary>
    private bool ValidateFields(bool showMessage)
    {      
      string message = LanguageResources.LR.GetString("LR_ENTER_REQUIRED_VALUES") + "\n\n";
      string missingValue = "";

      if(magnificationSmoothingTypeComboBox.Text == "")
      {
        missingValue += LanguageResources.LR.GetString("LR_MAGNIFICATION_SMOOTHING_TYPE");
      }

      if (missingValue != "")
      {
        if (showMessage)
        {
          GenericDialog.Show(this, message + missingValue, LanguageResources.LR.GetString("LR_ERROR_MISSING_VALUES"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Hand);
        }
        
        return false;
      }

      return true;
    }

    /// <summary>
    /// Save starts disabled whatever the mode. A mode other than the three listed loads no data.
    /// </summary>
    private void LoadForm()
    {
      SetLRStrings();

      this.cmdSave.Enabled = false; // do not enable save until something is changed
      // The two numbers are formatting arguments to the step caption used in ADD and COPY mode.
      string step = LanguageResources.LR.GetString("LR_STEP_BLAH_OF_BLAH", "3", "7");

      switch(this.editMode)
      {
        case PresetDetailsEditMode.EDIT:

          stepLabel.Text = "";

          this.cmdSave.Visible = true;
          this.cmdNext.Visible = false;
          this.cmdBack.Visible = false;

          //populate fields from pciData
          this.LoadEditData();
          break;

        case PresetDetailsEditMode.ADD:

          stepLabel.Text = LanguageResources.LR.GetString("LR_ADDING_A_NEW_PRESET") + " " + step;

          this.cmdNext.Visible = true;
          this.cmdSave.Visible = false;
          this.cmdBack.Visible = true;

          // Runs before LoadEditData so that a new preset with blank fields already holds a
          // selectable magnification when the combo box is matched against it.
          SetupNew();

          //populate fields from pciData
          this.LoadEditData();
          break;

        case PresetDetailsEditMode.COPY:

          stepLabel.Text = LanguageResources.LR.GetString("LR_COPYING_PRESET") + " " + step;

          this.cmdNext.Visible = true;
          this.cmdSave.Visible = false;
          this.cmdBack.Visible = true;

          //populate fields from pciData
          this.LoadEditData();
          break;
      }
    }

    /// <summary>
    /// Also used for ADD and COPY, so the preset row must already exist in pciData.
    /// </summary>
    private void LoadEditData()
    {
      //Remove rows from pciData with DataSet.Presets.PresetRef != targetPreset
      foreach (PrinterConfigInstalledData.PresetsRow thisRow in pciData.Presets.Rows)
      {
        if (thisRow.PresetRef != targetPreset)
        {
          thisRow.Delete();
        }
      }
      // Commits the deletions so the rows leave the table and the target preset becomes
      // Presets[0]. If no row matched, Presets[0] throws inside the try below and the catch resets
      // the controls.
      pciData.AcceptChanges();

      try
      {
        this.magnificationSmoothingTypeComboBox.Items.Clear();

        string selectedMagnificationType = "";
        int minValue = 0;
        int maxValue = 0;
        int defaultValue = 0;

        // Each selected magnification becomes an item "MagnificationType SmoothingType". When
        // several match the preset, the last one's limits win.
        foreach (PrinterConfigInstalledData.SelectedMagnificationsRow thisMag in pciData.SelectedMagnifications.Rows)
        {
          if (thisMag.SelectedB)
          {
            this.magnificationSmoothingTypeComboBox.Items.Add(thisMag.MagnificationType + " " + thisMag.SmoothingType);

            if (
                (thisMag.MagnificationType == pciData.Presets[0].Magnification) &&
                (thisMag.SmoothingType == pciData.Presets[0].SmoothingType)
               )
            {
              selectedMagnificationType = thisMag.MagnificationType + " " + thisMag.SmoothingType;
              minValue = Convert.ToInt32(thisMag.MinValue);
              maxValue = Convert.ToInt32(thisMag.MaxValue);
              defaultValue = Convert.ToInt32(thisMag.DefaultValue);
            }
          }
        }

        // If nothing matched, the empty string is not an item, so nothing is selected and the
        // limits stay 0. A real selection raises SelectedIndexChanged, which sets Value to the
        // default before the stored factor below replaces it.
        this.magnificationSmoothingTypeComboBox.SelectedItem = selectedMagnificationType;
        this.minSmoothingValueLabel.Text = ZenlaDex.LanguageResources.LR.GetString("LR_MINIMUM_SMOOTHING_VALUE", minValue.ToString());
        this.maxSmoothingValueLabel.Text = ZenlaDex.LanguageResources.LR.GetString("LR_MAXIMUM_SMOOTHING_VALUE", maxValue.ToString());
        // The bounds are set before Value because NumericUpDown throws when Value falls outside
        // Minimum..Maximum. Any exception here goes to the catch below, which resets the rest of
        // the form.
        this.smoothingValueNumUpDown.Maximum = maxValue;
        this.smoothingValueNumUpDown.Minimum = minValue;


        // if no valid smoothing factor is set, use the default value
        int smoothingFactor;
        // A missing, non-numeric or zero stored factor gives the default. Otherwise the value is
        // clamped, e.g. limits 100..299 and stored "350" give 299.
        if (!int.TryParse(pciData.Presets[0].SmoothingFactor, out smoothingFactor) || smoothingFactor == 0)
        {
          smoothingValueNumUpDown.Value = defaultValue;
        }
        else
        {
          smoothingValueNumUpDown.Value = Math.Max(minValue, Math.Min(maxValue, smoothingFactor));
        }

        // Any value other than "T" counts as unchecked. The override option is usable only with
        // true size.
        if (pciData.Presets[0].TrueSize == "T")
        {
          this.trueSizeCheckBox.Checked = true;
          this.overrideCassOrientationCheckBox.Enabled = true;
        }
        else
        {
          this.trueSizeCheckBox.Checked = false;
          this.overrideCassOrientationCheckBox.Enabled = false;
        }

        if (pciData.Presets[0].OverrideCassetteOrientation == "T")
        {
          this.overrideCassOrientationCheckBox.Checked = true;
        }
        else
        {
          this.overrideCassOrientationCheckBox.Checked = false;
        }
      }
      catch (Exception e)
      {
        log.Error("LoadEditData(): " + e.Message);
        // The values already set in the try, such as the combo selection and the limits, are left
        // as they are.
        this.smoothingValueNumUpDown.Value = this.smoothingValueNumUpDown.Minimum;
        this.trueSizeCheckBox.Checked = false;
        this.overrideCassOrientationCheckBox.Checked = false;
        this.overrideCassOrientationCheckBox.Enabled = false;
      }
    }

    /// <summary>
    /// Picks the row for targetPreset; if several match, the last one is used. Returns without
    /// change if none matches.
    /// </summary>
    private void SetupNew()
    {
      PrinterConfigInstalledData.PresetsRow preset = null;
      foreach (PrinterConfigInstalledData.PresetsRow thisRow in pciData.Presets.Rows)
      {
        if (thisRow.PresetRef == targetPreset)
        {
          preset = thisRow;
        }
      }
      if (preset == null)
      {
        return;
      }

      // Fills all three fields when any one of them is blank, taking the first row whose Selected
      // column is 'T' and its default value as the factor. If no magnification is selected, the
      // preset stays blank.
      if (preset.Magnification == "" || preset.SmoothingType == "" || preset.SmoothingFactor == "")
      {
        
        DataRow[] result = pciData.SelectedMagnifications.Select("Selected = 'T'");

        if (result.Length != 0)
        {
          preset.Magnification = result[0]["MagnificationType"].ToString();
          preset.SmoothingType = result[0]["SmoothingType"].ToString();

          preset.SmoothingFactor = result[0]["DefaultValue"].ToString();
        }
      }
    }

    /// <summary>
    /// Looks up the limits of the item now shown in the combo box. With no match they stay 0,
    /// giving a range of 0..0.
    /// </summary>
    private void MagnificationChange()
    {
      int minValue = 0;
      int maxValue = 0;
      int defaultValue = 0;

      foreach (PrinterConfigInstalledData.SelectedMagnificationsRow thisMag in pciData.SelectedMagnifications.Rows)
      {
        if (thisMag.SelectedB)
        {
          string combo = thisMag.MagnificationType + " " + thisMag.SmoothingType;
          if (combo == magnificationSmoothingTypeComboBox.Text)
          {
            minValue = Convert.ToInt32(thisMag.MinValue);
            maxValue = Convert.ToInt32(thisMag.MaxValue);
            defaultValue = Convert.ToInt32(thisMag.DefaultValue);
          }
        }
      }

      this.minSmoothingValueLabel.Text = ZenlaDex.LanguageResources.LR.GetString("LR_MINIMUM_SMOOTHING_VALUE", minValue.ToString());
      this.maxSmoothingValueLabel.Text = ZenlaDex.LanguageResources.LR.GetString("LR_MAXIMUM_SMOOTHING_VALUE", maxValue.ToString());
      this.smoothingValueNumUpDown.Maximum = maxValue;
      this.smoothingValueNumUpDown.Minimum = minValue;
      // Changing the selection always resets the factor to the new pair's default, discarding the
      // value entered before.
      this.smoothingValueNumUpDown.Value = defaultValue;

    }

    // copies data from the form back into the printerConfigInstalledData

    // This assumes that the screen can only change after validation, it will not validate
    private void GatherChanges()
    {
      foreach (PrinterConfigInstalledData.SelectedMagnificationsRow thisMag in pciData.SelectedMagnifications.Rows)
      {
        if (thisMag.SelectedB)
        {
          string combo = thisMag.MagnificationType + " " + thisMag.SmoothingType;

          if(combo == magnificationSmoothingTypeComboBox.Text)
          {
            if (pciData.Presets[0].Magnification != thisMag.MagnificationType)
            {
              pciData.Presets[0].Magnification = thisMag.MagnificationType;
            }
            if(pciData.Presets[0].SmoothingType != thisMag.SmoothingType)
            {
              pciData.Presets[0].SmoothingType = thisMag.SmoothingType;
            }
          }
        }
      }

      // The factor is kept as the decimal's string form, which int.TryParse in LoadEditData reads
      // back.
      if (pciData.Presets[0].SmoothingFactor != smoothingValueNumUpDown.Value.ToString())
      {
        pciData.Presets[0].SmoothingFactor = smoothingValueNumUpDown.Value.ToString();
      }

      // The check boxes map to "T" and "F".
      if (trueSizeCheckBox.Checked)
      {
        if (pciData.Presets[0].TrueSize != "T")
        {
          pciData.Presets[0].TrueSize = "T";
        }
      }
      else
      {
        if(pciData.Presets[0].TrueSize != "F")
        {
          pciData.Presets[0].TrueSize = "F";
        }
      }

      // A disabled override box keeps its Checked state, so that state is still written.
      if (overrideCassOrientationCheckBox.Checked)
      {
        if (pciData.Presets[0].OverrideCassetteOrientation != "T")
        {
          pciData.Presets[0].OverrideCassetteOrientation = "T";
        }
      }
      else
      {
        if(pciData.Presets[0].OverrideCassetteOrientation != "F")
        {
          pciData.Presets[0].OverrideCassetteOrientation = "F";
        }
      }
    }

    #endregion

    #region Events
    /// <summary>
    /// Shared handler for every control. While loading it does nothing. In ADD mode it only keeps
    /// the override box enabled in step with true size and raises no event.
    /// </summary>
    private void general_configValueChangedEvent(System.Object sender, System.EventArgs e)
    {
      if (loadingData || this.editMode == PresetDetailsEditMode.ADD)
      {
        if(!loadingData)
        {
          this.overrideCassOrientationCheckBox.Enabled = this.trueSizeCheckBox.Checked;
        }
        return;
      }

      // Compares the form with pciData, which still holds the loaded values until GatherChanges
      // runs, so undoing a change reports false again.
      bool modified = false;

      foreach (PrinterConfigInstalledData.SelectedMagnificationsRow thisMag in pciData.SelectedMagnifications.Rows)
      {
        if (thisMag.SelectedB)
        {
          string combo = thisMag.MagnificationType + " " + thisMag.SmoothingType;
          if (combo == magnificationSmoothingTypeComboBox.Text)
          {
            if (pciData.Presets[0].Magnification != thisMag.MagnificationType)
            {
              modified = true;
            }
            if (pciData.Presets[0].SmoothingType != thisMag.SmoothingType)
            {
              modified = true;
            }
          }
        }
      }

      if (pciData.Presets[0].SmoothingFactor != smoothingValueNumUpDown.Value.ToString())
      {
        modified = true;
      }

      if (trueSizeCheckBox.Checked)
      {
        if (pciData.Presets[0].TrueSize != "T")
        {
          modified = true;
        }
      }
      else
      {
        if (pciData.Presets[0].TrueSize != "F")
        {
          modified = true;
        }
      }
      // Updated here as well as in the ADD branch so the override box follows true size in every
      // mode.
      this.overrideCassOrientationCheckBox.Enabled = this.trueSizeCheckBox.Checked;

      if (overrideCassOrientationCheckBox.Checked)
      {
        if (pciData.Presets[0].OverrideCassetteOrientation != "T")
        {
          modified = true;
        }
      }
      else
      {
        if (pciData.Presets[0].OverrideCassetteOrientation != "F")
        {
          modified = true;
        }
      }



      if (dataModifiedEvent != null)
      {
        this.dataModifiedEvent(this, modified);
      }

    }

    //if magnification smoothing type selection is changed, get new minValue, maxValue and defaultValue and set to labels
    private void magnificationSmoothingTypeComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      // Called before the comparison so the new pair's limits and default are in place. Setting
      // Value there also raises ValueChanged, which runs the comparison once on its own.
      MagnificationChange();

      this.general_configValueChangedEvent(sender, e);
    }

    private void trueSizeCheckBox_CheckedChanged(object sender, System.EventArgs e)
    {
      general_configValueChangedEvent(sender, e);
    }

    private void overrideCassOrientationCheckBox_CheckedChanged(object sender, System.EventArgs e)
    {
      general_configValueChangedEvent(sender, e);
    }

    private void smoothingValueNumUpDown_ValueChanged(System.Object sender, System.EventArgs e)
    {
      general_configValueChangedEvent(sender, e);
    }

    private void cmdCancel_Click(object sender, System.EventArgs e)
    {
      if(cancelButtonEvent != null)
      {
        cancelButtonEvent(sender);
      }
    }

    /// <summary>
    /// Raises the event without validating or gathering; ValidateChanges is the method that does
    /// both.
    /// </summary>
    private void cmdSave_Click(object sender, System.EventArgs e)
    {
      if (saveButtonEvent != null)
      {
        saveButtonEvent(sender);
      }
    }

    private void cmdBack_Click(object sender, System.EventArgs e)
    {
      // Stops at the first failure and shows the dialog, leaving pciData unchanged.
      if (!ValidateFields(true))
      {
        return;
      }

      GatherChanges();

      // Commits the gathered edits into pciData before it is passed on, so the host receives rows
      // with no pending changes. originalPciData is not touched.
      this.pciData.AcceptChanges();

      if (backButtonEvent != null)
      {
        backButtonEvent(sender, pciData);
      }
    }

    private void cmdNext_Click(object sender, System.EventArgs e)
    {
      if (!ValidateFields(true))
      {
        return;
      }

      GatherChanges();

      // Same sequence as Back: validate, gather, commit, then raise the event.
      this.pciData.AcceptChanges();

      if (nextButtonEvent != null)
      {
        nextButtonEvent(sender, pciData);
      }
    }

    /// <summary>
    /// Pulls the value back to the nearer limit when focus leaves. It returns after the first
    /// correction, since a value cannot be both above Maximum and below Minimum.
    /// </summary>
    private void smoothingValueNumUpDown_Leave(object sender, EventArgs e)
    {
      //Make sure the value is within bounds
      if (this.smoothingValueNumUpDown.Value > this.smoothingValueNumUpDown.Maximum)
      {
          this.smoothingValueNumUpDown.Value = this.smoothingValueNumUpDown.Maximum;
          return;
      }

      if (this.smoothingValueNumUpDown.Value < this.smoothingValueNumUpDown.Minimum)
      {
          this.smoothingValueNumUpDown.Value = this.smoothingValueNumUpDown.Minimum;
          return;
      }
    }
    #endregion
  }
}
