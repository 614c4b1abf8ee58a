/*
 * Lets the user maintain worklist holidays: a left group box collects a name and either a fixed
 * day-of-month rule or an nth-weekday-of-month rule, and a scrolling list on the right shows each
 * worklist holiday as a checkbox whose check state is its active flag. Holidays are fetched from
 * the holiday maintenance web service into the shared holidayData dataset, edited in place, and
 * sent back as a change set. New holidays go through the add call in a separate dataset.
 * Initialize must run before use, because it fills the combo boxes that ResetCriteria and
 * LoadHolidays select into. Adding, updating and deleting normally end with a full reload, which
 * replaces holidayData when the fetch succeeds.
 */
#region Using Directives

using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.Framework;

using log4net;

#endregion

namespace ZenlaDex.ScheduledWorklistHolidays
{
    /// <summary>
    /// This is the view that controls how holidays are selected for all
    /// schedule worklists
    /// </summary>
    public class ScheduleWorklistHolidaysView : ZenlaDex.Framework.BaseComponentView
    {
        #region Private Member Variables

        /// <summary>
        /// Shared logger for all instances; its debug lines trace loading, adding, toggling and
        /// deleting holidays.
        /// </summary>
        private static readonly ILog log =
            LogManager.GetLogger(
            "ZenlaDex.ScheduledWorklistHolidays.ScheduleWorklistHolidaysView");

        /// <summary>
        /// Designer-created controls. Initialize replaces their placeholder texts with localized
        /// strings, and the Layout handler replaces their positions.
        /// </summary>
        private Button okButton;
        private Button cancelButton;
        private Button deleteButton;
        /// <summary>
        /// Group box holding the name box, both date-rule radio buttons with their combo boxes, the
        /// occurs-once checkbox, and the add and delete buttons.
        /// </summary>
        private GroupBox excludeHolidaysPanel;
        private CheckBox onlyOnceCheckBox;
        private RadioButton variableDateRadioButton;
        private RadioButton specificDateRadioButton;
        private Button addHolidayButton;
        /// <summary>
        /// Variable-rule pickers for ordinal (first to fourth), weekday and month. AddUpdateHoliday
        /// uses their selected indexes directly, so the item order matters.
        /// </summary>
        private ComboBox variableMonthComboBox;
        private ComboBox variableDayComboBox;
        private ComboBox variableDateComboBox;
        /// <summary>
        /// Specific-rule pickers for month (index 0 is January) and day of month. The day items are
        /// rebuilt whenever the month changes.
        /// </summary>
        private ComboBox specificMonthComboBox;
        private ComboBox specificDateComboBox;
        private Label variableInLabel;
        private TextBox holidayNameTextBox;
        private Label holidayNameLabel;
        private GroupBox holidayListGroup;
        /// <summary>
        /// Scrollable panel docked inside holidayListGroup. FillCheckListBox clears it and refills
        /// it with one checkbox per worklist holiday.
        /// </summary>
        private Panel holidayListPanel;

        /// <summary>
        /// Computed at the end of each layout pass for the hosting dialog to read through
        /// DialogSize.
        /// </summary>
        private Size dialogSize;

        /// <summary>
        /// Number of checkboxes created by the most recent FillCheckListBox call.
        /// </summary>
        private int numHolidayCheckBoxes;
        /// <summary>
        /// Working copy of every holiday row returned by the service, including rows from other
        /// areas. Checkbox Tags point at its rows, and edits made to it are sent by UpdateHolidays
        /// through GetChanges.
        /// </summary>
        private HolidayData holidayData;

        /// <summary>
        /// Dialog size
        /// </summary>
        public Size DialogSize
        {
            get
            {
                // Holds the default empty size until the Layout handler has run once.
                return dialogSize;
            }
        }

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public ScheduleWorklistHolidaysView()
        {
            // Designer setup runs first, so every control exists before the Layout handler can
            // reposition it.
            InitializeComponent();
            // From here on, each layout pass recomputes all positions and sizes from the current
            // width and overrides the designer coordinates.
            this.Layout += new LayoutEventHandler(ScheduleWorklistHolidaysView_Layout);
        }


