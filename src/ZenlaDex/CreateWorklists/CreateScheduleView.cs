/*
 * Shows seven toggle buttons for picking weekdays and a row for keeping studies for a number of
 * days or weeks, and remembers the last expiry choice in user preferences. Initialize must run
 * after construction: it loads the sticky units and value, sets texts, colors and square button
 * sizes, and fills the units list, whose selection change then fills the value list. Each day
 * toggle recolors itself and raises SelectedDaysChangedEvent with the current day list. The Layout
 * handler places every control at runtime, replacing the designer positions, and ShutDown writes
 * the chosen units and value back to the same preference keys.
 */
using System;
using System.Resources;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Xml;
using ZenlaDex.GraphicsResources;
using ZenlaDex.Framework;

namespace ZenlaDex.CreateWorklists
{
	public class CreateScheduleView : ZenlaDex.Framework.BaseComponentView
	{
		/// <summary>
		/// Day numbers are indices into dayOfWeekCheck and are stored in each button's Tag, so they
		/// are the values SelectedDays reports and accepts, from 0 for Sunday to 6 for Saturday.
		/// </summary>
		private const int Sunday	= 0;
		private const int Monday	= 1;
		private const int Tuesday	= 2;
		private const int Wednesday	= 3;
		private const int Thursday	= 4;
		private const int Friday	= 5;
		private const int Saturday	= 6;

		private BaseComponentView dayOfWeekPanel;
		private System.Windows.Forms.Label dayOfWeekLabel;
		private System.Windows.Forms.CheckBox[] dayOfWeekCheck = new CheckBox[7];

		/// <summary>
		/// The value list holds the integers 0 to 35 for days or 0 to 5 for weeks, added in order,
		/// so each item's index equals its number.
		/// </summary>
		private System.Windows.Forms.ComboBox protectStudiesValueCombo;
		private System.Windows.Forms.ComboBox protectStudiesUnitsCombo;
		private System.Windows.Forms.CheckBox protectStudiesCheck;
		private System.Windows.Forms.Label protectStudiesLabelOne;
		private System.Windows.Forms.Label protectStudiesLabelTwo;

		/// <summary>
		/// Raised after every day toggle, with the Tag values of all checked days in
		/// Sunday-to-Saturday order.
		/// </summary>
		public delegate void SelectedDaysChangedHandler(object sender,ArrayList selectedDays);
		public event SelectedDaysChangedHandler SelectedDaysChangedEvent;

		/// <summary>
		/// Last saved expiry units and value: Initialize loads them from user preferences, and they
		/// fill in when the value list has no usable selection and when ShutDown finds none to
		/// store.
		/// </summary>
		private ExpiryUnits stickyUnits = ExpiryUnits.Weeks;
		private int stickyValue = 2;	//2 weeks

		/// <summary>
		/// The enum values double as indices into the units combo, 0 for the days item and 1 for
		/// the weeks item.
		/// </summary>
		private enum ExpiryUnits
		{
			Days = 0,
			Weeks,		
		} 
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

