/*
 * Shows a five-step slider that sets how much of a safe memory ceiling the display area may claim,
 * and keeps it in step with the StationConfigDetailsModel held as the data source.
 * InitializeComponent builds the labels and the TrackBar, and subscribes to the slider's
 * ValueChanged event and the model's DisplayAreaMemoryAvailableChanged event. Initialize then
 * styles the labels, caches the model and sets the initialized flag, which lets RedrawView lay the
 * controls out. When the model reports a new memory value, the value is checked against the
 * ceiling from StudyImageViewer, turned into a percentage and snapped to a slider step. Moving the
 * slider writes that step's memory amount back to the model, and ShutDown detaches both handlers
 * and clears the flag.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using ZenlaDex.Pacs.ImageDisplay;
using log4net;
using ZenlaDex.Clinical.Data;
using ZenlaDex.ConfigArea.Data;
using ZenlaDex.LanguageResources;
using ZenlaDex.Framework;
using System.Collections.Generic;

namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// Works inside panelMain, panelLeft and panelRight from the base page view: panelRight is
	/// taken out of panelMain, and its width goes to panelLeft.
	/// </summary>
	public class GeneralMemorySliderPageView : BaseConfigDetailsPageView
	{
		/// <summary>Log declaration and definition. </summary>
		private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.GeneralVideoCardPageView");

		/// <summary>
		/// Default value for maximum amount of memory that display modality can consume.
		/// Used in case calculation of this value was not possible.
		/// </summary>
		private const double DEFAULT_MAX_SAFE_MEMORY = 1050;

		/// <summary>
		/// Memory percentages corresponding to each slider step
		/// </summary>
		private readonly int[] memoryPercentage = new int[] { 40, 50, 60, 70, 80 };

		/// <summary>
		/// Slider positions 0 to 4. Each value is also the index into memoryPercentage, so step 0
		/// pairs with 40 and step 4 with 80; the model then gets (100 minus that percentage)
		/// percent of the ceiling.
		/// </summary>
		private enum SliderConstants
		{
			kSliderStep_Conservative = 0,
			kSliderStep_ConservativeModerate = 1,
			kSliderStep_Moderate = 2,
			kSliderStep_ModerateAggressive = 3,
			kSliderStep_Aggressive = 4
		}

		/// <summary>
		/// Is this view already initialized(or currently initializing)
		/// </summary>
        private bool initialized = false;

		/// <summary>
		/// Label that shows which percentage of selected memory will be used in memory slider
		/// </summary>
		private Label memoryUseBehavior;

		private Label memoryTitle;

		private Label memoryDescription;

		/// <summary>
		/// Memory Settings Trackbar
		/// </summary>
		private TrackBar memorySlider;

		private Label conservative;

		private Label moderate;

		private Label aggressive;

		/// <summary>
		/// Approximation Factor is meant to give us room in order to position the slider cursor
		/// to different places within the 10% range
		/// </summary>
		private int approximationFactor;
   
        /// <summary>
        /// Set from dataSource in Initialize and cleared in ShutDown; both event handlers read it,
        /// so they rely on Initialize having cached it first.
        /// </summary>
        private StationConfigDetailsModel stationConfigDetailsModel = null;

		private readonly System.ComponentModel.Container components;

		/// <summary>Constructor</summary>
		public GeneralMemorySliderPageView()
		{
			InitializeComponent();
		}

		public GeneralMemorySliderPageView(object dataSource)
			: base(dataSource)
		{
			InitializeComponent();
		}

		/// <summary>Called at controls initialization.
		/// Sets colors and texts of the memory slider labels.
		/// </summary>
		public override bool Initialize()
		{
			// A failed base initialization returns before the flag is set, so RedrawView keeps
			// doing nothing.
			if (!base.Initialize())
			{				
				log.Error("Initialize(): call to base.Initialize() failed");								
				return false;
			}

			// Approximation Factor definition
			approximationFactor = (int)Math.Floor((double)(this.memoryPercentage[1] - this.memoryPercentage[0]) / 2);

			// If dataSource holds any other type, this cast throws; only a null value reaches the
			// check below.
			this.stationConfigDetailsModel = (StationConfigDetailsModel)dataSource;
			if (this.stationConfigDetailsModel == null)
			{							
				log.Error("Initialize(): station config details model is null, cannot continue");								
				return false;
			}

			this.memoryUseBehavior.BackColor = ZenlaDex.Framework.GuiColors.ConfigAreaBackground;
			this.memoryUseBehavior.ForeColor = ZenlaDex.Framework.GuiColors.ConfigAreaRegularTextColor;
			this.memoryUseBehavior.Text = LR.GetString("LR_MEMORY_USE_BEHAVIOR");

			// Memory slider static Labels
			this.conservative.BackColor = ZenlaDex.Framework.GuiColors.ConfigAreaBackground;
			this.conservative.ForeColor = ZenlaDex.Framework.GuiColors.ConfigAreaRegularTextColor;
			this.conservative.Text = LR.GetString("LR_MEMORY_CONSERVATIVE");
			// Width is refit to the localized text just assigned; RedrawView repeats this on each
			// layout pass.
			this.conservative.Width = ConfigAreaHelper.ControlWidth(this.conservative, true);
			
			this.moderate.BackColor = ZenlaDex.Framework.GuiColors.ConfigAreaBackground;
			this.moderate.ForeColor = ZenlaDex.Framework.GuiColors.ConfigAreaRegularTextColor;
			this.moderate.Text = LR.GetString("LR_MODERATE");			
			this.moderate.Width = ConfigAreaHelper.ControlWidth(this.moderate, true);
			
			this.aggressive.BackColor = ZenlaDex.Framework.GuiColors.ConfigAreaBackground;
			this.aggressive.ForeColor = ZenlaDex.Framework.GuiColors.ConfigAreaRegularTextColor;
			this.aggressive.Text = LR.GetString("LR_MEMORY_AGGRESSIVE");			
			this.aggressive.Width = ConfigAreaHelper.ControlWidth(this.aggressive, true);

			this.memoryTitle.BackColor = ZenlaDex.Framework.GuiColors.ConfigAreaBackground;
			this.memoryTitle.ForeColor = ZenlaDex.Framework.GuiColors.ConfigAreaRegularTextColor;
			this.memoryTitle.Text = LR.GetString("LR_MEMORY_PAGE_TITLE") + ":";

            // Set last, so layout passes made before initialization completes leave the controls
            // untouched.
            this.initialized = true;

			return true;
		}

		/// <summary>
		/// Compares the percentage against each table entry plus approximationFactor; with a factor
		/// of floor((50 - 40) / 2) = 5, the bounds are 45, 55, 65 and 75, so 50 gives step 1 and 76
		/// gives step 4. Setting Value to a different step raises ValueChanged, which writes that
		/// step's amount back to the model.
		/// </summary>
		private void MemorySliderMapPercentage(decimal percentage)
		{			
			if (percentage <= (decimal)(memoryPercentage[0] + this.approximationFactor))
			{
				this.memorySlider.Value = (int)SliderConstants.kSliderStep_Conservative;
			}
			else if (percentage > (decimal)(memoryPercentage[0] + this.approximationFactor) && percentage <= (decimal)(memoryPercentage[1] + this.approximationFactor))
			{
				this.memorySlider.Value = (int)SliderConstants.kSliderStep_ConservativeModerate;
			}
			else if (percentage > (decimal)(memoryPercentage[1] + this.approximationFactor) && percentage <= (decimal)(memoryPercentage[2] + this.approximationFactor))
			{
				this.memorySlider.Value = (int)SliderConstants.kSliderStep_Moderate;
			}
			else if (percentage > (decimal)(memoryPercentage[2] + this.approximationFactor) && percentage <= (decimal)(memoryPercentage[3] + this.approximationFactor))
			{
				this.memorySlider.Value = (int)SliderConstants.kSliderStep_ModerateAggressive;
			}
			else if (percentage > (decimal)(memoryPercentage[3] + this.approximationFactor))
			{
				this.memorySlider.Value = (int)SliderConstants.kSliderStep_Aggressive;
			}
			else
			{
				this.memorySlider.Value = (int)SliderConstants.kSliderStep_Conservative;
			}
		}

		/// <summary>Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Get rid of references to objects we don't own.
		/// </summary>
		public override void ShutDown()
		{
			try
			{
                this.initialized = false;

				// Detaching first stops further ValueChanged calls from reaching
				// memorySlider_ValueChanged, which reads the model field cleared below.
				if (this.memorySlider != null)
				{
					this.memorySlider.ValueChanged -= this.memorySlider_ValueChanged;
				}
				if (this.memorySlider != null)
				{
					this.memorySlider.Dispose();
				}
				this.memorySlider = null;
				
				// Unsubscribes through dataSource rather than the cached field, so the handler is
				// removed even when Initialize stopped before caching the model.
				if (dataSource is StationConfigDetailsModel)
				{
					((StationConfigDetailsModel)dataSource).DisplayAreaMemoryAvailableChanged -= this.stationConfigDetailsModel_DisplayAreaMemoryAvailableChanged;
				}
				this.stationConfigDetailsModel = null;
				base.ShutDown();
			}
			catch (Exception ex)
			{
				// Any exception during teardown is passed to ConfigAreaHelper instead of
				// propagating.
				ConfigAreaHelper.HandleShutDownException(ex);
			}
		}

        /// <summary>Determines and sets location and size of child controls according to client area size and old location and size.
        /// </summary>
        protected override void LayoutChildControls()
        {
            base.LayoutChildControls();
            this.RedrawView();
        }

		/// <summary>
		/// Stacks the controls inside panelLeft: the title, the slider 10 px below it, the three
		/// labels 40 px below the title, then the behavior label 40 px below the labels.
		/// </summary>
		private void RedrawView()
		{
			if (!this.initialized)
			{
				return;
			}

			this.SuspendLayout();

			// panelLeft takes over the width of panelRight, which InitializeComponent removed from
			// panelMain, less 20 px.
			this.panelLeft.Width = this.panelLeft.Width + (this.panelRight.Width - 20);

			this.memoryTitle.Top = 10;
			this.memoryTitle.Left = 10;
			this.memoryTitle.Width = this.panelLeft.Width - (this.memoryTitle.Left * 2);

			this.memoryTitle.Height = ConfigAreaHelper.ControlHeight(this.memoryTitle);
			this.memoryUseBehavior.Height = ConfigAreaHelper.ControlHeight(this.memoryUseBehavior);

			this.conservative.Top = this.memoryTitle.Bottom + 40;
			this.conservative.Left = 10;
			this.conservative.Width = ConfigAreaHelper.ControlWidth(conservative, true);
			this.conservative.Height = ConfigAreaHelper.ControlHeight(this.conservative);

			this.moderate.Top = this.memoryTitle.Bottom + 40;
			this.moderate.Width = ConfigAreaHelper.ControlWidth(this.moderate, true);
			this.moderate.Height = ConfigAreaHelper.ControlHeight(this.moderate);

			this.aggressive.Top = this.memoryTitle.Bottom + 40;
			this.aggressive.Width = ConfigAreaHelper.ControlWidth(this.aggressive, true);
			this.aggressive.Height = ConfigAreaHelper.ControlHeight(this.aggressive);

			this.memorySlider.Top = this.memoryTitle.Bottom + 10;
			this.memorySlider.Left = 10;
			// The slider is as wide as the three labels plus 40, kept between half and all of
			// panelLeft; for example, labels of 80, 70 and 90 on a 1000 px panel give 280, which
			// is raised to 500.
			int memorySliderWidth = this.conservative.Width + this.moderate.Width + this.aggressive.Width + 40;
			if (memorySliderWidth > this.panelLeft.Width)
			{
				memorySliderWidth = this.panelLeft.Width;
			}
			else if (memorySliderWidth < (this.panelLeft.Width / 2))
			{
				memorySliderWidth = this.panelLeft.Width / 2;
			}
			this.memorySlider.Width = memorySliderWidth;
			this.memorySlider.Height = ConfigAreaHelper.ControlHeight(this.memorySlider);

			// Centres moderate on the slider's width and puts the right edge of aggressive at the
			// slider's width, with conservative at the left.
			this.moderate.Left = (this.memorySlider.Width / 2) - (this.moderate.Width / 2);
			this.aggressive.Left = this.memorySlider.Width - this.aggressive.Width;

			this.memoryUseBehavior.Top = (40 + this.conservative.Bottom);
			this.memoryUseBehavior.Left = 10;
			this.memoryUseBehavior.Width = this.panelLeft.Width;

			// Both panels end 10 px below the behavior label.
			this.panelMain.Height = this.memoryUseBehavior.Bottom + 10;
			this.panelLeft.Height = this.memoryUseBehavior.Bottom + 10;

			this.ResumeLayout();
		}

		/// <summary>
		/// Runs from both constructors and casts dataSource to hook the model event, so dataSource
		/// must already hold a StationConfigDetailsModel. The slider's Value of 1 is set before its
		/// handler is attached, so it writes nothing to the model.
		/// </summary>
		private void InitializeComponent()
		{
			this.memoryUseBehavior = new System.Windows.Forms.Label();
			this.memoryDescription = new System.Windows.Forms.Label();
			this.memoryTitle = new System.Windows.Forms.Label();
			this.conservative = new System.Windows.Forms.Label();
			this.moderate = new System.Windows.Forms.Label();
			this.aggressive = new System.Windows.Forms.Label();
            this.memorySlider = new System.Windows.Forms.TrackBar();
            this.panelLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.memorySlider)).BeginInit();
            // 
			// panelMain
			// 
			this.panelMain.Name = "panelMain";
			this.panelMain.Size = new System.Drawing.Size(1246, 834);
			this.panelMain.Controls.Remove(this.panelRight);
			// 
			// panelLeft
			// 
			this.panelLeft.Controls.Add(this.memoryTitle);
			this.panelLeft.Controls.Add(this.conservative);
			this.panelLeft.Controls.Add(this.moderate);
			this.panelLeft.Controls.Add(this.aggressive);
			this.panelLeft.Controls.Add(this.memorySlider);
			this.panelLeft.Controls.Add(this.memoryUseBehavior);
			this.panelLeft.Name = "panelLeft";
			this.panelLeft.Size = new System.Drawing.Size(1246, 200);
            // 
			// memoryUseBehavior
			// 
			this.memoryUseBehavior.Location = new System.Drawing.Point(12, 12);
			this.memoryUseBehavior.Name = "memoryUseBehavior";
			this.memoryUseBehavior.Size = new System.Drawing.Size(1000, 24);
			this.memoryUseBehavior.TabIndex = 2;
			this.memoryUseBehavior.Text = "memoryUseBehavior";
			// 
			// memoryDescription
			// 
			this.memoryDescription.Location = new System.Drawing.Point(32, 84);
            // 
			// conservative
			// 
			this.conservative.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.conservative.Location = new System.Drawing.Point(32, 84);
			this.conservative.Size = new System.Drawing.Size(ConfigAreaHelper.ControlWidth(this.conservative, true), ConfigAreaHelper.ControlHeight(this.conservative));
			// 
			// moderate
			// 
			this.moderate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.moderate.Location = new System.Drawing.Point(64, this.memorySlider.Bottom);
			this.moderate.Size = new System.Drawing.Size(ConfigAreaHelper.ControlWidth(this.moderate, true), ConfigAreaHelper.ControlHeight(this.moderate));
			// 
			// aggressive
			// 
			this.aggressive.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.aggressive.Location = new System.Drawing.Point(96, this.memorySlider.Bottom);
			this.aggressive.Size = new System.Drawing.Size(ConfigAreaHelper.ControlWidth(this.aggressive, true), ConfigAreaHelper.ControlHeight(this.aggressive));
			// 
			// memoryTitle
			// 
			this.memoryTitle.Location = new System.Drawing.Point(8, 84);
			this.memoryTitle.Name = "memoryTitle";
			this.memoryTitle.Size = new System.Drawing.Size(594, 100);
			this.memoryTitle.TabIndex = 5;
			this.memoryTitle.Text = "memoryTitle";
			// 
			// memorySlider
			// 
			this.memorySlider.LargeChange = ((int)(1));
			this.memorySlider.Location = new System.Drawing.Point(16, 32);
			this.memorySlider.Maximum = 4;
			this.memorySlider.Name = "memorySlider";
			this.memorySlider.TickStyle = System.Windows.Forms.TickStyle.BottomRight;
			this.memorySlider.BackColor = ZenlaDex.Framework.GuiColors.ConfigAreaBackground;
			this.memorySlider.Size = new System.Drawing.Size(610, 42);
			this.memorySlider.TabIndex = 4;
			this.memorySlider.Value = 1;      
			this.memorySlider.ValueChanged += new System.EventHandler(this.memorySlider_ValueChanged);
            // 
            // Change DisplayAreaModel events
            ((StationConfigDetailsModel)dataSource).DisplayAreaMemoryAvailableChanged += new EventHandler(this.stationConfigDetailsModel_DisplayAreaMemoryAvailableChanged);
            // 
			// GeneralMemorySliderPageView
			// 
			this.Name = "GeneralMemorySliderPageView";
			this.Size = new System.Drawing.Size(1246, 834);
			this.panelLeft.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.memorySlider)).EndInit();
		}

		/// <summary>
		/// Reconciles the model's value with the safe ceiling, then moves the slider to match.
		/// </summary>
		private void stationConfigDetailsModel_DisplayAreaMemoryAvailableChanged(object sender, EventArgs e)
		{
			double maxSafeMemory = StudyImageViewer.GetMaxSafeMemory();
			// A negative ceiling means StudyImageViewer could not supply one; the 1050 MB default
			// is used.
			if (maxSafeMemory < 0)
			{
				maxSafeMemory = DEFAULT_MAX_SAFE_MEMORY;

				log.Error(
					"stationConfigDetailsModel_DisplayAreaMemoryAvailableChanged(): Error reading"
					+ " MAX_MEM_PROCESS_MB from StudyImageViewer. Client will use " + DEFAULT_MAX_SAFE_MEMORY
					+ " MBs instead"
				);
			}

			if (this.stationConfigDetailsModel.DisplayAreaMemoryAvailable > maxSafeMemory)
			{
				this.stationConfigDetailsModel.DisplayAreaMemoryAvailable = maxSafeMemory;
			}
			// There is no memory setting defined, defaulting to the conservative setting
			else if (this.stationConfigDetailsModel.DisplayAreaMemoryAvailable == -1)
			{
				// A value of -1 means no setting, so the model gets the conservative amount, for
				// example 1050 * (100 - 40) / 100 = 630.
				this.stationConfigDetailsModel.DisplayAreaMemoryAvailable = maxSafeMemory * (((100 - memoryPercentage[0]) / 100.0));
			}

			// Converts back to a slider percentage: 630 of 1050 is 60%, so 100 - 60 = 40, which
			// maps to step 0; a value of 525 gives 50 and step 1.
			this.MemorySliderMapPercentage(100 - Math.Round((decimal)((decimal)this.stationConfigDetailsModel.DisplayAreaMemoryAvailable / (decimal)maxSafeMemory) * 100));
		}

		private void memorySlider_ValueChanged(object sender, EventArgs e)
		{
			double maxSafeMemory = StudyImageViewer.GetMaxSafeMemory();
			if (maxSafeMemory < 0)
			{
				maxSafeMemory = DEFAULT_MAX_SAFE_MEMORY;
				log.Error("");					
			}

			// The step selects a table percentage, and the model gets the rest of the ceiling; for
			// example, step 2 (60) gives 0.4 * 1050 = 420.
			double percentage = ((100 - memoryPercentage[this.memorySlider.Value]) / 100.0);
			// Writes only when the amount differs, so an unchanged value is not set again on the
			// model.
			if (this.stationConfigDetailsModel.DisplayAreaMemoryAvailable != percentage * maxSafeMemory)
			{
				this.stationConfigDetailsModel.DisplayAreaMemoryAvailable = percentage * maxSafeMemory;
			}
		}
	}
}