        /// <summary>
        /// Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.deleteButton = new System.Windows.Forms.Button();
            this.excludeHolidaysPanel = new System.Windows.Forms.GroupBox();
            this.onlyOnceCheckBox = new System.Windows.Forms.CheckBox();
            this.variableDateRadioButton = new System.Windows.Forms.RadioButton();
            this.specificDateRadioButton = new System.Windows.Forms.RadioButton();
            this.addHolidayButton = new System.Windows.Forms.Button();
            this.variableMonthComboBox = new System.Windows.Forms.ComboBox();
            this.variableDayComboBox = new System.Windows.Forms.ComboBox();
            this.variableDateComboBox = new System.Windows.Forms.ComboBox();
            this.specificMonthComboBox = new System.Windows.Forms.ComboBox();
            this.specificDateComboBox = new System.Windows.Forms.ComboBox();
            this.variableInLabel = new System.Windows.Forms.Label();
            this.holidayNameTextBox = new System.Windows.Forms.TextBox();
            this.holidayNameLabel = new System.Windows.Forms.Label();
            this.holidayListGroup = new System.Windows.Forms.GroupBox();
            this.excludeHolidaysPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(552, 448);
            this.okButton.Name = "okButton";
            this.okButton.TabIndex = 2;
            this.okButton.Text = "button2";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(640, 448);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "button3";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // deleteButton
            // 
            this.deleteButton.Location = new System.Drawing.Point(640, 416);
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.TabIndex = 10;
            this.deleteButton.Text = "button2";
            this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
            // 
            // excludeHolidaysPanel
            // 
            this.excludeHolidaysPanel.Controls.Add(this.onlyOnceCheckBox);
            this.excludeHolidaysPanel.Controls.Add(this.variableDateRadioButton);
            this.excludeHolidaysPanel.Controls.Add(this.specificDateRadioButton);
            this.excludeHolidaysPanel.Controls.Add(this.addHolidayButton);
            this.excludeHolidaysPanel.Controls.Add(this.variableMonthComboBox);
            this.excludeHolidaysPanel.Controls.Add(this.variableDayComboBox);
            this.excludeHolidaysPanel.Controls.Add(this.variableDateComboBox);
            this.excludeHolidaysPanel.Controls.Add(this.specificMonthComboBox);
            this.excludeHolidaysPanel.Controls.Add(this.specificDateComboBox);
            this.excludeHolidaysPanel.Controls.Add(this.variableInLabel);
            this.excludeHolidaysPanel.Controls.Add(this.holidayNameTextBox);
            this.excludeHolidaysPanel.Controls.Add(this.holidayNameLabel);
            this.excludeHolidaysPanel.Controls.Add(this.deleteButton);
            this.excludeHolidaysPanel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.excludeHolidaysPanel.Location = new System.Drawing.Point(24, 8);
            this.excludeHolidaysPanel.Name = "excludeHolidaysPanel";
            this.excludeHolidaysPanel.Size = new System.Drawing.Size(392, 456);
            this.excludeHolidaysPanel.TabIndex = 0;
            this.excludeHolidaysPanel.Text = "groupBox1";
            // 
            // onlyOnceCheckBox
            // 
            this.onlyOnceCheckBox.Location = new System.Drawing.Point(224, 208);
            this.onlyOnceCheckBox.Name = "onlyOnceCheckBox";
            this.onlyOnceCheckBox.Size = new System.Drawing.Size(144, 32);
            this.onlyOnceCheckBox.TabIndex = 4;
            this.onlyOnceCheckBox.Text = "checkBox1";
            // 
            // variableDateRadioButton
            // 
            this.variableDateRadioButton.Location = new System.Drawing.Point(8, 248);
            this.variableDateRadioButton.Name = "variableDateRadioButton";
            this.variableDateRadioButton.AutoSize = true;
            this.variableDateRadioButton.TabIndex = 5;
            this.variableDateRadioButton.Text = "radioButton2";
            this.variableDateRadioButton.CheckedChanged += new System.EventHandler(this.variableDateRadioButton_CheckedChanged);
            // 
            // specificDateRadioButton
            // 
            this.specificDateRadioButton.Location = new System.Drawing.Point(0, 160);
            this.specificDateRadioButton.Name = "specificDateRadioButton";
            this.specificDateRadioButton.AutoSize = true;
            this.specificDateRadioButton.TabIndex = 1;
            this.specificDateRadioButton.Text = "radioButton1";
            this.specificDateRadioButton.CheckedChanged += new System.EventHandler(this.specificDateRadioButton_CheckedChanged);
            // 
            // addHolidayButton
            // 
            this.addHolidayButton.Location = new System.Drawing.Point(240, 368);
            this.addHolidayButton.Name = "addHolidayButton";
            this.addHolidayButton.Size = new System.Drawing.Size(144, 23);
            this.addHolidayButton.TabIndex = 9;
            this.addHolidayButton.Text = "button1";
            this.addHolidayButton.Click += new System.EventHandler(this.addHolidayButton_Click);
            // 
            // variableMonthComboBox
            // 
            this.variableMonthComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.variableMonthComboBox.Location = new System.Drawing.Point(272, 280);
            this.variableMonthComboBox.Name = "variableMonthComboBox";
            this.variableMonthComboBox.Size = new System.Drawing.Size(96, 29);
            this.variableMonthComboBox.TabIndex = 8;
            // 
            // variableDayComboBox
            // 
            this.variableDayComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.variableDayComboBox.Location = new System.Drawing.Point(120, 280);
            this.variableDayComboBox.Name = "variableDayComboBox";
            this.variableDayComboBox.Size = new System.Drawing.Size(88, 29);
            this.variableDayComboBox.TabIndex = 7;
            // 
            // variableDateComboBox
            // 
            this.variableDateComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.variableDateComboBox.Location = new System.Drawing.Point(40, 280);
            this.variableDateComboBox.Name = "variableDateComboBox";
            this.variableDateComboBox.Size = new System.Drawing.Size(64, 29);
            this.variableDateComboBox.TabIndex = 6;
            // 
            // specificMonthComboBox
            // 
            this.specificMonthComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.specificMonthComboBox.Location = new System.Drawing.Point(120, 208);
            this.specificMonthComboBox.Name = "specificMonthComboBox";
            this.specificMonthComboBox.Size = new System.Drawing.Size(88, 29);
            this.specificMonthComboBox.TabIndex = 3;
            this.specificMonthComboBox.SelectedIndexChanged += new System.EventHandler(this.specificMonthComboBox_SelectedIndexChanged);
            // 
            // specificDateComboBox
            // 
            this.specificDateComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.specificDateComboBox.Location = new System.Drawing.Point(40, 208);
            this.specificDateComboBox.Name = "specificDateComboBox";
            this.specificDateComboBox.Size = new System.Drawing.Size(64, 29);
            this.specificDateComboBox.TabIndex = 2;
            // 
            // variableInLabel
            // 
            this.variableInLabel.Location = new System.Drawing.Point(224, 280);
            this.variableInLabel.Name = "variableInLabel";
            this.variableInLabel.Size = new System.Drawing.Size(40, 23);
            this.variableInLabel.TabIndex = 32;
            this.variableInLabel.Text = "label3";
            // 
            // holidayNameTextBox
            // 
            this.holidayNameTextBox.AcceptsReturn = true;
            this.holidayNameTextBox.Location = new System.Drawing.Point(88, 104);
            this.holidayNameTextBox.MaxLength = 64;
            this.holidayNameTextBox.Name = "holidayNameTextBox";
            this.holidayNameTextBox.Size = new System.Drawing.Size(304, 28);
            this.holidayNameTextBox.TabIndex = 0;
            this.holidayNameTextBox.Text = "";
            // 
            // holidayNameLabel
            // 
            this.holidayNameLabel.Location = new System.Drawing.Point(0, 104);
            this.holidayNameLabel.Name = "holidayNameLabel";
            this.holidayNameLabel.Size = new System.Drawing.Size(80, 24);
            this.holidayNameLabel.TabIndex = 23;
            this.holidayNameLabel.Text = "label1";
            // 
            // holidayListGroup
            // 
            this.holidayListGroup.Location = new System.Drawing.Point(432, 40);
            this.holidayListGroup.Name = "holidayListGroup";
            this.holidayListGroup.Size = new System.Drawing.Size(288, 296);
            this.holidayListGroup.TabIndex = 8;
            this.holidayListGroup.TabStop = false;
            this.holidayListGroup.Text = "";
            // 
            // holidayListPanel
            // 
            this.holidayListPanel = new System.Windows.Forms.Panel();
            this.holidayListPanel.AutoScroll = true;
            this.holidayListPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.holidayListGroup.Controls.Add(this.holidayListPanel);
            // 
            // ScheduleWorklistHolidaysView
            // 
            this.Controls.Add(this.excludeHolidaysPanel);
            this.Controls.Add(this.holidayListGroup);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Name = "ScheduleWorklistHolidaysView";
            this.Size = new System.Drawing.Size(744, 496);
            this.excludeHolidaysPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// All initialization will be done here.
        /// </summary>
        public override bool Initialize()
        {
            // Must be called once after construction. The order below matters: ResetCriteria,
            // reached through LoadHolidays, sets SelectedIndex on combo boxes that only
            // FillComboBoxes populates.
            log.Debug("ScheduleWorklistHolidaysView_Initialize: initializing component.");

            // The font is set before any text is measured, because GetTextWidth measures with
            // this.Font.
            this.Font = GuiFonts.NormalRegular(this);
            this.holidayNameTextBox.Text = "";


            // Group captions get a colon appended to the localized text.
            this.excludeHolidaysPanel.Text = LR.GetString("LR_EXCLUDE_HOLIDAYS") + ":";
            this.excludeHolidaysPanel.ForeColor = GuiColors.LightLine;

            this.holidayListGroup.Text = LR.GetString("LR_HOLIDAY_LIST") + ":";
            this.holidayListGroup.ForeColor = GuiColors.LightLine;

            this.onlyOnceCheckBox.ForeColor = GuiColors.LabelForeColor;
            this.onlyOnceCheckBox.Text = LR.GetString("LR_HOLIDAY_OCCURS_ONCE");

            this.holidayNameLabel.BackColor = Color.Transparent;
            this.holidayNameLabel.ForeColor = GuiColors.LabelForeColor;
            this.holidayNameLabel.TextAlign = ContentAlignment.MiddleRight;
            this.holidayNameLabel.Text = LR.GetString("LR_HOLIDAY_NAME");

            this.variableInLabel.BackColor = Color.Transparent;
            this.variableInLabel.ForeColor = GuiColors.LabelForeColor;
            this.variableInLabel.TextAlign = ContentAlignment.MiddleRight;
            this.variableInLabel.Text = LR.GetString("LR_IN");

            this.specificDateRadioButton.ForeColor = GuiColors.LabelForeColor;
            this.specificDateRadioButton.TextAlign = ContentAlignment.MiddleLeft;
            this.specificDateRadioButton.Text = LR.GetString("LR_USE_SPECIFIC_DATE");

            this.variableDateRadioButton.ForeColor = GuiColors.LabelForeColor;
            this.variableDateRadioButton.TextAlign = ContentAlignment.MiddleLeft;
            this.variableDateRadioButton.Text = LR.GetString("LR_USE_VARIABLE_DATE");

            // Customize controls

            this.addHolidayButton.BackColor = GuiColors.ButtonBackColor;
            this.addHolidayButton.ForeColor = GuiColors.ButtonForeColor;
            this.addHolidayButton.Text = LR.GetString("LR_ADD_TO_HOLIDAYS_LIST");
            // For the add and delete buttons, the Layout handler later overwrites Width with the
            // measured text width plus 20.
            GuiUtilities.SizeButton(this, this.addHolidayButton);

            this.okButton.BackColor = GuiColors.ButtonBackColor;
            this.okButton.ForeColor = GuiColors.ButtonForeColor;
            this.okButton.Text = LR.GetString("LR_OK");
            GuiUtilities.SizeButton(this, this.okButton);

            this.cancelButton.BackColor = GuiColors.ButtonBackColor;
            this.cancelButton.ForeColor = GuiColors.ButtonForeColor;
            this.cancelButton.Text = LR.GetString("LR_CANCEL");
            GuiUtilities.SizeButton(this, this.cancelButton);

            this.deleteButton.BackColor = GuiColors.ButtonBackColor;
            this.deleteButton.ForeColor = GuiColors.ButtonForeColor;
            this.deleteButton.Text = LR.GetString("LR_DELETE");
            GuiUtilities.SizeButton(this, this.deleteButton);

            // All five date combo boxes share the grid colors.
            specificMonthComboBox.BackColor = GuiColors.GridBackColor;
            specificMonthComboBox.ForeColor = GuiColors.GridForeColor;

            variableMonthComboBox.BackColor = GuiColors.GridBackColor;
            variableMonthComboBox.ForeColor = GuiColors.GridForeColor;

            variableDayComboBox.BackColor = GuiColors.GridBackColor;
            variableDayComboBox.ForeColor = GuiColors.GridForeColor;

            variableDateComboBox.BackColor = GuiColors.GridBackColor;
            variableDateComboBox.ForeColor = GuiColors.GridForeColor;

            specificDateComboBox.BackColor = GuiColors.GridBackColor;
            specificDateComboBox.ForeColor = GuiColors.GridForeColor;



            // Fills the combo boxes before anything selects an index in them.
            FillComboBoxes();

            // The specific-date rule is the default, and its CheckedChanged handler enables the
            // specific pickers.
            specificDateRadioButton.Checked = true;
            // The variable radio button has not been checked yet, so its CheckedChanged handler
            // does not fire here; its combo boxes are disabled directly instead.
            variableDateComboBox.Enabled = variableDateRadioButton.Checked;
            variableDayComboBox.Enabled = variableDateRadioButton.Checked;
            variableMonthComboBox.Enabled = variableDateRadioButton.Checked;

            BackColor = GuiColors.PopupDialogBackColor;
            Dock = DockStyle.Fill;
            // Runs last, because it resets the criteria fields and builds the holiday list from
            // the server.
            LoadHolidays();
            // Returns true even when loading fails; LoadHolidays logs the error and leaves a
            // non-null dataset.
            return true;
        }