		public CreateScheduleView()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// GetWidestText measures with this font, so the day button size that Initialize
			// computes follows it.
			this.Font = GuiFonts.NormalRegular(this);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null){
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.protectStudiesValueCombo = new System.Windows.Forms.ComboBox();
			this.dayOfWeekPanel = new BaseComponentView();
			this.dayOfWeekLabel = new System.Windows.Forms.Label();
			this.protectStudiesLabelOne = new System.Windows.Forms.Label();
			this.protectStudiesLabelTwo = new System.Windows.Forms.Label();
			this.dayOfWeekCheck[0] = new System.Windows.Forms.CheckBox();
			this.dayOfWeekCheck[1] = new System.Windows.Forms.CheckBox();
			this.dayOfWeekCheck[2] = new System.Windows.Forms.CheckBox();
			this.dayOfWeekCheck[3] = new System.Windows.Forms.CheckBox();
			this.dayOfWeekCheck[4] = new System.Windows.Forms.CheckBox();
			this.dayOfWeekCheck[5] = new System.Windows.Forms.CheckBox();
			this.dayOfWeekCheck[6] = new System.Windows.Forms.CheckBox();
			this.protectStudiesUnitsCombo = new System.Windows.Forms.ComboBox();
			this.protectStudiesCheck = new System.Windows.Forms.CheckBox();
			this.dayOfWeekPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// protectStudiesValueCombo
			// 
			this.protectStudiesValueCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.protectStudiesValueCombo.Location = new System.Drawing.Point(248, 152);
			this.protectStudiesValueCombo.Name = "protectStudiesValueCombo";
			this.protectStudiesValueCombo.Size = new System.Drawing.Size(56, 25);
			this.protectStudiesValueCombo.TabIndex = 59;
			// 
			// dayOfWeekPanel
			// 
			this.dayOfWeekPanel.Controls.Add(this.dayOfWeekLabel);
			this.dayOfWeekPanel.Controls.Add(this.dayOfWeekCheck[0]);
			this.dayOfWeekPanel.Controls.Add(this.dayOfWeekCheck[1]);
			this.dayOfWeekPanel.Controls.Add(this.dayOfWeekCheck[2]);
			this.dayOfWeekPanel.Controls.Add(this.dayOfWeekCheck[3]);
			this.dayOfWeekPanel.Controls.Add(this.dayOfWeekCheck[4]);
			this.dayOfWeekPanel.Controls.Add(this.dayOfWeekCheck[5]);
			this.dayOfWeekPanel.Controls.Add(this.dayOfWeekCheck[6]);
			this.dayOfWeekPanel.Location = new System.Drawing.Point(16, 16);
			this.dayOfWeekPanel.Name = "dayOfWeekPanel";
			this.dayOfWeekPanel.Size = new System.Drawing.Size(664, 112);
			this.dayOfWeekPanel.TabIndex = 74;
			// 
			// dayOfWeekLabel
			// 
			this.dayOfWeekLabel.Location = new System.Drawing.Point(16, 8);
			this.dayOfWeekLabel.Name = "dayOfWeekLabel";
			this.dayOfWeekLabel.TabIndex = 81;
			this.dayOfWeekLabel.Text = "dayOfWeekLabel";
			// 
			// dayOfWeekCheck[Sunday]
			// 
			this.dayOfWeekCheck[0].Appearance = System.Windows.Forms.Appearance.Button;
			this.dayOfWeekCheck[0].Location = new System.Drawing.Point(400, 48);
			this.dayOfWeekCheck[0].Name = "dayOfWeekCheck[Sunday]";
			this.dayOfWeekCheck[0].Size = new System.Drawing.Size(56, 48);
			this.dayOfWeekCheck[0].TabIndex = 80;
			// 
			// dayOfWeekCheck[Monday]
			// 
			this.dayOfWeekCheck[1].Appearance = System.Windows.Forms.Appearance.Button;
			this.dayOfWeekCheck[1].Location = new System.Drawing.Point(336, 48);
			this.dayOfWeekCheck[1].Name = "dayOfWeekCheck[Monday]";
			this.dayOfWeekCheck[1].Size = new System.Drawing.Size(56, 48);
			this.dayOfWeekCheck[1].TabIndex = 79;
			// 
			// dayOfWeekCheck[Tuesday]
			// 
			this.dayOfWeekCheck[2].Appearance = System.Windows.Forms.Appearance.Button;
			this.dayOfWeekCheck[2].Location = new System.Drawing.Point(272, 48);
			this.dayOfWeekCheck[2].Name = "dayOfWeekCheck[Tuesday]";
			this.dayOfWeekCheck[2].Size = new System.Drawing.Size(56, 48);
			this.dayOfWeekCheck[2].TabIndex = 78;
			// 
			// dayOfWeekCheck[Wednesday]
			// 
			this.dayOfWeekCheck[3].Appearance = System.Windows.Forms.Appearance.Button;
			this.dayOfWeekCheck[3].Location = new System.Drawing.Point(208, 48);
			this.dayOfWeekCheck[3].Name = "dayOfWeekCheck[Wednesday]";
			this.dayOfWeekCheck[3].Size = new System.Drawing.Size(56, 48);
			this.dayOfWeekCheck[3].TabIndex = 77;
			// 
			// dayOfWeekCheck[Thursday]
			// 
			this.dayOfWeekCheck[4].Appearance = System.Windows.Forms.Appearance.Button;
			this.dayOfWeekCheck[4].Location = new System.Drawing.Point(144, 48);
			this.dayOfWeekCheck[4].Name = "dayOfWeekCheck[Thursday]";
			this.dayOfWeekCheck[4].Size = new System.Drawing.Size(56, 48);
			this.dayOfWeekCheck[4].TabIndex = 76;
			// 
			// dayOfWeekCheck[Friday]
			// 
			this.dayOfWeekCheck[5].Appearance = System.Windows.Forms.Appearance.Button;
			this.dayOfWeekCheck[5].Location = new System.Drawing.Point(80, 48);
			this.dayOfWeekCheck[5].Name = "dayOfWeekCheck[Friday]";
			this.dayOfWeekCheck[5].Size = new System.Drawing.Size(56, 48);
			this.dayOfWeekCheck[5].TabIndex = 75;
			// 
			// dayOfWeekCheck[Saturday]
			// 
			this.dayOfWeekCheck[6].Appearance = System.Windows.Forms.Appearance.Button;
			this.dayOfWeekCheck[6].Location = new System.Drawing.Point(16, 48);
			this.dayOfWeekCheck[6].Name = "dayOfWeekCheck[Saturday]";
			this.dayOfWeekCheck[6].Size = new System.Drawing.Size(56, 48);
			this.dayOfWeekCheck[6].TabIndex = 74;
			// 
			// protectStudiesUnitsCombo
			// 
			this.protectStudiesUnitsCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.protectStudiesUnitsCombo.Location = new System.Drawing.Point(312, 152);
			this.protectStudiesUnitsCombo.Name = "protectStudiesUnitsCombo";
			this.protectStudiesUnitsCombo.Size = new System.Drawing.Size(128, 25);
			this.protectStudiesUnitsCombo.TabIndex = 75;
			this.protectStudiesUnitsCombo.SelectedIndexChanged += new System.EventHandler(this.protectStudiesUnitsCombo_SelectedIndexChanged);
			// 
			// protectStudiesLabelOne
			// 
			this.protectStudiesLabelOne.Location = new System.Drawing.Point(16, 8);
			this.protectStudiesLabelOne.Name = "protectStudiesLabelOne";
			this.protectStudiesLabelOne.TabIndex = 81;
			this.protectStudiesLabelOne.Text = "protectStudiesLabelOne";
			// 
			// protectStudiesLabelTwo
			// 
			this.protectStudiesLabelTwo.Location = new System.Drawing.Point(16, 8);
			this.protectStudiesLabelTwo.Name = "protectStudiesLabelTwo";
			this.protectStudiesLabelTwo.TabIndex = 81;
			this.protectStudiesLabelTwo.Text = "protectStudiesLabelTwo";
			// 
			// protectStudiesCheck
			// 
			this.protectStudiesCheck.Location = new System.Drawing.Point(16, 152);
			this.protectStudiesCheck.Name = "protectStudiesCheck";
			this.protectStudiesCheck.Size = new System.Drawing.Size(24, 24);
			this.protectStudiesCheck.TabIndex = 76;
			this.protectStudiesCheck.Text = "protectStudiesCheck";
			// 
			// CreateScheduleView
			// 
			this.Controls.Add(this.protectStudiesCheck);
			this.Controls.Add(this.protectStudiesLabelOne);
			this.Controls.Add(this.protectStudiesLabelTwo);
			this.Controls.Add(this.protectStudiesUnitsCombo);
			this.Controls.Add(this.dayOfWeekPanel);
			this.Controls.Add(this.protectStudiesValueCombo);
			this.Name = "CreateScheduleView";
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.CreateScheduleView_Layout);
			this.dayOfWeekPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The getter builds a fresh list on each call, so changing the returned list does not
		/// change the buttons.
		/// </summary>
		public ArrayList SelectedDays
		{
			get
			{
				return GetSelectedDays();
			}
			// Only checks the listed days and never unchecks the others. Each entry goes through
			// Convert.ToInt32, so boxed ints and numeric strings both work, but it must lie from 0
			// to 6. Each newly checked button raises SelectedDaysChangedEvent once.
			set
			{
				ArrayList days = value;
				if(days != null)
				{
					for(int i = 0; i < days.Count; i++)
					{
						int day = Convert.ToInt32(days[i],NumberFormatInfo.InvariantInfo);
						dayOfWeekCheck[day].CheckState = CheckState.Checked;
					}
				}
			}
		}

