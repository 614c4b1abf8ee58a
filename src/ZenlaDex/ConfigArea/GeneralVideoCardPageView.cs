/*
 * Shows one DirectX acceleration setting on the left panel of a config details page, as a track
 * bar with a heading label above it and a localized description below it. Initialize styles the
 * labels, fills in the description and binds the track bar's Value to the data source's
 * DirectXUtilization. Initialize must succeed before RedrawView does anything, because RedrawView
 * checks the initialized flag. Moving the track bar rewrites the description, stores the value in
 * the model, and lays out the description and panel heights again. ShutDown clears the flag,
 * detaches the handler and disposes the track bar.
 */
using System;
using System.Windows.Forms;

using log4net;

using ZenlaDex.LanguageResources;
using ZenlaDex.Framework;

namespace ZenlaDex.ConfigArea
{
	public class GeneralVideoCardPageView : BaseConfigDetailsPageView
	{
		/// <summary>
		/// Set only at the end of a successful Initialize and cleared in ShutDown. RedrawView
		/// returns early while it is false, so layout never touches unstyled controls, or the track
		/// bar after ShutDown has disposed it and set it to null.
		/// </summary>
		private bool initialized = false;

		private System.Windows.Forms.Label directXDescriptionLabel;
		private System.Windows.Forms.TrackBar directXTrackBar;
		private System.Windows.Forms.Label directXUtilizationLabel;
		private StationConfigDetailsModel stationConfigDetailsModel = null;

		private System.ComponentModel.Container components = null;

		public GeneralVideoCardPageView()
		{
			InitializeComponent();
		}

		public GeneralVideoCardPageView(object dataSource)
			: base(dataSource)
		{
			InitializeComponent();

			Dock = DockStyle.Fill;
		}