        /// <summary>
        /// Accessor to holidayData object
        /// </summary>
        public HolidayData HolidayData
        {
            get
            {
                // May be null only before Initialize. After LoadHolidays it is never null, because
                // the failure path creates an empty dataset.
                return holidayData;
            }
        }

        /// <summary>
        /// Need to fill these combo boxes with language specific strings.
        /// Do it here because the LR object gets initilized after the
        /// constructor is called.
        /// </summary>
        private void FillComboBoxes()
        {
            // Every list is cleared first, so repeated calls do not duplicate items.
            variableDateComboBox.Items.Clear();
            variableMonthComboBox.Items.Clear();
            variableDayComboBox.Items.Clear();
            specificMonthComboBox.Items.Clear();
            specificDateComboBox.Items.Clear();

            // Months are added in calendar order, so SelectedIndex + 1 is the month number used by
            // AddUpdateHoliday and by the day-list refill.
            specificMonthComboBox.Items.Add(LR.GetString("LR_JANUARY"));
            specificMonthComboBox.Items.Add(LR.GetString("LR_FEBRUARY"));
            specificMonthComboBox.Items.Add(LR.GetString("LR_MARCH"));
            specificMonthComboBox.Items.Add(LR.GetString("LR_APRIL"));
            specificMonthComboBox.Items.Add(LR.GetString("LR_MAY"));
            specificMonthComboBox.Items.Add(LR.GetString("LR_JUNE"));
            specificMonthComboBox.Items.Add(LR.GetString("LR_JULY"));
            specificMonthComboBox.Items.Add(LR.GetString("LR_AUGUST"));
            specificMonthComboBox.Items.Add(LR.GetString("LR_SEPTEMBER"));
            specificMonthComboBox.Items.Add(LR.GetString("LR_OCTOBER"));
            specificMonthComboBox.Items.Add(LR.GetString("LR_NOVEMBER"));
            specificMonthComboBox.Items.Add(LR.GetString("LR_DECEMBER"));
            // Selecting January raises SelectedIndexChanged, and the handler is also called
            // directly. Either way, specificDateComboBox holds 31 day items before its index is
            // set below.
            specificMonthComboBox.SelectedIndex = 0;
            specificMonthComboBox_SelectedIndexChanged(this, null);


            variableMonthComboBox.Items.Add(LR.GetString("LR_JANUARY"));
            variableMonthComboBox.Items.Add(LR.GetString("LR_FEBRUARY"));
            variableMonthComboBox.Items.Add(LR.GetString("LR_MARCH"));
            variableMonthComboBox.Items.Add(LR.GetString("LR_APRIL"));
            variableMonthComboBox.Items.Add(LR.GetString("LR_MAY"));
            variableMonthComboBox.Items.Add(LR.GetString("LR_JUNE"));
            variableMonthComboBox.Items.Add(LR.GetString("LR_JULY"));
            variableMonthComboBox.Items.Add(LR.GetString("LR_AUGUST"));
            variableMonthComboBox.Items.Add(LR.GetString("LR_SEPTEMBER"));
            variableMonthComboBox.Items.Add(LR.GetString("LR_OCTOBER"));
            variableMonthComboBox.Items.Add(LR.GetString("LR_NOVEMBER"));
            variableMonthComboBox.Items.Add(LR.GetString("LR_DECEMBER"));
            variableMonthComboBox.SelectedIndex = 0;

            // The weekday list starts at Sunday to match DayOfWeek, where Sunday is 0.
            // AddUpdateHoliday and the click handler convert between this index and
            // (int)DayOfWeek.
            variableDayComboBox.Items.Add(LR.GetString("LR_SUNDAY"));
            variableDayComboBox.Items.Add(LR.GetString("LR_MONDAY"));
            variableDayComboBox.Items.Add(LR.GetString("LR_TUESDAY"));
            variableDayComboBox.Items.Add(LR.GetString("LR_WEDNESDAY"));
            variableDayComboBox.Items.Add(LR.GetString("LR_THURSDAY"));
            variableDayComboBox.Items.Add(LR.GetString("LR_FRIDAY"));
            variableDayComboBox.Items.Add(LR.GetString("LR_SATURDAY"));
            variableDayComboBox.SelectedIndex = 0;

            // The four ordinals map to a week offset of 7 × index days in AddUpdateHoliday.
            variableDateComboBox.Items.Add(LR.GetString("LR_FIRST"));
            variableDateComboBox.Items.Add(LR.GetString("LR_SECOND"));
            variableDateComboBox.Items.Add(LR.GetString("LR_THIRD"));
            variableDateComboBox.Items.Add(LR.GetString("LR_FOURTH"));
            variableDateComboBox.SelectedIndex = 0;

            // Day 1 is selected last, once the day list exists.
            specificDateComboBox.SelectedIndex = 0;
        }