		public string ExpireUnit
		{
			get
			{
				// The text returned here is fixed and is not the localized item text. The setter
				// accepts both this fixed text and the localized text, ignoring case.
				switch(protectStudiesUnitsCombo.SelectedIndex){
					case 0:
						return "DAYS";
					case 1:
						return "WEEKS";
					default:
						return "";
				}
			}
			// A null or blank value changes nothing. Any other value checks protectStudiesCheck,
			// even when no item matches. A match is either an item's text or the fixed DAYS or
			// WEEKS keyword for index 0 or 1, so "weeks" selects index 1. Items exist only after
			// Initialize, so before that nothing gets selected. Selecting an item runs
			// protectStudiesUnitsCombo_SelectedIndexChanged, which rebuilds the value list.
			set
			{
				string units = value;
				if(units != null && units.Trim().Length > 0) {
					protectStudiesCheck.Checked = true;
					for(int i=0; i < protectStudiesUnitsCombo.Items.Count; i++)
					{
						string itemTxt = protectStudiesUnitsCombo.Items[i] as string;
						if ((itemTxt != null && String.Compare(itemTxt, units, true, CultureInfo.InvariantCulture) == 0)
							|| String.Compare(units, i == 0 ? "DAYS" : (i == 1 ? "WEEKS" : null), true, CultureInfo.InvariantCulture) == 0)
						{
							protectStudiesUnitsCombo.SelectedIndex = i;
							if(i == 0 )
							{
								this.stickyUnits = ExpiryUnits.Days;
							}
							else if( i== 1 )
							{
								this.stickyUnits = ExpiryUnits.Weeks;
							}
							break;
						}
					}
				}

			}
		}

