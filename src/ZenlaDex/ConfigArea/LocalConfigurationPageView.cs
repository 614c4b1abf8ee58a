/*
 * Configuration page with one check box that edits the EnableStationConfiguration flag of a
 * StationConfigDetailsModel taken from the data source. Initialize casts the data source,
 * subscribes to the model's change event, fills the check box from the model and only then hooks
 * its CheckedChanged handler. ShutDown removes both subscriptions. User clicks write the flag and
 * mark the model modified, while model change events update the check box under the
 * updatingFromModel guard so the value is not written back. The initialized flag gates both the
 * click handler and the layout step.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;
using log4net;

namespace ZenlaDex.ConfigArea
{
    public class LocalConfigurationPageView : BaseConfigDetailsPageView
    {
        /// <summary>
        /// Set at the end of Initialize and cleared first in ShutDown; while false, clicks are not
        /// copied to the model and RedrawView does nothing.
        /// </summary>
        private bool initialized = false;
        /// <summary>
        /// True only while a model change is being copied into the check box, so the CheckedChanged
        /// that follows neither writes the same value back nor sets IsModified.
        /// </summary>
        private bool updatingFromModel = false;
        private readonly Container components = null;

        #region Controls
        private CheckBox enableStationConfigurationCheck;
        #endregion

        /// <summary>
        /// Assigned in Initialize from the data source; it stays null when the data source is not a
        /// StationConfigDetailsModel, and Initialize then fails.
        /// </summary>
        StationConfigDetailsModel stationConfigDetailsModel = null;

        private CustomToolTip toolTip;

        #region Constructors


        public LocalConfigurationPageView()
        {
            InitializeComponent();
        }


        /// <summary>
        /// The data source is passed to the base constructor and read back as the model in
        /// Initialize.
        /// </summary>
        public LocalConfigurationPageView(object dataSource) : base(dataSource)
        {
            InitializeComponent();

            this.Dock = System.Windows.Forms.DockStyle.Fill;
        }
        #endregion

        #region Public Methods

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

                if (toolTip != null)
                {
                    toolTip.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Initialize / ShutDown

        public override void ShutDown()
        {
            // Exceptions during teardown go to ConfigAreaHelper.HandleShutDownException and are
            // not rethrown here.
            try
            {
                initialized = false;

                // Removing a newly created delegate works because delegates to the same method on
                // the same instance compare equal.
                enableStationConfigurationCheck.CheckedChanged -= new EventHandler(enableStationConfigurationCheck_CheckedChanged);
                if (stationConfigDetailsModel != null)
                {
                    stationConfigDetailsModel.enableStationConfigurationChanged -= new StationConfigDetailsModel.EnableStationConfigurationChangedDelegate(stationConfigDetailsModel_enableStationConfigurationChanged);
                }
            
                base.ShutDown();
            }
            catch (Exception exception)
            {
                ConfigAreaHelper.HandleShutDownException(exception);    
            }
        }

        /// <summary>
        /// Initializes this view.
        /// </summary>
        /// <returns>true when successful, false otherwise</returns>
        public override bool Initialize()
        {
            if (!base.Initialize())
            {
                log.Error("Initialize: call to base.Initialize() failed");
                return false;
            }

            // validate whether or not we have our model
            if (dataSource != null)
            {
                // The 'as' cast gives null for any other type, which is then rejected the same way
                // as a missing data source.
                stationConfigDetailsModel = dataSource as StationConfigDetailsModel;
            }
            if (stationConfigDetailsModel == null)
            {
                log.Error("Initialize: station config details model is null, cannot continue");
                return false;
            }

            stationConfigDetailsModel.enableStationConfigurationChanged += new StationConfigDetailsModel.EnableStationConfigurationChangedDelegate(stationConfigDetailsModel_enableStationConfigurationChanged);


            // setup the tool tip. 
            toolTip = new CustomToolTip(ToolTipType.Balloon);
            toolTip.EnableTracking = true;
            toolTip.MaximumWidth = 300;
            toolTip.Initial = 1000;
            toolTip.AutoPop = 32;

            // set the value for station configuration
            enableStationConfigurationCheck.Checked = stationConfigDetailsModel.EnableStationConfiguration;
            enableStationConfigurationCheck.BackColor = GuiColors.ConfigAreaBackground;
            enableStationConfigurationCheck.ForeColor = GuiColors.ConfigAreaRegularTextColor;

            // set label and main label
            enableStationConfigurationCheck.AutoSize = true;
            enableStationConfigurationCheck.Text = LR.GetString("LR_ENABLE_STATION_CONFIGURATION");

            // Hooked only after Checked has been set from the model, so loading the initial value
            // does not mark the model modified.
            enableStationConfigurationCheck.CheckedChanged += new EventHandler(enableStationConfigurationCheck_CheckedChanged);

            // Reading Handle forces the check box's window handle to be created so the balloon
            // text can be attached to it.
            toolTip.SetBalloonText(enableStationConfigurationCheck, enableStationConfigurationCheck.Handle, LR.GetString("LR_ENABLE_STATION_CONFIG_TIP"));

            initialized = true;

            return true;
        }

        /// <summary>
        /// Runs when the model reports a change and copies the model value into the check box; the
        /// finally block clears the guard even if the assignment throws.
        /// </summary>
        private void stationConfigDetailsModel_enableStationConfigurationChanged(object sender)
        {
            if (stationConfigDetailsModel != null)
            {
                updatingFromModel = true;
                try
                {
                    enableStationConfigurationCheck.Checked = stationConfigDetailsModel.EnableStationConfiguration;
                }
                finally
                {
                    updatingFromModel = false;
                }
            }
        }

        #endregion

        /// <summary>
        /// Runs the base layout first, then positions the check box.
        /// </summary>
        protected override void LayoutChildControls()
        {
            base.LayoutChildControls();
            RedrawView();
        }

        #endregion

        #region Private Methods
        private void RedrawView()
        {
            // Layout can run before Initialize has finished, so positioning waits until then.
            if (!initialized)
            {
                return;
            }

            // Pins the check box 10 pixels from the top left of its parent panel.
            enableStationConfigurationCheck.Location = new System.Drawing.Point(10, 10);
        }
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required designer method.
        /// </summary>
        private void InitializeComponent()
        {
            this.enableStationConfigurationCheck = new System.Windows.Forms.CheckBox();
            this.panelMain.SuspendLayout();
            this.panelLeft.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Size = new System.Drawing.Size(1416, 800);
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.enableStationConfigurationCheck);
            // 
            // panelRight
            // 
            this.panelRight.Location = new System.Drawing.Point(2337, 0);
            // 
            // enableStationConfigurationCheck
            // 
            this.enableStationConfigurationCheck.Location = new System.Drawing.Point(0, 0);
            this.enableStationConfigurationCheck.Name = "enableStationConfigurationCheck";
            this.enableStationConfigurationCheck.Size = new System.Drawing.Size(104, 24);
            this.enableStationConfigurationCheck.TabIndex = 0;
            // 
            // LocalConfigurationPageView
            // 
            this.ConfigProportion = 1;
            this.Name = "LocalConfigurationPageView";
            this.Size = new System.Drawing.Size(1416, 800);
            this.panelLeft.Size = new Size(panelLeft.Size.Width, panelLeft.Size.Height + 60);

            this.panelMain.ResumeLayout(false);
            this.panelLeft.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private void enableStationConfigurationCheck_CheckedChanged(object sender, EventArgs e)
        {
            // Ignores changes made before Initialize finishes or after ShutDown, and changes
            // that come from the model.
            if (!initialized || updatingFromModel)
            {
                return;
            }

            // Writes the new state to the model and sets IsModified.
            if (stationConfigDetailsModel != null)
            {
                stationConfigDetailsModel.EnableStationConfiguration = enableStationConfigurationCheck.Checked;                
                stationConfigDetailsModel.IsModified = true;
            }
        }

        // Logger
        private static readonly ILog log = LogManager.GetLogger(typeof(LocalConfigurationPageView));
    }

}