        #region Control Event Handlers

        private void specificDateRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Radio buttons in the same group box uncheck each other, so each handler only enables
            // or disables its own pickers.
            specificDateComboBox.Enabled = specificDateRadioButton.Checked;
            specificMonthComboBox.Enabled = specificDateRadioButton.Checked;
        }

        private void variableDateRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            variableDateComboBox.Enabled = variableDateRadioButton.Checked;
            variableDayComboBox.Enabled = variableDateRadioButton.Checked;
            variableMonthComboBox.Enabled = variableDateRadioButton.Checked;
        }

        /// <summary>
        /// Layout controls when parent form is resized
        /// </summary>
        private void ScheduleWorklistHolidaysView_Layout(object sender, LayoutEventArgs e)
        {
            // Layout is suspended while many controls move, so intermediate layout passes are held
            // until ResumeLayout.
            this.SuspendLayout();

            // layout the exclude holidays group box
            int excludeHolidayPanelWidth = ((3 * this.Width) / 5) - 10 - 10;
            // The entry group takes three fifths of the width minus two 10-pixel margins. With the
            // designer width of 744, that is 2232 / 5 = 446, minus 20 = 426 pixels.
            excludeHolidaysPanel.Width = excludeHolidayPanelWidth;
            excludeHolidaysPanel.Location = new Point(10, 10);

            // Controls stack downward, each 10 pixels below the bottom of the one above. The stack
            // starts one font height down to clear the group box caption.
            holidayNameLabel.Width = GetTextWidth(holidayNameLabel.Text);
            holidayNameLabel.Location = new Point(10, this.Font.Height + 10);

            holidayNameTextBox.Width = excludeHolidayPanelWidth - 10 - 10;
            holidayNameTextBox.Location = new Point(10, holidayNameLabel.Bottom + 10);

            specificDateRadioButton.Width = excludeHolidayPanelWidth - 10 - 10;
            specificDateRadioButton.Location = new Point(10, holidayNameTextBox.Bottom + 10);

            // Each combo box width is its widest item text plus 20 pixels.
            specificDateComboBox.Width = GetWidestText(specificDateComboBox) + 20;
            specificDateComboBox.Location = new Point(30, specificDateRadioButton.Bottom + 10);

            specificMonthComboBox.Width = GetWidestText(specificMonthComboBox) + 20;
            specificMonthComboBox.Location = new Point(specificDateComboBox.Right + 10, specificDateComboBox.Top);

            onlyOnceCheckBox.Width = GetTextWidth(onlyOnceCheckBox.Text) + 20;

            // The occurs-once checkbox goes right of the month picker when it fits inside the
            // group width; otherwise it wraps to its own row under the day picker. The variable
            // rule then starts below whichever row the checkbox used.
            if (specificMonthComboBox.Right + 10 + onlyOnceCheckBox.Width > excludeHolidaysPanel.Width)
            {
                onlyOnceCheckBox.Location = new Point(30, specificDateComboBox.Bottom + 10);
            }
            else
            {
                onlyOnceCheckBox.Location = new Point(specificMonthComboBox.Right + 10, specificDateComboBox.Top);
            }


            variableDateRadioButton.Width = excludeHolidayPanelWidth - 10 - 10;
            variableDateRadioButton.Location = new Point(10, onlyOnceCheckBox.Bottom + 10);

            variableDateComboBox.Width = GetWidestText(variableDateComboBox) + 20;
            variableDateComboBox.Location = new Point(30, variableDateRadioButton.Bottom + 10);

            variableDayComboBox.Width = GetWidestText(variableDayComboBox) + 20;
            variableDayComboBox.Location = new Point(variableDateComboBox.Right + 10, variableDateComboBox.Top);

            // The "in" label sits between the weekday and month pickers, so the row reads ordinal,
            // weekday, in, month.
            variableInLabel.Width = GetTextWidth(variableInLabel.Text) + 10;
            variableInLabel.Location = new Point(variableDayComboBox.Right + 10, variableDateComboBox.Top);
            variableInLabel.TextAlign = ContentAlignment.BottomCenter;

            variableMonthComboBox.Width = GetWidestText(variableMonthComboBox) + 20;
            variableMonthComboBox.Location = new Point(variableInLabel.Right + 10, variableDateComboBox.Top);

            this.deleteButton.Width = GetTextWidth(deleteButton.Text) + 20;
            // Delete is right-aligned at the bottom of the group box, and the add button sits 10
            // pixels to its left. Both use addHolidayButton.Height for the vertical offset, so
            // they share a top edge.
            deleteButton.Location = new Point(excludeHolidayPanelWidth - 10 - deleteButton.Width,
                excludeHolidaysPanel.Height - 10 - addHolidayButton.Height);

            this.addHolidayButton.Width = GetTextWidth(addHolidayButton.Text) + 20;
            addHolidayButton.Location = new Point(deleteButton.Left - 10 - addHolidayButton.Width,
                excludeHolidaysPanel.Height - 10 - addHolidayButton.Height);

            // layout holiday list group
            holidayListGroup.Size = new Size((2 * this.ClientSize.Width) / 5 - 10, excludeHolidaysPanel.Height);
            // The list group takes the remaining two fifths minus 10 pixels and matches the entry
            // group's height. With a client width of 744, that is 1488 / 5 = 297, minus 10 = 287
            // pixels wide.
            holidayListGroup.Location = new Point(excludeHolidaysPanel.Right + 10, 10);

            // layout ok and cancel buttons
            this.cancelButton.Location = new Point(holidayListGroup.Right - cancelButton.Width,
                holidayListGroup.Bottom + 10);
            // Cancel is right-aligned under the list group, and OK sits 5 pixels to its left.
            this.okButton.Location = new Point(cancelButton.Left - 5 - okButton.Width,
                cancelButton.Top);

            // The view's height comes from the button row. dialogSize adds 20 pixels to the client
            // height for the hosting form.
            this.Height = okButton.Bottom + 30;
            dialogSize = new Size(ClientSize.Width, ClientSize.Height + 20);


            this.ResumeLayout();
        }

        /// <summary>
        /// Returns the length in pixels of the widest string in a combo box
        /// </summary>
        private int GetWidestText(ComboBox comboBoxIn)
        {
            // Returns 0 for an empty combo box.
            int maxWidth = 0, width;

            // Items are copied to an array and measured by their ToString text; for the day combo
            // box that is the integer's digits.
            object[] items = new object[comboBoxIn.Items.Count];
            comboBoxIn.Items.CopyTo(items, 0);
            foreach (Object item in items)
            {
                width = GetTextWidth(item.ToString());
                if (width > maxWidth)
                {
                    maxWidth = width;
                }
            }

            return maxWidth;
        }

        /// <summary>
        /// Returns the text width of a string
        /// </summary>
        private int GetTextWidth(string stringIn)
        {
            int stringWidth;

            // A Graphics object is created and disposed on each call. Convert.ToInt32 rounds the
            // float width from MeasureString to the nearest integer.
            using (Graphics graphics = this.CreateGraphics())
            {
                stringWidth = Convert.ToInt32(graphics.MeasureString(stringIn, Font).Width);
            }
            return stringWidth;
        }

        /// <summary>
        /// Loads holiday list from the database and fills in the holiday
        /// checkbox list.
        /// </summary>
        private void LoadHolidays()
        {
            // Criteria are cleared first, so a half-entered holiday is discarded on every reload.
            ResetCriteria();

            log.Debug("LoadHolidays(): about to fetch the list of holidays.");

            try
            {
                // A new proxy is built with the default login session and pointed at the
                // configured service address. AddUpdateHoliday and UpdateHolidays repeat the same
                // setup.
                HolidayMaintenanceWebService impaxService =
                    new HolidayMaintenanceWebService(
                    LoginSessionManager.GetDefaultSession());

                Uri uri = ApplicationConfiguration.GetServiceUri("HolidayMaintenanceWebService");
                impaxService.Url = uri.ToString();

                holidayData = impaxService.GetAllHolidays();
                FillCheckListBox(holidayData.AGFAHCE_HOLIDAY);
                // AcceptChanges runs after the list is filled because checking boxes there raises
                // CheckedChanged, which writes ACTIVE into rows. Accepting afterwards keeps those
                // writes out of the next GetChanges.
                holidayData.AcceptChanges();
            }
            catch (Exception ex)
            {
                // On failure the previous dataset is kept if there is one. Otherwise an empty one
                // is created, so lookups and GetChanges still have a table to work on.
                ExceptionLogger.LogException(ex, "LoadHolidays(): could not load holidays", true);
                if (holidayData == null)
                {
                    holidayData = new HolidayData();
                }
            }


        }

        /// <summary>
        /// This fills in the checkbox list of holidays when the view loads on
        /// the client.
        /// </summary>
        private void FillCheckListBox(DataTable holidayItems)
        {
            holidayListPanel.SuspendLayout();
            // The list is rebuilt from scratch, and Delete stays disabled until a holiday checkbox
            // is clicked.
            holidayListPanel.Controls.Clear();
            deleteButton.Enabled = false;

            numHolidayCheckBoxes = 0;

            ArrayList holidayChecks = new ArrayList();


            foreach (DataRow row in holidayItems.Rows)
            {
                // Only worklist-area rows get a checkbox. Rows from other areas stay in
                // holidayData but are not shown.
                if ((int)row["AREA"] == (int)HolidayAreaEnum.WORKLIST)
                {
                    CheckBox holidayCheck = new CheckBox();

                    numHolidayCheckBoxes++;

                    holidayCheck.ForeColor = GuiColors.LabelForeColor;
                    holidayCheck.Left = 10;
                    holidayCheck.Dock = DockStyle.Top;
                    holidayCheck.Text = row["Name"].ToString();
                    holidayCheck.AutoSize = true;

                    holidayCheck.Click += new EventHandler(holidayListCheckBox_Click);
                    holidayCheck.CheckedChanged += new EventHandler(
                        holidayListCheckBox_CheckedChanged);

                    // The DataRow is kept in Tag so the click and check handlers can read its
                    // name, date and type.
                    holidayCheck.Tag = row;

                    // Only the exact value "Y" counts as active; any other value leaves the box
                    // unchecked.
                    if (row["ACTIVE"].ToString() == "Y")
                    {
                        holidayCheck.Checked = true;
                    }
                    string dateString = row["ORIGINAL_DATE"].ToString();
                    DateTime date = Utilities.GetDateTimeFromDicom(dateString, null);
                    // For sorting, the stored month and day are placed in the current year, so
                    // holidays order by calendar position whatever year was stored. A relative
                    // holiday sorts by the date computed when it was saved.
                    DateTime targetDate = new DateTime(DateTime.Now.Year, date.Month, date.Day);

                    // now add these two to an object that is keyed by date
                    SortableHoliday sortableHoliday = new SortableHoliday();
                    sortableHoliday.HolidayCheckBox = holidayCheck;
                    sortableHoliday.HolidayDate = targetDate;

                    holidayChecks.Add(sortableHoliday);
                }
            }

            // HolidayComparer decides the order, and the checkboxes are added to the panel in that
            // sorted order.
            holidayChecks.Sort(new HolidayComparer(holidayChecks));

            foreach (SortableHoliday sortableHoliday in holidayChecks)
            {
                holidayListPanel.Controls.Add(sortableHoliday.HolidayCheckBox);
            }
            holidayListPanel.ResumeLayout();

            log.Debug("FillChechListBox(): filled checkbox with list of holidays.");
        }

        /// <summary>
        /// Called when add button is clicked... will type check
        /// </summary>
        private void addHolidayButton_Click(object sender, EventArgs e)
        {
            log.Debug("addHolidayButton_Click: adding a new holiday.");
            // A name that is empty or only whitespace is rejected. Whitespace is cleared so the
            // user starts from an empty box.
            if (holidayNameTextBox.Text.Length == 0 ||
                holidayNameTextBox.Text.Trim().Length == 0)
            {
                GenericDialog.Show(this,
                    LR.GetString("LR_ENTER_NEW_HOLIDAY_NAME"),
                    LR.GetString("LR_WARNING"),
                    GenericDialog.GenericDialogButtons.OK,
                    true);
                if (holidayNameTextBox.Text.Length != 0)
                {
                    holidayNameTextBox.Text = "";
                }
                holidayNameTextBox.Focus();
                return;
            }

            // Validation passed; AddUpdateHoliday decides between insert and update by name.
            AddUpdateHoliday();
        }

        /// <summary>
        /// If the holiday changes, then we need to update it in the database
        /// as the user progresses thru the GUI.
        /// </summary>
        private void AddUpdateHoliday()
        {
            DateTime holidayDate;

            // New holidays go into this separate, otherwise empty dataset, which is sent whole
            // through AddHolidays. Updates instead edit rows of holidayData.
            HolidayData HolidayDataRow = new HolidayData();
            string holidayDateString;
            int holidayIndex = -1;
            // Lookup is by exact name among non-deleted worklist rows. The returned index
            // addresses holidayData's row collection.
            holidayIndex = CheckIfHolidayExists(holidayNameTextBox.Text.ToString());

            if (specificDateRadioButton.Checked)
            {
                int holidayType;
                // With the occurs-once box checked, the holiday is saved as DATE_ONCE; otherwise
                // it is saved as DATE.
                if (onlyOnceCheckBox.Checked)
                {
                    holidayType = (int)HolidayTypeEnum.DATE_ONCE;
                }
                else
                {
                    holidayType = (int)HolidayTypeEnum.DATE;
                }

                DateTime dateTimeNow = DateTime.Now;
                // The date uses the current year, with month and day taken from the combo indexes.
                // The day list was built from that month's length in this year.
                holidayDate = new DateTime(
                    dateTimeNow.Year,
                    specificMonthComboBox.SelectedIndex + 1,
                    specificDateComboBox.SelectedIndex + 1);

                // Stored as a DICOM-format date string.
                holidayDateString = Utilities.ConvertDateToDicom(holidayDate);


                // An existing row is changed in place and keeps its name, area and active flag.
                // The change is sent only if the user confirms below.
                if (holidayIndex > -1)
                {
                    log.Debug("AddUpdateHoliday(): modifing holiday: " + this.holidayNameTextBox.Text);
                    this.holidayData.AGFAHCE_HOLIDAY[holidayIndex].TYPE = holidayType;
                    this.holidayData.AGFAHCE_HOLIDAY[holidayIndex].ORIGINAL_DATE = holidayDateString;
                }
                else
                {
                    log.Debug("AddUpdateHoliday(): adding new holiday: " + this.holidayNameTextBox.Text);
                        // The new row is created active ("Y") in the worklist area, with a fresh
                        // GUID string and the current time.
                        HolidayDataRow.AGFAHCE_HOLIDAY.AddAGFAHCE_HOLIDAYRow(
                        0,
                        holidayNameTextBox.Text,
                        (int)HolidayAreaEnum.WORKLIST,
                        holidayType,
                        holidayDateString,
                        "Y",
                        Guid.NewGuid().ToString(),
                        System.DateTime.Now
                        );
                }
            }
            else
            {
                DateTime today = System.DateTime.Now;
                // Relative rule: start at the 1st of the chosen month in the current year and step
                // forward one day at a time until the weekday index equals (int)DayOfWeek.
                holidayDate = new DateTime(today.Year,
                    variableMonthComboBox.SelectedIndex + 1,
                    1);
                while ((int)holidayDate.DayOfWeek != variableDayComboBox.SelectedIndex)
                {
                    holidayDate = holidayDate.AddDays(1);
                    // A weekday always recurs within seven days, so passing day 7 means no match.
                    // The method then logs and returns without saving or reloading.
                    if (holidayDate.Day > 7)
                    {
                        log.Error("AddUpdateHoliday(): Could not find the day:" +
                            variableDayComboBox.SelectedIndex +
                            " in the month: " + holidayDate.Month);
                        return;
                    }
                }
                // The ordinal adds whole weeks. If the 1st is a Tuesday and Thursday is chosen,
                // the loop stops on the 3rd, and "fourth" (index 3) adds 21 days to give the 24th.
                holidayDate = holidayDate.AddDays(7 * variableDateComboBox.SelectedIndex);
                holidayDateString = Utilities.ConvertDateToDicom(holidayDate);

                if (holidayIndex > -1)
                {
                    log.Debug("AddUpdateHoliday(): modifing holiday: " + this.holidayNameTextBox.Text);
                    // Existing rows become RELATIVE whatever their previous type.
                    this.holidayData.AGFAHCE_HOLIDAY[holidayIndex].TYPE = (int)HolidayTypeEnum.RELATIVE;
                    this.holidayData.AGFAHCE_HOLIDAY[holidayIndex].ORIGINAL_DATE = holidayDateString;
                }
                else
                {
                    log.Debug("AddUpdateHoliday(): adding new holiday: " + this.holidayNameTextBox.Text);
                    HolidayDataRow.AGFAHCE_HOLIDAY.AddAGFAHCE_HOLIDAYRow(
                        0,
                        holidayNameTextBox.Text,
                        (int)HolidayAreaEnum.WORKLIST,
                        (int)HolidayTypeEnum.RELATIVE,
                        holidayDateString,
                        "Y",
                        Guid.NewGuid().ToString(),
                        System.DateTime.Now
                        );
                }

            }

            // For a name already in use, the user confirms the overwrite. UpdateHolidays then
            // sends every pending change in holidayData, including check toggles made earlier.
            if (holidayIndex > -1)
            {
                if (GenericDialog.Show(this,
                    LR.GetString("LR_HOLIDAY_EXISTS"),
                    LR.GetString("LR_WARNING"),
                    GenericDialog.GenericDialogButtons.YesNo,
                    true) == GenericDialog.GenericDialogResult.Yes)
                {
                    UpdateHolidays();
                }
            }
            else
            {
                try
                {
                    HolidayMaintenanceWebService impaxService =
                        new HolidayMaintenanceWebService(
                        LoginSessionManager.GetDefaultSession());

                    Uri uri = ApplicationConfiguration.GetServiceUri("HolidayMaintenanceWebService");
                    impaxService.Url = uri.ToString();

                    impaxService.AddHolidays(HolidayDataRow);
                    // After a successful add, UpdateHolidays also sends any other pending edits,
                    // such as active flags toggled in the list.
                    UpdateHolidays();
                }
                catch (Exception ex)
                {
                    ExceptionLogger.LogException(ex,
                        "AddUpdateHoliday(): could not add holiday: ",
                        true);
                }
            }

            // The reload replaces holidayData when the fetch succeeds, so an update the user
            // declined is discarded. It also clears the criteria fields.
            LoadHolidays();
        }

        /// <summary>
        /// Returns the row index of the worklist holiday with the given name,
        /// or -1 if there is none.
        /// </summary>
        private int CheckIfHolidayExists(string holidayName)
        {
            DataTable currentHolidaysTable;
            int counter = 0;

            currentHolidaysTable = holidayData.AGFAHCE_HOLIDAY;

            foreach (DataRow row in currentHolidaysTable.Rows)
            {
                // Deleted rows are skipped as matches but still counted. This keeps counter equal
                // to the row's position in Rows, so callers can use it with the table indexer.
                if (row.RowState != DataRowState.Deleted)
                {
                    // Matching is exact and case-sensitive, and only worklist rows qualify, so the
                    // same name in another area counts as new.
                    if (row["Name"].ToString() == holidayName.ToString() &&
                        (int)row["AREA"] == (int)HolidayAreaEnum.WORKLIST)
                    {
                        return counter;
                    }
                }
                counter++;
            }
            return -1;
        }

        /// <summary>
        /// When a holiday checkbox is clicked, show its details in the
        /// criteria fields.
        /// </summary>
        private void holidayListCheckBox_Click(object sender, EventArgs e)
        {
            CheckBox holidayCheckBoxSelected = (CheckBox)sender;
            // Clicking any holiday enables Delete, which acts on the name copied into the text box
            // below.
            deleteButton.Enabled = true;

            // Fields are reset first, so values from the previously shown holiday do not carry
            // over.
            ResetCriteria();

            DataRow holidayRow = (DataRow)holidayCheckBoxSelected.Tag;
            log.Debug("holidayListCheckBox_Click: user selected holiday checkbox:" +
                holidayRow["NAME"].ToString());

            holidayNameTextBox.Text = holidayRow["NAME"].ToString();

            // ORIGINAL_DATE is converted through Utilities.FormatData with the Date type and then
            // parsed into a DateTime.
            DateTime holidayDate = DateTime.Parse(
                Utilities.FormatData(DataTypes.Date,
                holidayRow["ORIGINAL_DATE"].ToString()));

            // Relative holidays restore the weekday and month directly from the stored date, and
            // the ordinal from its week of the month.
            if ((int)holidayRow["TYPE"] == (int)HolidayTypeEnum.RELATIVE)
            {
                variableDateRadioButton.Checked = true;

                variableDayComboBox.SelectedIndex = (int)holidayDate.DayOfWeek;
                variableMonthComboBox.SelectedIndex = holidayDate.Month - 1;

                // Days 1–7 are the first occurrence, 8–14 the second, 15–21 the third, and
                // anything later the fourth. The 24th from the saving example gives index 3, the
                // ordinal it was saved with.
                if (holidayDate.Day < 8)
                {
                    variableDateComboBox.SelectedIndex = 0;
                }
                else if (holidayDate.Day < 15)
                {
                    variableDateComboBox.SelectedIndex = 1;
                }
                else if (holidayDate.Day < 22)
                {
                    variableDateComboBox.SelectedIndex = 2;
                }
                else
                {
                    variableDateComboBox.SelectedIndex = 3;
                }
            }
            else
            {
                specificDateRadioButton.Checked = true;

                // The month is set after the day. When the month handler rebuilds the list, it
                // keeps this day or clamps it to the new month's last day.
                specificDateComboBox.SelectedIndex = holidayDate.Day - 1;
                specificMonthComboBox.SelectedIndex = holidayDate.Month - 1;

                // Any specific type other than DATE_ONCE leaves the occurs-once box clear.
                if ((int)holidayRow["TYPE"] == (int)HolidayTypeEnum.DATE_ONCE)
                {
                    onlyOnceCheckBox.Checked = true;
                }
                else
                {
                    onlyOnceCheckBox.Checked = false;
                }
            }
        }

        /// <summary>
        /// Change the state of the holiday when the checkbox changes
        /// </summary>
        private void holidayListCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            int index = -1;

            CheckBox holidayCheckBoxSelected = (CheckBox)sender;

            DataRow holidayRow = (DataRow)holidayCheckBoxSelected.Tag;

            log.Debug("holidayListCheckBox_Click: changing the" +
                " active status of holiday: " +
                holidayRow["NAME"].ToString());

            // The row is found again by name in holidayData rather than through the Tag, so the
            // change lands on the first non-deleted worklist row with that name. Nothing happens
            // if none matches.
            index = CheckIfHolidayExists(holidayRow["NAME"].ToString());

            if (index > -1)
            {
                // The flag is changed only locally. It reaches the server on the next
                // UpdateHolidays call, and any reload before that discards it.
                if (holidayCheckBoxSelected.Checked)
                {
                    this.holidayData.AGFAHCE_HOLIDAY[index].ACTIVE = "Y";
                }
                else
                {
                    this.holidayData.AGFAHCE_HOLIDAY[index].ACTIVE = "N";
                }
            }
        }

        /// <summary>
        /// Clicked OK: add a row if present to the db
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            // A non-blank name in the text box is saved first, using the same
            // insert-or-confirm-update flow as the add button.
            if (holidayNameTextBox.Text.Trim().Length > 0)
            {
                AddUpdateHoliday();
                ResetCriteria();
            }

            // The view expects to be hosted in a form, and OK closes that form with
            // DialogResult.OK.
            Form containingForm = this.FindForm();

            containingForm.DialogResult = DialogResult.OK;
            containingForm.Close();
        }

        /// <summary>
        /// Update the holidays on the server
        /// </summary>
        private void UpdateHolidays()
        {
            try
            {
                // GetChanges returns only added, modified and deleted rows, or null when there are
                // none; in that case no service call is made.
                HolidayData changedHolidays = this.holidayData.GetChanges() as HolidayData;
                if (changedHolidays == null)
                {
                    return;
                }
                HolidayMaintenanceWebService impaxService =
                    new HolidayMaintenanceWebService(
                    LoginSessionManager.GetDefaultSession());

                Uri uri = ApplicationConfiguration.GetServiceUri("HolidayMaintenanceWebService");
                impaxService.Url = uri.ToString();

                impaxService.UpdateHolidays(changedHolidays);
            }
            catch (Exception ex)
            {
                // Failures are logged through ExceptionLogger and not rethrown, so callers go on
                // to reload.
                ExceptionLogger.LogException(ex, "UpdateHolidays: could not add holiday: ", true);
            }
        }

        /// <summary>
        /// Clicked Cancel: Close the form and return Canceled.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Reloading drops unsent local edits such as toggled active flags. Changes already
            // sent by add, update or delete stay on the server.
            LoadHolidays();

            Form containingForm = this.FindForm();
            containingForm.DialogResult = DialogResult.Cancel;
            containingForm.Close();
        }

        /// <summary>
        /// Clicked Delete: delete the holiday named in the text box.
        /// </summary>
        private void deleteButton_Click(object sender, EventArgs e)
        {
            string selectedName;
            int deleteIndex = -1;

            // Deletion is by the name in the text box. Clicking a holiday fills it, but a typed
            // name works too.
            selectedName = this.holidayNameTextBox.Text;

            if (selectedName.Length == 0)
            {
                return;
            }

            // Nothing is deleted unless the user picks Delete in the confirmation dialog, which
            // shows the name.
            if (GenericDialog.Show(this,
                LR.GetString("LR_DELETE_HOLIDAY_QUESTION", selectedName),
                LR.GetString("LR_WARNING"),
                GenericDialog.GenericDialogButtons.DeleteCancel,
                true) != GenericDialog.GenericDialogResult.Delete)
            {
                return;
            }

            if (selectedName.Length == 0)
            {
                log.Error(
                    "deleteButton_Click:  Could not find selected holiday name.");
                return;
            }

            log.Debug("deleteButton_Click: deleting the holiday: " + selectedName);

            // Delete marks the row as Deleted in holidayData. UpdateHolidays sends it with any
            // other pending changes, and the reload rebuilds the list.
            deleteIndex = CheckIfHolidayExists(selectedName);
            if (deleteIndex >= 0)
            {
                log.Debug("deleteButton_Click: Deleting holiday " + selectedName);
                holidayData.AGFAHCE_HOLIDAY.Rows[deleteIndex].Delete();
            }
            else
            {
                log.Debug("deleteButton_Click: Not deleting Holiday. Couldn't" +
                    " find the holiday name " + selectedName);
            }

            UpdateHolidays();
            LoadHolidays();
        }

        /// <summary>
        /// Resets the display info in the holiday exception box.
        /// </summary>
        private void ResetCriteria()
        {
            // Returns the entry fields to a blank specific-date holiday on January 1, with every
            // variable picker on its first item.
            holidayNameTextBox.Text = "";
            // Checking the specific radio button unchecks the variable one, and their
            // CheckedChanged handlers switch which pickers are enabled.
            specificDateRadioButton.Checked = true;
            specificDateComboBox.SelectedIndex = 0;
            // Setting January after the day keeps day 1 selected when the month handler rebuilds
            // the day list.
            specificMonthComboBox.SelectedIndex = 0;
            onlyOnceCheckBox.Checked = false;
            variableDateComboBox.SelectedIndex = 0;
            variableDayComboBox.SelectedIndex = 0;
            variableMonthComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Refills the date list with the days of the selected month.
        /// </summary>
        private void specificMonthComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            int maxDatesThisMonth;
            int currentDate;
            DateTime now = DateTime.Now;
            // The day count uses the current year, so February lists 29 days only in a leap year.
            maxDatesThisMonth = DateTime.DaysInMonth(now.Year,
                specificMonthComboBox.SelectedIndex + 1);
            // The current day is read before the list is cleared. With no selection it is 0, and
            // the rebuilt list is left unselected.
            currentDate = specificDateComboBox.SelectedIndex + 1;

            specificDateComboBox.Items.Clear();
            for (int counter = 1; counter <= maxDatesThisMonth; counter++)
            {
                specificDateComboBox.Items.Add(counter);
            }
            // A day beyond the new month's length is clamped to its last day: with 31 selected and
            // April chosen, the index becomes 29, the 30th.
            if (currentDate > maxDatesThisMonth)
            {
                specificDateComboBox.SelectedIndex = maxDatesThisMonth - 1;
            }
            else if (currentDate > 0)
            {
                specificDateComboBox.SelectedIndex = currentDate - 1;
            }
        }
        #endregion
    }
}