		public int ExpireValue
		{
			// Parses the shown text with invariant digits; because each item is its own index,
			// this equals the selected index.
			get
			{
				return Convert.ToInt32(protectStudiesValueCombo.Text,NumberFormatInfo.InvariantInfo);
			}
			// The value is used directly as an index, and a value at or past the item count is
			// ignored. Set ExpireUnit first: in weeks mode the list holds only 0 to 5, so 14 would
			// be dropped. Apart from Initialize, only this setter updates stickyValue; picks made
			// in the combo reach preferences through ShutDown, which reads the combo.
			set
			{
				if(value < protectStudiesValueCombo.Items.Count) {
					protectStudiesValueCombo.SelectedIndex = value;
					stickyValue = value;
				}
			}
		}

		public override bool Initialize()
		{
			// Both preferences must load before the units combo is filled below, because its
			// selection handler reads stickyValue.
			this.stickyUnits = (ExpiryUnits)UserPreferences.GetInt("zenlaDex-PreferencesImpaxListAreaSticky","ScheduledWorkListExpireUnits",false,1);
			this.stickyValue = UserPreferences.GetInt("zenlaDex-PreferencesImpaxListAreaSticky","ScheduledWorkListExpireValue",false,this.stickyValue);
            
			ArrayList textList = new ArrayList();

			dayOfWeekLabel.BackColor = System.Drawing.Color.Transparent;
			dayOfWeekLabel.ForeColor = GuiColors.LabelForeColor;
			dayOfWeekLabel.Text = LanguageResources.LR.GetString("LR_DAYS") + ":";
			dayOfWeekLabel.AutoSize = true;

			dayOfWeekCheck[Sunday].BackColor = GuiColors.ButtonBackColor;
			dayOfWeekCheck[Sunday].ForeColor = GuiColors.ButtonForeColor;
			dayOfWeekCheck[Sunday].Tag = Sunday;
			dayOfWeekCheck[Sunday].CheckedChanged += new EventHandler(dayOfWeekCheck_CheckChanged);
			dayOfWeekCheck[Sunday].TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			dayOfWeekCheck[Sunday].Text = ZenlaDex.LanguageResources.LR.GetString("LR_SUNDAY");
			textList.Add(dayOfWeekCheck[Sunday].Text);

			dayOfWeekCheck[Monday].BackColor = GuiColors.ButtonBackColor;
			dayOfWeekCheck[Monday].ForeColor = GuiColors.ButtonForeColor;
			dayOfWeekCheck[Monday].Tag = Monday;
			dayOfWeekCheck[Monday].CheckedChanged += new EventHandler(dayOfWeekCheck_CheckChanged);
			dayOfWeekCheck[Monday].TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			dayOfWeekCheck[Monday].Text = ZenlaDex.LanguageResources.LR.GetString("LR_MONDAY");
			textList.Add(dayOfWeekCheck[Monday].Text);

			dayOfWeekCheck[Tuesday].BackColor = GuiColors.ButtonBackColor;
			dayOfWeekCheck[Tuesday].ForeColor = GuiColors.ButtonForeColor;
			dayOfWeekCheck[Tuesday].Tag = Tuesday;
			dayOfWeekCheck[Tuesday].CheckedChanged += new EventHandler(dayOfWeekCheck_CheckChanged);
			dayOfWeekCheck[Tuesday].TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			dayOfWeekCheck[Tuesday].Text = ZenlaDex.LanguageResources.LR.GetString("LR_TUESDAY");
			textList.Add(dayOfWeekCheck[Tuesday].Text);

			dayOfWeekCheck[Wednesday].BackColor = GuiColors.ButtonBackColor;
			dayOfWeekCheck[Wednesday].ForeColor = GuiColors.ButtonForeColor;
			dayOfWeekCheck[Wednesday].Tag = Wednesday;
			dayOfWeekCheck[Wednesday].CheckedChanged += new EventHandler(dayOfWeekCheck_CheckChanged);
			dayOfWeekCheck[Wednesday].TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			dayOfWeekCheck[Wednesday].Text = ZenlaDex.LanguageResources.LR.GetString("LR_WEDNESDAY");
			textList.Add(dayOfWeekCheck[Wednesday].Text);

			dayOfWeekCheck[Thursday].BackColor = GuiColors.ButtonBackColor;
			dayOfWeekCheck[Thursday].ForeColor = GuiColors.ButtonForeColor;
			dayOfWeekCheck[Thursday].Tag = Thursday;
			dayOfWeekCheck[Thursday].CheckedChanged += new EventHandler(dayOfWeekCheck_CheckChanged);
			dayOfWeekCheck[Thursday].TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			dayOfWeekCheck[Thursday].Text = ZenlaDex.LanguageResources.LR.GetString("LR_THURSDAY");
			textList.Add(dayOfWeekCheck[Thursday].Text);

			dayOfWeekCheck[Friday].BackColor = GuiColors.ButtonBackColor;
			dayOfWeekCheck[Friday].ForeColor = GuiColors.ButtonForeColor;
			dayOfWeekCheck[Friday].Tag = Friday;
			dayOfWeekCheck[Friday].CheckedChanged += new EventHandler(dayOfWeekCheck_CheckChanged);
			dayOfWeekCheck[Friday].TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			dayOfWeekCheck[Friday].Text = ZenlaDex.LanguageResources.LR.GetString("LR_FRIDAY");
			textList.Add(dayOfWeekCheck[Friday].Text);

			dayOfWeekCheck[Saturday].BackColor = GuiColors.ButtonBackColor;
			dayOfWeekCheck[Saturday].ForeColor = GuiColors.ButtonForeColor;
			dayOfWeekCheck[Saturday].Tag = Saturday;
			dayOfWeekCheck[Saturday].CheckedChanged += new EventHandler(dayOfWeekCheck_CheckChanged);
			dayOfWeekCheck[Saturday].TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			dayOfWeekCheck[Saturday].Text = ZenlaDex.LanguageResources.LR.GetString("LR_SATURDAY");
			textList.Add(dayOfWeekCheck[Saturday].Text);

			// Buttons are made square, with each side equal to the widest localized day name plus
			// 20 pixels; a widest name of 40 pixels gives 60 by 60 buttons.
			dayOfWeekCheck[Sunday].Width = this.GetWidestText(textList) + 20;
			dayOfWeekCheck[Sunday].Height = dayOfWeekCheck[Sunday].Width;
			dayOfWeekCheck[Monday].Size = new Size(dayOfWeekCheck[Sunday].Width,dayOfWeekCheck[Sunday].Height);
			dayOfWeekCheck[Tuesday].Size = new Size(dayOfWeekCheck[Sunday].Width,dayOfWeekCheck[Sunday].Height);
			dayOfWeekCheck[Wednesday].Size = new Size(dayOfWeekCheck[Sunday].Width,dayOfWeekCheck[Sunday].Height);
			dayOfWeekCheck[Thursday].Size = new Size(dayOfWeekCheck[Sunday].Width,dayOfWeekCheck[Sunday].Height);
			dayOfWeekCheck[Friday].Size = new Size(dayOfWeekCheck[Sunday].Width,dayOfWeekCheck[Sunday].Height);
			dayOfWeekCheck[Saturday].Size = new Size(dayOfWeekCheck[Sunday].Width,dayOfWeekCheck[Sunday].Height);
			textList.Clear();

			protectStudiesValueCombo.BackColor = GuiColors.GridBackColor;
			protectStudiesValueCombo.ForeColor = GuiColors.GridForeColor;

			protectStudiesUnitsCombo.BackColor = GuiColors.GridBackColor;
			protectStudiesUnitsCombo.ForeColor = GuiColors.GridForeColor;
			protectStudiesUnitsCombo.Items.Add( LanguageResources.LR.GetString("LR_DAYS") );
			protectStudiesUnitsCombo.Items.Add( LanguageResources.LR.GetString("LR_WEEKS") );
			// Setting the index fires protectStudiesUnitsCombo_SelectedIndexChanged. The value
			// list is still empty, so its prior index is -1 and the handler selects stickyValue,
			// capped at 5 in weeks mode.
			protectStudiesUnitsCombo.SelectedIndex = (int)this.stickyUnits;

			protectStudiesCheck.BackColor = System.Drawing.Color.Transparent;
			protectStudiesCheck.ForeColor = GuiColors.LabelForeColor;
			// The checkbox shows no text; protectStudiesLabelOne serves as its caption and toggles
			// it on click.
			protectStudiesCheck.Text = "";

			protectStudiesLabelOne.BackColor = System.Drawing.Color.Transparent;
			protectStudiesLabelOne.ForeColor = GuiColors.LabelForeColor;
			protectStudiesLabelOne.Text = LanguageResources.LR.GetString("LR_PROTECT_IN_CACHE_PART1");
			protectStudiesLabelOne.AutoSize = true;
			protectStudiesLabelOne.Click +=new EventHandler(protectStudiesLabelOne_Click);

			protectStudiesLabelTwo.BackColor = System.Drawing.Color.Transparent;
			protectStudiesLabelTwo.ForeColor = GuiColors.LabelForeColor;
			protectStudiesLabelTwo.Text = LanguageResources.LR.GetString("LR_PROTECT_IN_CACHE_PART2");
			protectStudiesLabelTwo.AutoSize = true;
			
			return true;
	
		}
		public override void ShutDown()
		{
			// Stores the combo's current units, or the sticky units when nothing is selected.
			ExpiryUnits storeUnits = this.stickyUnits;
			if(protectStudiesUnitsCombo.SelectedIndex == 1) {
				storeUnits =	ExpiryUnits.Weeks;
			} else if (protectStudiesUnitsCombo.SelectedIndex == 0) {
				storeUnits = ExpiryUnits.Days;
			}
			UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky","ScheduledWorkListExpireUnits",XmlConvert.ToString((int)storeUnits),false);

			// Only a selected value above 0 is stored; a zero or missing selection keeps the
			// sticky value, so 0 is never written from the combo.
			int storeValue = this.stickyValue;
			if(protectStudiesValueCombo.SelectedIndex > 0) {
				storeValue = protectStudiesValueCombo.SelectedIndex;
			}			
			UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky","ScheduledWorkListExpireValue",XmlConvert.ToString(storeValue),false);
		}

