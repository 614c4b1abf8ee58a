/*
 * Shows a filterable grid of server-side jobs and lets the user refresh, retry, reprioritise or
 * delete the selected ones through an asynchronous job monitor web service. On load the form
 * styles and lays out its controls, fills the filter lookup arrays and asks the service for the
 * job list. Each request builds an XML string from the filter controls or from the selected grid
 * rows, and a callback on another thread marshals the result back to the UI thread. Job lists
 * refill the grid, and modify actions trigger a fresh list request. Button and context-menu
 * availability is recomputed from the selection, the row owners and the session's job-manager
 * permissions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Xml;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.GraphicsResources;


namespace ZenlaDex.ImpaxClientJobMonitor
{
	/// <summary>
	/// Summary description for JobManager.
	/// </summary>
	public class JobManager : BaseFormView
	{
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(JobManager));
		private System.Windows.Forms.Label jobTypeLabel;
		private System.Windows.Forms.Label jobStatusLabel;
		private System.Windows.Forms.RadioButton userJobsRadioButton;
		private System.Windows.Forms.RadioButton allUsersRadioButton;
		private System.Windows.Forms.ComboBox jobTypeComboBox;
		private System.Windows.Forms.ComboBox jobStatusComboBox;
		private System.Windows.Forms.CheckBox autoRefreshCheckBox;
		private System.Windows.Forms.Button refreshButton;
		private System.Windows.Forms.Button retryButton;
		private System.Windows.Forms.Button incPriorityButton;
		private System.Windows.Forms.Button decPriorityButton;
		private System.Windows.Forms.Button deleteButton;
		private System.Windows.Forms.Button okButton;
		private C1FlexGrid jobsDataGrid;
		private System.Windows.Forms.Panel seperatorPanel;
		private System.Windows.Forms.Timer refreshTimer;
		private System.Windows.Forms.ErrorProvider errorProvider1;

		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Filter codes sent to the service, indexed by the matching combo box's SelectedIndex, so
		/// their order must mirror the item order added in SetupForm; they are filled in
		/// JobManager_Load.
		/// </summary>
		readonly string[] jobtypes = new string[4];
		readonly string[] jobStatus = new string[10];
		/// <summary>
		/// Last sort chosen by the user, captured in jobsDataGrid_AfterSort and reapplied after
		/// each refill so a refresh keeps the user's ordering; until the user sorts, the field
		/// defaults are used.
		/// </summary>
		private SortFlags userSortOrder;
		int userSortCol;
		/// <summary>
		/// Built lazily on the first right-click and then reused, so item indexes stay fixed for
		/// gridMenuItemClick.
		/// </summary>
		private System.Windows.Forms.ContextMenu popupMenu;
		/// <summary>
		/// Log texts are prefixed with the handler name so log entries show which handler produced
		/// them.
		/// </summary>
		const string MSG_RETRY_ERROR =  "retryButton_Click: Error retrying: ";
		const string MSG_INC_PRIORITY_ERROR = "incPriorityButton_Click: Error increasing priority: ";
		const string MSG_DEC_PRIORITY_ERROR = "decPriorityButton_Click: Error decreasing priority: ";
		const string MSG_DELETE_ERROR = "deleteButton_Click: Error deleting jobs: ";
		const string MSG_RETRY = "retryButton_Click: attempting to retry job(s).";
		const string MSG_INC_PRIORITY = "incPriorityButton_Click: attempting to increase job priorities.";
		const string MSG_DEC_PRIORITY = "decPriorityButton_Click: attempting to decrease job priorities.";
		const string MSG_DELETE = "deleteButton_Click: attempting to delete job(s).";

		const string MSG_RETRY_OK_CALLBACK_ERROR = "RetryJobsCallback(): Failed to retry Job(s).";
		const string MSG_RETRY_FAILED_CALLBACK = "RetryJobsCallback(): could not retry jobs: ";
		const string MSG_DELETE_OK_CALLBACK_ERROR = "DeleteJobsCallback(): Failed to delete jobs";
		const string MSG_DELETE_FAILED_CALLBACK = "DeleteJobsCallback(): could not delete jobs: ";
		const string MSG_DEC_PRIORITY_FAILED_CALLBACK = "DecreaseJobsPriorityCallback(): could not decrease job priority: ";
		const string MSG_DEC_PRIORITY_FAILED_OK_CALLBACK = "DecreaseJobsPriorityCallback(): Failed to decrease job priority";
		const string MSG_INC_PRIORITY_FAILED_CALLBACK = "IncreaseJobsPriorityCallback(): could not increase job priority: ";
		const string MSG_INC_PRIORITY_FAILED_OK_CALLBACK =  "IncreaseJobsPriorityCallback(): Failed to increase job priority";
		const string MSG_CANT_BUILD_JOBS_LIST = "BuildJobListXml(): could not build jobs list doc";
		const string MSG_CANT_BUILD_JOBS_QUERY = "GetJobListQueryXml(): could not build query doc";
		const string MSG_CANT_GET_JOB_COUNTS = "RefreshJobList: could not get job counts";
		const string MSG_CANT_GET_JOBS = "GetJobsCallback(): could not get job results: ";

		/// <summary>
		/// Used with BeginInvoke to run grid work on the UI thread when a web service callback
		/// arrives on another thread.
		/// </summary>
		private delegate void RefreshJobsDelegate();
		private delegate void FillDataGridDelegate(XmlDocument xmlDoc);


		/// <summary>
		/// Initializes a new instance of the <see cref="JobManager"/> class.
		/// </summary>
		public JobManager()
		{
            // This call is required by the Windows Form Designer.
            InitializeComponent();
			// KeyPreview lets the form see key presses before the focused control, so
			// JobManager_KeyPress can close the form from any control.
			KeyPreview = true;
			KeyPress += new KeyPressEventHandler(JobManager_KeyPress);

			// Create window position user preference persister
			GuiUtilities.CreateWindowPersister("zenlaDex-PreferencesImpaxListAreaSticky", "JobManagerWindowPosition", this);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.jobTypeLabel = new System.Windows.Forms.Label();
			this.jobStatusLabel = new System.Windows.Forms.Label();
			this.userJobsRadioButton = new System.Windows.Forms.RadioButton();
			this.allUsersRadioButton = new System.Windows.Forms.RadioButton();
			this.jobTypeComboBox = new System.Windows.Forms.ComboBox();
			this.jobStatusComboBox = new System.Windows.Forms.ComboBox();
			this.autoRefreshCheckBox = new System.Windows.Forms.CheckBox();
			this.refreshButton = new System.Windows.Forms.Button();
			this.jobsDataGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.retryButton = new System.Windows.Forms.Button();
			this.incPriorityButton = new System.Windows.Forms.Button();
			this.decPriorityButton = new System.Windows.Forms.Button();
			this.deleteButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.refreshTimer = new System.Windows.Forms.Timer(this.components);
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.seperatorPanel = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.jobsDataGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// jobTypeLabel
			// 
			this.jobTypeLabel.Location = new System.Drawing.Point(8, 16);
			this.jobTypeLabel.Name = "jobTypeLabel";
			this.jobTypeLabel.TabIndex = 0;
			this.jobTypeLabel.Text = "jobTypeLabel";
			// 
			// jobStatusLabel
			// 
			this.jobStatusLabel.Location = new System.Drawing.Point(184, 16);
			this.jobStatusLabel.Name = "jobStatusLabel";
			this.jobStatusLabel.TabIndex = 1;
			this.jobStatusLabel.Text = "jobStatusLabel";
			// 
			// userJobsRadioButton
			// 
			this.userJobsRadioButton.Location = new System.Drawing.Point(384, 16);
			this.userJobsRadioButton.Name = "userJobsRadioButton";
			this.userJobsRadioButton.Size = new System.Drawing.Size(136, 24);
			this.userJobsRadioButton.TabIndex = 2;
			this.userJobsRadioButton.Text = "userJobsRadioButton";
			// 
			// allUsersRadioButton
			// 
			this.allUsersRadioButton.Location = new System.Drawing.Point(384, 48);
			this.allUsersRadioButton.Name = "allUsersRadioButton";
			this.allUsersRadioButton.Size = new System.Drawing.Size(144, 24);
			this.allUsersRadioButton.TabIndex = 3;
			this.allUsersRadioButton.Text = "allUsersRadioButton";
			// 
			// jobTypeComboBox
			// 
			this.jobTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.jobTypeComboBox.Location = new System.Drawing.Point(8, 40);
			this.jobTypeComboBox.Name = "jobTypeComboBox";
			this.jobTypeComboBox.Size = new System.Drawing.Size(152, 21);
			this.jobTypeComboBox.TabIndex = 0;
			// 
			// jobStatusComboBox
			// 
			this.jobStatusComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.jobStatusComboBox.Location = new System.Drawing.Point(184, 40);
			this.jobStatusComboBox.Name = "jobStatusComboBox";
			this.jobStatusComboBox.Size = new System.Drawing.Size(152, 21);
			this.jobStatusComboBox.TabIndex = 1;
			// 
			// autoRefreshCheckBox
			// 
			this.autoRefreshCheckBox.Location = new System.Drawing.Point(584, 16);
			this.autoRefreshCheckBox.Name = "autoRefreshCheckBox";
			this.autoRefreshCheckBox.Size = new System.Drawing.Size(144, 24);
			this.autoRefreshCheckBox.TabIndex = 4;
			this.autoRefreshCheckBox.Text = "autoRefreshCheckBox";
			this.autoRefreshCheckBox.CheckedChanged += new System.EventHandler(this.autoRefreshCheckBox_CheckedChanged);
			// 
			// refreshButton
			// 
			this.refreshButton.Location = new System.Drawing.Point(584, 48);
			this.refreshButton.Name = "refreshButton";
			this.refreshButton.TabIndex = 5;
			this.refreshButton.Text = "refreshButton";
			this.refreshButton.Click += new System.EventHandler(this.refreshButton_Click);
			// 
			// jobsDataGrid
			// 
			this.jobsDataGrid.BackColor = System.Drawing.SystemColors.Window;
			this.jobsDataGrid.ColumnInfo = "10,1,0,0,0,85,Columns:";
			this.jobsDataGrid.Location = new System.Drawing.Point(16, 88);
			this.jobsDataGrid.Name = "jobsDataGrid";
			this.jobsDataGrid.Size = new System.Drawing.Size(776, 120);
			this.jobsDataGrid.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Normal{Font:Microsoft Sans Serif, 8.25pt;}\tFixed{BackColor:Control;ForeColor:ControlText;Border:Flat,1,ControlDark,Both;}\tHighlight{BackColor:Highlight;ForeColor:HighlightText;}\tSearch{BackColor:Highlight;ForeColor:HighlightText;}\tFrozen{BackColor:Beige;}\tEmptyArea{BackColor:AppWorkspace;Border:Flat,1,ControlDarkDark,Both;}\tGrandTotal{BackColor:Black;ForeColor:White;}\tSubtotal0{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal1{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal2{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal3{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal4{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal5{BackColor:ControlDarkDark;ForeColor:White;}\t");
			this.jobsDataGrid.TabIndex = 8;
			this.jobsDataGrid.MouseUp += new System.Windows.Forms.MouseEventHandler(this.jobsDataGrid_MouseUp);
			// 
			// retryButton
			// 
			this.retryButton.Location = new System.Drawing.Point(400, 216);
			this.retryButton.Name = "retryButton";
			this.retryButton.TabIndex = 6;
			this.retryButton.Text = "retryButton";
			this.retryButton.Click += new System.EventHandler(this.retryButton_Click);
			// 
			// incPriorityButton
			// 
			this.incPriorityButton.Location = new System.Drawing.Point(488, 216);
			this.incPriorityButton.Name = "incPriorityButton";
			this.incPriorityButton.Size = new System.Drawing.Size(72, 23);
			this.incPriorityButton.TabIndex = 7;
			this.incPriorityButton.Text = "incPriorityButton";
			this.incPriorityButton.Click += new System.EventHandler(this.incPriorityButton_Click);
			// 
			// decPriorityButton
			// 
			this.decPriorityButton.Location = new System.Drawing.Point(576, 216);
			this.decPriorityButton.Name = "decPriorityButton";
			this.decPriorityButton.Size = new System.Drawing.Size(80, 23);
			this.decPriorityButton.TabIndex = 8;
			this.decPriorityButton.Text = "decPriorityButton";
			this.decPriorityButton.Click += new System.EventHandler(this.decPriorityButton_Click);
			// 
			// deleteButton
			// 
			this.deleteButton.Location = new System.Drawing.Point(672, 216);
			this.deleteButton.Name = "deleteButton";
			this.deleteButton.Size = new System.Drawing.Size(88, 23);
			this.deleteButton.TabIndex = 9;
			this.deleteButton.Text = "deleteButton";
			this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(680, 264);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 10;
			this.okButton.Text = "okButton";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// refreshTimer
			// 
			this.refreshTimer.Interval = 150000;
			this.refreshTimer.Tick += new System.EventHandler(this.refreshTimer_Tick);
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			// 
			// seperatorPanel
			// 
			this.seperatorPanel.Location = new System.Drawing.Point(0, 0);
			this.seperatorPanel.Name = "seperatorPanel";
			this.seperatorPanel.TabIndex = 14;
			// 
			// JobManager
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(896, 502);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.deleteButton);
			this.Controls.Add(this.decPriorityButton);
			this.Controls.Add(this.incPriorityButton);
			this.Controls.Add(this.retryButton);
			this.Controls.Add(this.jobsDataGrid);
			this.Controls.Add(this.refreshButton);
			this.Controls.Add(this.autoRefreshCheckBox);
			this.Controls.Add(this.jobStatusComboBox);
			this.Controls.Add(this.jobTypeComboBox);
			this.Controls.Add(this.allUsersRadioButton);
			this.Controls.Add(this.userJobsRadioButton);
			this.Controls.Add(this.jobStatusLabel);
			this.Controls.Add(this.jobTypeLabel);
			this.Controls.Add(this.seperatorPanel);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "JobManager";
			this.Text = "JobManager";
			this.Resize += new System.EventHandler(this.JobManager_Resize);
			this.Load += new System.EventHandler(this.JobManager_Load);
			((System.ComponentModel.ISupportInitialize)(this.jobsDataGrid)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

        /// <summary>
        /// Shuts down the product-specific functionality.
        /// </summary>
        public override void ShutDown()
        {
            // Stopping the timer first means no later Tick starts another service request after
            // shutdown.
            if (refreshTimer != null)
            {
                refreshTimer.Enabled = false;
                refreshTimer.Dispose();
            }
        } 



		#region Public Methods
		#endregion

		#region Private Methods
		private void JobManager_Load(object sender, System.EventArgs e)
		{
			// Dock the form to its parent container
			this.Dock = DockStyle.Fill;

			// SetupForm must run before the resize layout because it sets the fonts, texts and
			// widths that the layout reads.
			SetupForm();
			JobManager_Resize(sender, e);

			// Entry i here is the code for combo item i in SetupForm; for example choosing the
			// second job type item (index 1) sends "PRINT".
			jobtypes[0] = "ALL";
			jobtypes[1] = "PRINT";
			jobtypes[2] = "RETRIEVE";
			jobtypes[3] = "SEND";

			jobStatus[0] = "ALL";
			jobStatus[1] = "BATCHED";
			jobStatus[2] = "DONE";
			jobStatus[3] = "ERROR";
			jobStatus[4] = "NEW";
			jobStatus[5] = "OFFLINE";
			jobStatus[6] = "OPEN";
			jobStatus[7] = "PROGRESS";
			jobStatus[8] = "RETRY";
			jobStatus[9] = "SUSPENDED";

			// Runs before any data arrives so the action buttons match the empty selection.
			EnableButtons();

			// Called last because the query reads jobtypes and jobStatus, which would still hold
			// nulls before the assignments above.
			RefreshJobList();
			
		}

		private void JobManager_Resize(object sender, System.EventArgs e)
		{
			// Lays controls out left to right in label-over-combo pairs, each pair starting 20px
			// past the wider of the two controls before it, so localized text widths set the
			// spacing.
			jobTypeLabel.Location = 
				new Point(10, 10);

			jobTypeComboBox.Location = 
				new Point(
					jobTypeLabel.Left,
					jobTypeLabel.Bottom + 10);

			// Get the width of the widest control;
			int maxWidth = jobTypeLabel.Width > jobTypeComboBox.Width ? 
				jobTypeLabel.Width : 
				jobTypeComboBox.Width;

			jobStatusLabel.Location =
				new Point(jobTypeLabel.Left + maxWidth + 20, 
				jobTypeLabel.Top);
			jobStatusComboBox.Location =
				new Point(jobStatusLabel.Left,
				jobTypeComboBox.Top);

			// Get the width of the widest control;
			maxWidth = jobStatusLabel.Width > jobStatusComboBox.Width ? 
				jobStatusLabel.Width : 
				jobStatusComboBox.Width;

			userJobsRadioButton.Location =
				new Point(jobStatusLabel.Left + maxWidth + 20,
				jobTypeLabel.Top);
			allUsersRadioButton.Location =
				new Point(userJobsRadioButton.Left,
				jobTypeComboBox.Top);

			// Get the width of the widest control;
			maxWidth = userJobsRadioButton.Width > allUsersRadioButton.Width ? 
				userJobsRadioButton.Width : 
				allUsersRadioButton.Width;

			autoRefreshCheckBox.Location =
				new Point(userJobsRadioButton.Left + maxWidth + 20,
				jobTypeLabel.Top);
			refreshButton.Location =
				new Point(autoRefreshCheckBox.Left, jobTypeComboBox.Top);

			jobsDataGrid.Location =
				new Point(jobTypeLabel.Left, refreshButton.Bottom + 10);
			// The grid fills the form width less 30px and leaves (button height + 20) three times
			// at the bottom; with 23px buttons that reserves 129px for the button row, separator
			// and OK button.
			jobsDataGrid.Width = this.Width - 30;
			jobsDataGrid.Height = this.Height - jobsDataGrid.Top - ((deleteButton.Height + 20)*3);

			// Action buttons are right-aligned: Delete sits at the grid's right edge and each
			// earlier button is placed 10px to the left of the one after it.
			deleteButton.Location =
				new Point(jobsDataGrid.Right - deleteButton.Width,
				jobsDataGrid.Bottom + 10);
			decPriorityButton.Location =
				new Point(deleteButton.Left - 10 - decPriorityButton.Width,
				deleteButton.Top);
			incPriorityButton.Location =
				new Point(decPriorityButton.Left - 10 - incPriorityButton.Width,
				deleteButton.Top);
			retryButton.Location =
				new Point(incPriorityButton.Left - 10 - retryButton.Width,
				deleteButton.Top);

			seperatorPanel.Location = 
				new Point(2, deleteButton.Bottom + 10);
			seperatorPanel.Size = 
				new Size(this.Width - 4, 1);

			okButton.Location =
				new Point(deleteButton.Right - okButton.Width,
				deleteButton.Bottom + 22);
		}

		private void SetupForm()
		{
			// The form font is set first because GetTextWidth measures with the form's Font, and
			// the combo, radio and checkbox widths below depend on it.
			this.Font = GuiFonts.NormalRegular(this);
			BackColor = GuiColors.FormBackColor;
			ForeColor = GuiColors.FrameForeColor;


			this.Icon = GraphicsResources.ImpaxGraphics.GetIcon("ICON_Application.ico");

			this.Text = LR.GetString("LR_JOB_MANAGER");

			jobTypeLabel.Text = LR.GetString("LR_JOB_TYPE");
			jobTypeLabel.BackColor = Color.Transparent;
			jobTypeLabel.ForeColor = GuiColors.LabelForeColor;
			jobTypeLabel.AutoSize = true;
			jobTypeLabel.Font = GuiFonts.NormalRegular(this);

			jobTypeComboBox.BackColor = GuiColors.GridBackColor;
			jobTypeComboBox.ForeColor = GuiColors.GridForeColor;
			// Item order here must match the jobtypes array in JobManager_Load, since the query
			// maps by index, not by displayed text.
			jobTypeComboBox.Items.Add(LR.GetString("LR_ALL"));
			jobTypeComboBox.Items.Add(LR.GetString("LR_PRINT"));
			jobTypeComboBox.Items.Add(LR.GetString("LR_JOB_TYPE_RETRIEVE"));
			jobTypeComboBox.Items.Add(LR.GetString("LR_TRANSMIT"));
			jobTypeComboBox.SelectedIndex = 0;
			jobTypeComboBox.Width = GetWidestText(jobTypeComboBox) + 20;
			jobTypeComboBox.Font = GuiFonts.NormalRegular(this);

			jobStatusLabel.Text = LR.GetString("LR_JOB_STATUS");
			jobStatusLabel.BackColor = Color.Transparent;
			jobStatusLabel.ForeColor = GuiColors.LabelForeColor;
			jobStatusLabel.AutoSize = true;
			jobStatusLabel.Font = GuiFonts.NormalRegular(this);

			jobStatusComboBox.BackColor = GuiColors.GridBackColor;
			jobStatusComboBox.ForeColor = GuiColors.GridForeColor;
			// Ten items whose order must match the ten jobStatus entries filled in
			// JobManager_Load.
			jobStatusComboBox.Items.Add(LR.GetString("LR_ALL"));
			jobStatusComboBox.Items.Add(LR.GetString("LR_JOB_STATUS_BATCHED"));
			jobStatusComboBox.Items.Add(LR.GetString("LR_DONE_HEADING"));
			jobStatusComboBox.Items.Add(LR.GetString("LR_ERROR"));
			jobStatusComboBox.Items.Add(LR.GetString("LR_NEW"));
			jobStatusComboBox.Items.Add(LR.GetString("LR_JOB_STATUS_OFFLINE"));
			jobStatusComboBox.Items.Add(LR.GetString("LR_OPEN"));
			jobStatusComboBox.Items.Add(LR.GetString("LR_JOB_STATUS_PROGRESS"));
			jobStatusComboBox.Items.Add(LR.GetString("LR_RETRY"));
			jobStatusComboBox.Items.Add(LR.GetString("LR_JOB_STATUS_SUSPENDED"));
			jobStatusComboBox.SelectedIndex = 0;
			jobStatusComboBox.Width = GetWidestText(jobStatusComboBox) + 20;
			jobStatusComboBox.Font = GuiFonts.NormalRegular(this);

			userJobsRadioButton.BackColor = Color.Transparent;
			userJobsRadioButton.ForeColor = GuiColors.LabelForeColor;
			userJobsRadioButton.Text = LR.GetString("LR_SHOW_USER_JOBS");
			// Starts with the current user's jobs selected, which the query sends as the
			// current-user filter value.
			userJobsRadioButton.Checked = true;
			// The extra 30px on top of the measured text leaves room for the radio or check glyph.
			userJobsRadioButton.Width = GetTextWidth(userJobsRadioButton.Text) + 30;
			userJobsRadioButton.Font = GuiFonts.NormalRegular(this);

			allUsersRadioButton.BackColor = Color.Transparent;
			allUsersRadioButton.ForeColor = GuiColors.LabelForeColor;
			allUsersRadioButton.Text = LR.GetString("LR_SHOW_JOBS_FOR_ALL_USERS");
			allUsersRadioButton.Width = GetTextWidth(allUsersRadioButton.Text) + 30;
			allUsersRadioButton.Font = GuiFonts.NormalRegular(this);

			autoRefreshCheckBox.BackColor = Color.Transparent;
			autoRefreshCheckBox.ForeColor = GuiColors.LabelForeColor;
			autoRefreshCheckBox.Text = LR.GetString("LR_AUTOMATICALLY_REFRESH");
			autoRefreshCheckBox.Width = GetTextWidth(autoRefreshCheckBox.Text) + 30;
			autoRefreshCheckBox.Font = GuiFonts.NormalRegular(this);

			refreshButton.Text = LR.GetString("LR_REFRESH");
			refreshButton.BackColor = GuiColors.ButtonBackColor;
			refreshButton.ForeColor = GuiColors.ButtonForeColor;
			GuiUtilities.SizeButton(this, refreshButton);
			refreshButton.Font = GuiFonts.NormalRegular(this);

			jobsDataGrid.Width = this.Width - 30;
			jobsDataGrid.ExtendLastCol = false;
			jobsDataGrid.AllowDragging = AllowDraggingEnum.None;
			jobsDataGrid.AllowResizing = AllowResizingEnum.None;
			jobsDataGrid.AutoSearch = AutoSearchEnum.FromTop;
			jobsDataGrid.Styles.Normal.Trimming = StringTrimming.EllipsisCharacter;
			jobsDataGrid.FocusRect = FocusRectEnum.None;
			jobsDataGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
			// Records each user sort so FillDataGrid can reapply it after a refresh.
			jobsDataGrid.AfterSort += new C1.Win.C1FlexGrid.SortColEventHandler(jobsDataGrid_AfterSort);
			jobsDataGrid.Font = GuiFonts.NormalRegular(this);
			jobsDataGrid.Styles["Highlight"].ForeColor = GuiColors.GridSelectedForeColor;
			jobsDataGrid.Styles["Highlight"].BackColor = GuiColors.GridSelectedBackColor;
			jobsDataGrid.Styles["EmptyArea"].BackColor = GuiColors.ConfigAreaUserControlBackColor;

			// Builds the column layout once; FillDataGrid later only replaces the data rows.
			CreateColumns();

			retryButton.Text = LR.GetString("LR_RETRY");
			retryButton.BackColor = GuiColors.ButtonBackColor;
			retryButton.ForeColor = GuiColors.ButtonForeColor;
			retryButton.AutoSize = true;

			incPriorityButton.Text = LR.GetString("LR_INCREASE_PRIORITY");
			incPriorityButton.BackColor = GuiColors.ButtonBackColor;
			incPriorityButton.ForeColor = GuiColors.ButtonForeColor;
			incPriorityButton.AutoSize = true;

			decPriorityButton.Text = LR.GetString("LR_DECREASE_PRIORITY");
			decPriorityButton.BackColor = GuiColors.ButtonBackColor;
			decPriorityButton.ForeColor = GuiColors.ButtonForeColor;
			decPriorityButton.AutoSize = true;

			deleteButton.Text = LR.GetString("LR_DELETE");
			deleteButton.BackColor = GuiColors.ButtonBackColor;
			deleteButton.ForeColor = GuiColors.ButtonForeColor;
			deleteButton.AutoSize = true;

			okButton.Text = LR.GetString("LR_OK");
			okButton.BackColor = GuiColors.ButtonBackColor;
			okButton.ForeColor = GuiColors.ButtonForeColor;
			okButton.AutoSize = true;

			seperatorPanel.BackColor = GuiColors.LabelForeColor;
			seperatorPanel.ForeColor = GuiColors.LabelForeColor;
		}

		private void CreateColumns()
		{

			// Clears every existing column and row so the grid holds exactly the layout built
			// below.
			jobsDataGrid.Cols.RemoveRange(0, jobsDataGrid.Cols.Count);
			jobsDataGrid.Rows.RemoveRange(0, jobsDataGrid.Rows.Count);

			jobsDataGrid.Cols.Fixed = 0;
			// ListBox selection lets several whole rows be selected, which BuildJobListXml turns
			// into a multi-job request.
			jobsDataGrid.SelectionMode = SelectionModeEnum.ListBox;

			// Eight columns: 0 status, 1 user, 2 type, 3 identifier, 4 source, 5 destination, 6
			// priority, 7 job reference; FillDataGrid, EnableButtons and BuildJobListXml rely on
			// these indexes.
			for (int i=0; i < 8; i++)
			{
				jobsDataGrid.Cols.Add();
				jobsDataGrid.Cols[i].AllowSorting= true;
				jobsDataGrid.Cols[i].AllowResizing= false;
				jobsDataGrid.Cols[i].TextAlign = TextAlignEnum.LeftBottom;
			}

			jobsDataGrid.AllowResizing = AllowResizingEnum.Columns;
			jobsDataGrid.AllowEditing = false;
			// The job reference column is hidden but still holds the value sent back to the
			// service for the selected rows.
			jobsDataGrid.Cols[7].Visible = false;

			jobsDataGrid.Rows.Add();
			jobsDataGrid[0,0] = LR.GetString("LR_JOB_STATUS");
			jobsDataGrid[0,1] = LR.GetString("LR_USER");
			jobsDataGrid[0,2] = LR.GetString("LR_JOB_TYPE"); 
			jobsDataGrid[0,3] = LR.GetString("LR_IDENTIFIER");
			jobsDataGrid[0,4] = LR.GetString("LR_SOURCE"); 
			jobsDataGrid[0,5] = LR.GetString("LR_DESTINATION"); 
			jobsDataGrid[0,6] = LR.GetString("LR_PRIORITY"); 
			jobsDataGrid[0,7] = LR.GetString("LR_JOB_REF"); 
			
	    //Freeze the row header row

			jobsDataGrid.Rows.Fixed = 1;

			// StyleNew gives the header row its own style so recoloring it does not change the
			// data rows.
			CellStyle cs = jobsDataGrid.Rows[0].StyleNew;
			cs.BackColor = GuiColors.FormBackColor;
			cs.ForeColor = GuiColors.LabelForeColor;
			jobsDataGrid.Rows[0].Style = cs;

			jobsDataGrid.ExtendLastCol = true;

		}

		/// <summary>
		/// Returns the widest measured item text in pixels, or 0 for an empty combo; items are
		/// copied to an array and each is measured through ToString.
		/// </summary>
		private int GetWidestText(ComboBox comboBoxIn)
		{
			int widestText = 0;
			Object[] list = new Object[comboBoxIn.Items.Count];
			comboBoxIn.Items.CopyTo(list,0);
			foreach( Object obj in list)
			{
				int width = GetTextWidth(obj.ToString());
				if( width > widestText )
					widestText = width;
			}
			return widestText;
		}

		/// <summary>
		/// Measures with the form's current Font; Convert.ToInt32 rounds the float width to the
		/// nearest integer, so 87.6 becomes 88.
		/// </summary>
		private int GetTextWidth(string stringIn)
		{
			int returnValue;
			using( Graphics graphics = CreateGraphics())
			{
				returnValue =Convert.ToInt32(
					graphics.MeasureString(stringIn, Font).Width);
			}
			return returnValue;
		}

		/// <summary>
		/// Starts an asynchronous fetch and returns at once; the service instance is passed as the
		/// async state so GetJobsCallback can finish the same call. Failures here are only logged,
		/// and the grid keeps its old rows.
		/// </summary>
		private void RefreshJobList()
		{
			XmlDocument jobQueryXmlDoc;
			JobMonitorWebService jobMonitorService;

			try
			{
				jobQueryXmlDoc = GetJobListQueryXml();
				jobMonitorService = new JobMonitorWebService(LoginSessionManager.GetDefaultSession());
				jobMonitorService.Url =
					ApplicationConfiguration.GetServiceUri(
					"JobMonitorWebService").ToString();
				jobMonitorService.BeginGetJobs(
					jobQueryXmlDoc.InnerXml, 
					new AsyncCallback(GetJobsCallback),
					jobMonitorService);
			}
			catch (Exception ex)
			{
				log.Error(MSG_CANT_GET_JOB_COUNTS, ex);
			}

		}

		/// <summary>
		/// Completes the fetch started by RefreshJobList. A null or empty reply leaves the grid
		/// unchanged. When called off the UI thread, the parsed document is passed to FillDataGrid
		/// through BeginInvoke, and FillDataGrid then updates the buttons itself.
		/// </summary>
		private void GetJobsCallback(IAsyncResult result)
		{
			JobMonitorWebService jobMonitorService =
				result.AsyncState as JobMonitorWebService;

			if (jobMonitorService != null)
			{
				string xmlString;
				XmlDocument xmlDoc;
				try
				{
					xmlString = jobMonitorService.EndGetJobs(result);

					if(!String.IsNullOrEmpty(xmlString))
					{
						xmlDoc = new XmlDocument();
						xmlDoc.LoadXml(xmlString);
						object[] args = new object[1];
						if (InvokeRequired)
						{
							FillDataGridDelegate invokee = new FillDataGridDelegate(FillDataGrid);
							args[0] = xmlDoc;
							BeginInvoke(invokee, args);
						}
						else
						{
							FillDataGrid(xmlDoc);
							EnableButtons();
						}
					}
				}
				catch (Exception ex)
				{
					ExceptionLogger.LogException(ex, MSG_CANT_GET_JOBS, true);
				}
			}
		}

		/// <summary>
		/// Rebuilds the data rows from the reply by streaming it with an XmlReader. Each node that
		/// carries attributes becomes one row, and row numbers are offset by 1 because row 0 is the
		/// fixed header.
		/// </summary>
		private void FillDataGrid(XmlDocument xmlDoc)
		{

			StringReader xmlStr = new StringReader(xmlDoc.InnerXml);
			XmlReader xmlInput = new XmlTextReader(xmlStr);

			// Redraw is off while rows are rebuilt so the grid repaints once at the end.
			jobsDataGrid.Redraw = false;
			// Setting the count to 1 drops all data rows but keeps the header row.
			jobsDataGrid.Rows.Count =1;
			int rowNum = 0;

			while (xmlInput.Read())
			{
				if (xmlInput.AttributeCount != 0)
				{
					jobsDataGrid.Rows.Add();

					jobsDataGrid[rowNum+1,7] = xmlInput.GetAttribute("job_ref");
					jobsDataGrid[rowNum+1, 0] = xmlInput.GetAttribute("status");
					jobsDataGrid[rowNum+1,2] = xmlInput.GetAttribute("type");
					jobsDataGrid[rowNum+1,3] = xmlInput.GetAttribute("identifier");
					jobsDataGrid[rowNum+1,4] = xmlInput.GetAttribute("source");
					jobsDataGrid[rowNum+1,5] = xmlInput.GetAttribute("destination");
					jobsDataGrid[rowNum+1,6] = xmlInput.GetAttribute("priority");

					CellStyle cs = jobsDataGrid.Rows[rowNum+1].StyleNew;
					cs.BackColor = GuiColors.GridBackColor;

					// Rows the user may not act on, meaning another user's jobs without the
					// modify-all permission, are drawn in gray.
					if (xmlInput.GetAttribute("user")== LoginSessionManager.GetDefaultSession().UserName
						|| LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.JOB_MANAGER.MODIFY_ALL_JOBS"))
					{
						cs.ForeColor = GuiColors.GridForeColor;
					}
					else
					{
						cs.ForeColor = Color.Gray;
					}
					jobsDataGrid.Rows[rowNum+1].Style = cs;

					jobsDataGrid[rowNum+1,1] = xmlInput.GetAttribute("user");

					rowNum++;
				}
			}
			// After the refill, columns are sized to the new content and the user's last sort is
			// reapplied before the grid redraws and the buttons are updated.
			jobsDataGrid.AutoSizeCols(15);
			jobsDataGrid.Sort(userSortOrder, userSortCol);
			jobsDataGrid.Redraw = true;
			EnableButtons();
		}
		
		/// <summary>
		/// Builds the filter request: a GET_JOBS_QUERY root holding FILTER_CRITERIA (user and
		/// job_type attributes), which in turn holds JOB_STATUS (status attribute). If building
		/// fails, the error is logged and the document built so far is returned.
		/// </summary>
		private XmlDocument GetJobListQueryXml()
		{
			XmlDocument xmlDocGet = new XmlDocument();
			try
			{
				XmlNode rootNode = xmlDocGet.CreateElement( "", "GET_JOBS_QUERY", "" );
				xmlDocGet.AppendChild(rootNode);

				XmlElement fCNode = xmlDocGet.CreateElement( "", "FILTER_CRITERIA", "" );

				XmlAttribute attr  = xmlDocGet.CreateAttribute("user");
				// The radio choice maps to one of two fixed filter values the service understands.
				attr.Value = userJobsRadioButton.Checked ?
					"IMPAX_CURRENT_USER" : "IMPAX_ALL_USERS";
				fCNode.Attributes.Append(attr);

				attr  = xmlDocGet.CreateAttribute("job_type");
				attr.Value = jobtypes[jobTypeComboBox.SelectedIndex];
				fCNode.Attributes.Append(attr);

				xmlDocGet.ChildNodes.Item(0).AppendChild( fCNode );

				XmlElement jSNode = xmlDocGet.CreateElement( "", "JOB_STATUS", "" );

				attr  = xmlDocGet.CreateAttribute("status");
				attr.Value = jobStatus[jobStatusComboBox.SelectedIndex];
				jSNode.Attributes.Append(attr);

				xmlDocGet.ChildNodes.Item(0).ChildNodes.Item(0).AppendChild( jSNode );
			}
			catch (Exception ex)
			{
				log.Error(MSG_CANT_BUILD_JOBS_QUERY, ex);
			}
			return xmlDocGet;
		}

		/// <summary>
		/// Here nosJobsSelected means the actions are blocked. It becomes true when nothing is
		/// selected or when any selected row belongs to another user.
		/// </summary>
		private void EnableButtons()
		{
		    bool nosJobsSelected = false;

			if (jobsDataGrid.Rows.Selected.Count == 0)
			{
				nosJobsSelected = true;
			}
			else
			{
				// Starts at 1 to skip the header row; column 1 holds the job's user name.
				for(int i=1; i<jobsDataGrid.Rows.Count; i++)
				{
					if (jobsDataGrid.Rows[i].Selected &&
							jobsDataGrid[i,1].ToString()!= LoginSessionManager.GetDefaultSession().UserName)
					{
						nosJobsSelected = true;
					}
				}

			}

            // if user has authorization, all jobs are always valid.
			if(LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.JOB_MANAGER.MODIFY_ALL_JOBS")
				&& jobsDataGrid.Rows.Selected.Count > 0)
			{
				retryButton.Enabled = true;
				incPriorityButton.Enabled = true;
				decPriorityButton.Enabled = true;
				deleteButton.Enabled = true;
			}
			else
			{
				// Without modify-all, retry needs only an allowed selection, while priority and
				// delete also need their own permissions.
				retryButton.Enabled = !nosJobsSelected;

				if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.JOB_MANAGER.MODIFY_JOB_PRIORITY") && !nosJobsSelected)
				{
					incPriorityButton.Enabled = true;
					decPriorityButton.Enabled = true;
				}
				else
				{
					incPriorityButton.Enabled = false;
					decPriorityButton.Enabled = false;
				}

				if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.JOB_MANAGER.DELETE_JOB") && !nosJobsSelected)
				{
					deleteButton.Enabled = true;
				}
				else
				{
					deleteButton.Enabled = false;
				}
			}
		}

		/// <summary>
		/// Builds a JOBS_LIST root with one JOB element per selected data row, carrying that row's
		/// hidden job reference; with no selection only the empty root is returned.
		/// </summary>
		private XmlDocument BuildJobListXml()
		{
			XmlDocument xmlDoc = new XmlDocument();
			try
			{
				XmlNode rootNode = xmlDoc.CreateNode(XmlNodeType.Element, "JOBS_LIST", "" );
				xmlDoc.AppendChild(rootNode);

				for(int i=1; i<this.jobsDataGrid.Rows.Count; i++)
				{
					if (jobsDataGrid.Rows[i].Selected)
					{
						XmlElement jobNode = xmlDoc.CreateElement( "", "JOB", "" );
						
						XmlAttribute attr  = xmlDoc.CreateAttribute("job_ref");
						attr.Value = jobsDataGrid[i, 7].ToString();
						jobNode.Attributes.Append(attr);
						
						xmlDoc.ChildNodes.Item(0).AppendChild( jobNode );
					}
				}
			}
			catch (Exception ex)
			{
				log.Error(MSG_CANT_BUILD_JOBS_LIST, ex);
			}
			return xmlDoc;
		}
		#endregion


		#region EventHandling
		private void autoRefreshCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			// The timer interval is set to 150000 ms, so checking the box refreshes the list every
			// 150 seconds until it is cleared.
			refreshTimer.Enabled = autoRefreshCheckBox.Checked;
		}

		private void refreshTimer_Tick(object sender, System.EventArgs e)
		{
			RefreshJobList();
		}

		private void refreshButton_Click(object sender, System.EventArgs e)
		{
			RefreshJobList();
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void jobsDataGrid_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				// Menu item order fixes the indexes read by gridMenuItemClick (0 refresh, 1 retry,
				// 2 increase, 3 decrease, 4 delete) and set enabled just below.
				if (popupMenu  == null)
				{
					popupMenu = new ContextMenu();

					MenuItem RefreshItem = new MenuItem(LR.GetString("LR_REFRESH"),new EventHandler(gridMenuItemClick));
					MenuItem RetryItem = new MenuItem(LR.GetString("LR_RETRY"),new EventHandler(gridMenuItemClick));
					MenuItem IncreaseItem = new MenuItem(LR.GetString("LR_INCREASE_PRIORITY"),new EventHandler(gridMenuItemClick));
					MenuItem DecreaseItem= new MenuItem(LR.GetString("LR_DECREASE_PRIORITY"),new EventHandler(gridMenuItemClick));
					MenuItem DeleteItem = new MenuItem(LR.GetString("LR_DELETE"),new EventHandler(gridMenuItemClick));
					
					popupMenu.MenuItems.Add(RefreshItem);
					popupMenu.MenuItems.Add(RetryItem);
					popupMenu.MenuItems.Add(IncreaseItem);
					popupMenu.MenuItems.Add(DecreaseItem);
					popupMenu.MenuItems.Add(DeleteItem);
				}

				bool isJobSelected = false;
				
				if ( LoginSessionManager.IsAuthorized(
					"ZENLADEX.PACS_CLIENT.JOB_MANAGER.MODIFY_ALL_JOBS"))
				{
					// Here the flag means the menu actions are blocked. With MODIFY_ALL_JOBS only
					// an empty selection blocks them. The separate priority and delete
					// permissions are applied below, as in EnableButtons.
					if(jobsDataGrid.Rows.Selected.Count < 1)
					{
						isJobSelected =true;
					}
				}
				else
				{
					// Without modify-all, any selected row owned by another user blocks the menu
					// actions, as in EnableButtons.
					if(jobsDataGrid.Rows.Selected.Count < 1)
					{
						isJobSelected =true;
					}
					else
					{
						for(int i=1; i<jobsDataGrid.Rows.Count; i++)
						{
							
							if (jobsDataGrid[i,1].ToString() != LoginSessionManager.GetDefaultSession().UserName)
							{
								if (jobsDataGrid.Rows[i].Selected)
								{
									isJobSelected = true;
								}

							}

						}
					}
				}
				// Refresh (item 0) is never disabled; the other items follow the blocked flag and
				// the permission checks.
				popupMenu.MenuItems[1].Enabled = !isJobSelected;
				bool canModifyAll = LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.JOB_MANAGER.MODIFY_ALL_JOBS");
				bool canChangePriority = canModifyAll || LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.JOB_MANAGER.MODIFY_JOB_PRIORITY");
				bool canDelete = canModifyAll || LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.JOB_MANAGER.DELETE_JOB");
				popupMenu.MenuItems[2].Enabled = !isJobSelected && canChangePriority;
				popupMenu.MenuItems[3].Enabled = !isJobSelected && canChangePriority;
				popupMenu.MenuItems[4].Enabled = !isJobSelected && canDelete;

				popupMenu.Show(this, new Point(e.X,e.Y));
			}
			else
			{
				// Other mouse buttons usually change the selection, so the action buttons are
				// recomputed after each one.
				EnableButtons();
			}
		}


		/// <summary>
		/// Sends the selected job references to the service for retry; a new service instance is
		/// passed as the async state so RetryJobsCallback can complete the call. The menu handler
		/// also calls this method.
		/// </summary>
		private void retryButton_Click(object sender, System.EventArgs e)
		{
			log.Debug(MSG_RETRY);
			
			JobMonitorWebService jobMonitorService = null;
			try
			{
				XmlDocument jobsListXml = BuildJobListXml();
				jobMonitorService = new JobMonitorWebService(LoginSessionManager.GetDefaultSession());
				jobMonitorService.Url =
					ApplicationConfiguration.GetServiceUri(
					"JobMonitorWebService").ToString();
                jobMonitorService.BeginRetryJobs(
					jobsListXml.InnerXml,
					new AsyncCallback(RetryJobsCallback),
					jobMonitorService);
			}
			catch (Exception ex)
			{
				ExceptionLogger.LogException(ex, MSG_RETRY_ERROR, true);
			}
		}

		/// <summary>
		/// A nonzero status from the service is only logged; the list is refreshed in any case,
		/// through BeginInvoke because this callback may run off the UI thread.
		/// </summary>
		private void RetryJobsCallback(IAsyncResult result)
		{
			try
			{
				JobMonitorWebService jobMonitorService = result.AsyncState as JobMonitorWebService;
				if (jobMonitorService != null)
				{
					int statusCode = jobMonitorService.EndRetryJobs(result);
					if ( statusCode != 0)
					{
						log.Error(MSG_RETRY_OK_CALLBACK_ERROR);
					}
				}


				RefreshJobsDelegate invokee = new RefreshJobsDelegate(RefreshJobList);
				BeginInvoke(invokee, null);
			}
			catch (Exception ex)
			{
				ExceptionLogger.LogException(ex, MSG_RETRY_FAILED_CALLBACK, true);
			}
		}

		/// <summary>
		/// Same request pattern as retry, but asks the service to raise the priority of the
		/// selected jobs.
		/// </summary>
		private void incPriorityButton_Click(object sender, System.EventArgs e)
		{
			log.Debug(MSG_INC_PRIORITY);

			JobMonitorWebService jobMonitorService = null;
			try
			{
				XmlDocument jobsListXml = BuildJobListXml();
				jobMonitorService = new JobMonitorWebService(LoginSessionManager.GetDefaultSession());
				jobMonitorService.Url =
					ApplicationConfiguration.GetServiceUri(
					"JobMonitorWebService").ToString();
				jobMonitorService.BeginIncreaseJobsPriority(
					jobsListXml.InnerXml, 
					new AsyncCallback(IncreaseJobsPriorityCallback),
					jobMonitorService);
			}
			catch (Exception ex)
			{
				ExceptionLogger.LogException(ex, MSG_INC_PRIORITY_ERROR, true);
			}
		}

		/// <summary>
		/// Logs a nonzero status, then refreshes the list on the UI thread so the new priorities
		/// appear.
		/// </summary>
		private void IncreaseJobsPriorityCallback(IAsyncResult result)
		{
			try
			{
				JobMonitorWebService jobMonitorService = result.AsyncState as JobMonitorWebService;
				if (jobMonitorService != null)
				{
					int statusCode = jobMonitorService.EndIncreaseJobsPriority(result);
					if ( statusCode != 0)
					{
						log.Error(MSG_INC_PRIORITY_FAILED_OK_CALLBACK);
					}
				}
			
				RefreshJobsDelegate invokee = new RefreshJobsDelegate(RefreshJobList);
				BeginInvoke(invokee, null);
			}
			catch (Exception ex)
			{
				ExceptionLogger.LogException(ex, MSG_INC_PRIORITY_FAILED_CALLBACK, true);
			}
		}

		/// <summary>
		/// Same request pattern as retry, but asks the service to lower the priority of the
		/// selected jobs.
		/// </summary>
		private void decPriorityButton_Click(object sender, System.EventArgs e)
		{
			log.Debug(MSG_DEC_PRIORITY);
			
			JobMonitorWebService jobMonitorService = null;
			try
			{
				XmlDocument jobsListXml = BuildJobListXml();
				jobMonitorService = new JobMonitorWebService(LoginSessionManager.GetDefaultSession());
				jobMonitorService.Url =
					ApplicationConfiguration.GetServiceUri(
					"JobMonitorWebService").ToString();
				jobMonitorService.BeginDecreaseJobsPriority(
					jobsListXml.InnerXml, 
					new AsyncCallback(DecreaseJobsPriorityCallback),
					jobMonitorService);
			}
			catch (Exception ex)
			{
				ExceptionLogger.LogException(ex, MSG_DEC_PRIORITY_ERROR, true);
			}
		}

		/// <summary>
		/// Logs a nonzero status, then refreshes the list on the UI thread.
		/// </summary>
		private void DecreaseJobsPriorityCallback(IAsyncResult result)
		{
			try
			{
				JobMonitorWebService jobMonitorService = result.AsyncState as JobMonitorWebService;
				if (jobMonitorService != null)
				{
					int statusCode = jobMonitorService.EndDecreaseJobsPriority(result);
					if ( statusCode != 0)
					{
						log.Error(MSG_DEC_PRIORITY_FAILED_OK_CALLBACK);
					}
				}
			
				RefreshJobsDelegate invokee = new RefreshJobsDelegate(RefreshJobList);
				BeginInvoke(invokee, null);
			}
			catch (Exception ex)
			{
				ExceptionLogger.LogException(ex, MSG_DEC_PRIORITY_FAILED_CALLBACK, true);
			}
		}

		/// <summary>
		/// Sends the selected job references to the service for deletion; the reply is handled by
		/// DeleteJobsCallback.
		/// </summary>
		private void deleteButton_Click(object sender, System.EventArgs e)
		{
			log.Debug(MSG_DELETE);
			
			JobMonitorWebService jobMonitorService = null;
			try
			{
				XmlDocument jobsListXml = BuildJobListXml();
				jobMonitorService = new JobMonitorWebService(LoginSessionManager.GetDefaultSession());
				jobMonitorService.Url =
					ApplicationConfiguration.GetServiceUri(
					"JobMonitorWebService").ToString();
				jobMonitorService.BeginDeleteJobs(
					jobsListXml.InnerXml,
					new AsyncCallback(DeleteJobsCallback),
					jobMonitorService);
			}
			catch (Exception ex)
			{
				ExceptionLogger.LogException(ex, MSG_DELETE_ERROR, true);
			}
		}

		/// <summary>
		/// Logs a nonzero status, then refreshes the list on the UI thread so deleted jobs
		/// disappear from the grid.
		/// </summary>
		private void DeleteJobsCallback(IAsyncResult result)
		{
			try
			{
				JobMonitorWebService jobMonitorService = result.AsyncState as JobMonitorWebService;
				if (jobMonitorService != null)
				{
					int statusCode = jobMonitorService.EndDeleteJobs(result);
					if ( statusCode != 0)
					{
						log.Error(MSG_DELETE_OK_CALLBACK_ERROR);
					}
				}
			
				RefreshJobsDelegate invokee = new RefreshJobsDelegate(RefreshJobList);
				BeginInvoke(invokee, null);
			}
			catch (Exception ex)
			{
				ExceptionLogger.LogException(ex, MSG_DELETE_FAILED_CALLBACK, true);
			}
		}


		private void gridMenuItemClick(object sender, System.EventArgs e)
		{
			MenuItem menuItem = sender as MenuItem;
			if (menuItem == null)
			{
				log.Error("gridMenuItemClick(): bad menu item");
				return;
			}

			// Dispatches on the item's position in the menu, so the cases must follow the add
			// order in jobsDataGrid_MouseUp; the button handlers receive the menu item as sender.
			switch (menuItem.Index)
			{
				case 0:
					RefreshJobList();
					break;
				case 1:
					retryButton_Click(sender, e);
					break;
				case 2:
					incPriorityButton_Click(sender, e);
					break;
				case 3:
					decPriorityButton_Click(sender, e);
					break;
				case 4:
					deleteButton_Click(sender, e);
					break;
				default:
					break;
			}
		}


		private void jobsDataGrid_AfterSort(object sender, C1.Win.C1FlexGrid.SortColEventArgs e)
		{
			// Stored so FillDataGrid can restore this column and direction after the next refill.
			userSortCol = e.Col;
			userSortOrder = e.Order;
		}

		private void JobManager_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{

			// close window 
			if (e.KeyChar == (char)27) 
			{
				this.Close();
			} 
		}
		#endregion

	}
}
