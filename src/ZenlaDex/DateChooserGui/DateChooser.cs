/*
 * Builds a small fixed-border dialog that collects one date criterion: a count with a unit (within
 * the last, older than, younger than, is), a from/to pair of dates or of counts with units, or a
 * single date. The caller sets Mode, IsAge and the starting units, then calls Initialize, which
 * creates only the controls that mode needs. The layout handler positions those controls from the
 * top-left and shrinks the client area around them. Units buttons change unit on each click, and
 * Enter or OK closes with DialogResult.OK while Escape closes with Cancel, after which the caller
 * reads the value properties.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex;
using ZenlaDex.GraphicsResources;
using ZenlaDex.WorkListConstraints;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using log4net;

namespace ZenlaDex.DateChooserGui
{
	/// <summary>
	/// Every input control except okButton stays null until Initialize creates it, so the value
	/// getters fall back to -1 or DateTime.Now for controls the current mode never built.
	/// </summary>
	public class DateChooser : BaseFormView
	{
        #region Services

        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.DateChooserGui.DateChooser");
        
        #endregion

        /// <summary>
        /// The first six members take 0 to 5 in order. Initialize handles only those six;
        /// BeforeToday and OlderToday reach its default branch, which logs an error and adds no
        /// input controls, and layout leaves the form unchanged for them.
        /// </summary>
        public enum Modes {
            WithinLast,
            OlderThan,
            YoungerThan,
            Between,
            SpecificDate,
            SpecificAge,

            // Modes of the finder's date chooser that no member above means
            BeforeToday = 6,
            OlderToday = 7
        }

		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button unitsButton;
        private System.Windows.Forms.Button toUnitsButton;
		private System.Windows.Forms.Label selectionLabel;
        private System.Windows.Forms.NumericUpDown upDown;
        private System.Windows.Forms.NumericUpDown toUpDown;
		private System.Windows.Forms.Label fromLabel;
		private System.Windows.Forms.Label toLabel;
		private System.Windows.Forms.DateTimePicker fromDate;
		private System.Windows.Forms.DateTimePicker toDate;
		private System.Windows.Forms.DateTimePicker specificDate;

		/// <summary>
		/// True only while Initialize adds controls; Controls.Add raises Layout, and the layout
		/// handler returns early on this flag so it never positions a partly built set of controls.
		/// </summary>
		private bool Initializing = false;
        /// <summary>
        /// Both unit fields start at Years; Initialize reads them to label the buttons, and
        /// unitsButton_Click writes them back on each click.
        /// </summary>
        private DateUnit selectedUnits = DateUnit.Years;
        private DateUnit selectedToUnits = DateUnit.Years;
        public DateUnit SelectedUnits {
            get { return selectedUnits; }
            set { selectedUnits = value; }
        }
        public DateUnit SelectedToUnits {
            get { return selectedToUnits; }
            set { selectedToUnits = value; }
        }
        /// <summary>
        /// Returns the localized unit name, the same text the units button shows for that unit.
        /// </summary>
        public string TranslatedSelectedUnits {
            get { return TranslateUnits(selectedUnits); }
        }
        public string TranslatedSelectedToUnits {
            get { return TranslateUnits(selectedToUnits); }
        }

        /// <summary>
        /// Turns Between from two date pickers into two count-and-unit pairs, and makes the unit
        /// cycle skip Hours.
        /// </summary>
        private bool isAge = false;
        public bool IsAge {
            get { return isAge; }
            set { isAge = value; }
        }

        public int SelectedValue {
            // Returns -1 when upDown was never created: SpecificDate mode, Between without IsAge,
            // or before Initialize.
            get {
                if (upDown != null) {
                    return Convert.ToInt32(upDown.Value);
                }
                else {
                    return -1;
                }
            }
            // Zero and negative values are ignored. A positive value needs upDown to exist, and
            // NumericUpDown throws for a value above its Maximum, which is 999 right after
            // Initialize. The box is then focused and its text selected so typing replaces it.
            set {
                if (value > 0) {
                    upDown.Value = value;
                    upDown.Focus();
                    upDown.Select(0,upDown.Text.Length);
                }
            }
        }

        /// <summary>
        /// In Between age mode upDown holds the lower bound, so this is the same reading as
        /// SelectedValue.
        /// </summary>
        public int FromAge {
            get { return SelectedValue; }
        }

        /// <summary>
        /// Returns -1 unless Between age mode created toUpDown.
        /// </summary>
        public int ToAge {
            get {
                if (toUpDown != null) {
                    return Convert.ToInt32(toUpDown.Value);
                }
                else {
                    return -1;
                }
            }
        }

        /// <summary>
        /// FromDate and ToDate exist only in Between mode without IsAge; otherwise these getters
        /// return DateTime.Now at the moment of the call.
        /// </summary>
        public DateTime FromDate {
            get {
                if (fromDate != null) {
                    return fromDate.Value;
                }
                else {
                    return DateTime.Now;
                }
            }
        }

        public DateTime ToDate {
            get {
                if (toDate != null) {
                    return toDate.Value;
                }
                else {
                    return DateTime.Now;
                }
            }
        }

        /// <summary>
        /// Only SpecificDate mode creates the picker behind this value.
        /// </summary>
        public DateTime SelectedDate {
            get {
                if (specificDate != null) {
                    return specificDate.Value;
                }
                else {
                    return DateTime.Now;
                }
            }
        }

        /// <summary>
        /// Initialize reads the mode once to choose which controls to create, so it must be set
        /// before that call; layout reads it again on every pass.
        /// </summary>
        private Modes mode = Modes.WithinLast;
        public Modes Mode {
            get { return mode; }
            set { mode = value; }
        }

		public DateChooser()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // This outer Size replaces the designer's ClientSize, and layout later resizes the
            // client area to fit the controls. SpecificDate reads the resulting Width: 450 gives a
            // 430-wide picker.
            Size = new System.Drawing.Size(450,300);
            Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");
            this.Font = GuiFonts.NormalRegular(this);
			MinimizeBox = false;
			MaximizeBox = false;
            this.BackColor = GuiColors.PopupDialogBackColor;
            this.Layout += new LayoutEventHandler(DateChooser_Layout);
            // Lets DateChooser_KeyPress see Enter and Escape before the focused control handles
            // them.
            KeyPreview = true;
			ShowInTaskbar = false;
			this.KeyPress += new KeyPressEventHandler(DateChooser_KeyPress);
		
			// okButton is the only input control built here, so it exists in every mode. Tab index
			// 5 puts it after the units buttons (4) and the up-downs.
			okButton = new System.Windows.Forms.Button();
			okButton.Text = LR.GetString("LR_OK");
			okButton.BackColor = GuiColors.ButtonBackColor;
			okButton.ForeColor = GuiColors.ButtonForeColor;
			okButton.TabIndex = 5;
			okButton.Click += new EventHandler(okButton_Click);
			Controls.Add(okButton);
			GuiUtilities.SizeButton(this,okButton);
		}

        /// <summary>
        /// Reads Mode, IsAge and the unit fields, so those must be set first. It returns true in
        /// every case, including an unknown mode.
        /// </summary>
        public override bool Initialize()
        {
			log.Debug("Initialize(): setting up date chooser");
			Initializing = true;
			switch (mode) {
                case Modes.WithinLast:
                    SetupUnitsButton(ref unitsButton,selectedUnits);
                    SetupSelectionControls(LR.GetString("LR_WITHIN_THE_LAST") + ":");
					break;
                case Modes.OlderThan:
                    SetupUnitsButton(ref unitsButton,selectedUnits);
                    SetupSelectionControls(LR.GetString("LR_OLDER_THAN") + ":");
					break;
                case Modes.YoungerThan:
                    SetupUnitsButton(ref unitsButton,selectedUnits);
                    SetupSelectionControls(LR.GetString("LR_YOUNGER_THAN") + ":");
					break;
				case Modes.Between:
                    // Date range: two long-format pickers, each 300 wide, stacked under their
                    // labels, with the from picker first in tab order.
                    if (!isAge) {
                        fromLabel = new Label();
                        fromLabel.AutoSize = true;
                        fromLabel.ForeColor = GuiColors.LabelForeColor;
                        fromLabel.Text = LR.GetString("LR_FROM") + ":";
                        toLabel = new Label();
                        toLabel.AutoSize = true;
                        toLabel.ForeColor = GuiColors.LabelForeColor;
                        toLabel.Text = LR.GetString("LR_TO") + ":";
                        fromDate = new DateTimePicker();
                        fromDate.Format = DateTimePickerFormat.Long;
                        fromDate.Width = 300;
                        fromDate.TabIndex = 0;
                        toDate = new DateTimePicker();
                        toDate.Format = DateTimePickerFormat.Long;
                        toDate.Width = 300;
                        toDate.TabIndex = 1;
                        Controls.Add(fromLabel);
                        Controls.Add(toLabel);
                        Controls.Add(fromDate);
                        Controls.Add(toDate);
                    }
                    else {
                        // Age range: two up-downs limited to 1 to 999, each with its own units
                        // button. Both buttons get tab index 4.
                        fromLabel = new Label();
                        fromLabel.AutoSize = true;
                        fromLabel.ForeColor = GuiColors.LabelForeColor;
                        fromLabel.Text = LR.GetString("LR_FROM") + ":";
                        toLabel = new Label();
                        toLabel.AutoSize = true;
                        toLabel.ForeColor = GuiColors.LabelForeColor;
                        toLabel.Text = LR.GetString("LR_TO") + ":";
                        upDown = new NumericUpDown();
                        upDown.Minimum = 1;
                        upDown.Maximum = 999;
                        upDown.TextAlign = HorizontalAlignment.Right;
                        upDown.TabIndex = 0;
                        upDown.Enter += new EventHandler(upDown_Enter);
                        toUpDown = new NumericUpDown();
                        toUpDown.Minimum = 1;
                        toUpDown.Maximum = 999;
                        toUpDown.TextAlign = HorizontalAlignment.Right;
                        toUpDown.TabIndex = 1;
                        toUpDown.Enter += new EventHandler(upDown_Enter);
                        Controls.Add(fromLabel);
                        Controls.Add(toLabel);
                        Controls.Add(upDown);
                        Controls.Add(toUpDown);
                        SetupUnitsButton(ref unitsButton,selectedUnits);
                        SetupUnitsButton(ref toUnitsButton,selectedToUnits);
                    }
					break;
				case Modes.SpecificDate:
					specificDate = new DateTimePicker();
					specificDate.Format = DateTimePickerFormat.Long;
					// Width is the form's outer width set in the constructor, so a 450-wide form
					// gives a 430-wide picker with 10 pixels free on each side.
					specificDate.Width = Width-20;
					specificDate.TabIndex = 0;
					Controls.Add(specificDate);
					break;
                case Modes.SpecificAge:
                    SetupUnitsButton(ref unitsButton,selectedUnits);
                    // Unlike the other captions, this one gets no trailing colon.
                    SetupSelectionControls(LR.GetString("LR_IS"));
                    break;
				default:
					log.Error("Initialize(): unknown mode: " + mode);
					break;
			}
			Initializing = false;
			return true;
        }

        /// <summary>
        /// Takes the field by ref so the same code fills either unitsButton or toUnitsButton. The
        /// text starts as the localized name of thisUnit. A unit outside the five cases leaves the
        /// text empty, and unitsButton_Click then matches no branch and records Years. The button
        /// is sized to its text before being added.
        /// </summary>
        private void SetupUnitsButton(ref Button thisButton, DateUnit thisUnit) {
			thisButton = new Button();
			thisButton.BackColor = GuiColors.ButtonBackColor;
			thisButton.ForeColor = GuiColors.ButtonForeColor;
			thisButton.TabIndex = 4;
			thisButton.Click += new EventHandler(unitsButton_Click);
            switch (thisUnit) {
                case DateUnit.Hours: thisButton.Text = LR.GetString("LR_HOURS");
                    break;
                case DateUnit.Days: thisButton.Text = LR.GetString("LR_DAYS");
                    break;
                case DateUnit.Weeks: thisButton.Text = LR.GetString("LR_WEEKS");
                    break;
                case DateUnit.Months: thisButton.Text = LR.GetString("LR_MONTHS");
                    break;
                case DateUnit.Years: thisButton.Text = LR.GetString("LR_YEARS");
                    break;
            }
			GuiUtilities.SizeButton(this,thisButton);
			Controls.Add(thisButton);
        }

        /// <summary>
        /// Builds the caption and the single up-down for the four one-count modes. Maximum starts
        /// at 999 whatever the starting unit, because the per-unit caps are set only when a units
        /// button is clicked.
        /// </summary>
        private void SetupSelectionControls(string caption) {
            selectionLabel = new Label();
            selectionLabel.AutoSize = true;
            selectionLabel.Text = caption;
            selectionLabel.ForeColor = GuiColors.LabelForeColor;
            upDown = new NumericUpDown();
            upDown.Minimum = 1;
            upDown.Maximum = 999;
            upDown.TextAlign = HorizontalAlignment.Right;
            upDown.TabIndex = 3;
            upDown.Enter += new EventHandler(upDown_Enter);
            Controls.Add(selectionLabel);
            Controls.Add(upDown);
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		/// <summary>
		/// StartPosition Manual leaves placement to the caller. This ClientSize is overwritten by
		/// the constructor's Size and then by layout.
		/// </summary>
		private void InitializeComponent()
		{
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.ClientSize = new System.Drawing.Size(410, 352);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Name = "DateChooser";
			this.StartPosition = FormStartPosition.Manual;
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			// Setting DialogResult before Close lets a ShowDialog caller see OK.
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Stacks controls from (10,10) with 5 pixels between a label and its field and 10 between
		/// groups. OK is right-aligned under the rightmost control, and ClientSize becomes the
		/// extent plus a 10-pixel margin. For example, a units button ending at x=200 and OK ending
		/// at y=120 give a 210 by 130 client area. unitsButton_Click also calls this directly with
		/// null arguments.
		/// </summary>
		private void DateChooser_Layout(object sender, LayoutEventArgs e)
		{
			if (Initializing) {
				return;
			}
			SuspendLayout();
			switch (mode) {
                case Modes.WithinLast:
                case Modes.OlderThan:
                case Modes.YoungerThan:
                case Modes.SpecificAge:
					// The null check skips layout when this mode's controls were never created.
					if (selectionLabel != null) {
						selectionLabel.Location = new System.Drawing.Point(10,10);
						upDown.Location = new System.Drawing.Point(10,selectionLabel.Top + selectionLabel.Height + 5);
						unitsButton.Location = new System.Drawing.Point(upDown.Left + upDown. Width + 10, upDown.Top);
						okButton.Location = new System.Drawing.Point(unitsButton.Left + unitsButton.Width - okButton.Width, unitsButton.Top + unitsButton.Height + 10);
						ClientSize = new System.Drawing.Size(unitsButton.Left + unitsButton.Width + 10, okButton.Top + okButton.Height + 10);
					}
					break;

				case Modes.Between:
                    if (!isAge) {
                        if (fromLabel != null) {
                            fromLabel.Location = new System.Drawing.Point(10,10);
                            fromDate.Location = new System.Drawing.Point(10,fromLabel.Top + fromLabel.Height + 5);
                            toLabel.Location = new System.Drawing.Point(10,fromDate.Top + fromDate.Height + 10);
                            toDate.Location = new System.Drawing.Point(10,toLabel.Top + toLabel.Height + 5);
                            okButton.Location = new System.Drawing.Point(toDate.Left + toDate.Width - okButton.Width,toDate.Top + toDate.Height + 10);
                            ClientSize = new System.Drawing.Size(toDate.Left + toDate.Width + 10, okButton.Top + okButton.Height + 10);
                        }
                    }
                    else {
                        // This branch has no null check and relies on Initialize having built the
                        // age controls.
                        fromLabel.Location = new Point(10,10);
                        upDown.Location = new Point(10,fromLabel.Bottom+5);
                        unitsButton.Location = new Point(upDown.Right + 5,upDown.Top);
                        toLabel.Location = new Point(10,upDown.Bottom + 10);
                        toUpDown.Location = new Point(toLabel.Left,toLabel.Bottom + 5);
                        toUnitsButton.Location = new Point(toUpDown.Right + 5,toUpDown.Top);
                        // Both up-downs sit at x=10 with the default width, so the wider units
                        // button reaches further right; OK aligns to that edge.
                        if (unitsButton.Width > toUnitsButton.Width) {
                            okButton.Location = new Point(unitsButton.Right - okButton.Width,toUnitsButton.Bottom + 10);
                            ClientSize = new Size(unitsButton.Right + 10,okButton.Bottom + 10);
                        }
                        else {
                            okButton.Location = new Point(toUnitsButton.Right - okButton.Width,toUnitsButton.Bottom + 10);
                            ClientSize = new Size(toUnitsButton.Right + 10,okButton.Bottom + 10);
                        }
                    }
					break;

				case Modes.SpecificDate:
					if (specificDate != null) {
						specificDate.Location = new System.Drawing.Point(10,10);
						// The client width is the picker width plus the 10-pixel margins on both
						// sides.
						okButton.Location = new System.Drawing.Point(specificDate.Right - okButton.Width,specificDate.Bottom + 10);
						ClientSize = new System.Drawing.Size(specificDate.Width+20,okButton.Bottom + 10);
					}
					break;
			}
			ResumeLayout();
		}

		private void DateChooser_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Escape (27) cancels and closes, and Enter (13) acts like the OK button.
			if (e.KeyChar == 27) { 
				DialogResult = DialogResult.Cancel;
				Close();
			}
			if (e.KeyChar == 13) { 
				okButton_Click(this,null);
			}
		}

		/// <summary>
		/// Each click advances the unit one step in the cycle Hours, Days, Weeks, Months, Years and
		/// back, caps the Maximum of the clicked button's up-down for the new unit, and matches on the translated button text,
		/// so that text must stay equal to what LR.GetString returns. When IsAge is set, Years
		/// wraps to Days and Hours is skipped.
		/// </summary>
		private void unitsButton_Click(object sender, EventArgs e)
		{
			Button thisButton = sender as Button;
            // Years is kept if the button text matches none of the five unit names.
            DateUnit thisUnit = DateUnit.Years;
            // Clicking toUnitsButton adjusts toUpDown; any other button adjusts upDown.
            NumericUpDown thisUpDown = (thisButton != null && thisButton == toUnitsButton) ? toUpDown : upDown;
			if (thisButton != null) {
				if (thisButton.Text == LR.GetString("LR_HOURS")) {
					thisButton.Text = LR.GetString("LR_DAYS");
					// The cap goes on the up-down paired with the clicked button. A value above
					// the new cap is clamped by
					// NumericUpDown, for example 100 drops to 31 on the switch to Days.
					thisUpDown.Maximum = 31;
                    thisUnit = DateUnit.Days;
				} else if (thisButton.Text == LR.GetString("LR_DAYS")) {
					thisButton.Text = LR.GetString("LR_WEEKS");
					thisUpDown.Maximum = 52;
                    thisUnit = DateUnit.Weeks;
				} else if (thisButton.Text == LR.GetString("LR_WEEKS")) {
					thisButton.Text = LR.GetString("LR_MONTHS");
					thisUpDown.Maximum = 12;
                    thisUnit = DateUnit.Months;
				} else if (thisButton.Text == LR.GetString("LR_MONTHS")) {
					thisButton.Text = LR.GetString("LR_YEARS");
					thisUpDown.Maximum = 999;
                    thisUnit = DateUnit.Years;
				} else if (thisButton.Text == LR.GetString("LR_YEARS")) {
                    if (!isAge) {
                        thisButton.Text = LR.GetString("LR_HOURS");
                        thisUpDown.Maximum = 24;
                        thisUnit = DateUnit.Hours;
                    }
                    else {
                        thisButton.Text = LR.GetString("LR_DAYS");
                        thisUpDown.Maximum = 31;
                        thisUnit = DateUnit.Days;
                    }
				}
                // The new unit is stored only for the two known buttons.
                if (thisButton == unitsButton) {
                    selectedUnits = thisUnit;
                }
                else if (thisButton == toUnitsButton) {
                    selectedToUnits = thisUnit;
                }
				GuiUtilities.SizeButton(this,thisButton);
				// The new text can change the button width, so layout runs again to move OK and
				// resize the form.
				DateChooser_Layout(this,null);
			}
		}

		/// <summary>
		/// Returns an empty string for values outside the five units.
		/// </summary>
		private static string TranslateUnits(DateUnit unitsToTranslate)
		{
			switch (unitsToTranslate) {
                case DateUnit.Hours: return LR.GetString("LR_HOURS");
                case DateUnit.Days: return LR.GetString("LR_DAYS");
                case DateUnit.Weeks: return LR.GetString("LR_WEEKS");
                case DateUnit.Months: return LR.GetString("LR_MONTHS");
                case DateUnit.Years: return LR.GetString("LR_YEARS");
			}
			return "";
        }

        /// <summary>
        /// Parses enum member names, not localized text. The match is exact and case-sensitive, so
        /// "Days" gives Days, while "days" or a translated name throws ArgumentException.
        /// </summary>
        public static DateUnit TranslateUnitsString(string units) {
            if (units == DateUnit.Hours.ToString()) {
                return DateUnit.Hours;
            }
            else if (units == DateUnit.Days.ToString()) {
                return DateUnit.Days;
            }
            else if (units == DateUnit.Weeks.ToString()) {
                return DateUnit.Weeks;
            }
            else if (units == DateUnit.Months.ToString()) {
                return DateUnit.Months;
            }
            else if (units == DateUnit.Years.ToString()) {
                return DateUnit.Years;
            }
            else {
                throw new ArgumentException("Units must be a valid value","units");
            }
        }

        /// <summary>
        /// Selects all text on entry, so a typed number replaces the old one instead of being
        /// appended.
        /// </summary>
        private void upDown_Enter(object sender, EventArgs e)
        {
            NumericUpDown thisUpDown = sender as NumericUpDown;
            thisUpDown.Select(0,thisUpDown.Text.Length);
        }

    }
}