		public override bool Initialize()
		{
			if (!base.Initialize())
			{
				log.Error("Initialize(): call to base.Initialize() failed");
				return false;
			}

			// This is a direct cast, so a dataSource of another type throws here, while a null one
			// reaches the check below.
			stationConfigDetailsModel = (StationConfigDetailsModel)dataSource;

			if (stationConfigDetailsModel == null)
			{
				log.Error("Initialize(): station config details model is null, cannot continue");
				return false;
			}

			directXUtilizationLabel.BackColor = GuiColors.ConfigAreaBackground;
			directXUtilizationLabel.ForeColor = GuiColors.ConfigAreaRegularTextColor;
			directXUtilizationLabel.Text = LR.GetString("LR_DIRECTX_ACCELERATION") + ":";

			directXDescriptionLabel.BackColor = GuiColors.ConfigAreaBackground;
			directXDescriptionLabel.ForeColor = GuiColors.ConfigAreaRegularTextColor;

			// Reads the track bar's value at this point; later changes reach the description
			// through directXTrackBar_ValueChanged.
			UpdateDirectXLabelDescription();

			directXTrackBar.DataBindings.Add("Value", dataSource, "DirectXUtilization");
			
			initialized = true;

			return true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		 
		#region Generic GUI Code

		public override void ShutDown()
		{
			try
			{
				initialized = false;

				if (directXTrackBar != null)
					directXTrackBar.ValueChanged -= new System.EventHandler(this.directXTrackBar_ValueChanged);

				if (directXTrackBar != null)
					directXTrackBar.Dispose();

				directXTrackBar = null;

				stationConfigDetailsModel = null;

				base.ShutDown();
			}
			catch (Exception e)
			{
				ConfigAreaHelper.HandleShutDownException(e);
			}
		}

		protected override void LayoutChildControls()
		{
			base.LayoutChildControls();

			RedrawView();
		}

		private void RedrawView()
		{
			if (initialized == false)
				return;

			SuspendLayout();

			directXUtilizationLabel.Top = 10;
			directXUtilizationLabel.Left = 10;
			// Controls are stacked 10 pixels apart with a 10-pixel margin on each side; for
			// example, a 623-wide panelLeft gives controls 603 pixels wide.
			directXUtilizationLabel.Width = panelLeft.Width - directXUtilizationLabel.Left * 2;
			directXUtilizationLabel.Height = ConfigAreaHelper.ControlHeight(directXUtilizationLabel);

			directXTrackBar.Top = directXUtilizationLabel.Bottom + 10;
			directXTrackBar.Left = 10;
			directXTrackBar.Width = panelLeft.Width - directXTrackBar.Left * 2;
			directXTrackBar.Height = ConfigAreaHelper.ControlHeight(directXTrackBar);

			RedrawDirectXDescription();

			RedrawHeight();

			ResumeLayout();
		}

		private void RedrawDirectXDescription()
		{
			directXDescriptionLabel.Top = directXTrackBar.Bottom + 10;
			directXDescriptionLabel.Left = 10;
			directXDescriptionLabel.Width = panelLeft.Width - directXDescriptionLabel.Left * 2;
			directXDescriptionLabel.Height = ConfigAreaHelper.ControlHeight(directXDescriptionLabel);
		}

		private void RedrawHeight()
		{
			// All three panels end at the description label's bottom, so the page height follows
			// the length of the description text.
			panelLeft.Height = directXDescriptionLabel.Bottom;
			panelRight.Height = directXDescriptionLabel.Bottom;
			panelMain.Height = directXDescriptionLabel.Bottom;
		}
		#endregion

		private void InitializeComponent()
		{
			this.directXDescriptionLabel = new System.Windows.Forms.Label();
			this.directXTrackBar = new System.Windows.Forms.TrackBar();
			this.directXUtilizationLabel = new System.Windows.Forms.Label();
			this.panelLeft.SuspendLayout();
			this.panelRight.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.directXTrackBar)).BeginInit();
			// 
			// panelMain
			// 
			this.panelMain.Name = "panelMain";
			this.panelMain.Size = new System.Drawing.Size(1246, 834);
			// 
			// panelLeft
			// 
			this.panelLeft.Controls.Add(this.directXDescriptionLabel);
			this.panelLeft.Controls.Add(this.directXTrackBar);
			this.panelLeft.Controls.Add(this.directXUtilizationLabel);
			this.panelLeft.Name = "panelLeft";
			this.panelLeft.Size = new System.Drawing.Size(623, 200);
			// 
			// panelRight
			// 
			this.panelRight.Location = new System.Drawing.Point(623, 0);
			this.panelRight.Name = "panelRight";
			this.panelRight.Size = new System.Drawing.Size(623, 200);
			// 
			// directXDescriptionLabel
			// 
			this.directXDescriptionLabel.Location = new System.Drawing.Point(16, 84);
			this.directXDescriptionLabel.Name = "directXDescriptionLabel";
			this.directXDescriptionLabel.Size = new System.Drawing.Size(594, 100);
			this.directXDescriptionLabel.TabIndex = 5;
			this.directXDescriptionLabel.Text = "directXDescriptionLabel";
			// 
			// directXTrackBar
			// 
			this.directXTrackBar.LargeChange = 2;
			this.directXTrackBar.Location = new System.Drawing.Point(8, 32);
			this.directXTrackBar.Maximum = 6;
			this.directXTrackBar.Name = "directXTrackBar";
			this.directXTrackBar.Size = new System.Drawing.Size(610, 42);
			this.directXTrackBar.TabIndex = 4;
			this.directXTrackBar.TabStop = false;
			this.directXTrackBar.Value = 1;
			this.directXTrackBar.ValueChanged += new System.EventHandler(this.directXTrackBar_ValueChanged);
			// 
			// directXUtilizationLabel
			// 
			this.directXUtilizationLabel.Location = new System.Drawing.Point(16, 12);
			this.directXUtilizationLabel.Name = "directXUtilizationLabel";
			this.directXUtilizationLabel.Size = new System.Drawing.Size(594, 20);
			this.directXUtilizationLabel.TabIndex = 6;
			this.directXUtilizationLabel.Text = "directXUtilizationLabel";
			// 
			// GeneralVideoCardPageView
			// 
			this.Name = "GeneralVideoCardPageView";
			this.Size = new System.Drawing.Size(1246, 834);
			this.panelLeft.ResumeLayout(false);
			this.panelRight.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.directXTrackBar)).EndInit();
		}

		private void UpdateDirectXLabelDescription()
		{
			string translatedTxt = "";

			// The track bar runs from 0 to 6 (Maximum is 6 and Minimum keeps its default of 0),
			// with one text per step; any other value logs an error and leaves the label empty.
			switch (directXTrackBar.Value)
			{
				case 0:
					translatedTxt = LR.GetString("LR_TURN_OFF_DIRECTX");
					break;
				case 1:
					translatedTxt = LR.GetString("LR_USE_OF_DIRECTX");
					break;
				case 2:
					translatedTxt = LR.GetString("LR_HARDWARE_SCALING_DONOT_USE_YUV");
					break;
				case 3:
					translatedTxt = LR.GetString("LR_HARDWARE_SCALING_USE_YUV");
					break;
				case 4:
					translatedTxt = LR.GetString("LR_NORMAL_OPERATION");
					break;
				case 5:
					translatedTxt = LR.GetString("LR_ADDITIONAL_HARDWARE_SUPPORT");
					break;
				case 6:
					translatedTxt = LR.GetString("LR_TESTING_HARDWARE_SUPPORT");
					break;
				default:
					log.Error("UpdateDirectXLabelDescription(): should not ever get to this point");
					break;
			}

			directXDescriptionLabel.Text = translatedTxt;
		}

		private void directXTrackBar_ValueChanged(object sender, System.EventArgs e)
		{
			UpdateDirectXLabelDescription();

			// The model gets the value here as well as through the binding added in Initialize.
			stationConfigDetailsModel.DirectXUtilization = directXTrackBar.Value;

			RedrawDirectXDescription();

			RedrawHeight();
		}

		private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.GeneralVideoCardPageView");
	}
}
