/*
 * Shows the local burn-job manager panel. It holds a list of burn export jobs fetched from the
 * controller, a drive picker, a CD/DVD choice, a split-patients option, and Delete, Refresh, Burn
 * and Organize buttons. Initialize builds every child control and must run after construction and
 * after LocalDriveList is assigned, because the drive combo is filled only there. PopulateListView
 * rebuilds the rows and caches the job array, which the lookup helpers and the delete handler
 * search by identifier. A 10-second timer and the Refresh button both re-run PopulateListView and
 * then reapply the previous selection. Burn and Organize refresh first, refuse to run while a burn
 * process or volume download is active, write sticky preferences, then raise the matching event
 * for subscribers to act on.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.MediaExportClient;

namespace ZenlaDex.CDDlg
{
	public class LocalJobManagerView : UserControl
	{
		#region Instance Variables

	    /// <summary>
	    /// The logger is registered under the name given in the string, so its entries appear under
	    /// that name rather than this class's name.
	    /// </summary>
	    private static readonly log4net.ILog log =
            log4net.LogManager.GetLogger("ZenlaDex.CDDlg.CDDlgView");

        /// <summary>
        /// Utilities.IsProcessRunning checks for a process with this name. While one runs, Burn and
        /// Organize are refused and PopulateListView keeps the refresh timer going.
        /// </summary>
        private const string BurnProcessName = "IMPAXCDBurn";
		/// <summary>
		/// Supplies the job list (GetBurnExportJobs), deletion (DeleteJob) and the
		/// VolumeDownloadInProgress flag. It is assigned once in the constructor.
		/// </summary>
		private readonly CDDlgController controller;
        private  GroupBox jobManagerGroup = new GroupBox();
        /// <summary>
        /// Holds the job array from the most recent PopulateListView. Row identifiers are matched
        /// against it, so it always reflects the rows as last rebuilt. It is null before the first
        /// populate or when the controller returns null.
        /// </summary>
        private BurnExportJob[] burnJobs;
		/// <summary>
		/// Unlike the other child controls, this one is created in Initialize rather than at
		/// declaration.
		/// </summary>
		private System.Windows.Forms.ListView lstVolumes;
        private Button deleteJobButton = new Button();
        private Button refreshButton = new Button();
        private System.ComponentModel.Container components = null;
        private Timer refreshTimer = new Timer();
        /// <summary>
        /// Row indices captured on each selection change and reapplied after a refresh rebuilds the
        /// rows. It is reset to null after a successful delete, so the removed row's position isn't
        /// reselected.
        /// </summary>
        private int[] selectedJobs = null;
        /// <summary>
        /// These three fields back the public events below. The button handlers invoke them
        /// directly, and Shutdown sets them to null.
        /// </summary>
        private InitiateBurnDelegate initiateBurnDelegate = null;
        private InitiateMediaOrganizationDelegate initiateMediaOrganizationDelegate = null;
        private InitiateBurnWithPatientSplitDelegate initiateBurnWithPatientSplitDelegate = null;
        private GroupBox localDrivesGroup = new GroupBox();
        private ComboBox localDrivesCombo = new ComboBox();
        private RadioButton cdRadio = new RadioButton();
        private RadioButton dvdRadio = new RadioButton();
        private GroupBox mediaGroup = new GroupBox();
        private Button organizeButton = new Button();
        private Button burnButton = new Button();
        private CheckBox splitPatientsCheck = new CheckBox();
        /// <summary>
        /// Drive names supplied by the owner. PopulateBurnDrives reads them only during Initialize,
        /// so assigning a new list afterwards leaves the combo unchanged.
        /// </summary>
        private ArrayList localDriveList = new ArrayList();
        /// <summary>
        /// Serves as the MediaIsCd fallback when no radio exists. LoadUserPreferences loads it from
        /// preferences before it sets the radios.
        /// </summary>
        private bool mediaIsCd = true;
        /// <summary>
        /// Remembers the split-patients choice while the checkbox is disabled. It is loaded from
        /// the sticky preference in Initialize, saved when selection moves to a non-split job, and
        /// restored into the checkbox when selection moves to a split job.
        /// </summary>
        private bool splitPatientsState = false;
        
		#endregion

		#region Delegates
        public delegate void InitiateBurnDelegate(object sender);
        public delegate void InitiateBurnWithPatientSplitDelegate(object sender);
        public delegate void InitiateMediaOrganizationDelegate(object sender);
		/// <summary>
		/// Custom add/remove accessors keep subscribers in the private fields, so the click
		/// handlers can test them for null and Shutdown can drop them all at once.
		/// </summary>
		public event InitiateBurnDelegate initiateBurn
		{
			add {initiateBurnDelegate += value;}
			remove {initiateBurnDelegate -= value;}
		}
        public event InitiateMediaOrganizationDelegate initiateMediaOrganization
        {
			add {initiateMediaOrganizationDelegate += value;}
			remove {initiateMediaOrganizationDelegate -= value;}
        }
        public event InitiateBurnWithPatientSplitDelegate initiateBurnWithPatientSplit
        {
			add {initiateBurnWithPatientSplitDelegate += value;}
			remove {initiateBurnWithPatientSplitDelegate -= value;}
        }
		#endregion

		#region Properties

		/// <summary>
		/// Returns 0 when no row is selected or the selected identifier isn't found in the cached
		/// job array.
		/// </summary>
		public long SelectedJobRef
		{
            get { return GetSelectedJobRef(); }
		}
        /// <summary>
        /// The setter only ever checks a radio, never unchecks one. Because both radios sit in
        /// mediaGroup, checking one clears the other through standard RadioButton auto-check.
        /// </summary>
        public bool MediaIsCd
        {
            get { return (cdRadio != null) ? cdRadio.Checked : mediaIsCd; }
            set 
            {
                mediaIsCd = value;
                if (cdRadio != null)
                {
                    if (mediaIsCd) { cdRadio.Checked = true; }
                }
                if (dvdRadio != null)
                {
                    if (!mediaIsCd) { dvdRadio.Checked = true;}
                }
            }
        }
        /// <summary>
        /// Write-only; it sets the checkbox directly without touching splitPatientsState or the
        /// checkbox's enabled state.
        /// </summary>
        public bool SplitPatient
        {
            set { if (splitPatientsCheck != null) { splitPatientsCheck.Checked = value; } }
        }
        public string LocalBurnDriveSelected
        {
            // Returns an empty string when no drive is selected, which keeps EnableBurnButtons
            // from enabling Burn and Organize.
            get { return (localDrivesCombo != null) ? localDrivesCombo.Text : ""; }
        }
        public ArrayList LocalDriveList
        {
            get { return localDriveList; }
            set { localDriveList = value; }
        }
		#endregion

		#region Constructors

		/// <summary>
		/// Only creates the components container and stores the controller; no child control is
		/// configured until Initialize is called.
		/// </summary>
		public LocalJobManagerView(CDDlgController thisController)
		{
            this.InitializeComponent();
			controller = thisController;
		}

        #endregion

        #region Public methods

        /// <summary>
        /// Builds, styles and wires all child controls, then loads data. Any exception is logged
        /// and swallowed, which leaves the panel partly built.
        /// </summary>
        public void Initialize()
        {
            try
            {
                this.Dock = DockStyle.Fill;
                this.Layout += new System.Windows.Forms.LayoutEventHandler(this.CDJobManagerView_Layout);

                //Setup base Control- and GroupBox-Fonts
                Font baseFont = GuiFonts.NormalRegular(this);

                // Setup refresh timeing interval
                refreshTimer.Interval = 10000;
                // With a 10000 ms interval a running timer refreshes every 10 seconds. It isn't
                // started here, only by EnableRefreshTimer or a burn.
                refreshTimer.Tick += new EventHandler(this.RefreshButton_Tick);

                // Setup active jobs list
                this.jobManagerGroup.Font = baseFont;
                this.jobManagerGroup.Text = LR.GetString("LR_ACTIVE_JOBS");
                
                this.lstVolumes = new System.Windows.Forms.ListView();
                this.lstVolumes.Font = GuiFonts.SmallRegular(this);
                this.lstVolumes.BackColor = GuiColors.PopupDialogBackColor;
                this.lstVolumes.FullRowSelect = true;
                this.lstVolumes.MultiSelect = false;
                this.lstVolumes.HideSelection = false;
                this.lstVolumes.TabIndex = 0;
                this.lstVolumes.View = System.Windows.Forms.View.Details;
                this.lstVolumes.ForeColor = GuiColors.CaptionTextColor;
                this.lstVolumes.SelectedIndexChanged += new System.EventHandler(this.lstVolumes_SelectedIndexChanged);
                this.lstVolumes.Columns.Clear();
                // Width -2 is the ListView autosize value. PopulateListView resets every column to
                // it after refilling, so widths track the new content.
                this.lstVolumes.Columns.Add(LR.GetString("LR_IDENTIFIER"),
                                            -2,
                                            System.Windows.Forms.HorizontalAlignment.Left);
                this.lstVolumes.Columns.Add(LR.GetString("LR_PATIENT_NAME"),
                                            -2,
                                            System.Windows.Forms.HorizontalAlignment.Left);
                this.lstVolumes.Columns.Add(LR.GetString("LR_STATUS"), 
                                            -2, 
                                            System.Windows.Forms.HorizontalAlignment.Left);
                this.lstVolumes.Columns.Add(LR.GetString("LR_DOWNLOAD_SIZE_MB"), 
                                            -2, 
                                            System.Windows.Forms.HorizontalAlignment.Right);
                this.lstVolumes.Columns.Add(LR.GetString("LR_MESSAGE"), 
                                            -2, 
                                            System.Windows.Forms.HorizontalAlignment.Left);

                this.jobManagerGroup.Controls.Add(this.lstVolumes);


                this.deleteJobButton.TabIndex = 1;
                this.deleteJobButton.ForeColor = GuiColors.ButtonForeColor;
                this.deleteJobButton.BackColor = GuiColors.ButtonBackColor;
                this.deleteJobButton.Text = LR.GetString("LR_DELETE");
                this.deleteJobButton.Click += new EventHandler(this.deleteJobButton_Click);
                // Delete starts disabled. The selection handler enables it only when a row is
                // selected whose job status isn't "PROGRESS".
                this.deleteJobButton.Enabled = false;
                GuiUtilities.SizeButton(this, this.deleteJobButton);
                this.jobManagerGroup.Controls.Add(this.deleteJobButton);

                this.refreshButton.TabIndex = 2;
                this.refreshButton.ForeColor = GuiColors.ButtonForeColor;
                this.refreshButton.BackColor = GuiColors.ButtonBackColor;
                this.refreshButton.Text = LR.GetString("LR_REFRESH");
                // Refresh shares the timer's handler, so a click also reapplies the selection and
                // recomputes the button states.
                this.refreshButton.Click += new EventHandler(this.RefreshButton_Tick);
                GuiUtilities.SizeButton(this, this.refreshButton);
                this.jobManagerGroup.Controls.Add(this.refreshButton);

                this.Controls.Add(this.jobManagerGroup);

                // Setup burn drive list
                localDrivesGroup.Font = baseFont;
                localDrivesGroup.Text = LR.GetString("LR_SELECT_DRIVE");
                localDrivesCombo.DropDownStyle = ComboBoxStyle.DropDownList;
                localDrivesCombo.TabIndex = 0;
                // Fills the combo before LoadUserPreferences runs, because that method picks the
                // saved drive from among the combo items.
                this.PopulateBurnDrives();
                localDrivesGroup.Controls.Add(localDrivesCombo);
                this.Controls.Add(localDrivesGroup);

                // Setup Media-Type-Selector
                mediaGroup.Font = baseFont;
                mediaGroup.Text = LR.GetString("LR_MEDIA_TYPE");
                cdRadio.Font = baseFont;
                cdRadio.Text = LR.GetString("LR_CD_ABBREV");
                dvdRadio.Font = baseFont;
                dvdRadio.Text = LR.GetString("LR_DVD_ABBREV");
                mediaGroup.Controls.Add(cdRadio);
                mediaGroup.Controls.Add(dvdRadio);
                this.Controls.Add(mediaGroup);

                // Setup patient-split-checkbox
                splitPatientsCheck.Text = LR.GetString("LR_SPLIT_PATIENTS");
                splitPatientsCheck.Font = baseFont;
                splitPatientsCheck.ForeColor = GuiColors.LabelForeColor;
                // The saved preference is only remembered here. The checkbox stays unchecked and
                // disabled until a split-patient job is selected.
                splitPatientsState = UserPreferences.GetBoolean("zenlaDex-PreferencesImpaxCDExportDialogSticky", "SplitPatients", false, true);
                splitPatientsCheck.Checked = false;
                splitPatientsCheck.Enabled = false;
                Controls.Add(splitPatientsCheck);

                // Setup remaining buttons
                this.burnButton.Text = LR.GetString("LR_BURN");
                this.burnButton.BackColor = GuiColors.ButtonBackColor;
                this.burnButton.ForeColor = GuiColors.ButtonForeColor;
                this.burnButton.Click += new EventHandler(this.burnButton_Click);
                GuiUtilities.SizeButton(this, this.burnButton);
                this.Controls.Add(this.burnButton);

                this.organizeButton.Text = LR.GetString("LR_ORGANIZE") + "...";
                this.organizeButton.BackColor = GuiColors.ButtonBackColor;
                this.organizeButton.ForeColor = GuiColors.ButtonForeColor;
                this.organizeButton.Click += new EventHandler(this.organizeButton_Click);
                GuiUtilities.SizeButton(this, this.organizeButton);
                this.Controls.Add(this.organizeButton);

                // Order matters: rows and burnJobs must exist, and the drive must be chosen,
                // before EnableBurnButtons evaluates selection, status and drive text.
                this.PopulateListView();
                this.LoadUserPreferences();
                this.EnableBurnButtons();
            }
            catch (Exception e)
            {
                log.Error("Initialize(): could not initialize. Error is " + e.Message);
            }
        }

        public void RefreshJobList()
        {
            this.PopulateListView();
        }

        /// <summary>
        /// Does nothing if the timer is null. PopulateListView may stop the timer again on its next
        /// run once no job is active.
        /// </summary>
        public void EnableRefreshTimer(bool enabled)
        {
            if (refreshTimer == null) { return; }
            if (enabled) 
            { 
                refreshTimer.Start(); 
            }
            else
            {
                refreshTimer.Stop();
            }
        }
		#endregion

        #region Cleanup

        /// <summary>
        /// Shutdown runs on both the disposing and non-disposing paths, before the components
        /// container and the base control are released.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            Shutdown();

            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Stops and disposes the timer, unhooks every handler wired in Initialize and in layout,
        /// and clears all event subscribers, so no callback reaches this control afterwards.
        /// </summary>
        private void Shutdown()
        {
            if (refreshTimer != null)
            {
                refreshTimer.Tick -= new EventHandler(this.RefreshButton_Tick);
                refreshTimer.Stop();
                refreshTimer.Dispose();
            }
            if (refreshButton != null) 
            {
                refreshButton.Click -= new EventHandler(this.RefreshButton_Tick);
            }
            if (lstVolumes != null) 
            {
                lstVolumes.SelectedIndexChanged -= new EventHandler(this.lstVolumes_SelectedIndexChanged);
            }
            if (deleteJobButton != null) 
            {
                deleteJobButton.Click -= new EventHandler(this.deleteJobButton_Click);
            }
            if (burnButton != null)
            {
                burnButton.Click -= new EventHandler(this.burnButton_Click);
            }
            if (organizeButton != null)
            {
                organizeButton.Click -= new EventHandler(this.organizeButton_Click);
            }
            if (localDrivesCombo != null)
            {
                localDrivesCombo.SelectedValueChanged -= new System.EventHandler(this.localDrivesCombo_SelectedValueChanged);
            }
            // Clears the remembered selection so nothing is reapplied after shutdown.
            if (selectedJobs != null) { selectedJobs = null; }
            this.Layout -= new System.Windows.Forms.LayoutEventHandler(this.CDJobManagerView_Layout);
            initiateBurnDelegate = null;
            initiateMediaOrganizationDelegate = null;
            initiateBurnWithPatientSplitDelegate = null;
        }

        #endregion

        #region Private methods

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// Lays out the controls from the current client size. For an 800x600 client the jobs group
        /// sits at (10,10) with size 780x360, and the list inside it is inset by 20 on each side.
        /// </summary>
        private void CDJobManagerView_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
        {
            jobManagerGroup.Location = new Point(10, 10);
            jobManagerGroup.Size = new Size(this.ClientSize.Width - 20, Convert.ToInt32(this.ClientSize.Height * 0.6));

            lstVolumes.Location = new Point(20, 40);
            // Leaves vertical room under the list for the Refresh and Delete row, which is placed
            // 10 pixels below the list's bottom.
            lstVolumes.Size = new Size(jobManagerGroup.ClientSize.Width - 40, jobManagerGroup.ClientSize.Height - deleteJobButton.Height - 60);

            this.refreshButton.Location = new Point(lstVolumes.Right - refreshButton.Width, lstVolumes.Bottom + 10);
            this.deleteJobButton.Location = new Point(refreshButton.Left - deleteJobButton.Width - 10, refreshButton.Top);

            // The media group takes a quarter of the width, 200 for an 800-wide client. Its height
            // follows the radios: the DVD radio sits 10 below the CD radio, and the group extends
            // 20 past the DVD radio.
            mediaGroup.Width = this.ClientSize.Width / 4;
            cdRadio.Location = new Point(10, 40);
            cdRadio.Width = mediaGroup.Width - 20;
            dvdRadio.Location = new Point(cdRadio.Left, cdRadio.Bottom + 10);
            dvdRadio.Width = cdRadio.Width;
            mediaGroup.Height = dvdRadio.Bottom + 20;

            localDrivesGroup.Location = new Point(jobManagerGroup.Left, jobManagerGroup.Bottom + 10);
            // The drives group copies the media group's size and sits 10 below the jobs group. The
            // media group is then placed 10 to its right on the same top line.
            localDrivesGroup.Size = new Size(mediaGroup.Width, mediaGroup.Height);
            Graphics g = CreateGraphics();
            SizeF size;
            try
            {
                // Measures the label plus three wide characters, so the checkbox is sized somewhat
                // wider than its text alone.
                size = g.MeasureString(splitPatientsCheck.Text + "WWW", splitPatientsCheck.Font);
                splitPatientsCheck.Size = new Size((int)size.Width, (int)size.Height + 3);
                splitPatientsCheck.Location = new Point(jobManagerGroup.Left, localDrivesGroup.Bottom + 10);
            }
            finally 
            { 
                if (g != null) { g.Dispose(); g = null;}
            }            

            // Layout fires repeatedly, so the handler is removed before it is added. This keeps
            // exactly one subscription instead of one per layout pass.
            localDrivesCombo.SelectedValueChanged -= new System.EventHandler(this.localDrivesCombo_SelectedValueChanged);
            localDrivesCombo.SelectedValueChanged += new System.EventHandler(this.localDrivesCombo_SelectedValueChanged);
            localDrivesCombo.Location = new Point(10, 40);
            localDrivesCombo.Width = localDrivesGroup.Width - 20;

            mediaGroup.Location = new Point(localDrivesGroup.Right + 10, localDrivesGroup.Top);

            // Burn aligns to the jobs group's right edge 20 below it, and Organize sits 10 to its
            // left.
            burnButton.Location = new Point(jobManagerGroup.Right - burnButton.Width, jobManagerGroup.Bottom + 20);
            organizeButton.Location = new Point(burnButton.Left - organizeButton.Width - 10, burnButton.Top);
        }

        /// <summary>
        /// Restores the sticky drive and media-type choices. It must run after PopulateBurnDrives
        /// has filled the combo.
        /// </summary>
        private void LoadUserPreferences()
        {
			// the sticky preferences are used for the burn-job path.
			log.Debug("LoadUserPreferences(): applying local burn sticky preferences");
            XmlElement prefDrive = UserPreferences.Get("zenlaDex-PreferencesImpaxCDExportDialogSticky", "LocalBurnDriveSelected", false);
			if (prefDrive != null)
			{
                // Uses exact string comparison. The first matching item is selected; if no item
                // matches, the fallback below applies.
                foreach (string drive in localDrivesCombo.Items)
                {
                    if (prefDrive.InnerText == drive)
                    {
                        localDrivesCombo.SelectedIndex = localDrivesCombo.Items.IndexOf(drive);
                        break;
                    }
                }
			}

			// just in case didn't select one above and there are entries...
			if (localDrivesCombo.Items.Count > 0 && localDrivesCombo.SelectedIndex < 0)
			{
				// Selects the first drive when no saved drive matched and the combo isn't empty.
				localDrivesCombo.SelectedIndex = 0;
			}

			// MediaIsCd (needed for organize)
            XmlElement prefMediaIsCd = UserPreferences.Get("zenlaDex-PreferencesImpaxCDExportDialogSticky", "MediaIsCd", true);
			// A missing or empty preference means CD.
			if (prefMediaIsCd == null || string.IsNullOrEmpty(prefMediaIsCd.InnerText))
			{
				mediaIsCd = true;  // default
			}
			else
			{
				// Convert.ToBoolean accepts "true" or "false" in any case, which is what
				// XmlConvert.ToString writes in organizeButton_Click. Any other text throws, and
				// Initialize's catch handles it.
				mediaIsCd = Convert.ToBoolean(prefMediaIsCd.InnerText);
			}
            // and restore radio buttons
			if (mediaIsCd) { cdRadio.Checked = true; }
			else { dvdRadio.Checked = true; }

        }

        /// <summary>
        /// Copies localDriveList into the combo. A null or empty list returns early, leaving the
        /// combo empty and its enabled state untouched.
        /// </summary>
        private void PopulateBurnDrives()
        {
            if (localDriveList == null || localDriveList.Count == 0) 
            { 
                log.Debug("PopulateBurnDrives(): could not find any recorders");
                return; 
            }
            localDrivesCombo.Items.Clear();
            foreach (string drive in localDriveList)
            {
                   localDrivesCombo.Items.Add(drive);
            }
            localDrivesCombo.Enabled = (localDrivesCombo.Items.Count > 0);
            log.Debug("PopulateBurnDrives(): found " + localDrivesCombo.Items.Count + " recorders");
        }

        /// <summary>
        /// Records the selection, updates Delete and the split-patients checkbox, then recomputes
        /// Burn and Organize. RefreshButton_Tick also calls it with null arguments.
        /// </summary>
        private void lstVolumes_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.selectedJobs = new int[this.lstVolumes.SelectedIndices.Count];
            this.lstVolumes.SelectedIndices.CopyTo(this.selectedJobs, 0);
            // Compares the raw job status exactly against "PROGRESS". A running job can't be
            // deleted, and no selection or an unmatched identifier also disables Delete.
            if (this.lstVolumes.SelectedItems.Count > 0 && GetSelectedJobStatus() != "PROGRESS")
            {
                deleteJobButton.Enabled = true;
            }
            else
            {
                deleteJobButton.Enabled = false;
            }
            if (this.lstVolumes.SelectedItems.Count > 0)
            {
                // Column 1 holds the patient name, to which PopulateListView appends "*" when the
                // job was flagged to split patients.
                string msg = this.lstVolumes.SelectedItems[0].SubItems[1].Text;
                if (!string.IsNullOrEmpty(msg))
                {
                    // Keeps only the last character. For a cell showing "NAME*" this gives "*",
                    // which enables the checkbox.
                    msg = msg.Substring(msg.Length - 1, 1);
                    if (msg.CompareTo("*") == 0)
                    {
                        if (!splitPatientsCheck.Enabled)
                        {
                            // On the switch to a split job, the checkbox gets back the value
                            // remembered from before it was disabled.
                            this.splitPatientsCheck.Checked = splitPatientsState;
                            this.splitPatientsCheck.Enabled = true;
                        }
                    }
                    else
                    {
                        if (splitPatientsCheck.Enabled)
                        {
                            // The current choice is saved before the checkbox is cleared, so
                            // moving back to a split job restores it.
                            splitPatientsState = splitPatientsCheck.Checked;
                            this.splitPatientsCheck.Checked = false;
                            this.splitPatientsCheck.Enabled = false;
                        }
                    }
                }
            }
            EnableBurnButtons();
        }

        /// <summary>
        /// Deletes the selected job through the controller and removes its row on success. No
        /// action is taken when nothing is selected.
        /// </summary>
        private void deleteJobButton_Click(object sender, System.EventArgs e)
        {
            if (this.lstVolumes.SelectedItems.Count > 0)
            {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                string identifier = this.lstVolumes.SelectedItems[0].Text;
                long jobRef = 0;
                // Looks up the job ref in the array cached by the last PopulateListView; the first
                // identifier match wins.
                foreach (BurnExportJob job in this.burnJobs)
                {
                    if (job.Identifier == identifier)
                    {
                        jobRef = job.BurnJobRef;
                        break;
                    }
                }
                // A ref of 0 means no cached job matched the identifier, so nothing is sent to the
                // controller.
                if (jobRef > 0)
                {
                    log.Debug("deleteJobButton_Click(): deleting cd burn job with identifier: " + identifier);
                    bool result = this.controller.DeleteJob(jobRef);
                    if (result)
                    {
                        log.Debug("deleteJobButton_Click(): job: " + identifier + " deleted successfully");
                        // Removes only the local row instead of refetching; the next refresh
                        // rebuilds the list from the controller anyway.
                        this.lstVolumes.SelectedItems[0].Remove();
                        selectedJobs = null;
                    }
                    else
                    {
                        log.Error("deleteJobButton_Click(): job: " + identifier + " not deleted successfully");
                    }
                }
                else
                {
                    log.Error("deleteJobButton_Click(): could not get job ref for identifier: " + identifier);
                }
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Shared by the timer, the Refresh button, and the Burn and Organize handlers. It rebuilds
        /// the rows, then reselects by saved position.
        /// </summary>
        private void RefreshButton_Tick(object sender, System.EventArgs e)
        {
            this.PopulateListView();
            if (selectedJobs != null)
            {
                foreach (int jobIndex in selectedJobs)
                {
                    // The bounds check is needed because the rebuilt list may be shorter.
                    // Reselection is by position, not identifier, so the row now at that position
                    // is selected.
                    if (jobIndex > -1 && jobIndex < this.lstVolumes.Items.Count)
                    {
                        this.lstVolumes.Focus();
                        this.lstVolumes.Items[jobIndex].Focused = true;
                        this.lstVolumes.Items[jobIndex].Selected = true;
                    }
                }
            }
            // Called explicitly so the buttons and checkbox are recomputed even when reselecting
            // raised no selection event or nothing was reselected.
            lstVolumes_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// Replaces all rows with a fresh controller fetch, formats each job, and stops the refresh
        /// timer once nothing is running.
        /// </summary>
        private void PopulateListView()
        {
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            // Starts true and is cleared by any job whose status is PROGRESS.
            bool nonActiveJobsFound = true;
            this.lstVolumes.Items.Clear();
            this.burnJobs = this.controller.GetBurnExportJobs();
            if (this.burnJobs != null)
            {
                foreach (BurnExportJob job in this.burnJobs)
                {
                    ListViewItem item = new ListViewItem();
                    item.Text = job.Identifier;
                    ListViewItem.ListViewSubItemCollection items = item.SubItems;
                    
                    string errorMessage = job.ErrorMessage ?? "";
                    string lastName = "";
                    bool splitPatients = false;
                    string message = "";
                    try
                    {
                        // The job's ErrorMessage is split on '|'. For "NAME|true|text" this gives
                        // the formatted NAME plus "*" and the message "text". An empty string
                        // yields one empty field, so the name is formatted from "" and the message
                        // stays "".
                        string[] errorList = errorMessage.Split(new Char[] { '|' });
                        if (errorList.Length > 0) { lastName = Utilities.FormatName(errorList[0]); }
                        // A second field that isn't a boolean throws. The name already set is kept
                        // without "*", and the message stays empty.
                        if (errorList.Length > 1) { splitPatients = Convert.ToBoolean(errorList[1], CultureInfo.InvariantCulture); }
                        if (splitPatients) { lastName += "*"; }
                        message = ((errorList.Length > 2) ? errorList[2] : "");
                    }
                    catch (Exception ex) 
                    { 
                        log.Error("PopulateListView(): could not parse job message", ex);
                    }

                    string status = job.Status;
                    // Known statuses are matched case-insensitively and shown as localized text;
                    // any other status is shown as returned.
                    if (string.Compare(job.Status, "PREPARED", true, CultureInfo.InvariantCulture) == 0)
                    {
                        status = LR.GetString("LR_PREPARED");
                    }
                    else if (string.Compare(job.Status, "ERROR", true, CultureInfo.InvariantCulture) == 0)
                    {
                        status = LR.GetString("LR_ERROR");
                    }
                    else if (string.Compare(job.Status, "PROGRESS", true, CultureInfo.InvariantCulture) == 0)
                    {
                        status = LR.GetString("LR_JOB_STATUS_PROGRESS");
                        nonActiveJobsFound = false;
                    }
                    // The order must match the columns added in Initialize: name, status, size in
                    // MB to one decimal, then message.
                    items.AddRange(new string[] { lastName, status, Utilities.FormatBytesToMB(job.TotalJobSize, 1), message });
                    this.lstVolumes.Items.Add(item);
                }
                bool burnProcRunning = false;
                // A failed process check is logged and treated as no burn process running.
                try { burnProcRunning = Utilities.IsProcessRunning(BurnProcessName); }
                catch (Exception ee) { log.Debug(string.Format("{0} Problem found while preparing local job.", "PopulateListView(): "), ee); }
                // The timer stops only when no job is in progress, no burn process is found and no
                // volume download is active. A null job array skips this check and leaves the
                // timer as it was.
                if (nonActiveJobsFound && !burnProcRunning && !this.controller.VolumeDownloadInProgress)
                {
                    this.refreshTimer.Stop();
                }
            }
            foreach (ColumnHeader ch in lstVolumes.Columns) { ch.Width = -2; }
            lstVolumes.Refresh();
            // Rebuilding the rows loses the selection, so Delete is disabled until a row is
            // selected again.
            if (this.lstVolumes.SelectedItems.Count <= 0)
            {
                this.deleteJobButton.Enabled = false;
            }
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }

		/// <summary>
		/// Returns the ref key from the job currently selected in the list
		/// </summary>
		private long GetSelectedJobRef()
		{
			long selectedJobRef = 0;

			if (this.lstVolumes.SelectedItems.Count > 0)
			{
				string identifier = this.lstVolumes.SelectedItems[0].Text;
				// Searches the cached array from the last PopulateListView. A duplicate identifier
				// resolves to its first occurrence.
				foreach (BurnExportJob job in this.burnJobs)
				{
					if (job.Identifier == identifier)
					{
                        selectedJobRef = job.BurnJobRef;
						break;
					}
				}
			}
			return selectedJobRef;
		}

        /// <summary>
        /// Returns the job's raw status string rather than the localized display text, or "" when
        /// no row is selected or no job matches.
        /// </summary>
        private string GetSelectedJobStatus()
        {
            string status = "";
            if (this.lstVolumes.SelectedItems.Count > 0)
            {
                string identifier = this.lstVolumes.SelectedItems[0].Text;
                foreach (BurnExportJob job in this.burnJobs)
                {
                    if (job.Identifier == identifier)
                    {
                        status = job.Status;
                        break;
                    }
                }
            }
            return status;
        }

		/// <summary>
		/// Refreshes, refuses to start while a burn or download is active, stores the split choice,
		/// and raises the split or plain burn event for the selected job.
		/// </summary>
		private void burnButton_Click(object sender, System.EventArgs e)
		{
            // Refreshing first makes the selection, status and button states reflect the current
            // job list before anything starts.
            this.RefreshButton_Tick(null, null);
            bool burnProcRunning = false;
            // If the process check itself fails, an error dialog is shown and the burn is
            // abandoned rather than assuming nothing is running.
            try { burnProcRunning = Utilities.IsProcessRunning(BurnProcessName); }
            catch (Exception) 
            { 
                GenericDialog.Show(this,
                                   LR.GetString("LR_BURN_JOB_IN_PROGRESS_CHECK_ERROR"),
                                   LR.GetString("LR_ERROR"),
                                   GenericDialog.GenericDialogButtons.OK,
                                   MessageBoxIcon.Error);
                return;
            }
            if (burnProcRunning || this.controller.VolumeDownloadInProgress)
            {
                GenericDialog.Show(this,
                                   LR.GetString("LR_BURN_JOB_IN_PROGRESS_WARNING"),
                                   LR.GetString("LR_INFORMATION"),
                                   GenericDialog.GenericDialogButtons.OK,
                                   MessageBoxIcon.Information);
                return;
            }
            if (this.lstVolumes.SelectedItems.Count > 0)
            {
                // us the "sticky" preferences so they get picked up by the burn program
                UserPreferences.Set("zenlaDex-PreferencesImpaxCDExportDialogSticky",
                                    "SplitPatients",
                                    XmlConvert.ToString(splitPatientsCheck.Checked),
                                    false);
                // The checkbox decides which event fires; each fires only when it has subscribers.
                if (splitPatientsCheck.Checked)
                {
                    if (initiateBurnWithPatientSplitDelegate != null)
                    {
                        initiateBurnWithPatientSplitDelegate(this);
                    }
                }
                else
                {
                    if (initiateBurnDelegate != null)
                    {
                        initiateBurnDelegate(this);
                    }
                }
                // Starts the timer so the list keeps updating while the burn runs.
                // PopulateListView stops it again once everything is idle.
                this.EnableRefreshTimer(true);
            }
		}

        /// <summary>
        /// Follows the same refresh and busy checks as Burn, then stores the media type and split
        /// choice and raises the organization event.
        /// </summary>
        private void organizeButton_Click(object sender, System.EventArgs e)
        {
            this.RefreshButton_Tick(null, null);
            bool burnProcRunning = false;
            try { burnProcRunning = Utilities.IsProcessRunning(BurnProcessName); }
            catch (Exception) 
            {
                GenericDialog.Show(this,
                                   LR.GetString("LR_BURN_JOB_IN_PROGRESS_CHECK_ERROR"),
                                   LR.GetString("LR_ERROR"),
                                   GenericDialog.GenericDialogButtons.OK,
                                   MessageBoxIcon.Error);
                return;
            }
            if (burnProcRunning || this.controller.VolumeDownloadInProgress)
            {
                GenericDialog.Show(this,
                                   LR.GetString("LR_BURN_JOB_IN_PROGRESS_WARNING"),
                                   LR.GetString("LR_INFORMATION"),
                                   GenericDialog.GenericDialogButtons.OK,
                                   MessageBoxIcon.Information);
                return;
            }
            // Unlike Burn, the preferences are written only when an organization subscriber exists
            // and a row is selected.
            if (this.lstVolumes.SelectedItems.Count > 0 && initiateMediaOrganizationDelegate != null)
            {
                // MediaIsCd reads the CD radio, so this stores the choice currently shown on
                // screen.
                UserPreferences.Set("zenlaDex-PreferencesImpaxCDExportDialogSticky",
                                    "MediaIsCd",
                                    XmlConvert.ToString(MediaIsCd),
                                    true);
                // use the "sticky" preferences so they get picked up by the burn program
                UserPreferences.Set("zenlaDex-PreferencesImpaxCDExportDialogSticky",
                                    "SplitPatients",
                                    XmlConvert.ToString(splitPatientsCheck.Checked),
                                    false);
                initiateMediaOrganizationDelegate(this);
            }
        }

        /// <summary>
        /// Changing the drive can enable or disable Burn and Organize, since both need a non-blank
        /// drive.
        /// </summary>
        private void localDrivesCombo_SelectedValueChanged(object sender, System.EventArgs e)
        {
            EnableBurnButtons();
        }

        /// <summary>
        /// Enables Burn and Organize together. Both need a non-blank drive and a selected job whose
        /// raw status is exactly "PREPARED"; otherwise both are disabled.
        /// </summary>
        private void EnableBurnButtons()
        {
            if (localDrivesCombo.Text.Trim() != "" &&
                this.lstVolumes.SelectedItems.Count > 0 &&
                GetSelectedJobStatus() == "PREPARED")

            {
                burnButton.Enabled = true;
                organizeButton.Enabled = true;
            }
            else
            {
                burnButton.Enabled = false;
                organizeButton.Enabled = false;
            }
        }
	#endregion
	}
}
