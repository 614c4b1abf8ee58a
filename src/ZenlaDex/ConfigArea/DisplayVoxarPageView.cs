/*
 * Shows a configuration page with two checkboxes, each in its own group box, that set whether
 * Voxar integration and the orthopaedic application use the extended monitor. Initialize styles
 * and localises the controls, takes the StationConfigDetailsModel from the inherited dataSource
 * and binds each checkbox's Checked to a model property; the CheckedChanged handlers also write
 * those same properties. Layout runs only after Initialize has succeeded, because RedrawView
 * checks the initialized flag, and ShutDown clears that flag before it disposes the checkboxes.
 * InitializeComponent starts the Voxar checkbox and group hidden and disabled, and the Get methods
 * at the end report that state to callers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using log4net;

using ZenlaDex;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// Places the Voxar group in the inherited left panel and the orthopaedics group in the
    /// inherited right panel, so each column is sized from its own panel's width.
    /// </summary>
    public class DisplayVoxarPageView : BaseConfigDetailsPageView
    // #######################################################################################
    {
        /// <summary> Logger for this class .</summary>
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.DisplayVoxarPageView");

        /// <summary>
        /// Set by Initialize from dataSource and cleared by ShutDown; the CheckedChanged handlers
        /// write to it, so they rely on Initialize having run first.
        /// </summary>
        private StationConfigDetailsModel stationConfigDetailsModel;
        /// <summary>
        /// True only between a successful Initialize and ShutDown; RedrawView does nothing while it
        /// is false.
        /// </summary>
        private bool initialized;
        private CheckBox voxarCheckBox;
        private GroupBox voxarGroupBox;
        private GroupBox orthopaedicsGroupBox;
        private CheckBox orthopaedicApplicationMonitorCheckBox;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Docks to fill its parent; the constructor that takes a data source does not set Dock.
        /// </summary>
        public DisplayVoxarPageView()
        {
            InitializeComponent();
            this.Dock = DockStyle.Fill;
        }

        public DisplayVoxarPageView(object dataSource) : base(dataSource)
        // -------------------------------------------------------------------------------
        {
            InitializeComponent();
        }

        public override bool Initialize()
            // --------------------------------------------------------------------------
        {
            // Base setup comes first; if it fails, the controls stay unstyled and unbound.
            if (!base.Initialize())
            {
                log.Error("Initialize(): call to base.Initialize() failed");
                return false;
            }

            // voxar group
            voxarGroupBox.BackColor = GuiColors.ConfigAreaBackground;
            voxarGroupBox.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            voxarGroupBox.Text = "Voxar";

            // voxar use dual display checkbox
            voxarCheckBox.BackColor = GuiColors.ConfigAreaBackground;
            voxarCheckBox.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            voxarCheckBox.Text = LR.GetString("LR_EXTENDED_MONITOR_NUMBER_DESCRIPTION");

            // orthopaedics group
            orthopaedicsGroupBox.BackColor = GuiColors.ConfigAreaBackground;
            orthopaedicsGroupBox.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            orthopaedicsGroupBox.Text = LR.GetString("LR_ORTHOPAEDICS");

            // orthopaedics off of extended monitor
            orthopaedicApplicationMonitorCheckBox.BackColor = GuiColors.ConfigAreaBackground;
            orthopaedicApplicationMonitorCheckBox.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            orthopaedicApplicationMonitorCheckBox.Text = LR.GetString("LR_USE_EXTENDED_MONITOR_FOR_ORTHOPAEDIC_APPLICATION");

            
            // A direct cast: a null dataSource reaches the null check below, but an object of
            // another type throws InvalidCastException instead of returning false.
            stationConfigDetailsModel = (StationConfigDetailsModel)dataSource;
            if (stationConfigDetailsModel == null)
            {
                log.Error("Initialize(): station config details model is null, cannot continue");
                return false;
            }


            // Model property names are matched as strings here, so a rename in the model only
            // fails when this runs.
            voxarCheckBox.DataBindings.Add("Checked", dataSource, "VoxarIntegrationOnExtendedMonitor");
            orthopaedicApplicationMonitorCheckBox.DataBindings.Add("Checked", dataSource, "OrthopaedicApplicationOnExtendedMonitor");


            initialized = true;
            return true;
        }

        protected override void Dispose(bool disposing)
        // ---------------------------------------------
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public override void ShutDown()
        // ---------------------------
        {
            try
            {
                // Cleared first so that a layout pass during teardown returns early instead of
                // touching checkboxes that are about to become null.
                initialized = false;

                if (voxarCheckBox != null)
                {
                    // Handlers are detached before disposal so that a late CheckedChanged cannot
                    // write to the model as it is being released.
                    voxarCheckBox.CheckedChanged -= voxarCheckBox_CheckedChanged;
                }
                if (orthopaedicApplicationMonitorCheckBox != null)
                {
                    orthopaedicApplicationMonitorCheckBox.CheckedChanged -= orthopaedicApplicationMonitorCheckBox_CheckedChanged;
                }
                if (voxarCheckBox != null)
                {
                    voxarCheckBox.Dispose();
                }
                if (orthopaedicApplicationMonitorCheckBox != null)
                {
                    orthopaedicApplicationMonitorCheckBox.Dispose();
                }

                voxarCheckBox = null;
                orthopaedicApplicationMonitorCheckBox = null;

                stationConfigDetailsModel = null;

                base.ShutDown();
            }
            catch (Exception e)
            {
                // Any exception goes to the shared handler, and base.ShutDown is skipped if an
                // earlier step throws.
                ConfigAreaHelper.HandleShutDownException(e);
            }

        }

        protected override void LayoutChildControls()
        // --------------------------------------------
        {
            base.LayoutChildControls();
            RedrawView();
        }


        private void RedrawView()
        // ----------------------
        {
            if (!initialized)
            {
                return;
            }
            this.SuspendLayout();

            // Extra height given to each checkbox beyond its measured control height.
            int spacing = 20;

            voxarGroupBox.Top = 10;
            voxarGroupBox.Left = 10;
            // With the designer width of 636 for panelLeft, the group is 636 - 20 = 616 wide,
            // leaving a 10-pixel margin on each side.
            voxarGroupBox.Width = panelLeft.Width - voxarGroupBox.Left * 2;

            orthopaedicsGroupBox.Top = 10;
            orthopaedicsGroupBox.Left = 10;
            orthopaedicsGroupBox.Width = panelRight.Width - orthopaedicsGroupBox.Left * 2;




            voxarCheckBox.Top = 20;
            voxarCheckBox.Left = 20;
            // The checkbox sits 20 in from each side of its group: 616 - 40 = 576 wide in the
            // example above.
            voxarCheckBox.Width = voxarGroupBox.Width - voxarCheckBox.Left * 2;
            voxarCheckBox.Height = ConfigAreaHelper.ControlHeight(voxarCheckBox) + spacing;

            orthopaedicApplicationMonitorCheckBox.Top = 20;
            orthopaedicApplicationMonitorCheckBox.Left = 20;
            orthopaedicApplicationMonitorCheckBox.Width = orthopaedicsGroupBox.Width - orthopaedicApplicationMonitorCheckBox.Left * 2;
            orthopaedicApplicationMonitorCheckBox.Height = ConfigAreaHelper.ControlHeight(orthopaedicApplicationMonitorCheckBox) + spacing;


            // Group height is the checkbox height plus 40; if ControlHeight returns 24, the
            // checkbox is 44 high, the group is 84 high, and its Bottom is 10 + 84 = 94.
            voxarGroupBox.Height = voxarCheckBox.Height + 40;
            orthopaedicsGroupBox.Height = orthopaedicApplicationMonitorCheckBox.Height + 40;

            int btm1 = voxarGroupBox.Bottom;
            int btm2 = orthopaedicsGroupBox.Bottom;

            // The taller group sets the height, so both columns and the main panel line up.
            int btm = btm1 > btm2 ? btm1 : btm2;


            panelLeft.Height = btm;
            panelRight.Height = btm;
            panelMain.Height = btm;

            this.ResumeLayout();
        }


        private void InitializeComponent()
        // -------------------------------
        {
            this.voxarCheckBox = new System.Windows.Forms.CheckBox();
            this.voxarGroupBox = new System.Windows.Forms.GroupBox();
            this.orthopaedicsGroupBox = new System.Windows.Forms.GroupBox();
            this.orthopaedicApplicationMonitorCheckBox = new System.Windows.Forms.CheckBox();
            this.panelLeft.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.voxarGroupBox.SuspendLayout();
            this.orthopaedicsGroupBox.SuspendLayout();
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(1273, 739);
            this.panelLeft.Controls.Add(this.voxarGroupBox);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(636, 104);
            this.panelRight.Controls.Add(this.orthopaedicsGroupBox);
            this.panelRight.Location = new System.Drawing.Point(637, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(636, 104);
            this.voxarCheckBox.Location = new System.Drawing.Point(12, 24);
            this.voxarCheckBox.Name = "voxarCheckBox";
            this.voxarCheckBox.Size = new System.Drawing.Size(590, 24);
            this.voxarCheckBox.TabIndex = 0;
            this.voxarCheckBox.CheckedChanged += new System.EventHandler(this.voxarCheckBox_CheckedChanged);
            this.voxarCheckBox.Enabled = false;
            this.voxarCheckBox.Visible = false;
            this.voxarGroupBox.Controls.Add(this.voxarCheckBox);
            this.voxarGroupBox.Location = new System.Drawing.Point(16, 12);
            this.voxarGroupBox.Name = "voxarGroupBox";
            this.voxarGroupBox.Size = new System.Drawing.Size(614, 64);
            this.voxarGroupBox.TabIndex = 3;
            this.voxarGroupBox.TabStop = false;
            this.voxarGroupBox.Text = "voxarGroupBox";
            this.voxarGroupBox.Enabled = false;
            this.voxarGroupBox.Visible = false;

            this.orthopaedicsGroupBox.Controls.Add(this.orthopaedicApplicationMonitorCheckBox);
            this.orthopaedicsGroupBox.Location = new System.Drawing.Point(12, 12);
            this.orthopaedicsGroupBox.Name = "orthopaedicsGroupBox";
            this.orthopaedicsGroupBox.Size = new System.Drawing.Size(607, 64);
            this.orthopaedicsGroupBox.TabIndex = 0;
            this.orthopaedicsGroupBox.TabStop = false;
            this.orthopaedicsGroupBox.Text = "orthopaedicsGroupBox";
            this.orthopaedicApplicationMonitorCheckBox.Location = new System.Drawing.Point(12, 24);
            this.orthopaedicApplicationMonitorCheckBox.Name = "orthopaedicApplicationMonitorCheckBox";
            this.orthopaedicApplicationMonitorCheckBox.Size = new System.Drawing.Size(587, 20);
            this.orthopaedicApplicationMonitorCheckBox.TabIndex = 1;
            this.orthopaedicApplicationMonitorCheckBox.CheckedChanged += new System.EventHandler(this.orthopaedicApplicationMonitorCheckBox_CheckedChanged);
            this.Name = "DisplayVoxarPageView";
            this.Size = new System.Drawing.Size(1273, 739);
            this.panelLeft.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.voxarGroupBox.ResumeLayout(false);
            this.orthopaedicsGroupBox.ResumeLayout(false);
        }

        /// <summary>
        /// Writes the same model property that the Checked binding targets, so a click reaches the
        /// model along both paths.
        /// </summary>
        private void voxarCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            stationConfigDetailsModel.VoxarIntegrationOnExtendedMonitor = voxarCheckBox.Checked;
        }

        private void orthopaedicApplicationMonitorCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            stationConfigDetailsModel.OrthopaedicApplicationOnExtendedMonitor = orthopaedicApplicationMonitorCheckBox.Checked;
        }

        /// <summary>
        /// Reads the checkbox field, which ShutDown sets to null, so call this only before
        /// ShutDown. Returns true if either the checkbox or its group is visible.
        /// </summary>
        public bool GetVoxarControlVisible()
        {
            return (voxarCheckBox.Visible || voxarGroupBox.Visible);
        }
        public bool GetOrthopaedicsControlVisible()
        {
            return (orthopaedicApplicationMonitorCheckBox.Visible || orthopaedicsGroupBox.Visible);
        }

        /// <summary>
        /// Same precondition as above; returns true if either Voxar control is enabled, and
        /// InitializeComponent disables both.
        /// </summary>
        public bool GetVoxarControlEnabled()
        {
            return (voxarCheckBox.Enabled || voxarGroupBox.Enabled);
        }
        public bool GetOrthopaedicsControlEnabled()
        {
            return (orthopaedicApplicationMonitorCheckBox.Enabled || orthopaedicsGroupBox.Enabled);
        }
    }
}
