/*
 * A composite WinForms control that edits one date or age constraint through five child panels: a
 * blank static panel, a single date, a date range, an age with unit, and an age range. ShowPanel
 * picks the panel for a DateModes value, hides the others and resizes the control to fit it. Typed
 * dates are parsed on Enter, on leaving a box, or when a drop-down picker changes, and the parsed
 * DateTime is stored in that text box's Tag. GetData builds a DateData from those Tags, the
 * spinners and the unit combos' Tags, and SetData fills them back in. Edits raise Changed, and
 * Enter in a date box or age spinner raises performQuery.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Globalization;

using ZenlaDex.LanguageResources;
using ZenlaDex.GraphicsResources;
using ZenlaDex.WorkListConstraints;



namespace ZenlaDex.Framework
{
	/// <summary>
	/// User control for entering a date, date range, age or age range constraint.
	/// </summary>
	public class DateControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Pixels added to the measured width of a date text box; the layout handlers also use it
		/// as the gap before each dash label.
		/// </summary>
		private const int dateTextBoxPadding = 5;
		private System.Windows.Forms.Panel dateIsPanel;
		private System.Windows.Forms.TextBox dateIsTextBox;
		private System.Windows.Forms.DateTimePicker dateTimePicker;
		private System.Windows.Forms.Panel staticPanel;
		private System.Windows.Forms.Panel dateRangePanel;
		private System.Windows.Forms.NumericUpDown ageUpDown;
		private System.Windows.Forms.DateTimePicker toDateTimePicker;
		private System.Windows.Forms.DateTimePicker fromDateTimePicker;
		private System.Windows.Forms.TextBox fromDateTextBox;
		private System.Windows.Forms.TextBox toDateTextBox;
		private System.Windows.Forms.Label dashLabel;
		private System.Windows.Forms.Panel agePanel;
		private System.Windows.Forms.ComboBox ageTypeComboBox;
		private System.Windows.Forms.Panel ageRangePanel;
		private System.Windows.Forms.ComboBox fromAgeComboBox;
		private System.Windows.Forms.NumericUpDown fromAgeUpDown;
		private System.Windows.Forms.ComboBox toAgeComboBox;
		private System.Windows.Forms.NumericUpDown toAgeUpDown;
		private System.Windows.Forms.Label ageDashLabel;
		/// <summary>
		/// Typed dates are checked against these bounds in FormatDateString; the defaults cover the
		/// whole DateTime range, so nothing is rejected until MinDate or MaxDate is set.
		/// </summary>
		private DateTime minDateSpecified = DateTime.MinValue;
		private DateTime maxDateSpecified = DateTime.MaxValue;
		/// <summary>
		/// Mode last passed to ShowPanel; IsDateValid and GetData read it.
		/// </summary>
		private DateModes dateMode;

        private CustomToolTip toolTip;
		/// <summary>
		/// dateErrorColor marks text that failed to parse or fell out of range; dateNoErrorColor is
		/// the normal text colour and follows EmbeddedControlForeColor.
		/// </summary>
		private readonly Color dateErrorColor;
		private Color dateNoErrorColor;

		//log4net logger
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// performQuery is raised when Enter is pressed in a date text box (after the date is
        /// parsed) or in an age spinner.
        /// </summary>
        public delegate void PerformQuery();
        public event PerformQuery performQuery;

        /// <summary>
        /// Raised with this control as sender on key-up in a date box, on spinner value changes, on
        /// unit selection changes and on picker changes.
        /// </summary>
        public event EventHandler Changed;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Minimum date allowed to be selected
        /// </summary>
        public DateTime MinDate
        {
            // Only the stored bound is returned, not the value read back from a picker.
            get { return this.minDateSpecified; }
            set
            {
                this.minDateSpecified = value;
                // Searches one level deep: each child panel's own DateTimePicker children get the
                // bound, which reaches all three pickers. DateTimePicker rejects a MinDate above
                // its current MaxDate, so set the bounds in an order that keeps min at or below
                // max.
                Control.ControlCollection controls = this.Controls;
                foreach (Control control in controls)
                {
                    Panel dateTimePickerPanel = control as Panel;
                    if (dateTimePickerPanel != null)
                    {
                        Control.ControlCollection dateTimePickerPanelControls = dateTimePickerPanel.Controls;
                        foreach (Control dateTimePickerPanelControl in dateTimePickerPanelControls)
                        {
                            DateTimePicker dateTimePicker = dateTimePickerPanelControl as DateTimePicker;
                            if (dateTimePicker != null)
                            {
                                dateTimePicker.MinDate = value;
                            }
                        }
                    }
                }
            }
        }

		/// <summary>
        /// Maximum date allowed to be selected
        /// </summary>
        public DateTime MaxDate
		{
            get { return this.maxDateSpecified; }
			set
			{
				this.maxDateSpecified = value;
				// Same one-level panel walk as MinDate; a picker rejects a MaxDate below its
				// current MinDate.
				Control.ControlCollection controls = this.Controls;
				foreach (Control control in controls)
				{
					Panel dateTimePickerPanel = control as Panel;
					if (dateTimePickerPanel != null)
					{
						Control.ControlCollection dateTimePickerPanelControls = dateTimePickerPanel.Controls;
						foreach (Control dateTimePickerPanelControl in dateTimePickerPanelControls)
						{
							DateTimePicker dateTimePicker = dateTimePickerPanelControl as DateTimePicker;
							if (dateTimePicker != null)
							{
								dateTimePicker.MaxDate = value;
							}
						}
					}
				}
			}
		}

        /// <summary>
        /// Gets and Sets the font
        /// </summary>
        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                // The dash labels and pickers are not updated and keep their own fonts.
                base.Font = value;
                this.dateIsTextBox.Font = value;
                this.fromDateTextBox.Font = value;
                this.toDateTextBox.Font = value;
                this.ageUpDown.Font = value;
                this.fromAgeUpDown.Font = value;
                this.toAgeUpDown.Font = value;
                this.ageTypeComboBox.Font = value;
                this.fromAgeComboBox.Font = value;
                this.toAgeComboBox.Font = value;
            }
        }

        /// <summary>
        /// Gets and Sets the Embedded Control Back Color.
        /// </summary>
        private Color embeddedControlBackColor;
        public Color EmbeddedControlBackColor
        {
            get
            {
				return this.embeddedControlBackColor;
            }
            set
            {
                // Applies to the text boxes, spinners and unit combos only; pickers and labels
                // keep their colours.
                this.embeddedControlBackColor = value;
                this.dateIsTextBox.BackColor = value;
                this.fromDateTextBox.BackColor = value;
                this.toDateTextBox.BackColor = value;
                this.ageUpDown.BackColor = value;
                this.fromAgeUpDown.BackColor = value;
                this.toAgeUpDown.BackColor = value;
                this.ageTypeComboBox.BackColor = value;
                this.fromAgeComboBox.BackColor = value;
                this.toAgeComboBox.BackColor = value;
            }
        }

        /// <summary>
        /// Gets and Sets the Embedded Control Fore Color.
        /// </summary>
        private Color embeddedControlForeColor;
        public Color EmbeddedControlForeColor
        {
            get
            {
				return this.embeddedControlForeColor;
            }
            set
            {
                this.embeddedControlForeColor = value;
                this.dateIsTextBox.ForeColor = value;
                this.fromDateTextBox.ForeColor = value;
                this.toDateTextBox.ForeColor = value;
                this.ageUpDown.ForeColor = value;
                this.fromAgeUpDown.ForeColor = value;
                this.toAgeUpDown.ForeColor = value;
                this.ageTypeComboBox.ForeColor = value;
                this.fromAgeComboBox.ForeColor = value;
                this.toAgeComboBox.ForeColor = value;
                // Also becomes the colour ParseUserDate and the key handler restore on valid
                // input, so valid text does not revert to the default theme colour.
                this.dateNoErrorColor = value;
            }
        }

		/// <summary>
		/// InitializeComponent must run first because everything below works on the controls it
		/// creates.
		/// </summary>
		public DateControl() : base()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // inistialise control fonts
            this.Font = GuiFonts.NormalRegular();

            // inistialise control colours
            this.dateIsTextBox.BackColor = GuiColors.WorklistEditControlsBackColor;
            this.dateIsTextBox.ForeColor = GuiColors.WorklistEditControlsForeColor;
            this.fromDateTextBox.BackColor = GuiColors.WorklistEditControlsBackColor;
            this.fromDateTextBox.ForeColor = GuiColors.WorklistEditControlsForeColor;
            this.toDateTextBox.BackColor = GuiColors.WorklistEditControlsBackColor;
            this.toDateTextBox.ForeColor = GuiColors.WorklistEditControlsForeColor;
            this.ageUpDown.BackColor = GuiColors.WorklistEditControlsBackColor;
            this.ageUpDown.ForeColor = GuiColors.WorklistEditControlsForeColor;
            this.fromAgeUpDown.BackColor = GuiColors.WorklistEditControlsBackColor;
            this.fromAgeUpDown.ForeColor = GuiColors.WorklistEditControlsForeColor;
            this.toAgeUpDown.BackColor = GuiColors.WorklistEditControlsBackColor;
            this.toAgeUpDown.ForeColor = GuiColors.WorklistEditControlsForeColor;
            this.ageTypeComboBox.BackColor = GuiColors.WorklistEditControlsBackColor;
            this.ageTypeComboBox.ForeColor = GuiColors.WorklistEditControlsForeColor;
            this.fromAgeComboBox.BackColor = GuiColors.WorklistEditControlsBackColor;
            this.fromAgeComboBox.ForeColor = GuiColors.WorklistEditControlsForeColor;
            this.toAgeComboBox.BackColor = GuiColors.WorklistEditControlsBackColor;
            this.toAgeComboBox.ForeColor = GuiColors.WorklistEditControlsForeColor;
			this.dateErrorColor = Color.Red;
            this.dateNoErrorColor = GuiColors.WorklistEditControlsForeColor;

			// The same localized unit names go into all three combos.
			// dateComboBox_SelectedIndexChanged and SelectDateUnitComboIndex match items by these
			// strings, not by position.
			object[] ageUnitArray = new object[] 
			{
				LR.GetString ("LR_YEARS_LOWER"),
				LR.GetString ("LR_MONTHS_LOWER"),
				LR.GetString ("LR_WEEKS_LOWER"),
				LR.GetString ("LR_DAYS_LOWER"),
				LR.GetString ("LR_HOURS_LOWER"),
			};
			this.ageTypeComboBox.Items.AddRange (ageUnitArray);
			this.fromAgeComboBox.Items.AddRange (ageUnitArray);
			this.toAgeComboBox.Items.AddRange (ageUnitArray);

			// Setting SelectedIndex raises SelectedIndexChanged, which sets each combo's Tag to
			// DateUnit.Years. GetData therefore reads a unit even if the user never opens a combo.
			this.ageTypeComboBox.SelectedIndex = 0;
			this.fromAgeComboBox.SelectedIndex = 0;
			this.toAgeComboBox.SelectedIndex = 0;

			this.toolTip = new CustomToolTip (ToolTipType.Balloon);
            this.toolTip.AutoPop = 32;
            this.toolTip.Initial = 1000;

            // setup static value contion tool tips

			CultureInfo ci = CultureInfo.CurrentCulture;
			DateTimeFormatInfo dti = ci.DateTimeFormat;
				
            // The starting balloon text is the culture's short date pattern in lower case, so a
            // pattern of "M/d/yyyy" shows as "m/d/yyyy". Reading Handle creates the text box's
            // window handle if it does not exist yet.
            toolTip.SetBalloonText(dateIsTextBox, dateIsTextBox.Handle, dti.ShortDatePattern.ToLower());
            toolTip.SetBalloonText(fromDateTextBox, fromDateTextBox.Handle, dti.ShortDatePattern.ToLower());
            toolTip.SetBalloonText(toDateTextBox, toDateTextBox.Handle, dti.ShortDatePattern.ToLower());
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The tooltip is released and nulled only on an explicit dispose.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
                
                if (toolTip != null)
                {
                    toolTip.Dispose();
                    toolTip = null;
                }
			}

            // Subscribers to performQuery are dropped on every dispose path.
            this.performQuery = null;
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.dateIsPanel = new System.Windows.Forms.Panel();
			this.dateIsTextBox = new System.Windows.Forms.TextBox();
			this.dateTimePicker = new System.Windows.Forms.DateTimePicker();
			this.staticPanel = new System.Windows.Forms.Panel();
			this.dateRangePanel = new System.Windows.Forms.Panel();
			this.toDateTimePicker = new System.Windows.Forms.DateTimePicker();
			this.fromDateTimePicker = new System.Windows.Forms.DateTimePicker();
			this.fromDateTextBox = new System.Windows.Forms.TextBox();
			this.toDateTextBox = new System.Windows.Forms.TextBox();
			this.dashLabel = new System.Windows.Forms.Label();
			this.agePanel = new System.Windows.Forms.Panel();
			this.ageTypeComboBox = new System.Windows.Forms.ComboBox();
			this.ageUpDown = new System.Windows.Forms.NumericUpDown();
			this.ageRangePanel = new System.Windows.Forms.Panel();
			this.fromAgeComboBox = new System.Windows.Forms.ComboBox();
			this.fromAgeUpDown = new System.Windows.Forms.NumericUpDown();
			this.toAgeUpDown = new System.Windows.Forms.NumericUpDown();
			this.toAgeComboBox = new System.Windows.Forms.ComboBox();
			this.ageDashLabel = new System.Windows.Forms.Label();
			this.dateIsPanel.SuspendLayout();
			this.dateRangePanel.SuspendLayout();
			this.agePanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ageUpDown)).BeginInit();
			this.ageRangePanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.fromAgeUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.toAgeUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// dateIsPanel
			// 
			this.dateIsPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.dateIsTextBox,
																					  this.dateTimePicker});
			this.dateIsPanel.Location = new System.Drawing.Point(120, 104);
			this.dateIsPanel.Name = "dateIsPanel";
			this.dateIsPanel.Size = new System.Drawing.Size(208, 24);
			this.dateIsPanel.TabIndex = 0;
			this.dateIsPanel.Layout += new System.Windows.Forms.LayoutEventHandler(this.dateIsPanel_Layout);
			// 
			// dateIsTextBox
			// 
			this.dateIsTextBox.AcceptsReturn = true;
			this.dateIsTextBox.Location = new System.Drawing.Point(0, 0);
			this.dateIsTextBox.Name = "dateIsTextBox";
			this.dateIsTextBox.Size = new System.Drawing.Size(184, 20);
			this.dateIsTextBox.TabIndex = 1;
			this.dateIsTextBox.Text = "";
			this.dateIsTextBox.WordWrap = false;
			this.dateIsTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.dateTextBox_KeyPress);
			this.dateIsTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FireChangeEvent);
			this.dateIsTextBox.Leave += new System.EventHandler(this.dateTextBox_Leave);
			// 
			// dateTimePicker
			// 
			this.dateTimePicker.DropDownAlign = System.Windows.Forms.LeftRightAlignment.Right;
			this.dateTimePicker.Location = new System.Drawing.Point(184, 0);
			this.dateTimePicker.Name = "dateTimePicker";
			this.dateTimePicker.Size = new System.Drawing.Size(22, 20);
			this.dateTimePicker.TabIndex = 2;
			this.dateTimePicker.ValueChanged += new System.EventHandler(this.dateTimePicker_ValueChanged);
			// 
			// staticPanel
			// 
			this.staticPanel.Location = new System.Drawing.Point(40, 128);
			this.staticPanel.Name = "staticPanel";
			this.staticPanel.Size = new System.Drawing.Size(200, 24);
			this.staticPanel.TabIndex = 3;
			this.staticPanel.Layout += new System.Windows.Forms.LayoutEventHandler(this.staticPanel_Layout);
			// 
			// dateRangePanel
			// 
			this.dateRangePanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																						 this.toDateTimePicker,
																						 this.fromDateTimePicker,
																						 this.fromDateTextBox,
																						 this.toDateTextBox,
																						 this.dashLabel});
			this.dateRangePanel.Location = new System.Drawing.Point(16, 152);
			this.dateRangePanel.Name = "dateRangePanel";
			this.dateRangePanel.Size = new System.Drawing.Size(368, 24);
			this.dateRangePanel.TabIndex = 10;
			this.dateRangePanel.Layout += new System.Windows.Forms.LayoutEventHandler(this.dateRangePanel_Layout);
			// 
			// toDateTimePicker
			// 
			this.toDateTimePicker.DropDownAlign = System.Windows.Forms.LeftRightAlignment.Right;
			this.toDateTimePicker.Location = new System.Drawing.Point(344, 0);
			this.toDateTimePicker.Name = "toDateTimePicker";
			this.toDateTimePicker.Size = new System.Drawing.Size(22, 20);
			this.toDateTimePicker.TabIndex = 7;
			this.toDateTimePicker.ValueChanged += new System.EventHandler(this.toDateTimePicker_ValueChanged);
			// 
			// fromDateTimePicker
			// 
			this.fromDateTimePicker.DropDownAlign = System.Windows.Forms.LeftRightAlignment.Right;
			this.fromDateTimePicker.Location = new System.Drawing.Point(152, 0);
			this.fromDateTimePicker.Name = "fromDateTimePicker";
			this.fromDateTimePicker.Size = new System.Drawing.Size(22, 20);
			this.fromDateTimePicker.TabIndex = 8;
			this.fromDateTimePicker.ValueChanged += new System.EventHandler(this.fromDateTimePicker_ValueChanged);
			// 
			// fromDateTextBox
			// 
			this.fromDateTextBox.AcceptsReturn = true;
			this.fromDateTextBox.Location = new System.Drawing.Point(0, 0);
			this.fromDateTextBox.Name = "fromDateTextBox";
			this.fromDateTextBox.Size = new System.Drawing.Size(152, 20);
			this.fromDateTextBox.TabIndex = 5;
			this.fromDateTextBox.Text = "";
			this.fromDateTextBox.WordWrap = false;
			this.fromDateTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.dateTextBox_KeyPress);
			this.fromDateTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FireChangeEvent);
			this.fromDateTextBox.Leave += new System.EventHandler(this.dateTextBox_Leave);
			// 
			// toDateTextBox
			// 
			this.toDateTextBox.AcceptsReturn = true;
			this.toDateTextBox.Location = new System.Drawing.Point(192, 0);
			this.toDateTextBox.Name = "toDateTextBox";
			this.toDateTextBox.Size = new System.Drawing.Size(152, 20);
			this.toDateTextBox.TabIndex = 6;
			this.toDateTextBox.Text = "";
			this.toDateTextBox.WordWrap = false;
			this.toDateTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.dateTextBox_KeyPress);
			this.toDateTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FireChangeEvent);
			this.toDateTextBox.Leave += new System.EventHandler(this.dateTextBox_Leave);
			// 
			// dashLabel
			// 
			this.dashLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.dashLabel.Location = new System.Drawing.Point(176, 0);
			this.dashLabel.Name = "dashLabel";
			this.dashLabel.Size = new System.Drawing.Size(8, 23);
			this.dashLabel.TabIndex = 9;
			this.dashLabel.Text = "-";
			// 
			// agePanel
			// 
			this.agePanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.ageTypeComboBox,
																				   this.ageUpDown});
			this.agePanel.Location = new System.Drawing.Point(56, 192);
			this.agePanel.Name = "agePanel";
			this.agePanel.Size = new System.Drawing.Size(184, 24);
			this.agePanel.TabIndex = 2;
			this.agePanel.Layout += new System.Windows.Forms.LayoutEventHandler(this.agePanel_Layout);
			// 
			// ageTypeComboBox
			// 
			this.ageTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ageTypeComboBox.Location = new System.Drawing.Point(64, 0);
			this.ageTypeComboBox.Name = "ageTypeComboBox";
			this.ageTypeComboBox.Size = new System.Drawing.Size(121, 20);
			this.ageTypeComboBox.TabIndex = 12;
			this.ageTypeComboBox.SelectedIndexChanged += new EventHandler(this.dateComboBox_SelectedIndexChanged);
			// 
			// ageUpDown
			// 
			this.ageUpDown.Location = new System.Drawing.Point(0, 0);
			this.ageUpDown.Maximum = new System.Decimal(new int[] {
																	  1000,
																	  0,
																	  0,
																	  0});
			this.ageUpDown.Name = "ageUpDown";
			this.ageUpDown.Size = new System.Drawing.Size(64, 20);
			this.ageUpDown.TabIndex = 0;
			this.ageUpDown.KeyPress += new KeyPressEventHandler(AgeUpDown_KeyPress);
			this.ageUpDown.ValueChanged += new System.EventHandler(this.FireChangeEvent);
			// 
			// ageRangePanel
			// 
			this.ageRangePanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																						this.fromAgeComboBox,
																						this.fromAgeUpDown,
																						this.toAgeUpDown,
																						this.toAgeComboBox,
																						this.ageDashLabel});
			this.ageRangePanel.Location = new System.Drawing.Point(8, 240);
			this.ageRangePanel.Name = "ageRangePanel";
			this.ageRangePanel.Size = new System.Drawing.Size(368, 24);
			this.ageRangePanel.TabIndex = 13;
			this.ageRangePanel.Layout += new System.Windows.Forms.LayoutEventHandler(this.ageRangePanel_Layout);
			// 
			// fromAgeComboBox
			// 
			this.fromAgeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.fromAgeComboBox.Location = new System.Drawing.Point(56, 0);
			this.fromAgeComboBox.Name = "fromAgeComboBox";
			this.fromAgeComboBox.Size = new System.Drawing.Size(121, 20);
			this.fromAgeComboBox.TabIndex = 12;
			this.fromAgeComboBox.SelectedIndexChanged += new EventHandler(this.dateComboBox_SelectedIndexChanged);
			// 
			// fromAgeUpDown
			// 
			this.fromAgeUpDown.Location = new System.Drawing.Point(0, 0);
			this.fromAgeUpDown.Maximum = new System.Decimal(new int[] {
																		  1000,
																		  0,
																		  0,
																		  0});
			this.fromAgeUpDown.Name = "fromAgeUpDown";
			this.fromAgeUpDown.Size = new System.Drawing.Size(56, 20);
			this.fromAgeUpDown.TabIndex = 11;
			this.fromAgeUpDown.ValueChanged += new System.EventHandler(this.FireChangeEvent);
			this.fromAgeUpDown.KeyPress += new KeyPressEventHandler(AgeUpDown_KeyPress);
			// 
			// toAgeUpDown
			// 
			this.toAgeUpDown.Location = new System.Drawing.Point(194, 0);
			this.toAgeUpDown.Maximum = new System.Decimal(new int[] {
																		1000,
																		0,
																		0,
																		0});
			this.toAgeUpDown.Name = "toAgeUpDown";
			this.toAgeUpDown.Size = new System.Drawing.Size(56, 20);
			this.toAgeUpDown.TabIndex = 13;
			this.toAgeUpDown.ValueChanged += new System.EventHandler(this.FireChangeEvent);
			this.toAgeUpDown.KeyPress += new KeyPressEventHandler(AgeUpDown_KeyPress);
			// 
			// toAgeComboBox
			// 
			this.toAgeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.toAgeComboBox.Location = new System.Drawing.Point(250, 0);
			this.toAgeComboBox.Name = "toAgeComboBox";
			this.toAgeComboBox.Size = new System.Drawing.Size(121, 20);
			this.toAgeComboBox.TabIndex = 14;
			this.toAgeComboBox.SelectedIndexChanged += new EventHandler(this.dateComboBox_SelectedIndexChanged);
			// 
			// ageDashLabel
			// 
			this.ageDashLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ageDashLabel.Location = new System.Drawing.Point(181, 0);
			this.ageDashLabel.Name = "ageDashLabel";
			this.ageDashLabel.Size = new System.Drawing.Size(8, 23);
			this.ageDashLabel.TabIndex = 10;
			this.ageDashLabel.Text = "-";
			// 
			// DateControl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.dateIsPanel,
																		  this.staticPanel,
																		  this.dateRangePanel,
																		  this.agePanel,
																		  this.ageRangePanel});
			this.Name = "DateControl";
			this.Size = new System.Drawing.Size(512, 280);
			this.dateIsPanel.ResumeLayout(false);
			this.dateRangePanel.ResumeLayout(false);
			this.agePanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ageUpDown)).EndInit();
			this.ageRangePanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.fromAgeUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.toAgeUpDown)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Two overloads exist because KeyUp needs a KeyEventHandler signature. Both re-raise
		/// Changed with this control as sender and pass the original args through.
		/// </summary>
		private void FireChangeEvent (object sender, EventArgs e)
		{
			if (Changed != null)
				Changed (this, e);
		}
		
		private void FireChangeEvent (object sender, KeyEventArgs e)
		{
			if (Changed != null)
				Changed (this, e);
		}

		#region Date Is Panel
		/// <summary>
		/// Sizes the text box to fit "88/88/8888" in its own font plus padding and puts a 22-pixel
		/// picker, showing only its drop-down button, against its right edge. If the text measures
		/// 70 px, the box is 75 wide, the picker spans 75–97, and the panel and the whole control
		/// become 97 wide.
		/// </summary>
		private void dateIsPanel_Layout(object sender, LayoutEventArgs e)
		{			
			int textBoxHeight = this.dateIsTextBox.Height;
			int textBoxWidth;

			using (Graphics g = Graphics.FromHwnd (IntPtr.Zero))
			{
				textBoxWidth = Convert.ToInt32 (g.MeasureString ("88/88/8888", this.dateIsTextBox.Font).Width) + dateTextBoxPadding;
			}

			this.dateIsTextBox.Bounds = new Rectangle (0,0,textBoxWidth,textBoxHeight);
			this.dateTimePicker.Bounds = new Rectangle (this.dateIsTextBox.Right,0,22,textBoxHeight);

			this.dateIsPanel.Bounds = new Rectangle (0,0,this.dateTimePicker.Right - this.dateIsTextBox.Left, textBoxHeight); 

			// Resizing the whole control here means any panel's layout pass also resizes the
			// DateControl, with the top pinned at 1 and the left kept.
			this.Bounds = new Rectangle (this.Left, 1, this.dateIsPanel.Width, textBoxHeight);
		}
		#endregion

		#region Date Range Panel
		/// <summary>
		/// Lays out from-box, picker, a 5-pixel gap, an 8-pixel dash, a 6-pixel gap, then to-box
		/// and picker. With a 75-pixel box: from 0–75, picker 75–97, dash 102–110, to-box 116–191,
		/// picker 191–213, so the panel is 213 wide.
		/// </summary>
		private void dateRangePanel_Layout(object sender, LayoutEventArgs e)
		{
			int textBoxHeight = this.fromDateTextBox.Height;
			int textBoxWidth;

			using (Graphics g = Graphics.FromHwnd (IntPtr.Zero))
			{
				textBoxWidth = Convert.ToInt32 (g.MeasureString ("88/88/8888", this.toDateTextBox.Font).Width) + dateTextBoxPadding;
			}

			this.fromDateTextBox.Bounds = new Rectangle (0,0,textBoxWidth,textBoxHeight);
			this.fromDateTimePicker.Bounds = new Rectangle (this.fromDateTextBox.Right,0,22,textBoxHeight);

			// The dash sits 4 pixels lower than the boxes so its glyph lines up with their text.
			this.dashLabel.Bounds = new Rectangle (this.fromDateTimePicker.Right + dateTextBoxPadding,4,8,textBoxHeight);

			this.toDateTextBox.Bounds = new Rectangle (dashLabel.Right + 6,0,textBoxWidth,textBoxHeight);
			this.toDateTimePicker.Bounds = new Rectangle (this.toDateTextBox.Right,0,22,textBoxHeight);

			this.dateRangePanel.Bounds = new Rectangle (0,0,this.toDateTimePicker.Right - this.fromDateTextBox.Left, textBoxHeight); 

			this.Bounds = new Rectangle (this.Left, 1, this.dateRangePanel.Width, textBoxHeight);
		}
		#endregion

		#region Age Is Panel
		/// <summary>
		/// The spinner fits "8888" in the control's font plus a scroll-bar width for its arrows.
		/// The combo fits its widest unit name plus a scroll-bar width for the drop button.
		/// </summary>
		private void agePanel_Layout(object sender, LayoutEventArgs e)
		{
			int textBoxHeight = this.ageTypeComboBox.Height;
			int comboWidth;
			int textBoxWidth;

			using (Graphics g = Graphics.FromHwnd (IntPtr.Zero))
			{
				comboWidth = (int) (ControlExtensions.GetWidestItemWidth (this.ageTypeComboBox, g) + SystemInformation.VerticalScrollBarWidth);
				textBoxWidth = Convert.ToInt32 (g.MeasureString ("8888", this.Font).Width) + SystemInformation.VerticalScrollBarWidth;
			}

			this.ageUpDown.Bounds = new Rectangle (0,0,textBoxWidth,textBoxHeight);
			this.ageTypeComboBox.Bounds = new Rectangle (this.ageUpDown.Right,0,comboWidth,textBoxHeight);

			this.agePanel.Bounds = new Rectangle (0,0,this.ageTypeComboBox.Right - this.ageUpDown.Left, textBoxHeight); 

			this.Bounds = new Rectangle (this.Left, 1, this.agePanel.Width, textBoxHeight);
		}
		#endregion

		#region Age Range Panel
		private void ageRangePanel_Layout(object sender, LayoutEventArgs e)
		{
			int textBoxHeight = this.fromAgeComboBox.Height;
			int comboWidth;
			int textBoxWidth;

			using (Graphics g = Graphics.FromHwnd (IntPtr.Zero))
			{
				// Both range combos are sized from ageTypeComboBox, which holds the same items.
				comboWidth = (int) (ControlExtensions.GetWidestItemWidth (this.ageTypeComboBox, g) + SystemInformation.VerticalScrollBarWidth);
				textBoxWidth = Convert.ToInt32 (g.MeasureString ("8888", this.Font).Width) + SystemInformation.VerticalScrollBarWidth;
			}

			this.fromAgeUpDown.Bounds = new Rectangle (0,0,textBoxWidth,textBoxHeight);
			this.fromAgeComboBox.Bounds = new Rectangle (this.fromAgeUpDown.Right,0,comboWidth,textBoxHeight);

			this.ageDashLabel.Bounds = new Rectangle (this.fromAgeComboBox.Right + dateTextBoxPadding,4,8,textBoxHeight);

			this.toAgeUpDown.Bounds = new Rectangle (ageDashLabel.Right + 6,0,textBoxWidth,textBoxHeight);
			this.toAgeComboBox.Bounds = new Rectangle (this.toAgeUpDown.Right,0,comboWidth,textBoxHeight);

			this.ageRangePanel.Bounds = new Rectangle (0,0,this.toAgeComboBox.Right - this.fromAgeUpDown.Left, textBoxHeight); 

			this.Bounds = new Rectangle (this.Left, 1, this.ageRangePanel.Width, textBoxHeight);
		}
		#endregion

		#region Static Panel
		/// <summary>
		/// The static panel holds no inputs and is a square the height of a text box; it is used
		/// for modes that need no value.
		/// </summary>
		private void staticPanel_Layout(object sender, LayoutEventArgs e)
		{
			int boxHeight = this.dateIsTextBox.Height;
			this.staticPanel.Bounds = new Rectangle (0,0,boxHeight,boxHeight);
			this.Bounds = new Rectangle (this.Left, 1, this.staticPanel.Width, boxHeight);
		}
		#endregion

		/// <summary>
		/// Maps the localized text back to a DateUnit by comparing against the same LR strings used
		/// to fill the list. Text that matches none leaves the Tag as it was. Changed is raised in
		/// every case.
		/// </summary>
		private void dateComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			ComboBox combo = (sender as ComboBox);
			if (combo == null)
			{
				return;
			}

			string selectedItemStr = combo.SelectedItem.ToString();

			if (selectedItemStr == LR.GetString ("LR_YEARS_LOWER"))
			{
				combo.Tag = DateUnit.Years;
			}
			else if (selectedItemStr == LR.GetString ("LR_MONTHS_LOWER"))
			{
				combo.Tag = DateUnit.Months;
			}
			else if (selectedItemStr == LR.GetString ("LR_WEEKS_LOWER"))
			{
				combo.Tag = DateUnit.Weeks;
			}
			else if (selectedItemStr == LR.GetString ("LR_DAYS_LOWER"))
			{
				combo.Tag = DateUnit.Days;
			}
			else if (selectedItemStr == LR.GetString ("LR_HOURS_LOWER"))
			{
				combo.Tag = DateUnit.Hours;
			}

			if (Changed != null)
			{
				Changed(this, e);
			}
		}
		
		/// <summary>
		/// The control takes exactly the panel's size; the panel's own Layout handler has already
		/// sized the panel to fit its children.
		/// </summary>
		private void ResizeToContent(Panel panel)
		{
			this.Width = panel.Width;
			this.Height = panel.Height;
		}

		/// <summary>
		/// Each mode maps to one panel. Modes with inputs also focus the first input and select its
		/// text, and Select(0,4) covers up to four digits, enough for the 1000 maximum. A mode not
		/// listed still updates dateMode but returns before any visibility change.
		/// </summary>
		public void ShowPanel (DateModes dm)
		{
			this.dateMode = dm;

			Panel currentControl = null;
			switch (dm)
			{
				case DateModes.Any:
				case DateModes.Today:
				case DateModes.Yesterday:
					currentControl = this.staticPanel;
					break;

				case DateModes.DateIs:
					currentControl = this.dateIsPanel;
					this.dateIsTextBox.Focus ();
					this.dateIsTextBox.SelectAll ();
					break;

				case DateModes.DateRange:
					currentControl = this.dateRangePanel;
					this.fromDateTextBox.Focus ();
					this.fromDateTextBox.SelectAll ();
					break;

				case DateModes.AgeIsBefore:
				case DateModes.AgeIsAfter:
				case DateModes.AgeIs:
				case DateModes.AgeAtLeast:
				case DateModes.AgeAtMost:
				case DateModes.WithinTheLast:
				case DateModes.Last:
					currentControl = this.agePanel;
					this.ageUpDown.Focus ();
					this.ageUpDown.Select (0,4);
					break;

				case DateModes.AgeRange:
					currentControl = this.ageRangePanel;
					this.fromAgeUpDown.Focus ();
					this.fromAgeUpDown.Select (0,4);
					break;
			}

			if (currentControl == null)
				return;

			// The control is made visible before the other panels are hidden, so it is shown even
			// if it was hidden earlier.
			this.Visible = true;
			
			// hide all panels
			foreach (Control control in this.Controls)
			{
				Panel panel = (control as Panel);
				if (panel != null && panel != currentControl)
					panel.Visible = false;
			}
			
			// resize the top level control to accomodate the panel being displayed
			currentControl.Location = new Point(0,0);
			ResizeToContent (currentControl);
			currentControl.Visible = true;
		}

		/// <summary>
		/// Both helpers pass a fresh GetData snapshot, with the current mode and Tags, to
		/// ConstraintUtilities.
		/// </summary>
		public string GetValueInDays ()
		{
			return ConstraintUtilities.GetDateValueInDays (GetData ());
		}

        public string GetDicomDate()
		{
			return ConstraintUtilities.GetDicomDate (GetData ());
		}

		/// <summary>
		/// Clearing an empty box's Tag makes GetData read it as no date (MinValue). Otherwise the
		/// text is parsed again, which updates Tag, colour and tooltip.
		/// </summary>
		private void dateTextBox_Leave (object sender, EventArgs ea)
		{
			TextBox box = sender as TextBox;
			if (box == null)
			{
				return;
			}
			
			if (box.Text.Length == 0)
			{
				box.Tag = null;
				return;
			}

			// on leaving check if date is valid
			ParseUserDate (box);
		}

		private void dateTextBox_KeyPress (object sender, KeyPressEventArgs e)
		{
			TextBox box = sender as TextBox;
			if (box == null)
			{
				return;
			}

			// Any keystroke first restores the normal colour, so an error colour lasts only until
			// the user starts typing again.
			box.ForeColor = this.dateNoErrorColor;

			if (e.KeyChar == '\r')
			{
				// if the user has hit return then check validity
				if (box.Text.Length == 0)
				{
					// Enter in an empty box neither parses nor starts a query.
					return;
				}

				// have we got a valid date string?
				ParseUserDate (box);

                // User then wants to initiate a query!!
                if (performQuery != null)
                {
                    // The query is raised whether or not the parse succeeded; an invalid date
                    // leaves the box's Tag null, so GetData reads it as no date.
                    performQuery();
                }
			}
		}

        private void AgeUpDown_KeyPress(object sender, KeyPressEventArgs e)
        {
			// Enter in any age spinner starts the query directly; spinner text needs no parsing
			// here because GetData reads it through TypedValue.
			if (e.KeyChar == '\r')
			{
                // User then wants to initiate a query!!
                if (performQuery != null)
                {
                    performQuery();
                }
			}
        }

		/// <summary>
		/// The picker's Value string includes the time of day. ParseUserDate shows only the short
		/// date in the box, but the Tag keeps the full parsed DateTime, time included.
		/// </summary>
		private void dateTimePicker_ValueChanged(object sender, EventArgs e)
		{
			// update textbox
			this.dateIsTextBox.Text = this.dateTimePicker.Value.ToString ();
			ParseUserDate (this.dateIsTextBox);

			if (Changed != null)
				Changed (this, e);
		}

		private void toDateTimePicker_ValueChanged(object sender, EventArgs e)
		{
			// update textbox
			this.toDateTextBox.Text = this.toDateTimePicker.Value.ToString ();
			ParseUserDate (this.toDateTextBox);

			if (Changed != null)
				Changed (this, e);
		}

		private void fromDateTimePicker_ValueChanged(object sender, EventArgs e)
		{
			// update textbox
			this.fromDateTextBox.Text = this.fromDateTimePicker.Value.ToString ();
			ParseUserDate (this.fromDateTextBox);

			if (Changed != null)
				Changed (this, e);
		}

		/// <summary>
		/// Normalizes a bare eight-digit entry by splitting it in the culture's short date order,
		/// then parses it. The first 'd', 'M' or 'y' in the pattern each takes its digits and
		/// repeats are skipped: with "d/M/yyyy", "12345678" becomes "12 34 5678", and with
		/// "yyyy-MM-dd" it becomes "1234 56 78". The result goes to DateTime.Parse in the current
		/// culture.
		/// </summary>
		public bool FormatDateString(TextBox box, ref string toolTipText)
		{
			CultureInfo ci = CultureInfo.CurrentCulture;
			DateTimeFormatInfo dti = ci.DateTimeFormat;

			string boxText = box.Text.Trim();

			if (boxText.Length == 8)
			{
				// if the user enters an 8 digit number then insert appropriate spaces
				bool allDigits = true;
				foreach (char c in boxText)
				{
					if (!Char.IsNumber(c))
					{
						allDigits = false;
						break;
					}
				}

				if (allDigits)
				{
					string dateWithSeaparators = "";
	
					// parse the user locale date time format to find out what order the user types in their date/month/year
					string dayPart = "";
					string monthPart = "";
					string yearPart = "";

					string dateFormat = dti.ShortDatePattern;
					int digitsParsed = 0;
					foreach (char t in dateFormat)
					{
						if (t == 'd' && dayPart.Length == 0)
						{
							// parse day portion
							dayPart = boxText.Substring (digitsParsed,2);
							dateWithSeaparators += dayPart + " ";
							digitsParsed += 2;
						}
						else if (t == 'M' && monthPart.Length == 0)
						{
							// parse month part
							monthPart = boxText.Substring (digitsParsed,2);
							dateWithSeaparators += monthPart + " ";
							digitsParsed += 2;
						}
						else if (t == 'y' && yearPart.Length == 0)
						{
							// parse year part
							yearPart = boxText.Substring (digitsParsed,4);
							dateWithSeaparators += yearPart + " ";
							digitsParsed += 4;
						}
					}
					boxText = dateWithSeaparators.Trim ();
				}
			}

			try
			{
				// The Tag is cleared before parsing, so an empty, out-of-range or unparseable
				// entry always leaves no stored date.
				box.Tag = null;
				if (boxText.Length == 0)
				{
					toolTipText = "";
				}
				else
				{
					// attempt to parse the date and display it as a short date string
					DateTime dt = DateTime.Parse (boxText);

					// An out-of-range date returns false with the box text left as typed and an
					// error message as the tooltip.
					if (dt < minDateSpecified || dt > maxDateSpecified)
					{
						log.Debug ("ParseUserDate(): Date was outside of one of the set min or max ranges");
						toolTipText = LR.GetString ("LR_ERROR_INVALID_VALUE");
						return false;
					}

					// On success the box is rewritten in short date form and the tooltip shows the
					// long form, so a valid entry always yields non-empty tooltip text.
					string shortDateStr = dt.ToShortDateString();
					box.Text = shortDateStr;

					// remember what date we parsed for the user
					box.Tag = dt;
					toolTipText = dt.ToLongDateString();
				}
			}
			catch (Exception ex)
			{
				// display locale dateformtat as tooltrip
				log.Debug ("FormatDateString(): Unable to parse date string " + box.Text + ", " + ex.Message);
				// On a parse failure the tooltip shows the expected short date pattern instead of
				// the parsed date.
				toolTipText = dti.ShortDatePattern;
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// A static variant with the same eight-digit splitting but no trimming, no MinDate or
		/// MaxDate check and no tooltip. Empty text or the localized "any" word, compared without
		/// case, counts as valid with a null Tag.
		/// </summary>
		public static bool FormatDateString (TextBox box)
		{
			if (box == null)
			{
				return false;
			}

			CultureInfo ci = CultureInfo.CurrentCulture;
			DateTimeFormatInfo dti = ci.DateTimeFormat;
			
			string boxText = box.Text;

			if (boxText.Length == 8)
			{
				// if the user enters an 8 digit number then insert appropriate spaces
				bool allDigits = true;
				foreach (char c in boxText)
				{
					if (!Char.IsNumber (c))
					{
						allDigits = false;
						break;
					}
				}

				if (allDigits)
				{
					string dateWithSeaparators = "";
	
					// parse the user locale date time format to find out what order the user types in their date/month/year
					string dayPart = "";
					string monthPart = "";
					string yearPart = "";

					string dateFormat = dti.ShortDatePattern;
					int digitsParsed = 0;
					foreach (char t in dateFormat)
					{
						if (t == 'd' && dayPart.Length == 0)
						{
							// parse day portion
							dayPart = boxText.Substring (digitsParsed,2);
							dateWithSeaparators += dayPart + " ";
							digitsParsed += 2;
						}
						else if (t == 'M' && monthPart.Length == 0)
						{
							// parse month part
							monthPart = boxText.Substring (digitsParsed,2);
							dateWithSeaparators += monthPart + " ";
							digitsParsed += 2;
						}
						else if (t == 'y' && yearPart.Length == 0)
						{
							// parse year part
							yearPart = boxText.Substring (digitsParsed,4);
							dateWithSeaparators += yearPart + " ";
							digitsParsed += 4;
						}
					}
					boxText = dateWithSeaparators.Trim ();
				}
			}

			try
			{
				box.Tag = null;
				if ( (string.Compare (boxText, LR.GetString ("LR_ANY"), true) == 0) || (boxText.Length == 0) )
				{
					return true;
				}
				else
				{
					// attempt to parse the date and display it in the user locale short date format
					DateTime dt = DateTime.Parse(boxText);
					string shortDateStr = dt.ToShortDateString();
					box.Text = shortDateStr;

					// remember what date we parsed for the user
					box.Tag = dt;
				}
			}
			catch (Exception ex)
			{
				log.Debug ("Unable to parse date string " + box.Text + ", " + ex.Message);
				return false;
			}

			return true;
		}
		
		/// <summary>
		/// Runs the instance FormatDateString and shows the outcome: the tooltip text it produced,
		/// with the normal colour for a valid date and red otherwise.
		/// </summary>
		private void ParseUserDate (TextBox box)
		{
			string toolTipText = "";
			bool isValidDate = this.FormatDateString (box, ref toolTipText);
			
			// The balloon always gets the new text, whether that is the long date, the error
			// message or the pattern hint.
			this.toolTip.SetBalloonText (box, box.Handle, toolTipText);
			
			if (isValidDate)
				box.ForeColor = this.dateNoErrorColor;
			else
				box.ForeColor = this.dateErrorColor;
		}

		/// <summary>
		/// Only DateIs and DateRange are checked; every other mode reports true. FormatDateString
		/// may still rewrite box text and Tags here, but colours and tooltips are left unchanged.
		/// </summary>
		public bool IsDateValid ()
		{
			bool isValid = true;
			switch (this.dateMode)
			{
				case DateModes.DateIs:
					string tips = "";
					isValid = FormatDateString (this.dateIsTextBox, ref tips);
					break;

				case DateModes.DateRange:
					string tips1 = "";
					string tips2 = "";
					bool isValidFrom = FormatDateString (this.fromDateTextBox, ref tips1);
					bool isValidTo = FormatDateString (this.toDateTextBox, ref tips2);
					if (!isValidFrom || !isValidTo)
					{
						isValid = false;
					}
					// An empty tooltip text means an empty box, because a successful parse always
					// yields a long date. This requires the range to have both ends filled or both
					// empty.
					if (tips1 == "" && tips2 != "")
					{
						isValid = false;
					}
					if (tips2 == "" && tips1 != "")
					{
						isValid = false;
					}
					break;
			}
			return isValid;
		}

		/// <summary>
		/// Gives each inner control a name built from the attribute name and suffix. The
		/// single-date box and its picker share a name, as do the four "from_" controls and the
		/// four "to_" controls.
		/// </summary>
		public void SetControlNames (string attributeName, string controlNameSuffix)
		{
			// configure names of each control (replacing prefix)
			this.dateIsTextBox.Name = attributeName + controlNameSuffix;
			this.dateTimePicker.Name = attributeName + controlNameSuffix;
			this.ageTypeComboBox.Name = attributeName + "_period_type" + controlNameSuffix;
			this.ageUpDown.Name = attributeName + "_up_down" + controlNameSuffix;
			this.fromDateTextBox.Name = "from_" + attributeName + controlNameSuffix;
			this.fromAgeComboBox.Name = "from_" + attributeName + controlNameSuffix;
			this.fromAgeUpDown.Name = "from_" + attributeName + controlNameSuffix;
			this.fromDateTimePicker.Name = "from_" + attributeName + controlNameSuffix;
			this.toDateTextBox.Name = "to_" + attributeName + controlNameSuffix;
			this.toAgeComboBox.Name = "to_" + attributeName + controlNameSuffix;
			this.toAgeUpDown.Name = "to_" + attributeName + controlNameSuffix;
			this.toDateTimePicker.Name = "to_" + attributeName + controlNameSuffix;
		}

		/// <summary>
		/// Each date comes from its text box's Tag, and a missing or non-date Tag becomes
		/// DateTime.MinValue, meaning no date. A unit whose combo Tag is not a DateUnit keeps
		/// DateData's default.
		/// </summary>
		public DateData GetData()
		{
			DateData dd = new DateData();
			dd.DateMode = this.dateMode;
			if (this.dateIsTextBox.Tag is DateTime)
			{
				dd.StaticDate = (DateTime) this.dateIsTextBox.Tag;
			}
			else
			{
				dd.StaticDate = DateTime.MinValue;
			}

			if (this.fromDateTextBox.Tag is DateTime)
			{
				dd.FromDate = (DateTime) this.fromDateTextBox.Tag;
			}
			else
			{
				dd.FromDate = DateTime.MinValue;
			}
			
			if (this.toDateTextBox.Tag is DateTime)
			{
				dd.ToDate = (DateTime) this.toDateTextBox.Tag;
			}
			else
			{
				dd.ToDate = DateTime.MinValue;
			}

			if (this.ageTypeComboBox.Tag is DateUnit)
			{
				dd.AgeIsUnit = (DateUnit) this.ageTypeComboBox.Tag;
			}
			// Convert.ToInt32 rounds a decimal to the nearest integer, with halves going to the
			// even neighbour: typed "7.6" gives 8, and "8.5" gives 8.
			dd.AgeIs = Convert.ToInt32 (TypedValue (this.ageUpDown));
			
			if (this.fromAgeComboBox.Tag is DateUnit)
			{
				dd.FromAgeUnit = (DateUnit) this.fromAgeComboBox.Tag;
			}
			dd.FromAge = Convert.ToInt32 (TypedValue (this.fromAgeUpDown));
			
			if (this.toAgeComboBox.Tag is DateUnit)
			{
				dd.ToAgeUnit = (DateUnit) this.toAgeComboBox.Tag;
			}
			dd.ToAge = Convert.ToInt32 (TypedValue (this.toAgeUpDown));
			return dd;
		}

		/// <summary>
		/// The number in an up-down's box, parsed as the up-down validates it and kept within its
		/// Minimum and Maximum. Mono's up-down leaves Value unchanged by the first edit after its text
		/// was set by code, so a typed "7" would read as 0.
		/// </summary>
		private static decimal TypedValue (NumericUpDown upDown)
		{
			decimal typed;
			// NumberStyles.Number allows signs, separators and decimals. Text outside the range is
			// clamped, so "1500" reads as 1000, and text that does not parse, such as "abc", falls
			// back to Value.
			if (!Decimal.TryParse (upDown.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out typed))
				return upDown.Value;
			return Math.Min (Math.Max (typed, upDown.Minimum), upDown.Maximum);
		}

		/// <summary>
		/// Tags are set before the text, but ParseUserDate then resets each Tag from the text it
		/// parses. A date outside MinDate or MaxDate therefore ends with a null Tag and red text.
		/// No date (MinValue) leaves its box empty, which reads back as no date.
		/// </summary>
		public void SetData(DateData data)
		{
			// Each Tag is set before its text and then re-derived by ParseUserDate, so Tag, text,
			// colour and tooltip stay consistent.
			this.dateIsTextBox.Tag = data.StaticDate;
			this.dateIsTextBox.Text = data.StaticDate == DateTime.MinValue ? "" : data.StaticDate.ToShortDateString();
			ParseUserDate (this.dateIsTextBox);

			this.fromDateTextBox.Tag = data.FromDate;
			this.fromDateTextBox.Text = data.FromDate == DateTime.MinValue ? "" : data.FromDate.ToShortDateString();
			ParseUserDate (this.fromDateTextBox);

			this.toDateTextBox.Tag = data.ToDate;
			this.toDateTextBox.Text = data.ToDate == DateTime.MinValue ? "" : data.ToDate.ToShortDateString();
			ParseUserDate (this.toDateTextBox);

			this.ageTypeComboBox.Tag = data.AgeIsUnit;
			// Selecting the matching item raises SelectedIndexChanged, which sets the Tag again
			// from the item text and raises Changed.
			SelectDateUnitComboIndex (this.ageTypeComboBox);
			// NumericUpDown throws if Value is set outside Minimum and Maximum, which here are 0
			// and 1000, so each age in the data must fall in that range.
			this.ageUpDown.Value = data.AgeIs;

			this.fromAgeComboBox.Tag = data.FromAgeUnit;
			SelectDateUnitComboIndex (this.fromAgeComboBox);
			this.fromAgeUpDown.Value = data.FromAge;

			this.toAgeComboBox.Tag = data.ToAgeUnit;
			SelectDateUnitComboIndex (this.toAgeComboBox);
			this.toAgeUpDown.Value = data.ToAge;

			// Called last so the panel for the restored mode is shown and its first input has
			// focus.
			ShowPanel (data.DateMode);
		}

		/// <summary>
		/// Selects the item whose localized text matches the DateUnit in the combo's Tag; a Tag
		/// that is not a DateUnit leaves the selection unchanged.
		/// </summary>
		private void SelectDateUnitComboIndex (ComboBox box)
		{
			if (box.Tag is DateUnit)
			{
				DateUnit du = (DateUnit)box.Tag;
				switch (du)
				{
					case DateUnit.Years:
						box.SelectedIndex = box.Items.IndexOf (LR.GetString ("LR_YEARS_LOWER"));
						break;
					case DateUnit.Months:
						box.SelectedIndex = box.Items.IndexOf (LR.GetString ("LR_MONTHS_LOWER"));
						break;
					case DateUnit.Weeks:
						box.SelectedIndex = box.Items.IndexOf (LR.GetString ("LR_WEEKS_LOWER"));
						break;
					case DateUnit.Days:
						box.SelectedIndex = box.Items.IndexOf (LR.GetString ("LR_DAYS_LOWER"));
						break;
					case DateUnit.Hours:
						box.SelectedIndex = box.Items.IndexOf (LR.GetString ("LR_HOURS_LOWER"));
						break;
				}
			}
		}
	}
}
