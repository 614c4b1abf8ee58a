/*
 * A WinForms settings page that edits a BehaviorConfiguration object in place. Three panels of
 * radio buttons choose what to show when a study has a report, when it has none, and when there is
 * no scan or Q&A; a check box sets the default study lock. Assigning Configuration pushes its
 * values into the controls through UpdateView, and every control's CheckedChanged handler writes
 * the chosen value straight back into that same object, so this class has no separate apply step.
 * The Layout handler stacks the controls vertically in code, replacing the positions set in
 * InitializeComponent. When the RIS query returns false, the scan and Q&A choices are disabled and
 * a selection of either is moved to another option.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Reflection;

using ZenlaDex.Reporting;

using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// Each panel is its own radio group, because WinForms unchecks a RadioButton's siblings only
	/// within the same parent container; moving a button to another panel would change which
	/// choices exclude each other.
	/// </summary>
	internal class BehaviorView : BaseComponentView
	{
		#region Views
		private System.Windows.Forms.Panel studyHasAReportPanel;
		private System.Windows.Forms.Label titleLabel;
		private System.Windows.Forms.Label studyHasAReportLabel;
		private System.Windows.Forms.RadioButton showReportRadio;
		private System.Windows.Forms.RadioButton showScanRadio1;
		private System.Windows.Forms.RadioButton showQandARadio1;
		private System.Windows.Forms.RadioButton showOrderPanelRadio1;
		private System.Windows.Forms.RadioButton showStudyPanelRadio1;
		private System.Windows.Forms.RadioButton showStickyPanelsRadio1;
		private System.Windows.Forms.Panel studyHasNoReportPanel;
		private System.Windows.Forms.Label studyHasNoReportLabel;
		private System.Windows.Forms.RadioButton showScanRadio2;
		private System.Windows.Forms.RadioButton showQandARadio2;
		private System.Windows.Forms.RadioButton showOrderPanelRadio2;
		private System.Windows.Forms.RadioButton showStudyPanelRadio2;
		private System.Windows.Forms.RadioButton showStickyPanelsRadio2;
		/// <summary>
		/// This is a RadioButton in the no-report group, so choosing it unchecks the other
		/// no-report options.
		/// </summary>
		private System.Windows.Forms.RadioButton showStudyCommentsIfAvailable2;
		private System.Windows.Forms.Panel noScanOrQAPanel;
		private System.Windows.Forms.Label noScanOrQALabel;
		private System.Windows.Forms.RadioButton showStickyPanelsRadio3;
		private System.Windows.Forms.RadioButton showOrderPanelRadio3;
		private System.Windows.Forms.RadioButton showStudyPanelRadio3;
		/// <summary>
		/// A CheckBox placed directly on the view rather than in a panel, so it is independent of
		/// all three radio groups.
		/// </summary>
		private System.Windows.Forms.CheckBox defaultStudyLockLocked;
		#endregion

		#region Private Attribues

		/// <summary>
		/// The object being edited, shared with the caller; it stays null until Configuration is
		/// assigned, and every handler dereferences it.
		/// </summary>
		BehaviorConfiguration configuration;

		#endregion

		#region Constructors

		public BehaviorView()
		{
			// Must run first, since the text assignments below need the controls it creates.
			this.InitializeComponent();

			// updating text
			titleLabel.Text = LR.GetString("LR_TEXTAREA_BEHAVIOR_DESCRIPTION") + "...";
			// These texts overwrite the Text values from InitializeComponent; several keys are
			// reused because the same choice appears in more than one group.
			studyHasAReportLabel.Text = LR.GetString("LR_STUDY_HAS_A_REPORT");
			showReportRadio.Text = LR.GetString("LR_SHOW_REPORT");
			showScanRadio1.Text = LR.GetString("LR_SHOW_SCAN");
			showQandARadio1.Text = LR.GetString("LR_SHOW_QANDA");
			showOrderPanelRadio1.Text = LR.GetString("LR_SHOW_ORDER_PANEL");
			showStudyPanelRadio1.Text = LR.GetString("LR_SHOW_STUDY_PANEL");
			showStickyPanelsRadio1.Text = LR.GetString("LR_SHOW_STICKY_PANELS");
			studyHasNoReportLabel.Text = LR.GetString("LR_STUDY_HAS_NO_REPORT");
			showScanRadio2.Text = LR.GetString("LR_SHOW_SCAN");
			showQandARadio2.Text = LR.GetString("LR_SHOW_QANDA");
			showOrderPanelRadio2.Text = LR.GetString("LR_SHOW_ORDER_PANEL");
			showStudyPanelRadio2.Text = LR.GetString("LR_SHOW_STUDY_PANEL");
			showStickyPanelsRadio2.Text = LR.GetString("LR_SHOW_STICKY_PANELS");
			showStudyCommentsIfAvailable2.Text = LR.GetString("LR_SHOW_STUDY_COMMENTS_IF_AVAILABLE");
			noScanOrQALabel.Text = LR.GetString("LR_NO_SCAN_OR_QA");
			showStickyPanelsRadio3.Text = LR.GetString("LR_SHOW_STICKY_PANELS");
			showStudyPanelRadio3.Text = LR.GetString("LR_SHOW_STUDY_PANEL");
			showOrderPanelRadio3.Text = LR.GetString("LR_SHOW_ORDER_PANEL");
			defaultStudyLockLocked.Text = LR.GetString("LR_ENABLE_STUDY_LOCK_ON_LOGIN");
		}

		#endregion

		#region Attributes

		/// <summary>
		/// Assign this before the user can touch any control, since the handlers write into the
		/// stored object.
		/// </summary>
		public BehaviorConfiguration Configuration
		{
			get { return configuration; }
			set
			{
				configuration = value;
				// Refreshing here means a newly assigned object is shown at once; the refresh
				// itself fires the handlers and can write back into the object.
				UpdateView();
			}
		}

		#endregion

		#region Private Methods

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.studyHasAReportPanel = new System.Windows.Forms.Panel();
			this.titleLabel = new System.Windows.Forms.Label();
			this.studyHasAReportLabel = new System.Windows.Forms.Label();
			this.showReportRadio = new System.Windows.Forms.RadioButton();
			this.showScanRadio1 = new System.Windows.Forms.RadioButton();
			this.showQandARadio1 = new System.Windows.Forms.RadioButton();
			this.showOrderPanelRadio1 = new System.Windows.Forms.RadioButton();
			this.showStudyPanelRadio1 = new System.Windows.Forms.RadioButton();
			this.showStickyPanelsRadio1 = new System.Windows.Forms.RadioButton();
			this.studyHasNoReportPanel = new System.Windows.Forms.Panel();
			this.studyHasNoReportLabel = new System.Windows.Forms.Label();
			this.showScanRadio2 = new System.Windows.Forms.RadioButton();
			this.showQandARadio2 = new System.Windows.Forms.RadioButton();
			this.showOrderPanelRadio2 = new System.Windows.Forms.RadioButton();
			this.showStudyPanelRadio2 = new System.Windows.Forms.RadioButton();
			this.showStickyPanelsRadio2 = new System.Windows.Forms.RadioButton();
			this.showStudyCommentsIfAvailable2 = new System.Windows.Forms.RadioButton();
			this.noScanOrQAPanel = new System.Windows.Forms.Panel();
			this.noScanOrQALabel = new System.Windows.Forms.Label();
			this.showStickyPanelsRadio3 = new System.Windows.Forms.RadioButton();
			this.showOrderPanelRadio3 = new System.Windows.Forms.RadioButton();
			this.showStudyPanelRadio3 = new System.Windows.Forms.RadioButton();
			this.defaultStudyLockLocked = new System.Windows.Forms.CheckBox();
			// 
			// titleLabel
			// 
			this.titleLabel.Location = new System.Drawing.Point(96, 72);
			this.titleLabel.Name = "titleLabel";
			this.titleLabel.TabIndex = 1;
			this.titleLabel.Text = "titleLabel";
			this.titleLabel.AutoSize = true;
			this.titleLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// studyHasAReportLabel
			// 
			this.studyHasAReportLabel.Location = new System.Drawing.Point(96, 72);
			this.studyHasAReportLabel.Name = "studyHasAReportLabel";
			this.studyHasAReportLabel.TabIndex = 2;
			this.studyHasAReportLabel.Text = "studyHasAReportLabel";
			this.studyHasAReportLabel.AutoSize=true;
			this.studyHasAReportLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// showReportRadio
			// 
			this.showReportRadio.Location = new System.Drawing.Point(16, 8);
			this.showReportRadio.Name = "StudyHasReportShowReport";
			this.showReportRadio.AutoSize = true;
			this.showReportRadio.TabIndex = 3;
			this.showReportRadio.Text = "showReportRadio";
			this.showReportRadio.CheckedChanged += new System.EventHandler(this.showReportRadio_CheckedChanged);
			// 
			// showScanRadio1
			// 
			this.showScanRadio1.Location = new System.Drawing.Point(16, 8);
			this.showScanRadio1.Name = "StudyHasReportShowScan";
			this.showScanRadio1.AutoSize = true;
			this.showScanRadio1.TabIndex = 4;
			this.showScanRadio1.Text = "showScanRadio1";
			this.showScanRadio1.CheckedChanged += new System.EventHandler(this.showScanRadio1_CheckedChanged);
			// 
			// showQandARadio1
			// 
			this.showQandARadio1.Location = new System.Drawing.Point(16, 8);
			this.showQandARadio1.Name = "StudyHasReportShowQandA";
			this.showQandARadio1.AutoSize = true;
			this.showQandARadio1.TabIndex = 5;
			this.showQandARadio1.Text = "showQandARadio1";
			this.showQandARadio1.CheckedChanged += new System.EventHandler(this.showQandARadio1_CheckedChanged);
			// 
			// showOrderPanelRadio1
			// 
			this.showOrderPanelRadio1.Location = new System.Drawing.Point(16, 8);
			this.showOrderPanelRadio1.Name = "StudyHasReportShowOrder";
			this.showOrderPanelRadio1.AutoSize = true;
			this.showOrderPanelRadio1.TabIndex = 6;
			this.showOrderPanelRadio1.Text = "showOrderPanelRadio1";
			this.showOrderPanelRadio1.CheckedChanged += new System.EventHandler(this.showOrderPanelRadio1_CheckedChanged);
			// 
			// showStudyPanelRadio1
			// 
			this.showStudyPanelRadio1.Location = new System.Drawing.Point(16, 8);
			this.showStudyPanelRadio1.Name = "StudyHasReportShowStudy";
			this.showStudyPanelRadio1.AutoSize = true;
			this.showStudyPanelRadio1.TabIndex = 7;
			this.showStudyPanelRadio1.Text = "showStudyPanelRadio1";
			this.showStudyPanelRadio1.CheckedChanged += new System.EventHandler(this.showStudyPanelRadio1_CheckedChanged);
			// 
			// showStickyPanelsRadio1
			// 
			this.showStickyPanelsRadio1.Location = new System.Drawing.Point(16, 8);
			this.showStickyPanelsRadio1.Name = "StudyHasReportShowSticky";
			this.showStickyPanelsRadio1.AutoSize = true;
			this.showStickyPanelsRadio1.TabIndex = 8;
			this.showStickyPanelsRadio1.Text = "showStickyPanelsRadio1";
			this.showStickyPanelsRadio1.CheckedChanged += new System.EventHandler(this.showStickyPanelsRadio1_CheckedChanged);
			// 
			// studyHasAReportPanel
			// 
			this.studyHasAReportPanel.Controls.Add(this.showStickyPanelsRadio1);
			this.studyHasAReportPanel.Controls.Add(this.showStudyPanelRadio1);
			this.studyHasAReportPanel.Controls.Add(this.showOrderPanelRadio1);
			this.studyHasAReportPanel.Controls.Add(this.showQandARadio1);
			this.studyHasAReportPanel.Controls.Add(this.showScanRadio1);
			this.studyHasAReportPanel.Controls.Add(this.showReportRadio);
			this.studyHasAReportPanel.Controls.Add(this.studyHasAReportLabel);
			this.studyHasAReportPanel.Controls.Add(this.titleLabel);
			this.studyHasAReportPanel.Location = new System.Drawing.Point(40, 184);
			this.studyHasAReportPanel.Name = "studyHasAReportPanel";
			this.studyHasAReportPanel.Size = new System.Drawing.Size(520, 120);
			this.studyHasAReportPanel.Dock = System.Windows.Forms.DockStyle.Top; 
			this.studyHasAReportPanel.TabIndex = 9;
			// 
			// studyHasNoReportLabel
			// 
			this.studyHasNoReportLabel.Location = new System.Drawing.Point(96, 72);
			this.studyHasNoReportLabel.Name = "studyHasNoReportLabel";
			this.studyHasNoReportLabel.TabIndex = 10;
			this.studyHasNoReportLabel.Text = "studyHasNoReportLabel";
            this.studyHasNoReportLabel.AutoSize = true;
			this.studyHasNoReportLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// showScanRadio2
			// 
			this.showScanRadio2.Location = new System.Drawing.Point(16, 8);
			this.showScanRadio2.Name = "StudyHasNoReportShowScan";
			this.showScanRadio2.AutoSize = true;
			this.showScanRadio2.TabIndex = 11;
			this.showScanRadio2.Text = "showScanRadio2";
			this.showScanRadio2.CheckedChanged += new System.EventHandler(this.showScanRadio2_CheckedChanged);
			// 
			// showQandARadio2
			// 
			this.showQandARadio2.Location = new System.Drawing.Point(16, 8);
			this.showQandARadio2.Name = "StudyHasNoReportShowQandA";
			this.showQandARadio2.AutoSize = true;
			this.showQandARadio2.TabIndex = 12;
			this.showQandARadio2.Text = "showQandARadio2";
			this.showQandARadio2.CheckedChanged += new System.EventHandler(this.showQandARadio2_CheckedChanged);
			// 
			// showOrderPanelRadio2
			// 
			this.showOrderPanelRadio2.Location = new System.Drawing.Point(16, 8);
			this.showOrderPanelRadio2.Name = "StudyHasNoReportShowOrder";
			this.showOrderPanelRadio2.AutoSize = true;
			this.showOrderPanelRadio2.TabIndex = 13;
			this.showOrderPanelRadio2.Text = "showOrderPanelRadio2";
			this.showOrderPanelRadio2.CheckedChanged += new System.EventHandler(this.showOrderPanelRadio2_CheckedChanged);
			// 
			// showStudyPanelRadio2
			// 
			this.showStudyPanelRadio2.Location = new System.Drawing.Point(16, 8);
			this.showStudyPanelRadio2.Name = "StudyHasNoReportShowStudy";
			this.showStudyPanelRadio2.AutoSize = true;
			this.showStudyPanelRadio2.TabIndex = 14;
			this.showStudyPanelRadio2.Text = "showStudyPanelRadio2";
			this.showStudyPanelRadio2.CheckedChanged += new System.EventHandler(this.showStudyPanelRadio2_CheckedChanged);
			// 
			// showStickyPanelsRadio2
			// 
			this.showStickyPanelsRadio2.Location = new System.Drawing.Point(16, 8);
			this.showStickyPanelsRadio2.Name = "StudyHasNoReportShowSticky";
			this.showStickyPanelsRadio2.AutoSize = true;
			this.showStickyPanelsRadio2.TabIndex = 15;
			this.showStickyPanelsRadio2.Text = "showStickyPanelsRadio2";
			this.showStickyPanelsRadio2.CheckedChanged += new System.EventHandler(this.showStickyPanelsRadio2_CheckedChanged);
			// 
			// showStudyCommentsIfAvailable2
			// 
			this.showStudyCommentsIfAvailable2.Location = new System.Drawing.Point(16, 8);
			this.showStudyCommentsIfAvailable2.Name = "StudyHasNoReportShowStudyCommentsIfAvailable";
			this.showStudyCommentsIfAvailable2.Size = new System.Drawing.Size(700, 32);
			this.showStudyCommentsIfAvailable2.TabIndex = 16;
			this.showStudyCommentsIfAvailable2.Text = "showStudyCommentsIfAvailable2";
			this.showStudyCommentsIfAvailable2.CheckedChanged += new System.EventHandler(this.showStudyCommentsIfAvailable2_CheckedChanged);
			// 
			// studyHasNoReportPanel
			// 
			this.studyHasNoReportPanel.Controls.Add(this.showStudyCommentsIfAvailable2);
			this.studyHasNoReportPanel.Controls.Add(this.showStickyPanelsRadio2);
			this.studyHasNoReportPanel.Controls.Add(this.showStudyPanelRadio2);
			this.studyHasNoReportPanel.Controls.Add(this.showOrderPanelRadio2);
			this.studyHasNoReportPanel.Controls.Add(this.showQandARadio2);
			this.studyHasNoReportPanel.Controls.Add(this.showScanRadio2);
			this.studyHasNoReportPanel.Controls.Add(this.studyHasNoReportLabel);
			this.studyHasNoReportPanel.Location = new System.Drawing.Point(40, 184);
			this.studyHasNoReportPanel.Name = "studyHasNoReportPanel";
			this.studyHasNoReportPanel.Size = new System.Drawing.Size(720, 220);
			this.studyHasNoReportPanel.TabIndex = 17;
			// 
			// noScanOrQALabel
			// 
			this.noScanOrQALabel.Location = new System.Drawing.Point(96, 72);
			this.noScanOrQALabel.Name = "noScanOrQALabel";
			this.noScanOrQALabel.TabIndex = 18;
			this.noScanOrQALabel.Text = "noScanOrQALabel";
            this.noScanOrQALabel.AutoSize = true;
			this.noScanOrQALabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// showStickyPanelsRadio3
			// 
			this.showStickyPanelsRadio3.Location = new System.Drawing.Point(16, 8);
			this.showStickyPanelsRadio3.Name = "NoScanOrQAShowSticky";
			this.showStickyPanelsRadio3.AutoSize = true;
			this.showStickyPanelsRadio3.TabIndex = 19;
			this.showStickyPanelsRadio3.Text = "showStickyPanelsRadio3";
			this.showStickyPanelsRadio3.CheckedChanged += new System.EventHandler(this.showStickyPanelsRadio3_CheckedChanged);
			// 
			// showOrderPanelRadio3
			// 
			this.showOrderPanelRadio3.Location = new System.Drawing.Point(16, 8);
			this.showOrderPanelRadio3.Name = "NoScanOrQAShowOrder";
			this.showOrderPanelRadio3.AutoSize = true;
			this.showOrderPanelRadio3.TabIndex = 20;
			this.showOrderPanelRadio3.Text = "showOrderPanelRadio3";
			this.showOrderPanelRadio3.CheckedChanged += new System.EventHandler(this.showOrderPanelRadio3_CheckedChanged);
			// 
			// showStudyPanelRadio3
			// 
			this.showStudyPanelRadio3.Location = new System.Drawing.Point(16, 8);
			this.showStudyPanelRadio3.Name = "NoScanOrQAShowStudy";
			this.showStudyPanelRadio3.AutoSize = true;
			this.showStudyPanelRadio3.TabIndex = 21;
			this.showStudyPanelRadio3.Text = "showStudyPanelRadio3";
			this.showStudyPanelRadio3.CheckedChanged += new System.EventHandler(this.showStudyPanelRadio3_CheckedChanged);
			// 
			// defaultStudyLockLocked
			// 
			this.defaultStudyLockLocked.Location = new System.Drawing.Point(16, 8);
			this.defaultStudyLockLocked.Name = "defaultStudyLockLocked";
			this.defaultStudyLockLocked.Size = new System.Drawing.Size(500, 32);
			this.defaultStudyLockLocked.TabIndex = 22;
			this.defaultStudyLockLocked.Text = "defaultStudyLockLocked";
			this.defaultStudyLockLocked.CheckedChanged += new System.EventHandler(this.defaultStudyLockLocked_CheckedChanged);
			// 
			// noScanOrQAPanel
			// 
			this.noScanOrQAPanel.Controls.Add(this.showStudyPanelRadio3);
			this.noScanOrQAPanel.Controls.Add(this.showOrderPanelRadio3);
			this.noScanOrQAPanel.Controls.Add(this.showStickyPanelsRadio3);
			this.noScanOrQAPanel.Controls.Add(this.noScanOrQALabel);
			this.noScanOrQAPanel.Location = new System.Drawing.Point(40, 184);
			this.noScanOrQAPanel.Name = "noScanOrQAPanel";
			this.noScanOrQAPanel.Size = new System.Drawing.Size(520, 120);
			this.noScanOrQAPanel.TabIndex = 22;
			// 
			// BehaviorView
			// 
			this.Controls.Add(this.noScanOrQAPanel);
			this.Controls.Add(this.studyHasNoReportPanel);
			this.Controls.Add(this.studyHasAReportPanel);
			this.Controls.Add(this.defaultStudyLockLocked);
			this.Name = "BehaviorView";
			this.Size= new System.Drawing.Size(704, 680);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.BehaviorView_Layout);
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Positions are computed from the actual bottoms of AutoSize controls, so the stack adapts
        /// to translated text lengths; the designer locations, many of which are identical, have no
        /// lasting effect.
        /// </summary>
        private void BehaviorView_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
        {
            // Suspending batches the many Location and Height changes into one layout pass.
            this.SuspendLayout();
            titleLabel.Location = new System.Drawing.Point(10, 0);
            // For example, if titleLabel is 20 pixels tall, this label starts at y = 30, and each
            // radio below starts where the previous one ends.
            studyHasAReportLabel.Location = new System.Drawing.Point(10, titleLabel.Bottom+10);
            showReportRadio.Location = new System.Drawing.Point(50, studyHasAReportLabel.Bottom);
            showScanRadio1.Location = new System.Drawing.Point(50, showReportRadio.Bottom);
            showQandARadio1.Location = new System.Drawing.Point(50, showScanRadio1.Bottom);
            showOrderPanelRadio1.Location = new System.Drawing.Point(50, showQandARadio1.Bottom);
            showStudyPanelRadio1.Location = new System.Drawing.Point(50, showOrderPanelRadio1.Bottom);
            showStickyPanelsRadio1.Location = new System.Drawing.Point(50, showStudyPanelRadio1.Bottom);
            studyHasAReportPanel.Location = new System.Drawing.Point(0, 0);
            // The panel is sized to fit its contents exactly: titleLabel.Top is 0, so the height
            // equals the last radio's bottom.
            studyHasAReportPanel.Height = showStickyPanelsRadio1.Bottom - titleLabel.Top;
            
            studyHasNoReportLabel.Location = new System.Drawing.Point(10, 0);
            showScanRadio2.Location = new System.Drawing.Point(50, studyHasNoReportLabel.Bottom);
            showQandARadio2.Location = new System.Drawing.Point(50, showScanRadio2.Bottom);
            showOrderPanelRadio2.Location = new System.Drawing.Point(50, showQandARadio2.Bottom);
            showStudyPanelRadio2.Location = new System.Drawing.Point(50, showOrderPanelRadio2.Bottom);
            showStickyPanelsRadio2.Location = new System.Drawing.Point(50, showStudyPanelRadio2.Bottom);
            showStudyCommentsIfAvailable2.Location = new System.Drawing.Point(50, showStickyPanelsRadio2.Bottom);
            // Panels are chained with a 10-pixel gap, so each one's position depends on the height
            // of the one above; the first panel must be sized before this line.
            studyHasNoReportPanel.Location = new System.Drawing.Point(0, studyHasAReportPanel.Bottom + 10);
            studyHasNoReportPanel.Height = showStudyCommentsIfAvailable2.Bottom - studyHasNoReportLabel.Top;

            noScanOrQALabel.Location = new System.Drawing.Point(10, 0);
            showStickyPanelsRadio3.Location = new System.Drawing.Point(50, noScanOrQALabel.Bottom);
            showOrderPanelRadio3.Location = new System.Drawing.Point(50, showStickyPanelsRadio3.Bottom);
            showStudyPanelRadio3.Location = new System.Drawing.Point(50, showOrderPanelRadio3.Bottom);
            // Depends on studyHasNoReportPanel's height set just above, so these steps must stay
            // in this order.
            noScanOrQAPanel.Location = new System.Drawing.Point(0, studyHasNoReportPanel.Bottom + 10);
            noScanOrQAPanel.Height = showStudyPanelRadio3.Bottom - noScanOrQALabel.Top; 
            
            // The check box sits 10 pixels under the last panel, inside the view itself rather
            // than in a panel.
            defaultStudyLockLocked.Location = new System.Drawing.Point(10, noScanOrQAPanel.Bottom + 10);
            // Keeps the check box above the panels, one of which is docked to the top of the view
            // and could otherwise overlap it.
            defaultStudyLockLocked.BringToFront();
            this.ResumeLayout();
		}
		/// <summary>
		/// Each Checked assignment can fire the matching handler, which writes the same value back;
		/// false assignments do nothing because the handlers act only on a checked button. If an
		/// option matches none of the listed values, no button in that group ends up checked.
		/// </summary>
		void UpdateView()
		{
			// Queried on every refresh, not cached, so each new assignment reflects the current
			// RIS state.
			bool hasDalmetroRis = ZenlaDex.Ris.Framework.RisUtilities.Instance.QueryForDalmetroRis();

			showReportRadio.Checked = configuration.StudyHasReportOption == BehaviorConfiguration.StudyHasReportOptions.ShowReport;
			showScanRadio1.Checked = configuration.StudyHasReportOption == BehaviorConfiguration.StudyHasReportOptions.ShowScan;
			showQandARadio1.Checked = configuration.StudyHasReportOption == BehaviorConfiguration.StudyHasReportOptions.ShowQandA;
			showOrderPanelRadio1.Checked = configuration.StudyHasReportOption == BehaviorConfiguration.StudyHasReportOptions.ShowOrder;
			showStudyPanelRadio1.Checked = configuration.StudyHasReportOption == BehaviorConfiguration.StudyHasReportOptions.ShowStudy;
			showStickyPanelsRadio1.Checked = configuration.StudyHasReportOption == BehaviorConfiguration.StudyHasReportOptions.ShowSticky;
			
			showScanRadio2.Checked = configuration.StudyHasNoReportOption == BehaviorConfiguration.StudyHasNoReportOptions.ShowScan;
			showQandARadio2.Checked = configuration.StudyHasNoReportOption == BehaviorConfiguration.StudyHasNoReportOptions.ShowQandA;
			showOrderPanelRadio2.Checked = configuration.StudyHasNoReportOption == BehaviorConfiguration.StudyHasNoReportOptions.ShowOrder;
			showStudyPanelRadio2.Checked = configuration.StudyHasNoReportOption == BehaviorConfiguration.StudyHasNoReportOptions.ShowStudy;
			showStickyPanelsRadio2.Checked = configuration.StudyHasNoReportOption == BehaviorConfiguration.StudyHasNoReportOptions.ShowSticky;
			showStudyCommentsIfAvailable2.Checked = configuration.StudyHasNoReportOption == BehaviorConfiguration.StudyHasNoReportOptions.ShowComments;

			showStickyPanelsRadio3.Checked = configuration.NoScanOrQandAOption == BehaviorConfiguration.NoScanOrQandAOptions.ShowSticky;
			showOrderPanelRadio3.Checked = configuration.NoScanOrQandAOption == BehaviorConfiguration.NoScanOrQandAOptions.ShowOrder;
			showStudyPanelRadio3.Checked = configuration.NoScanOrQandAOption == BehaviorConfiguration.NoScanOrQandAOptions.ShowStudy;

			defaultStudyLockLocked.Checked = configuration.DefaultStudyLockLocked;

			// Blank out these options, and deny access to them.
			if (!hasDalmetroRis)
			{
				// In case they were set to false, just check the next higher item
				if (showScanRadio1.Checked || showQandARadio1.Checked)
				{
					// Worked case: with StudyHasReportOption = ShowScan and the query false,
					// showScanRadio1 is checked first; checking showReportRadio unchecks it within
					// the panel and its handler stores ShowReport in the configuration.
					this.showReportRadio.Checked = true;
				}
				// Disabling comes after the reselection so the user can no longer pick these
				// options, while a stored scan or Q&A choice has already been replaced.
				showScanRadio1.Enabled = false;
				showQandARadio1.Enabled = false;

				// In case they were set to false, just check the next higher item
				if (showScanRadio2.Checked || showQandARadio2.Checked)
				{
					// Same rule for the no-report group: a stored ShowScan or ShowQandA becomes
					// ShowSticky in the configuration just by displaying it.
					this.showStickyPanelsRadio2.Checked = true;
				}
				showScanRadio2.Enabled = false;
				showQandARadio2.Enabled = false;
			}
		}

		/// <summary>
		/// Fires both when this button is checked and when it is unchecked by a sibling; only the
		/// newly checked button writes, so one click produces one assignment.
		/// </summary>
		private void showReportRadio_CheckedChanged(object sender, System.EventArgs e)
		{
			if (showReportRadio.Checked)
				configuration.StudyHasReportOption = BehaviorConfiguration.StudyHasReportOptions.ShowReport;
		}

		private void showScanRadio1_CheckedChanged(object sender, System.EventArgs e)
		{
			if (showScanRadio1.Checked)
				configuration.StudyHasReportOption = BehaviorConfiguration.StudyHasReportOptions.ShowScan;
		}

		private void showQandARadio1_CheckedChanged(object sender, System.EventArgs e)
		{
			if (showQandARadio1.Checked)
				configuration.StudyHasReportOption = BehaviorConfiguration.StudyHasReportOptions.ShowQandA;
		}




		private void showOrderPanelRadio1_CheckedChanged(object sender, System.EventArgs e)
		{
			if (showOrderPanelRadio1.Checked)
				configuration.StudyHasReportOption = BehaviorConfiguration.StudyHasReportOptions.ShowOrder;
		}

		private void showStudyPanelRadio1_CheckedChanged(object sender, System.EventArgs e)
		{
			if (showStudyPanelRadio1.Checked)
				configuration.StudyHasReportOption = BehaviorConfiguration.StudyHasReportOptions.ShowStudy;
		}

		private void showStickyPanelsRadio1_CheckedChanged(object sender, System.EventArgs e)
		{
			if (showStickyPanelsRadio1.Checked)
				configuration.StudyHasReportOption = BehaviorConfiguration.StudyHasReportOptions.ShowSticky;
		}

		/// <summary>
		/// No-report handlers set StudyHasNoReportOption, separate from the has-report option set
		/// above.
		/// </summary>
		private void showScanRadio2_CheckedChanged(object sender, System.EventArgs e)
		{
			if (showScanRadio2.Checked)
				configuration.StudyHasNoReportOption = BehaviorConfiguration.StudyHasNoReportOptions.ShowScan;
		}

		private void showQandARadio2_CheckedChanged(object sender, System.EventArgs e)
		{
			if (showQandARadio2.Checked)
				configuration.StudyHasNoReportOption = BehaviorConfiguration.StudyHasNoReportOptions.ShowQandA;
		}

		private void showOrderPanelRadio2_CheckedChanged(object sender, System.EventArgs e)
		{
			if (showOrderPanelRadio2.Checked)
				configuration.StudyHasNoReportOption = BehaviorConfiguration.StudyHasNoReportOptions.ShowOrder;
		}

		private void showStudyPanelRadio2_CheckedChanged(object sender, System.EventArgs e)
		{
			if (showStudyPanelRadio2.Checked)
				configuration.StudyHasNoReportOption = BehaviorConfiguration.StudyHasNoReportOptions.ShowStudy;
		}

		private void showStickyPanelsRadio2_CheckedChanged(object sender, System.EventArgs e)
		{
			if (showStickyPanelsRadio2.Checked)
				configuration.StudyHasNoReportOption = BehaviorConfiguration.StudyHasNoReportOptions.ShowSticky;
		}

		private void showStudyCommentsIfAvailable2_CheckedChanged(object sender, System.EventArgs e)
		{
			if (showStudyCommentsIfAvailable2.Checked)
				configuration.StudyHasNoReportOption = BehaviorConfiguration.StudyHasNoReportOptions.ShowComments;
		}

		/// <summary>
		/// No-scan-or-Q&amp;A handlers set NoScanOrQandAOption; this group has no scan or Q&amp;A
		/// choices, so the RIS check leaves it alone.
		/// </summary>
		private void showStickyPanelsRadio3_CheckedChanged(object sender, System.EventArgs e)
		{
			if (showStickyPanelsRadio3.Checked)
				configuration.NoScanOrQandAOption = BehaviorConfiguration.NoScanOrQandAOptions.ShowSticky;
		}

		private void showOrderPanelRadio3_CheckedChanged(object sender, System.EventArgs e)
		{
			if (showOrderPanelRadio3.Checked)
				configuration.NoScanOrQandAOption = BehaviorConfiguration.NoScanOrQandAOptions.ShowOrder;
		}

		private void showStudyPanelRadio3_CheckedChanged(object sender, System.EventArgs e)
		{
			if (showStudyPanelRadio3.Checked)
				configuration.NoScanOrQandAOption = BehaviorConfiguration.NoScanOrQandAOptions.ShowStudy;
		}

		/// <summary>
		/// Unlike the radio handlers, this writes on both check and uncheck, copying the box's
		/// state directly.
		/// </summary>
		private void defaultStudyLockLocked_CheckedChanged(object sender, System.EventArgs e)
		{
			configuration.DefaultStudyLockLocked = defaultStudyLockLocked.Checked;                
		}
		#endregion

		/// <summary>
		/// A per-class log4net logger, named after the type that declares it.
		/// </summary>
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
	}
}