		/// <summary>
		/// Measures each string with the view's font and returns the widest width rounded to whole
		/// pixels; an empty list gives 0.
		/// </summary>
		private int GetWidestText(ArrayList thisList)
		{
			int maxWidth = 0;
			using(Graphics g = this.CreateGraphics())
			{
				foreach(string s in thisList)
				{
					int width = Convert.ToInt32(g.MeasureString(s,this.Font).Width);
					if(width > maxWidth)
					{
						maxWidth = width;
					}
				}
			}
			return maxWidth;
		}

		/// <summary>
		/// Checked buttons take the light and dark line colors to show they are on, and unchecked
		/// ones return to the normal button colors. Subscribers then get the full list of checked
		/// days, not just the day that changed.
		/// </summary>
		private void dayOfWeekCheck_CheckChanged(object sender, System.EventArgs e)
		{
			CheckBox thisCheck = sender as CheckBox;
			if(thisCheck != null) {
				if(!thisCheck.Checked)
				{
					thisCheck.BackColor = GuiColors.ButtonBackColor;
					thisCheck.ForeColor = GuiColors.ButtonForeColor;
				}
				else
				{
					thisCheck.BackColor = GuiColors.ButtonLightLineColor;
					thisCheck.ForeColor = GuiColors.ButtonDarkLineColor;
				}
			}

			if(SelectedDaysChangedEvent != null) {
				SelectedDaysChangedEvent(this,this.GetSelectedDays());
			}
		}

