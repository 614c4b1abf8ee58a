/*
 * Shows a configuration page with three log-level combo boxes (client, image viewer and timing), a
 * note label and a button for viewing log files, all kept in step with a StationConfigDetailsModel
 * taken from the data source. Initialize must run after construction: it casts the data source,
 * subscribes to the model's three change events, titles and styles the controls and binds each
 * combo to its model list, and only after that does RedrawView lay anything out. Combo selections
 * are written into the model, and the model's change events move each combo to the matching index.
 * ShutDown removes both directions of wiring and disposes the controls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.Framework;
using log4net;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.ConfigArea
{
	public class GeneralLogPageView : BaseConfigDetailsPageView
	{
		#region Private declarations
		/// <summary>
		/// Gates RedrawView: it becomes true only at the end of a successful Initialize and false
		/// again at the start of ShutDown, so layout passes before setup or during teardown do
		/// nothing while fields may still be unbound or null.
		/// </summary>
		private bool initialized = false;
		private ConfigComboBox logLevelConfigCombo;
		private ConfigComboBox imageViewerLogLevelConfigCombo;
		private ConfigComboBox timingLogLevelConfigCombo;
		private FolderBrowserDialog folderBrowserDialog;
		private Label labelNote;
		private Button viewLogFilesButton;
		/// <summary>
		/// Set from the data source in Initialize; it is null before that, after a failed cast and
		/// after ShutDown.
		/// </summary>
		private StationConfigDetailsModel stationConfigDetailsModel;
		#endregion

		#region Event declarations  
		/// <summary>
		/// Raised by the view-log-files button with this view as sender and null event args; the
		/// subscriber list is cleared in Dispose.
		/// </summary>
		public event EventHandler OnViewLogFiles;
		#endregion

		#region Constructors

		public GeneralLogPageView()
		{
			InitializeComponent();
		}

		public GeneralLogPageView(object dataSource)
			: base(dataSource)
		{
			InitializeComponent();
		}

		#endregion

		#region Protected methods
		/// <summary>
		/// Returns false, with nothing subscribed and initialized left false, when the base setup
		/// fails or the data source is not a StationConfigDetailsModel.
		/// </summary>
		public override bool Initialize()
		{
			// Initialize base class first
			if (!base.Initialize())
			{
                log.Error("Initialize: call to base.Initialize() failed");
				return false;
			}
			this.stationConfigDetailsModel = this.dataSource as StationConfigDetailsModel;
			if (this.stationConfigDetailsModel == null)
			{
                log.Error("Initialize: station config details model is null, cannot continue");
				return false;
			}

			// ShutDown removes these with new delegates to the same methods, which works because
			// delegate removal matches on target and method.
			this.stationConfigDetailsModel.LogLevelChanged += new EventHandler(stationConfigDetailsModel_LogLevelChanged);
			this.stationConfigDetailsModel.ImageViewerLogLevelChanged += new EventHandler(stationConfigDetailsModel_ImageViewerLogLevelChanged);
			this.stationConfigDetailsModel.TimingLogLevelChanged += new EventHandler(stationConfigDetailsModel_TimingLogLevelChanged);

			this.Dock = DockStyle.Fill;

			this.logLevelConfigCombo.BackColor = GuiColors.ConfigAreaBackground;
			this.logLevelConfigCombo.ConfigTitle = LR.GetString("LR_CLIENT_LOG_LEVEL") + ":";
			this.imageViewerLogLevelConfigCombo.BackColor = GuiColors.ConfigAreaBackground;
			this.imageViewerLogLevelConfigCombo.ConfigTitle = LR.GetString("LR_IMAGE_VIEWER_LOG_LEVEL") + ":";
			this.timingLogLevelConfigCombo.BackColor = GuiColors.ConfigAreaBackground;
			this.timingLogLevelConfigCombo.ConfigTitle = LR.GetString("LR_TIMING_LOG_LEVEL") + ":";

			this.labelNote.Text = LR.GetString("LR_LOG_PATH_NOTE");
			this.labelNote.BackColor = GuiColors.ConfigAreaBackground;
			this.labelNote.ForeColor = GuiColors.ConfigAreaRegularTextColor;

			this.viewLogFilesButton.Click += new EventHandler(viewLogFilesButton_Click);
			this.viewLogFilesButton.Text = LR.GetString("LR_VIEW_LOG_FILES");
			this.viewLogFilesButton.BackColor = GuiColors.ButtonBackColor;
			this.viewLogFilesButton.ForeColor = GuiColors.ButtonForeColor;
			GuiUtilities.SizeButton(this, this.viewLogFilesButton);

			// The member names refer to properties of the list items; the change handlers read
			// ValueMember back from the selected ConfigListItem.
			this.logLevelConfigCombo.DataSource = this.stationConfigDetailsModel.LogLevelDataSource;
			this.logLevelConfigCombo.DisplayMember = "DisplayMember";
			this.logLevelConfigCombo.ValueMember = "ValueMember";
			this.imageViewerLogLevelConfigCombo.DataSource = this.stationConfigDetailsModel.ImageViewerLogLevelDataSource;
			this.imageViewerLogLevelConfigCombo.DisplayMember = "DisplayMember";
			this.imageViewerLogLevelConfigCombo.ValueMember = "ValueMember";
			this.timingLogLevelConfigCombo.DataSource = this.stationConfigDetailsModel.TimingLogLevelDataSource;
			this.timingLogLevelConfigCombo.DisplayMember = "DisplayMember";
			this.timingLogLevelConfigCombo.ValueMember = "ValueMember";
			
			this.initialized = true;

			return true;
		}

		/// <summary>
		/// Clearing the event after the base dispose drops this view's references to its
		/// subscribers.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (disposing)
			{
				this.OnViewLogFiles = null;
			}
		}
		/// <summary>
		/// The flag is cleared first so no layout runs on half-torn-down controls, and handlers are
		/// detached before the controls are disposed. Any exception goes to the shared shutdown
		/// handler, which means base.ShutDown is skipped if an earlier step throws.
		/// </summary>
		public override void ShutDown()
		{
			try
			{
				this.initialized = false;

				if (this.stationConfigDetailsModel != null)
				{
					this.stationConfigDetailsModel.LogLevelChanged -= new EventHandler(stationConfigDetailsModel_LogLevelChanged);
					this.stationConfigDetailsModel.ImageViewerLogLevelChanged -= new EventHandler(stationConfigDetailsModel_ImageViewerLogLevelChanged);
					this.stationConfigDetailsModel.TimingLogLevelChanged -= new EventHandler(stationConfigDetailsModel_TimingLogLevelChanged);
				}

				if (this.logLevelConfigCombo != null)
				{
					// These combo subscriptions were made in InitializeComponent, so they exist
					// even when Initialize failed.
					this.logLevelConfigCombo.configValueChangedEvent -= new ConfigComboBox.ConfigValueChangedEvent(logLevelConfigCombo_configValueChangedEvent);
				}
				if (this.imageViewerLogLevelConfigCombo != null)
				{
					this.imageViewerLogLevelConfigCombo.configValueChangedEvent -= new ConfigComboBox.ConfigValueChangedEvent(imageViewerLogLevelConfigCombo_configValueChangedEvent);
				}
				if (this.timingLogLevelConfigCombo != null)
				{
					this.timingLogLevelConfigCombo.configValueChangedEvent -= new ConfigComboBox.ConfigValueChangedEvent(timingLogLevelConfigCombo_configValueChangedEvent);
				}

				if (this.logLevelConfigCombo != null)
				{
					this.logLevelConfigCombo.Dispose();
				}
				if (this.imageViewerLogLevelConfigCombo != null)
				{
					this.imageViewerLogLevelConfigCombo.Dispose();
				}
				if (this.timingLogLevelConfigCombo != null)
				{
					this.timingLogLevelConfigCombo.Dispose();
				}
				if (this.folderBrowserDialog != null)
				{
					this.folderBrowserDialog.Dispose();
				}

				this.logLevelConfigCombo = null;
				this.imageViewerLogLevelConfigCombo = null;
				this.timingLogLevelConfigCombo = null;
				this.folderBrowserDialog = null;
				this.stationConfigDetailsModel = null;

				base.ShutDown();
			}
			catch (Exception ex)
			{
				ConfigAreaHelper.HandleShutDownException(ex);
			}
		}
		protected override void LayoutChildControls()
		{
			base.LayoutChildControls();

			this.RedrawView();
		}
		#endregion Protected methods

		#region Private methods

		/// <summary>
		/// Stacks the combos 10 px apart from (10, 10), each as wide as panelLeft minus its left
		/// edge minus a 25 px margin: with panelLeft at 638 wide, 638 - 10 - 25 = 603.
		/// </summary>
		private void RedrawView()
		{
			if (!this.initialized) return;

			this.SuspendLayout();

			this.logLevelConfigCombo.Location = new Point(10, 10);
			this.logLevelConfigCombo.Size = new Size(this.panelLeft.Width - this.logLevelConfigCombo.Left - 25, ConfigAreaHelper.ControlHeight(this.logLevelConfigCombo));

			this.imageViewerLogLevelConfigCombo.Location = new Point(10, this.logLevelConfigCombo.Bottom + 10);
			this.imageViewerLogLevelConfigCombo.Size = new Size(this.panelLeft.Width - this.imageViewerLogLevelConfigCombo.Left - 25, ConfigAreaHelper.ControlHeight(this.imageViewerLogLevelConfigCombo));
			this.timingLogLevelConfigCombo.Location = new Point(10, this.imageViewerLogLevelConfigCombo.Bottom + 10);
			this.timingLogLevelConfigCombo.Size = new Size(this.panelLeft.Width - this.timingLogLevelConfigCombo.Left - 25, ConfigAreaHelper.ControlHeight(this.timingLogLevelConfigCombo));

			this.labelNote.Location = new Point(10, this.timingLogLevelConfigCombo.Bottom + 20);
			// The note gets twice the helper's control height so two lines of text fit.
			this.labelNote.Size = new Size(this.panelLeft.Width - this.labelNote.Left - 25, (int)(ConfigAreaHelper.ControlHeight(this.labelNote) * 2));

			// Button and note share one spot; the LogLevelChanged handler makes only one of them
			// visible.
			this.viewLogFilesButton.Location = this.labelNote.Location;

			// All three panels take the note's bottom plus 40 px, e.g. a note ending at 180 gives
			// panels 220 high.
			int height = this.labelNote.Bottom + 40;
			this.panelLeft.Height = height;
			this.panelRight.Height = height;
			this.panelMain.Height = height;

			this.ResumeLayout();
		}

		/// <summary>
		/// Creates the child controls, adds them to panelLeft and wires each combo's value-changed
		/// handler; the positions and sizes here are replaced by RedrawView once initialized.
		/// </summary>
		private void InitializeComponent()
		{
			this.logLevelConfigCombo = new ConfigComboBox();
			this.imageViewerLogLevelConfigCombo = new ConfigComboBox();
			this.timingLogLevelConfigCombo = new ConfigComboBox();
			this.folderBrowserDialog = new FolderBrowserDialog();
			this.labelNote = new Label();
			this.viewLogFilesButton = new Button();

			this.panelMain.SuspendLayout();
			this.panelLeft.SuspendLayout();
			((ISupportInitialize)(this.errorProvider)).BeginInit();
			SuspendLayout();
			// 
			// panelMain
			// 
			this.panelMain.Size = new System.Drawing.Size(1200, 667);
			// 
			// panelLeft
			// 
			this.panelLeft.Controls.Add(this.timingLogLevelConfigCombo);
			this.panelLeft.Controls.Add(this.logLevelConfigCombo);
			this.panelLeft.Controls.Add(this.imageViewerLogLevelConfigCombo);
			this.panelLeft.Controls.Add(this.viewLogFilesButton);
			this.panelLeft.Controls.Add(this.labelNote);
			this.panelLeft.Size = new System.Drawing.Size(638, 212);
			// 
			// panelRight
			// 
			this.panelRight.Location = new System.Drawing.Point(1195, 0);
			this.panelRight.Size = new System.Drawing.Size(638, 212);
			// 
			// logLevelConfigCombo
			// 
			this.logLevelConfigCombo.ComboBoxEnabled = true;
			this.logLevelConfigCombo.ConfigSelectedIndex = -1;
			this.logLevelConfigCombo.ConfigText = "";
			this.logLevelConfigCombo.ConfigTitle = "";
			this.logLevelConfigCombo.ConfigToolTipText = "";
			this.logLevelConfigCombo.DataSource = null;
			this.logLevelConfigCombo.DisplayMember = "";
			this.logLevelConfigCombo.Location = new System.Drawing.Point(12, 16);
			this.logLevelConfigCombo.Name = "logLevelConfigCombo";
			this.logLevelConfigCombo.SelectedItem = null;
			this.logLevelConfigCombo.SelectedValue = null;
			this.logLevelConfigCombo.Size = new System.Drawing.Size(607, 46);
			this.logLevelConfigCombo.TabIndex = 1;
			this.logLevelConfigCombo.ValueMember = "";
			this.logLevelConfigCombo.configValueChangedEvent += new ZenlaDex.ConfigArea.ConfigComboBox.ConfigValueChangedEvent(this.logLevelConfigCombo_configValueChangedEvent);
			// 
			// imageViewerLogLevelConfigCombo
			// 
			this.imageViewerLogLevelConfigCombo.ComboBoxEnabled = true;
			this.imageViewerLogLevelConfigCombo.ConfigSelectedIndex = -1;
			this.imageViewerLogLevelConfigCombo.ConfigText = "";
			this.imageViewerLogLevelConfigCombo.ConfigTitle = "";
			this.imageViewerLogLevelConfigCombo.ConfigToolTipText = "";
			this.imageViewerLogLevelConfigCombo.DataSource = null;
			this.imageViewerLogLevelConfigCombo.DisplayMember = "";
			this.imageViewerLogLevelConfigCombo.Location = new System.Drawing.Point(12, 16);
			this.imageViewerLogLevelConfigCombo.Name = "imageViewerLogLevelConfigCombo";
			this.imageViewerLogLevelConfigCombo.SelectedItem = null;
			this.imageViewerLogLevelConfigCombo.SelectedValue = null;
			this.imageViewerLogLevelConfigCombo.Size = new System.Drawing.Size(607, 46);
			this.imageViewerLogLevelConfigCombo.TabIndex = 1;
			this.imageViewerLogLevelConfigCombo.ValueMember = "";
			this.imageViewerLogLevelConfigCombo.configValueChangedEvent += new ZenlaDex.ConfigArea.ConfigComboBox.ConfigValueChangedEvent(this.imageViewerLogLevelConfigCombo_configValueChangedEvent);
			// 
			// timingLogLevelConfigCombo
			// 
			this.timingLogLevelConfigCombo.ComboBoxEnabled = true;
			this.timingLogLevelConfigCombo.ConfigSelectedIndex = -1;
			this.timingLogLevelConfigCombo.ConfigText = "";
			this.timingLogLevelConfigCombo.ConfigTitle = "";
			this.timingLogLevelConfigCombo.ConfigToolTipText = "";
			this.timingLogLevelConfigCombo.DataSource = null;
			this.timingLogLevelConfigCombo.DisplayMember = "";
			this.timingLogLevelConfigCombo.Location = new System.Drawing.Point(12, 68);
			this.timingLogLevelConfigCombo.Name = "timingLogLevelConfigCombo";
			this.timingLogLevelConfigCombo.SelectedItem = null;
			this.timingLogLevelConfigCombo.SelectedValue = null;
			this.timingLogLevelConfigCombo.Size = new System.Drawing.Size(607, 46);
			this.timingLogLevelConfigCombo.TabIndex = 2;
			this.timingLogLevelConfigCombo.ValueMember = "";
			this.timingLogLevelConfigCombo.configValueChangedEvent += new ZenlaDex.ConfigArea.ConfigComboBox.ConfigValueChangedEvent(this.timingLogLevelConfigCombo_configValueChangedEvent);
			// 
			// labelNote
			// 
			this.labelNote.Location = new System.Drawing.Point(12, 132);
			this.labelNote.Name = "labelNote";
			this.labelNote.TabIndex = 4;
			// 
			// GeneralLogPageView
			// 
			this.Name = "GeneralLogPageView";
			this.Size = new System.Drawing.Size(1200, 667);
			this.panelMain.ResumeLayout(false);
			this.panelLeft.ResumeLayout(false);
			((ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Pushes the chosen item's value into the model as a string; EndCurrentEdit runs even when
		/// nothing is selected.
		/// </summary>
		void logLevelConfigCombo_configValueChangedEvent(object sender)
		{
			if (this.logLevelConfigCombo.SelectedItem != null)
			{
				ConfigListItem cfgItem = this.logLevelConfigCombo.SelectedItem as ConfigListItem;
				if (cfgItem != null)
				{
					string valueMember = cfgItem.ValueMember as string;
					this.stationConfigDetailsModel.LogLevel = valueMember;
				}
			}
			this.EndCurrentEdit();
		}

		void imageViewerLogLevelConfigCombo_configValueChangedEvent(object sender)
		{
			if (this.imageViewerLogLevelConfigCombo.SelectedItem != null)
			{
				ConfigListItem cfgItem = this.imageViewerLogLevelConfigCombo.SelectedItem as ConfigListItem;
				if (cfgItem != null)
				{
					string valueMember = cfgItem.ValueMember as string;

					this.stationConfigDetailsModel.ImageViewerLogLevel = valueMember;
				}
			}
			this.EndCurrentEdit();
		}

		void timingLogLevelConfigCombo_configValueChangedEvent(object sender)
		{
			if (this.timingLogLevelConfigCombo.SelectedItem != null)
			{
				ConfigListItem cfgItem = this.timingLogLevelConfigCombo.SelectedItem as ConfigListItem;
				if (cfgItem != null)
				{
					// The timing level is an int in the model, so the value is unboxed with a
					// cast, which throws if the item holds anything other than a boxed int.
					int valueMember = (int)cfgItem.ValueMember;

					this.stationConfigDetailsModel.TimingLogLevel = valueMember;
				}
			}
			this.EndCurrentEdit();
		}

		/// <summary>
		/// Moves the combo to the index the model finds for its current log level. The button is
		/// shown only when the model reports the current station, otherwise the path note is shown
		/// instead.
		/// </summary>
		void stationConfigDetailsModel_LogLevelChanged(object sender, EventArgs e)
		{
			this.logLevelConfigCombo.ConfigSelectedIndex = this.stationConfigDetailsModel.FindDataSourceIndex(this.stationConfigDetailsModel.LogLevelDataSource, this.stationConfigDetailsModel.LogLevel);

			if (this.stationConfigDetailsModel.IsCurrentStation())
			{
				this.viewLogFilesButton.Visible = true;
				this.labelNote.Visible = false;
			}
			else
			{
				this.viewLogFilesButton.Visible = false;
				this.labelNote.Visible = true;
			}
		}

		/// <summary>
		/// Same model-to-combo sync as for the client log level, without touching button or note.
		/// </summary>
		void stationConfigDetailsModel_ImageViewerLogLevelChanged(object sender, EventArgs e)
		{
			this.imageViewerLogLevelConfigCombo.ConfigSelectedIndex = this.stationConfigDetailsModel.FindDataSourceIndex(this.stationConfigDetailsModel.ImageViewerLogLevelDataSource, this.stationConfigDetailsModel.ImageViewerLogLevel);
		}

		void stationConfigDetailsModel_TimingLogLevelChanged(object sender, EventArgs e)
		{
			this.timingLogLevelConfigCombo.ConfigSelectedIndex = this.stationConfigDetailsModel.FindDataSourceIndex(this.stationConfigDetailsModel.TimingLogLevelDataSource, this.stationConfigDetailsModel.TimingLogLevel);
		}

		/// <summary>
		/// Does nothing when no one has subscribed; subscribers receive null event args.
		/// </summary>
		void viewLogFilesButton_Click(object sender, EventArgs e)
		{
			if (this.OnViewLogFiles != null)
			{
				this.OnViewLogFiles(this, null);
			}
		}
		#endregion Private methods

		/// <summary>
		/// Logger named with the full type name as a literal string.
		/// </summary>
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.ConfigArea.GeneralLogPageView");
	}
}
