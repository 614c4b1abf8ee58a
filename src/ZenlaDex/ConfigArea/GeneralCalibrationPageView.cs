/*
 * Shows a station calibration page: a calibration-type combo box and four gamma value spinners,
 * laid out in two side-by-side columns. Initialize casts the data source to
 * StationConfigDetailsModel, binds each spinner to its GammaValueMonitor property, fills the combo
 * from the model and subscribes to the model's MonitorCalibrationChanged event. After that,
 * picking a combo item writes MonitorCalibration back to the model and shows the spinners only for
 * "Gamma", while model changes move the combo selection. LayoutChildControls repositions
 * everything, but only after a successful Initialize. ShutDown unsubscribes, disposes and nulls
 * the controls.
 */
using System;
using System.Windows.Forms;
using System.Data;

using System.Drawing;
using System.Text;
using ZenlaDex.Framework;
using log4net;
using ZenlaDex.LanguageResources;
using ZenlaDex.Security;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// Station configuration details page view
    /// </summary>
    public class GeneralCalibrationPageView : BaseConfigDetailsPageView
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.GeneralCalibrationPageView");

        /// <summary>
        /// Flag indiciating whether the view has been properly initialized
        /// </summary>
        bool initialized = false;

        /// <summary>
        /// Reference to the station config details model
        /// </summary>
        StationConfigDetailsModel stationConfigDetailsModel;

        private ConfigComboBox calibrationConfigComboBox;
        /// <summary>
        /// The gamma 1 and 2 spinners sit in panelLeft under the combo, and gamma 3 and 4 sit in
        /// panelRight; RedrawView relies on this split.
        /// </summary>
        private ConfigNumUpDownItem gamma1ConfigNumUpDown;
        private ConfigNumUpDownItem gamma4ConfigNumUpDown;
        private ConfigNumUpDownItem gamma3ConfigNumUpDown;
        private ConfigNumUpDownItem gamma2ConfigNumUpDown;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Default ctor
        /// </summary>
        public GeneralCalibrationPageView()
            : base()
        {
            // InitializeComponent creates the child controls and attaches their value-changed
            // handlers. Unlike the custom ctor, this one leaves Dock unset.
            InitializeComponent();
        }

        /// <summary>
        /// Custom ctor
        /// </summary>
        /// <param name="dataSource">Object that is to be set as the view's data source</param>
        public GeneralCalibrationPageView(object dataSource)
            : base(dataSource)
        {
            // Initialize later reads the object passed here through this.dataSource and casts it
            // to the model.
            InitializeComponent();

            // set the main panel to fill the control at runtime
            Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Initializes the view
        /// </summary>
        public override bool Initialize()
        {
            // If the base fails, nothing here is set up and initialized stays false, so RedrawView
            // keeps returning early.
            if (!base.Initialize())
            {
                log.Error("Initialize(): call to base.Initialize() failed");
                return false;
            }

            this.calibrationConfigComboBox.BackColor = GuiColors.ConfigAreaBackground;
            this.gamma1ConfigNumUpDown.BackColor = GuiColors.ConfigAreaBackground;
            this.gamma2ConfigNumUpDown.BackColor = GuiColors.ConfigAreaBackground;
            this.gamma3ConfigNumUpDown.BackColor = GuiColors.ConfigAreaBackground;
            this.gamma4ConfigNumUpDown.BackColor = GuiColors.ConfigAreaBackground;

            // set control titles
            this.calibrationConfigComboBox.ConfigTitle = LR.GetString("LR_TYPE") + ":";
            // The monitor number is passed as an argument to the same resource string, giving one
            // title per spinner.
            this.gamma1ConfigNumUpDown.ConfigTitle = LR.GetString("LR_GAMMA_VALUE_BLAH", "1") + ":";
            this.gamma2ConfigNumUpDown.ConfigTitle = LR.GetString("LR_GAMMA_VALUE_BLAH", "2") + ":";
            this.gamma3ConfigNumUpDown.ConfigTitle = LR.GetString("LR_GAMMA_VALUE_BLAH", "3") + ":";
            this.gamma4ConfigNumUpDown.ConfigTitle = LR.GetString("LR_GAMMA_VALUE_BLAH", "4") + ":";
            
            // get model using Dependency Injection pattern
            stationConfigDetailsModel = (StationConfigDetailsModel) this.dataSource;
            // The cast above is a direct cast, so a data source of another type throws there. This
            // check only catches a null data source, and titles are already set when it returns
            // false.
            if (stationConfigDetailsModel == null)
            {
                log.Error("Initialize(): station config details model is null, cannot continue");
                return false;
            }

            // subscribe to the dataSource's MonitorCalibrationChanged event
            stationConfigDetailsModel.MonitorCalibrationChanged += new EventHandler(stationConfigDetailsModel_MonitorCalibrationChanged);
            
            // data bindings
            this.gamma1ConfigNumUpDown.DataBindings.Add("ConfigValue", this.dataSource, "GammaValueMonitor1");
            // Gamma 2 to 4 follow gamma 1: ConfigValue is bound to GammaValueMonitorN on the data
            // source, and the spinner change handlers call EndCurrentEdit to commit each edit.
            this.gamma2ConfigNumUpDown.DataBindings.Add("ConfigValue", this.dataSource, "GammaValueMonitor2");
            this.gamma3ConfigNumUpDown.DataBindings.Add("ConfigValue", this.dataSource, "GammaValueMonitor3");
            this.gamma4ConfigNumUpDown.DataBindings.Add("ConfigValue", this.dataSource, "GammaValueMonitor4");
           
            // setup combo box datasources
            this.calibrationConfigComboBox.DataSource = stationConfigDetailsModel.MonitorCalibrationDataSource;
            // finish up combo box definition
            this.calibrationConfigComboBox.DisplayMember = "DisplayMember";
            // These names match the DisplayMember and ValueMember properties of the ConfigListItem
            // entries; the combo handler reads ValueMember from the selected item.
            this.calibrationConfigComboBox.ValueMember = "ValueMember";

            // Set only after every step succeeded; RedrawView does no layout until this is true.
            this.initialized = true;

            return true;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose, not from the finalizer
            // path; the base is called in both cases.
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
        /// Performs control cleanup
        /// </summary>
        public override void ShutDown()
        {
            // Any exception goes to ConfigAreaHelper.HandleShutDownException, and the steps after
            // the failing one, including base.ShutDown, are skipped.
            try
            {
                // Cleared first so any layout pass during teardown returns from RedrawView instead
                // of touching controls that are nulled below.
                this.initialized = false;

                // unsubscribe from DataSource events
                if (stationConfigDetailsModel != null)
                {
                    // A new delegate removes the earlier subscription because delegates compare
                    // equal on target and method.
                    stationConfigDetailsModel.MonitorCalibrationChanged -= new EventHandler(stationConfigDetailsModel_MonitorCalibrationChanged);
                }
                
                // unsubscribe from the combo box events
                if (this.calibrationConfigComboBox != null)
                {
                    // These handlers were attached in InitializeComponent and are detached before
                    // the controls are disposed.
                    this.calibrationConfigComboBox.configValueChangedEvent -= new ConfigComboBox.ConfigValueChangedEvent(this.calibrationConfigComboBox_configValueChangedEvent);
                }
                
                // unsubscribe from the numericUpDown events
                if (this.gamma1ConfigNumUpDown != null)
                {
                    this.gamma1ConfigNumUpDown.configValueChangedEvent -= new ConfigNumUpDownItem.ConfigValueChangedEvent(this.gamma1ConfigNumUpDown_configValueChangedEvent);
                }
                if (this.gamma2ConfigNumUpDown != null)
                {
                    this.gamma2ConfigNumUpDown.configValueChangedEvent -= new ConfigNumUpDownItem.ConfigValueChangedEvent(this.gamma2ConfigNumUpDown_configValueChangedEvent);
                }
                if (this.gamma3ConfigNumUpDown != null)
                {
                    this.gamma3ConfigNumUpDown.configValueChangedEvent -= new ConfigNumUpDownItem.ConfigValueChangedEvent(this.gamma3ConfigNumUpDown_configValueChangedEvent);
                }
                if (this.gamma4ConfigNumUpDown != null)
                {
                    this.gamma4ConfigNumUpDown.configValueChangedEvent -= new ConfigNumUpDownItem.ConfigValueChangedEvent(this.gamma4ConfigNumUpDown_configValueChangedEvent);
                }

                // dispose controls
                if (this.calibrationConfigComboBox != null)
                {
                    this.calibrationConfigComboBox.Dispose();
                }
                if (this.gamma1ConfigNumUpDown != null)
                {
                    this.gamma1ConfigNumUpDown.Dispose();
                }
                if (this.gamma2ConfigNumUpDown != null)
                {
                    this.gamma2ConfigNumUpDown.Dispose();
                }
                if (this.gamma3ConfigNumUpDown != null)
                {
                    this.gamma3ConfigNumUpDown.Dispose();
                }
                if (this.gamma4ConfigNumUpDown != null)
                {
                    this.gamma4ConfigNumUpDown.Dispose();
                }
                
                // set controls to null
                this.calibrationConfigComboBox = null;
                // With all fields null, the null checks make a second ShutDown skip every control
                // step and go straight to the base.
                this.gamma1ConfigNumUpDown = null;
                this.gamma2ConfigNumUpDown = null;
                this.gamma3ConfigNumUpDown = null;
                this.gamma4ConfigNumUpDown = null;

                // The model reference is dropped only after its event has been detached above.
                this.stationConfigDetailsModel = null;

                // shut down the base
                base.ShutDown();
            }
            catch (Exception ex)
            {
                ConfigAreaHelper.HandleShutDownException(ex);
            }
        }

        /// <summary>
        /// Reorganizes the layout of the child control
        /// </summary>
        protected override void LayoutChildControls()
        {
            // Base layout runs first so panelLeft and panelRight widths are current before
            // RedrawView uses them.
            base.LayoutChildControls();

            RedrawView();
        }

        private void RedrawView()
        {
            // Returns before a successful Initialize and after ShutDown, when the control fields
            // may be null.
            if (!this.initialized)
            {
                return;
            }
            // Suspended so the moves below produce a single layout pass at ResumeLayout.
            SuspendLayout();

            // specify column 1 controls
            this.calibrationConfigComboBox.Location = new Point(10, 10);
            // Width leaves the same margin on both sides: with panelLeft 625 wide and Left 10, the
            // width is 625 - 20 = 605. The height comes from ConfigAreaHelper.ControlHeight.
            this.calibrationConfigComboBox.Size = new System.Drawing.Size(panelLeft.Width - calibrationConfigComboBox.Left * 2, ConfigAreaHelper.ControlHeight(this.calibrationConfigComboBox));
            // Each control is placed 10 pixels below the previous one's Bottom, so the order of
            // these assignments matters.
            this.gamma1ConfigNumUpDown.Location = new Point(10, calibrationConfigComboBox.Bottom + 10);
            this.gamma1ConfigNumUpDown.Size = new System.Drawing.Size(panelLeft.Width - gamma1ConfigNumUpDown.Left * 2, ConfigAreaHelper.ControlHeight(this.gamma1ConfigNumUpDown));
            this.gamma2ConfigNumUpDown.Location = new Point(10, gamma1ConfigNumUpDown.Bottom + 10);
            this.gamma2ConfigNumUpDown.Size = new System.Drawing.Size(panelLeft.Width - gamma2ConfigNumUpDown.Left * 2, ConfigAreaHelper.ControlHeight(this.gamma2ConfigNumUpDown));

            // specfiy column 2 controls
            this.gamma3ConfigNumUpDown.Location = new Point(10, 10);
            // The right column mirrors the left but sizes against panelRight's width.
            this.gamma3ConfigNumUpDown.Size = new System.Drawing.Size(panelRight.Width - gamma3ConfigNumUpDown.Left * 2, ConfigAreaHelper.ControlHeight(this.gamma3ConfigNumUpDown));
            this.gamma4ConfigNumUpDown.Location = new Point(10, gamma3ConfigNumUpDown.Bottom + 10);
            this.gamma4ConfigNumUpDown.Size = new System.Drawing.Size(panelRight.Width - gamma4ConfigNumUpDown.Left * 2, ConfigAreaHelper.ControlHeight(this.gamma4ConfigNumUpDown));

            // figure out the bottom most point of the 2 columns
            int leftPanelBottom = gamma2ConfigNumUpDown.Bottom;
            int rightPanelBottom = gamma4ConfigNumUpDown.Bottom;
            // If ControlHeight gives 44, the left column ends at 162 (10+44, +10+44, +10+44) and
            // the right at 108, so maxBottom is 162. Hidden gamma spinners still count, because
            // their bounds are set whether visible or not.
            int maxBottom = leftPanelBottom > rightPanelBottom ? leftPanelBottom : rightPanelBottom;

            // set the height to show all data
            panelLeft.Height = maxBottom;
            // Both columns and the main panel get the same height, so neither column is clipped.
            // There is no extra padding below the last control.
            panelRight.Height = maxBottom;

            panelMain.Height = maxBottom;

            ResumeLayout();
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            this.calibrationConfigComboBox = new ConfigComboBox();
            this.gamma1ConfigNumUpDown = new ConfigNumUpDownItem();
            this.gamma4ConfigNumUpDown = new ConfigNumUpDownItem();
            this.gamma3ConfigNumUpDown = new ConfigNumUpDownItem();
            this.gamma2ConfigNumUpDown = new ConfigNumUpDownItem();
            this.panelLeft.SuspendLayout();
            this.panelRight.SuspendLayout();

            // panelMain
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(1250, 739);

            // panelLeft
            this.panelLeft.Controls.Add(this.gamma2ConfigNumUpDown);
            this.panelLeft.Controls.Add(this.gamma1ConfigNumUpDown);
            this.panelLeft.Controls.Add(this.calibrationConfigComboBox);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(625, 188);

            // panelRight
            this.panelRight.Controls.Add(this.gamma3ConfigNumUpDown);
            this.panelRight.Controls.Add(this.gamma4ConfigNumUpDown);
            this.panelRight.Location = new System.Drawing.Point(625, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(625, 188);

            // calibrationConfigComboBox
            this.calibrationConfigComboBox.ComboBoxEnabled = true;
            this.calibrationConfigComboBox.ConfigSelectedIndex = -1;
            this.calibrationConfigComboBox.ConfigText = "";
            this.calibrationConfigComboBox.ConfigTitle = "";
            this.calibrationConfigComboBox.ConfigToolTipText = "";
            this.calibrationConfigComboBox.DataSource = null;
            this.calibrationConfigComboBox.DisplayMember = "";
            this.calibrationConfigComboBox.Location = new System.Drawing.Point(16, 12);
            this.calibrationConfigComboBox.Name = "calibrationConfigComboBox";
            this.calibrationConfigComboBox.SelectedItem = null;
            this.calibrationConfigComboBox.SelectedValue = null;
            this.calibrationConfigComboBox.Size = new System.Drawing.Size(600, 44);
            this.calibrationConfigComboBox.TabIndex = 0;
            this.calibrationConfigComboBox.ValueMember = "";
            this.calibrationConfigComboBox.configValueChangedEvent += new ConfigComboBox.ConfigValueChangedEvent(this.calibrationConfigComboBox_configValueChangedEvent);

            // gamma1ConfigNumUpDown
            this.gamma1ConfigNumUpDown.ConfigDecimalPlaces = 1;
            this.gamma1ConfigNumUpDown.ConfigIncrement = new decimal(new int[] { 1, 0, 0, 65536 });
            this.gamma1ConfigNumUpDown.ConfigMaxValue = new decimal(new int[] { 100, 0, 0, 0 });
            this.gamma1ConfigNumUpDown.ConfigMinValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.gamma1ConfigNumUpDown.ConfigReadOnly = false;
            this.gamma1ConfigNumUpDown.ConfigTitle = "";
            this.gamma1ConfigNumUpDown.ConfigToolTipText = "";
            this.gamma1ConfigNumUpDown.ConfigValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.gamma1ConfigNumUpDown.Location = new System.Drawing.Point(16, 64);
            this.gamma1ConfigNumUpDown.Name = "gamma1ConfigNumUpDown";
            this.gamma1ConfigNumUpDown.Size = new System.Drawing.Size(600, 44);
            this.gamma1ConfigNumUpDown.TabIndex = 1;
            this.gamma1ConfigNumUpDown.configValueChangedEvent += new ConfigNumUpDownItem.ConfigValueChangedEvent(this.gamma1ConfigNumUpDown_configValueChangedEvent);

            // gamma4ConfigNumUpDown
            this.gamma4ConfigNumUpDown.ConfigDecimalPlaces = 1;
            this.gamma4ConfigNumUpDown.ConfigIncrement = new decimal(new int[] { 1, 0, 0, 65536 });
            this.gamma4ConfigNumUpDown.ConfigMaxValue = new decimal(new int[] { 100, 0, 0, 0 });
            this.gamma4ConfigNumUpDown.ConfigMinValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.gamma4ConfigNumUpDown.ConfigReadOnly = false;
            this.gamma4ConfigNumUpDown.ConfigTitle = "";
            this.gamma4ConfigNumUpDown.ConfigToolTipText = "";
            this.gamma4ConfigNumUpDown.ConfigValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.gamma4ConfigNumUpDown.Location = new System.Drawing.Point(12, 116);
            this.gamma4ConfigNumUpDown.Name = "gamma4ConfigNumUpDown";
            this.gamma4ConfigNumUpDown.Size = new System.Drawing.Size(596, 44);
            this.gamma4ConfigNumUpDown.TabIndex = 4;
            this.gamma4ConfigNumUpDown.configValueChangedEvent += new ConfigNumUpDownItem.ConfigValueChangedEvent(this.gamma4ConfigNumUpDown_configValueChangedEvent);

            // gamma3ConfigNumUpDown
            this.gamma3ConfigNumUpDown.ConfigDecimalPlaces = 1;
            this.gamma3ConfigNumUpDown.ConfigIncrement = new decimal(new int[] { 1, 0, 0, 65536 });
            this.gamma3ConfigNumUpDown.ConfigMaxValue = new decimal(new int[] { 100, 0, 0, 0 });
            this.gamma3ConfigNumUpDown.ConfigMinValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.gamma3ConfigNumUpDown.ConfigReadOnly = false;
            this.gamma3ConfigNumUpDown.ConfigTitle = "";
            this.gamma3ConfigNumUpDown.ConfigToolTipText = "";
            this.gamma3ConfigNumUpDown.ConfigValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.gamma3ConfigNumUpDown.Location = new System.Drawing.Point(12, 64);
            this.gamma3ConfigNumUpDown.Name = "gamma3ConfigNumUpDown";
            this.gamma3ConfigNumUpDown.Size = new System.Drawing.Size(596, 44);
            this.gamma3ConfigNumUpDown.TabIndex = 3;
            this.gamma3ConfigNumUpDown.configValueChangedEvent += new ConfigNumUpDownItem.ConfigValueChangedEvent(this.gamma3ConfigNumUpDown_configValueChangedEvent);

            // gamma2ConfigNumUpDown
            this.gamma2ConfigNumUpDown.ConfigDecimalPlaces = 1;
            this.gamma2ConfigNumUpDown.ConfigIncrement = new decimal(new int[] { 1, 0, 0, 65536 });
            this.gamma2ConfigNumUpDown.ConfigMaxValue = new decimal(new int[] { 100, 0, 0, 0 });
            this.gamma2ConfigNumUpDown.ConfigMinValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.gamma2ConfigNumUpDown.ConfigReadOnly = false;
            this.gamma2ConfigNumUpDown.ConfigTitle = "";
            this.gamma2ConfigNumUpDown.ConfigToolTipText = "";
            this.gamma2ConfigNumUpDown.ConfigValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.gamma2ConfigNumUpDown.Location = new System.Drawing.Point(16, 116);
            this.gamma2ConfigNumUpDown.Name = "gamma2ConfigNumUpDown";
            this.gamma2ConfigNumUpDown.Size = new System.Drawing.Size(600, 44);
            this.gamma2ConfigNumUpDown.TabIndex = 2;
            this.gamma2ConfigNumUpDown.configValueChangedEvent += new ConfigNumUpDownItem.ConfigValueChangedEvent(this.gamma2ConfigNumUpDown_configValueChangedEvent);

            // GeneralCalibrationPageView
            this.Name = "GeneralCalibrationPageView";
            this.Size = new System.Drawing.Size(1250, 739);
            this.panelLeft.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Stores the selected calibration type in the model and shows the gamma values
        /// only for the gamma calibration
        /// </summary>
        private void calibrationConfigComboBox_configValueChangedEvent(object sender)
        {
            // Stays empty when nothing is selected, so the model is left unchanged and the gamma
            // spinners are hidden.
            string monitorCalibration = "";
            if (this.calibrationConfigComboBox.SelectedItem != null)
            {
                ConfigListItem selectedItem = this.calibrationConfigComboBox.SelectedItem as ConfigListItem;
                // The value written to the model is the item's ValueMember, not its display text.
                monitorCalibration = selectedItem.ValueMember as string;
                log.Debug("Initialize(): Setting monitor calibration property in the model to '" + monitorCalibration + "'");
                stationConfigDetailsModel.MonitorCalibration = monitorCalibration;
            }

            // The comparison is an exact, case-sensitive match; any other value, or null, hides
            // all four spinners.
            bool gammaVisible = monitorCalibration == "Gamma";
            this.gamma1ConfigNumUpDown.Visible = gammaVisible;
            this.gamma2ConfigNumUpDown.Visible = gammaVisible;
            this.gamma3ConfigNumUpDown.Visible = gammaVisible;
            this.gamma4ConfigNumUpDown.Visible = gammaVisible;
        }

        private void gamma1ConfigNumUpDown_configValueChangedEvent(object sender)
        {
            // All four spinner handlers do the same thing: commit the bound value to the data
            // source as soon as it changes.
            EndCurrentEdit();
        }

        private void gamma4ConfigNumUpDown_configValueChangedEvent(object sender)
        {
            EndCurrentEdit();
        }

        private void gamma2ConfigNumUpDown_configValueChangedEvent(object sender)
        {
            EndCurrentEdit();
        }

        private void gamma3ConfigNumUpDown_configValueChangedEvent(object sender)
        {
            EndCurrentEdit();
        }

        /// <summary>
        /// Selects the model's monitor calibration type in the combo box
        /// </summary>
        private void stationConfigDetailsModel_MonitorCalibrationChanged(object sender, EventArgs e)
        {
            log.Debug("stationConfigDetailsModel_MonitorCalibrationChanged(): monitor calibration type is '" + stationConfigDetailsModel.MonitorCalibration + "'");
            // Maps the model's calibration value to its position in the combo's data source,
            // keeping the combo in step with changes made to the model elsewhere.
            this.calibrationConfigComboBox.ConfigSelectedIndex = stationConfigDetailsModel.FindDataSourceIndex(stationConfigDetailsModel.MonitorCalibrationDataSource, stationConfigDetailsModel.MonitorCalibration);
        }
    }
}