		/// <summary>
		/// Walks the panel's controls in the order they were added: the label first, then Sunday to
		/// Saturday, so the list comes out in day order. The label fails the CheckBox cast and is
		/// skipped. Each entry is the button's Tag, the day number set in Initialize.
		/// </summary>
		private ArrayList GetSelectedDays()
		{
			ArrayList selectedDays = new ArrayList();
			foreach(Control thisControl in dayOfWeekPanel.Controls)
			{
				CheckBox thisCheck = thisControl as CheckBox;
				if(thisCheck != null && thisCheck.Checked)
				{
					selectedDays.Add(thisCheck.Tag);
				}
			}
			return selectedDays;
		}

		/// <summary>
		/// Rebuilds the value list for the chosen units and keeps the prior pick where it fits.
		/// Switching from weeks to days keeps the number, so 3 weeks becomes 3 days, not 21;
		/// switching from days to weeks caps it, so 10 days becomes 5 weeks.
		/// </summary>
		private void protectStudiesUnitsCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int protectStudiesValueComboPreviousIndex = protectStudiesValueCombo.SelectedIndex;
			if( protectStudiesUnitsCombo.SelectedIndex == 0 ) // unit is set to DAYS
			{
				if(protectStudiesValueCombo.Items.Count == 35) {
					return;	//nothing to do here
				}
				protectStudiesValueCombo.Items.Clear();
				for(int i=0; i<= 35; i++) {
					protectStudiesValueCombo.Items.Add(i);
				}
				// A prior pick of 0, or none (-1 on an empty list), falls back to the sticky
				// value, and then to 14.
				if(protectStudiesValueComboPreviousIndex <= 0 ) {
					if(this.stickyValue > 0) {
						protectStudiesValueComboPreviousIndex = this.stickyValue;
					} else {
						protectStudiesValueComboPreviousIndex = 14;	//2 weeks
					}
				}
			}
			else if( protectStudiesUnitsCombo.SelectedIndex == 1 ) // unit is set to WEEKS
			{
				if(protectStudiesValueCombo.Items.Count == 5) {
					return;	//nothing to do here
				}
				protectStudiesValueCombo.Items.Clear();
				// Caps the prior pick at 5, the largest weeks item, before the list is refilled.
				if(protectStudiesValueComboPreviousIndex > 5) {
					protectStudiesValueComboPreviousIndex = 5;
				}
				for(int i=0; i<= 5; i++) {
					protectStudiesValueCombo.Items.Add(i);
				}
				// A sticky value above 5 is clamped to 5 here as well.
				if(protectStudiesValueComboPreviousIndex <= 0 ) {
					if(this.stickyValue > 0) {
						protectStudiesValueComboPreviousIndex = Math.Min(this.stickyValue, 5);
					} else {
						protectStudiesValueComboPreviousIndex = 2;	//2 weeks
					}
				}
				
			}
			protectStudiesValueCombo.SelectedIndex = protectStudiesValueComboPreviousIndex;
		}

		/// <summary>
		/// Places the controls from their current sizes, so it relies on Initialize having set
		/// texts and button sizes. Day buttons run left to right from Sunday under the label, with
		/// 5-pixel gaps, replacing the designer positions. The panel keeps a 10-pixel margin on
		/// each side of the view.
		/// </summary>
		private void CreateScheduleView_Layout(System.Object sender, System.EventArgs e)
		{
			this.SuspendLayout();

			dayOfWeekPanel.Location = new Point(10,10);
			
			dayOfWeekLabel.Location = new Point(10,10);
			int dayButtonsTop = dayOfWeekLabel.Bottom + 10;
			dayOfWeekCheck[Sunday].Location = new Point(dayOfWeekLabel.Left,dayButtonsTop);
			dayOfWeekCheck[Monday].Location = new Point(dayOfWeekCheck[Sunday].Right + 5,dayButtonsTop);
			dayOfWeekCheck[Tuesday].Location = new Point(dayOfWeekCheck[Monday].Right + 5,dayButtonsTop);
			dayOfWeekCheck[Wednesday].Location = new Point(dayOfWeekCheck[Tuesday].Right + 5,dayButtonsTop);
			dayOfWeekCheck[Thursday].Location = new Point(dayOfWeekCheck[Wednesday].Right + 5,dayButtonsTop);
			dayOfWeekCheck[Friday].Location = new Point(dayOfWeekCheck[Thursday].Right + 5,dayButtonsTop);
			dayOfWeekCheck[Saturday].Location = new Point(dayOfWeekCheck[Friday].Right + 5,dayButtonsTop);
			// The height adds label.Top plus 10 to the buttons' bottom edge, which leaves 20
			// pixels under them.
			dayOfWeekPanel.Size = new Size(this.ClientSize.Width - 20,dayOfWeekLabel.Top + 10 + dayOfWeekCheck[Saturday].Bottom);

			// The protect row starts 20 pixels below the panel, in line with the label's inset.
			// Each later control is placed from the previous one's right edge, so the widths of
			// the auto-sized labels shift the combos.
			protectStudiesCheck.Location = new Point(dayOfWeekPanel.Left + dayOfWeekLabel.Left, dayOfWeekPanel.Bottom + 20);
			// The extra 2 pixels lower the label text to line up with the checkbox.
			protectStudiesLabelOne.Location = new Point(protectStudiesCheck.Right,protectStudiesCheck.Top + 2);
			protectStudiesValueCombo.Location = new Point(protectStudiesLabelOne.Right + 5,protectStudiesLabelOne.Top);
			protectStudiesUnitsCombo.Location = new Point(protectStudiesValueCombo.Right + 5,protectStudiesValueCombo.Top);
			protectStudiesLabelTwo.Location = new Point(protectStudiesUnitsCombo.Right + 10,protectStudiesUnitsCombo.Top);

			this.ResumeLayout();
		}

		/// <summary>
		/// Lets the first label act as the checkbox's caption, since the checkbox itself shows no
		/// text.
		/// </summary>
		private void protectStudiesLabelOne_Click(object sender, EventArgs e)
		{
			this.protectStudiesCheck.Checked = !this.protectStudiesCheck.Checked;
		}
	}
}
