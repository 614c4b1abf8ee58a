/*
 * A borderless, topmost popup form that lists the studies the user may dictate and offers buttons
 * whose clicks are passed on to the host as events. The host sets ContextStudy and calls
 * SetContext to fill the list, then calls Show(Point). That starts a 150 ms timer which hides the
 * form once the cursor leaves it. On becoming visible the form lays itself out in ResizeControls
 * and repaints its border and separator lines. The in-progress flag that SetContext sets is read
 * by both ResizeControls and OnPaint, so they agree on whether the second section is shown.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;

using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.VoiceReporting.Integration;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Pacs.ImageDisplay
{
	public class DisplayToolbarButtonDictationMenu : ZenlaDex.Framework.BaseFormView
	{
		private System.Windows.Forms.Label labelStudies;
		private System.Windows.Forms.Label labelOtherStudies;
		private System.Windows.Forms.Button buttonShowHideDictationFacility;

		private CheckedStudyListBox checkedListBoxStudiesNew;
		public delegate void StateChangedEvent(object sender);
		public event StateChangedEvent stateChangedEvent;
		public delegate void ShowHideReportingFacilityEvent(object sender);
		public event ShowHideReportingFacilityEvent showHideReportingFacilityEvent;

		private System.Windows.Forms.Button buttonSyncFromDictationSystem;
		private System.Windows.Forms.Button buttonSyncIntoDictationSystem;
		public delegate void SyncWithTalkEvent(object sender);
		public event SyncWithTalkEvent syncWithTalkEvent;
		public delegate void SyncIntoTalkEvent(object sender);
		public event SyncIntoTalkEvent syncIntoTalkEvent;
		public delegate void SendToCorrectionist(object sender);
		public event SendToCorrectionist sendToCorrectionist;

		private System.Windows.Forms.Button buttonSendToCorrectionist;
		/// <summary>
		/// Fixed at construction; when false, ResizeControls hides all four buttons and never
		/// measures them.
		/// </summary>
		private readonly bool showSyncButtons;

		/// <summary>
		/// Set by SetContext when an authorized study is Correcting or ReadyForApproval, and reset
		/// by ClearStudyLists; it shows the "in progress" label and its separator line.
		/// </summary>
		private bool m_bStudyInProgressDetected = false;

		private readonly System.Windows.Forms.Timer m_timer;

		private System.ComponentModel.Container components = null;
		private PacsStudy m_studyContext;

		/// <summary>
		/// A width of 0 means the buttons have not been measured yet; ResizeControls measures them
		/// once and keeps the result for later layouts.
		/// </summary>
		private Size m_minButtonSize = new Size(0, 0);

		/// <summary>
		/// True only when at least one Open study passed the filters in SetContext.
		/// </summary>
		public bool WillYouShowAMenu
		{
			get
			{
				return checkedListBoxStudiesNew.Items.Count > 0;
			}
		}

		public DisplayToolbarButtonDictationMenu(bool showSyncButtons)
		{
			// StartPosition is Manual so the Location given to Show(Point) is kept; the
			// FixedSingle border set here is replaced by None inside InitializeComponent.
			SetStyle(ControlStyles.SupportsTransparentBackColor, false);
			UpdateStyles();

			FormBorderStyle = FormBorderStyle.FixedSingle;
			StartPosition = FormStartPosition.Manual;

			InitializeComponent();

			VisibleChanged += DisplayToolbarButtonDictationMenu_VisibleChanged;
			checkedListBoxStudiesNew.SelectionChanged += checkedListBoxStudiesNew_SelectionChanged;
			
			this.showSyncButtons = showSyncButtons;

			// The timer stays disabled until Show(Point), so a freshly built form never hides
			// itself.
			m_timer = new System.Windows.Forms.Timer();
			m_timer.Interval = 150;
			m_timer.Tick += Timer_Tick;
			m_timer.Enabled = false;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}

				if (m_timer != null)
				{
					m_timer.Stop();
					m_timer.Dispose();
				}

				if (checkedListBoxStudiesNew != null)
				{
					// Detaching the handler stops the list from raising stateChangedEvent on a
					// disposed form.
					checkedListBoxStudiesNew.SelectionChanged -= checkedListBoxStudiesNew_SelectionChanged;
				}
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent()
        {
            Font fnt = ZenlaDex.Framework.GuiFonts.NormalRegular(ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen);

            this.checkedListBoxStudiesNew = new ZenlaDex.Pacs.ImageDisplay.CheckedStudyListBox();
            this.labelStudies = new System.Windows.Forms.Label();
            this.labelOtherStudies = new System.Windows.Forms.Label();
            this.buttonShowHideDictationFacility = new System.Windows.Forms.Button();
            this.buttonSyncFromDictationSystem = new System.Windows.Forms.Button();
            this.buttonSyncIntoDictationSystem = new System.Windows.Forms.Button();
            this.buttonSendToCorrectionist = new System.Windows.Forms.Button();
            this.SuspendLayout(); 
            //
            // checkedListBoxStudiesNew
            //
            this.checkedListBoxStudiesNew.ForeColor = ZenlaDex.Framework.GuiColors.CaptionTextColor;
            this.checkedListBoxStudiesNew.BackColor = ZenlaDex.Framework.GuiColors.PopupDialogBackColor;
            this.checkedListBoxStudiesNew.Font = fnt;
            this.checkedListBoxStudiesNew.Location = new System.Drawing.Point(8, 30);
            this.checkedListBoxStudiesNew.Name = "checkedListBoxStudiesNew";
            this.checkedListBoxStudiesNew.Size = new System.Drawing.Size(174, 0);
            this.checkedListBoxStudiesNew.TabIndex = 5;
            //
            // labelStudies
            //
            this.labelStudies.ForeColor = ZenlaDex.Framework.GuiColors.CaptionTextColor;
            this.labelStudies.Location = new System.Drawing.Point(8, 8);
            this.labelStudies.Name = "labelStudies";
            this.labelStudies.AutoSize = true;
            this.labelStudies.TabIndex = 6;
            this.labelStudies.Font = fnt;
            this.labelStudies.Text = LR.GetString("LR_DICTATE_REPORT_FOR");
            //
            // labelOtherStudies
            //
            this.labelOtherStudies.ForeColor = ZenlaDex.Framework.GuiColors.CaptionTextColor;
            this.labelOtherStudies.Location = new System.Drawing.Point(18, 124);
            this.labelOtherStudies.Name = "labelOtherStudies";
            this.labelOtherStudies.AutoSize = true;
            this.labelOtherStudies.TabIndex = 8;
            this.labelOtherStudies.Font = fnt;
            this.labelOtherStudies.Text = LR.GetString("LR_STUDIES_IN_PROGRESS");
            //
            // buttonShowHideDictationFacility
            //
            this.buttonShowHideDictationFacility.ForeColor = ZenlaDex.Framework.GuiColors.CaptionTextColor;
            this.buttonShowHideDictationFacility.BackColor = ZenlaDex.Framework.GuiColors.PopupDialogBackColor;
            this.buttonShowHideDictationFacility.Location = new System.Drawing.Point(8, 240);
            this.buttonShowHideDictationFacility.Name = "buttonShowHideDictationFacility";
            this.buttonShowHideDictationFacility.Size = new System.Drawing.Size(160, 20);
            this.buttonShowHideDictationFacility.TabIndex = 9;
            this.buttonShowHideDictationFacility.Font = fnt;
            this.buttonShowHideDictationFacility.Text = LR.GetString("LR_SHOW_HIDE_DICTATION");
            this.buttonShowHideDictationFacility.Click += new System.EventHandler(this.buttonShowHideDictationFacility_Click);
            //
            // buttonSyncFromDictationSystem
            //
            this.buttonSyncFromDictationSystem.ForeColor = ZenlaDex.Framework.GuiColors.CaptionTextColor;
            this.buttonSyncFromDictationSystem.BackColor = ZenlaDex.Framework.GuiColors.PopupDialogBackColor;
            this.buttonSyncFromDictationSystem.Location = new System.Drawing.Point(8, 270);
            this.buttonSyncFromDictationSystem.Name = "buttonSyncFromDictationSystem";
            this.buttonSyncFromDictationSystem.Size = new System.Drawing.Size(160, 20);
            this.buttonSyncFromDictationSystem.TabIndex = 10;
            this.buttonSyncFromDictationSystem.Font = fnt;
            this.buttonSyncFromDictationSystem.Text = LR.GetString("LR_SYNC_FROM_DICTATION");
            this.buttonSyncFromDictationSystem.Click += new System.EventHandler(this.buttonSyncFromDictationSystem_Click);
            //
            // buttonSyncIntoDictationSystem
            //
            this.buttonSyncIntoDictationSystem.ForeColor = ZenlaDex.Framework.GuiColors.CaptionTextColor;
            this.buttonSyncIntoDictationSystem.BackColor = ZenlaDex.Framework.GuiColors.PopupDialogBackColor;
            this.buttonSyncIntoDictationSystem.Location = new System.Drawing.Point(8, 300);
            this.buttonSyncIntoDictationSystem.Name = "buttonSyncIntoDictationSystem";
            this.buttonSyncIntoDictationSystem.Size = new System.Drawing.Size(160, 20);
            this.buttonSyncIntoDictationSystem.TabIndex = 11;
            this.buttonSyncIntoDictationSystem.Font = fnt;
            this.buttonSyncIntoDictationSystem.Text = LR.GetString("LR_SYNC_INTO_DICTATION");
            this.buttonSyncIntoDictationSystem.Click += new System.EventHandler(this.buttonSyncIntoDictationSystem_Click);
            //
            // buttonSendToCorrectionist
            //
            this.buttonSendToCorrectionist.ForeColor = ZenlaDex.Framework.GuiColors.CaptionTextColor;
            this.buttonSendToCorrectionist.BackColor = ZenlaDex.Framework.GuiColors.PopupDialogBackColor;
            this.buttonSendToCorrectionist.Location = new System.Drawing.Point(8, 300);
            this.buttonSendToCorrectionist.Name = "buttonSendToCorrectionist";
            this.buttonSendToCorrectionist.Size = new System.Drawing.Size(160, 20);
            this.buttonSendToCorrectionist.TabIndex = 12;
            this.buttonSendToCorrectionist.Font = fnt;
            this.buttonSendToCorrectionist.Text = LR.GetString("LR_SEND_TO_CORRECTIONIST");
            this.buttonSendToCorrectionist.Click += new System.EventHandler(this.buttonSendToCorrectionist_Click);
            //
            // DisplayToolbarButtonDictationMenu
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = ZenlaDex.Framework.GuiColors.PopupDialogBackColor;
            this.ClientSize = new System.Drawing.Size(174, 298);
            this.Controls.Add(this.buttonSyncIntoDictationSystem);
            this.Controls.Add(this.buttonSendToCorrectionist);
            this.Controls.Add(this.buttonSyncFromDictationSystem);
            this.Controls.Add(this.buttonShowHideDictationFacility);
            this.Controls.Add(this.labelOtherStudies);
            this.Controls.Add(this.labelStudies);
            this.Controls.Add(this.checkedListBoxStudiesNew);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "DisplayToolbarButtonDictationMenu";
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.ResumeLayout(false);
        }

		/// <summary>
		/// Draws a 2 px frame around the form and up to two separator lines, each 8 px below the
		/// list or the in-progress label. The lines appear only while the show/hide button is
		/// visible, that is, when showSyncButtons is true and a layout has run.
		/// </summary>
		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint(pe);

			using (Pen pen = new Pen(ZenlaDex.Framework.GuiColors.CaptionTextColor, 2f))
			{
				pe.Graphics.DrawRectangle(pen, 1, 1, Width - 2, Height - 2);

				if (checkedListBoxStudiesNew.Items.Count > 0 && buttonShowHideDictationFacility.Visible)
				{
					// draw a line across, to separate the dictation studies from the rest
					var y = checkedListBoxStudiesNew.Location.Y + checkedListBoxStudiesNew.Height + 8;
					int x1 = checkedListBoxStudiesNew.Location.X;
					int x2 = Width - 8;
					pe.Graphics.DrawLine(pen, x1, y, x2, y);
				}

				if (m_bStudyInProgressDetected && buttonShowHideDictationFacility.Visible)
				{
					int yLevel = labelOtherStudies.Location.Y + labelOtherStudies.Height + 8;
					int x0Level = checkedListBoxStudiesNew.Location.X;
					int x1Level = Width - 8;
					pe.Graphics.DrawLine(pen, x0Level, yLevel, x1Level, yLevel);
				}
			}
		}

		private void DisplayToolbarButtonDictationMenu_VisibleChanged(object sender, EventArgs e)
		{
			// Layout and sorting run only when the form appears, not when it hides, so a list
			// changed while hidden is shown in its current state.
			if (this.Visible)
			{
				ResizeControls();

				if (checkedListBoxStudiesNew.Items.Count > 0)
				{
					checkedListBoxStudiesNew.Focus();
					checkedListBoxStudiesNew.SortStudies();
					// This is reapplied each time the form is shown, because sorting may rebuild
					// the items.
					checkedListBoxStudiesNew.EnableStudy(m_studyContext, false);
				}

				Invalidate();
			}
		}

		private void buttonShowHideDictationFacility_Click(object sender, EventArgs e)
		{
			if (this.showHideReportingFacilityEvent != null)
			{
				this.showHideReportingFacilityEvent(this);
			}
		}

		private void buttonSyncFromDictationSystem_Click(object sender, EventArgs e)
		{
			if (this.syncWithTalkEvent != null)
			{
				this.syncWithTalkEvent(this);
			}
		}

		private void buttonSyncIntoDictationSystem_Click(object sender, EventArgs e)
		{
			if (this.syncIntoTalkEvent != null)
			{
				this.syncIntoTalkEvent(this);
			}
		}

		private void buttonSendToCorrectionist_Click(object sender, EventArgs e)
		{
			if (this.sendToCorrectionist != null)
			{
				this.sendToCorrectionist(this);
			}
		}

		private void checkedListBoxStudiesNew_SelectionChanged()
		{
			if (stateChangedEvent != null)
			{
				stateChangedEvent(this);
			}
		}
		
		/// <summary>
		/// Polls every 150 ms; the form closes as soon as the cursor is outside its client area,
		/// with no click needed.
		/// </summary>
		private void Timer_Tick(object sender, EventArgs e)
		{
			if (Visible && !IsCursorInsideForm())
			{
				Hide();
			}
		}

		/// <summary>
		/// Because this hides Form.Hide with new, a call made through a Form or Control reference
		/// runs base Hide and leaves the timer running.
		/// </summary>
		public new void Hide()
		{
			m_timer.Enabled = false;
			base.Hide();
		}

		public void Show(Point ptLocation)
		{
			// The timer is started and Location set before Show, so the layout done in
			// VisibleChanged happens at the final position.
			m_timer.Enabled = true;
			Location = ptLocation;
			this.Show();
		}

		public PacsStudy ContextStudy
		{
			get
			{
				return m_studyContext;
			}

			set
			{
				m_studyContext = value;

				// The list box is also given the study, so it knows the context study.
				if (checkedListBoxStudiesNew != null)
				{
					checkedListBoxStudiesNew.ContextStudy = value;
				}
			}
		}

		public bool AnyStudyForSelection
		{
			get
			{
				return checkedListBoxStudiesNew.AnyStudyForSelection;
			}
		}
		/// <summary>
		/// Rebuilds the list from scratch. A study is kept only if the user holds either dictate
		/// permission for it and it is not on CD. Open studies are listed; Correcting and
		/// ReadyForApproval only set the in-progress flag; any other status is dropped.
		/// </summary>
		public void SetContext(List<PacsStudy> studies)
		{
			this.ClearStudyLists();

			foreach (PacsStudy study in studies)
			{
				if (LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.RADIOLOGIST_DICTATE", study)
					|| LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.RESIDENT_DICTATE", study))
				{
					if (!study.StudyIsOnCD)
					{
						if (global::ZenlaDex.VoiceReporting.Integration.Controller.IntegratedState)
						{
							// While voice reporting is integrated and a report or dictation was
							// discarded, each such study is changed to Open, which puts it in the
							// list.
							if (global::ZenlaDex.VoiceReporting.Integration.Controller.DiscardReportOccurred || global::ZenlaDex.VoiceReporting.Integration.Controller.DiscardDictationOccurred)
							{
								study.Status = PacsStudyStatus.Open;
							}

						}

						switch (study.Status)
						{
							case PacsStudyStatus.Open:
								checkedListBoxStudiesNew.AddStudy(study);
								break;
							case PacsStudyStatus.Correcting:
							case PacsStudyStatus.ReadyForApproval: m_bStudyInProgressDetected = true; break;
						}
					}
				}
			}

			// With no listed studies nothing is sorted; the state change is raised either way, so
			// listeners drop a selection of an earlier context.
			if (checkedListBoxStudiesNew.Items.Count > 0)
			{
				checkedListBoxStudiesNew.SortStudies();
				checkedListBoxStudiesNew.EnableStudy(m_studyContext, false);
			}

			if (stateChangedEvent != null)
			{
				stateChangedEvent(this);
			}
		}

		public void ClearStudyLists()
		{
			checkedListBoxStudiesNew.ClearStudies();
			m_bStudyInProgressDetected = false;
		}

		public int GetStudyCount()
		{
			return checkedListBoxStudiesNew.Items.Count;
		}

		/// <summary>
		/// Returns a new List built from the checked studies rather than the list box's own
		/// collection.
		/// </summary>
		public List<PacsStudy> GetSelectedStudies()
		{
			List<PacsStudy> s = new List<PacsStudy>();
			s.AddRange(checkedListBoxStudiesNew.GetCheckedStudies());
			return s;
		}

		public ArrayList GetAllStudies()
		{
			return checkedListBoxStudiesNew.GetAllStudies();
		}

		public void UpdateSelections(ArrayList studies)
		{
			checkedListBoxStudiesNew.UpdateCheckedStudies(studies);
		}

		/// <summary>
		/// Cursor.Position is in screen coordinates, so the client rectangle is converted to screen
		/// space first; the border area counts as outside.
		/// </summary>
		private bool IsCursorInsideForm()
		{
			int x, y;
			x = Cursor.Position.X;
			y = Cursor.Position.Y;
			Point pCursor = new Point(x, y);
			Rectangle rect = RectangleToScreen(ClientRectangle);

			return rect.Contains(pCursor);
		}

		/// <summary>
		/// Stacks the controls from the top of labelStudies and sets the form height to the last Y
		/// reached. Example with labelStudies at Y 8 and 13 px high, one list item 40 px high, no
		/// in-progress study and 20 px buttons: the list goes to 29, the show/hide button to 89,
		/// the other buttons to 117, 145 and 173, and the height becomes 201.
		/// </summary>
		private void ResizeControls()
		{
			if (m_minButtonSize.Width == 0 && showSyncButtons)
			{
				GuiUtilities.SizeButton(this, this.buttonShowHideDictationFacility);
				GuiUtilities.SizeButton(this, this.buttonSyncFromDictationSystem);
				GuiUtilities.SizeButton(this, this.buttonSyncIntoDictationSystem);
				GuiUtilities.SizeButton(this, this.buttonSendToCorrectionist);
				// The shared size starts at the show/hide button's size and grows to the widest
				// and tallest of the two sync buttons.
				m_minButtonSize = this.buttonShowHideDictationFacility.Size;

				// set the button size to be the same, on the basis of the most wide one
				if (m_minButtonSize.Width < this.buttonSyncFromDictationSystem.Width)
				{
					m_minButtonSize.Width = this.buttonSyncFromDictationSystem.Width;
				}
				if (m_minButtonSize.Height < this.buttonSyncFromDictationSystem.Height)
				{
					m_minButtonSize.Height = this.buttonSyncFromDictationSystem.Height;
				}
				if (m_minButtonSize.Width < this.buttonSyncIntoDictationSystem.Width)
				{
					m_minButtonSize.Width = this.buttonSyncIntoDictationSystem.Width;
				}
				if (m_minButtonSize.Height < this.buttonSyncIntoDictationSystem.Height)
				{
					m_minButtonSize.Height = this.buttonSyncIntoDictationSystem.Height;
				}

				this.buttonShowHideDictationFacility.Size = m_minButtonSize;
				this.buttonSyncFromDictationSystem.Size = m_minButtonSize;
			}

			Point ptLocation = labelStudies.Location;

			checkedListBoxStudiesNew.Invalidate();
			if (checkedListBoxStudiesNew.Items.Count < 1)
			{
				labelStudies.Hide();
			}
			else
			{
				labelStudies.Show();
				// Y moves down only when the label is shown; with an empty list the controls below
				// start where the label would be.
				ptLocation.Y += labelStudies.Height + 8;
			}
			checkedListBoxStudiesNew.Location = ptLocation;

			Size szButton = checkedListBoxStudiesNew.MenuPreferredSize;

			checkedListBoxStudiesNew.Size = szButton;

			if (checkedListBoxStudiesNew.Items.Count > 0)
			{
				ptLocation.Y += checkedListBoxStudiesNew.Height + 20;
			}

			if (m_bStudyInProgressDetected)
			{
				labelOtherStudies.Visible = true;
				labelOtherStudies.Location = ptLocation;
				labelOtherStudies.Width = szButton.Width;
				ptLocation.Y += labelOtherStudies.Height + 20;
			}
			else
			{
				labelOtherStudies.Visible = false;
			}
			// The layout width is the largest of the list width, the measured button width and the
			// label width; adding 16 leaves 8 px on each side, matching the X of 8 used for the
			// controls.
			var width = Math.Max(szButton.Width, m_minButtonSize.Width);

			if (width < labelOtherStudies.Width)
			{
				width = labelOtherStudies.Width;
			}

			Width = width + 16;
			if (showSyncButtons)
			{
				buttonShowHideDictationFacility.Location = ptLocation;
				buttonShowHideDictationFacility.Show();
				buttonShowHideDictationFacility.Width = width;
				ptLocation.Y += buttonShowHideDictationFacility.Height + 8;

				buttonSyncFromDictationSystem.Location = ptLocation;
				buttonSyncFromDictationSystem.Show();
				buttonSyncFromDictationSystem.Width = width;
				ptLocation.Y += buttonSyncFromDictationSystem.Height + 8;

				buttonSyncIntoDictationSystem.Location = ptLocation;
				buttonSyncIntoDictationSystem.Show();
				buttonSyncIntoDictationSystem.Width = width;
				ptLocation.Y += buttonSyncIntoDictationSystem.Height + 8;

				buttonSendToCorrectionist.Location = ptLocation;
				buttonSendToCorrectionist.Show();
				buttonSendToCorrectionist.Width = width;
				ptLocation.Y += buttonSendToCorrectionist.Height + 8;
			}
			else
			{
				buttonShowHideDictationFacility.Hide();
				buttonSyncFromDictationSystem.Hide();
				buttonSyncIntoDictationSystem.Hide();
				buttonSendToCorrectionist.Hide();
			}
			// Each step above already added its trailing gap, so the last Y value is the full form
			// height.
			Height = ptLocation.Y;
		}
	}
}
