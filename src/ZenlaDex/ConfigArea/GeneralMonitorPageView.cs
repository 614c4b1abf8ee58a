/*
 * Shows a monitor configuration page: three numeric items and a combo box stacked in the left
 * panel, and a total-monitors control in the right panel, all tied to a StationConfigDetailsModel
 * passed in as the data source. Initialize must succeed before layout has any effect, because
 * RedrawView does nothing until the initialized flag is set. Initialize styles and titles the
 * controls, binds them to model properties and subscribes to the model's change event. The
 * value-change handlers cap each monitor number at the model's MonitorsTotal, and the combo
 * handler writes its selection into the model and flags a display area that needs more monitors
 * than exist. ShutDown unhooks the handlers, disposes the child controls and clears the
 * references.
 */
using System;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using log4net;
using System.ComponentModel;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// GeneralMonitorPageView - This class implement the monitor configuration page , the left 
    ///                          and right grid
    /// </summary>
    public class GeneralMonitorPageView : BaseConfigDetailsPageView
    {
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);
        private StationConfigDetailsModel stationConfigDetailsModel;
        /// <summary>
        /// Set only at the end of a successful Initialize and cleared first in ShutDown, so layout
        /// passes before binding or during teardown leave the controls untouched.
        /// </summary>
        private bool initialized = false;
        private ConfigComboBox imageAreaNumMonitorsConfigCombo;
        private ConfigNumUpDownItem imageAreaStartMonitor;
        private ConfigNumUpDownItem listAreaMonitor;
        private TotalMonitorsUserControl totalMonitorsUserControl;
        private ConfigNumUpDownItem extendedMonitorConfigNumUpDown;
        private System.ComponentModel.Container components;

        public GeneralMonitorPageView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The data source goes to the base class and is cast to StationConfigDetailsModel in
        /// Initialize; only this constructor docks the page to fill its parent.
        /// </summary>
        public GeneralMonitorPageView(object dataSource)
            : base(dataSource)
        {
            // The InitializeComponent() call is required for Windows Forms designer support.
            InitializeComponent();
            this.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Initialize - BaseConfigPageView override. Initialize the GeneralMonitor page keeping in
        ///              mind that the dataSource will have been set in the page constructor
        /// </summary>
        /// <returns>operation result</returns>
        public override bool Initialize()
        {
            // The base class must initialize first; on failure the page stays uninitialized and
            // RedrawView keeps skipping.
            if (!base.Initialize())
            {
                log.Error("Initialize(): call to base.Initialize() failed");
                return false;
            }

            // A direct cast, so a data source of another type throws InvalidCastException here;
            // only a null data source reaches the null check below.
            stationConfigDetailsModel = (StationConfigDetailsModel)dataSource;

            if (stationConfigDetailsModel == null)
            {
                log.Error("Initialize(): station config details model is null, cannot continue");
                return false;
            }

            // Each title is a localized string with a colon appended.
            listAreaMonitor.BackColor = GuiColors.ConfigAreaBackground;
            imageAreaNumMonitorsConfigCombo.BackColor = GuiColors.ConfigAreaBackground;
            imageAreaStartMonitor.BackColor = GuiColors.ConfigAreaBackground;
            listAreaMonitor.ConfigTitle = LR.GetString("LR_LIST_AREA_MONITOR") + ":";
            imageAreaNumMonitorsConfigCombo.ConfigTitle = LR.GetString("LR_IMAGE_AREA_TOTAL_MONITORS") + ":";
            imageAreaStartMonitor.ConfigTitle = LR.GetString("LR_IMAGE_AREA_STARTING_MONITOR") + ":";
            extendedMonitorConfigNumUpDown.BackColor = GuiColors.ConfigAreaBackground;
            extendedMonitorConfigNumUpDown.ConfigTitle = LR.GetString("LR_EXTENDED_MONITOR_NUMBER") + ":";

            // Integrate model into UI
            stationConfigDetailsModel.DisplayAreaNumberOfMonitorsChanged += stationConfigDetailsModel_DisplayAreaNumberOfMonitorsChanged;
            // Each binding ties a control property to a model property by name, so renaming a
            // model property breaks the binding at runtime, not at compile time.
            listAreaMonitor.DataBindings.Add("ConfigValue", dataSource, "ListAreaMonitor");
            imageAreaStartMonitor.DataBindings.Add("ConfigValue", dataSource, "DisplayAreaStartingMonitor");
            totalMonitorsUserControl.DataBindings.Add("NumMonitors", dataSource, "MonitorsTotal");
            extendedMonitorConfigNumUpDown.DataBindings.Add("ConfigValue", dataSource, "DisplayExtendedMonitorNumber");
            // The combo is not bound through DataBindings; its list comes from the model and its
            // selection reaches the model only through the selection-changed handler below, which
            // casts items to ConfigListItem.
            imageAreaNumMonitorsConfigCombo.DataSource = stationConfigDetailsModel.DisplayAreaNumMonitorsDataSource;
            imageAreaNumMonitorsConfigCombo.DisplayMember = "DisplayMember";
            imageAreaNumMonitorsConfigCombo.ValueMember = "ValueMember";

            // Set last, so any early return above leaves the page uninitialized.
            initialized = true;

            return true;
        }

        protected override void LayoutChildControls()
        {
            base.LayoutChildControls();

            RedrawView();
        }

        private void RedrawView()
        {
            // Layout can be requested before Initialize or after ShutDown has nulled the controls;
            // the flag keeps both cases out.
            if (!initialized) return;

            // Suspends layout so the many position and size changes below are applied as one pass.
            SuspendLayout();
            // left panel
            listAreaMonitor.Top = 10;
            listAreaMonitor.Left = 10;
            // Width leaves 10 pixels on the left and 25 on the right; with the designer width of
            // 369 this gives 334.
            listAreaMonitor.Width = panelLeft.Width - listAreaMonitor.Left - 25;
            listAreaMonitor.Height = ConfigAreaHelper.ControlHeight(listAreaMonitor);

            // Each following item sits 10 pixels below the bottom of the one above it.
            imageAreaStartMonitor.Top = listAreaMonitor.Bottom + 10;
            imageAreaStartMonitor.Left = 10;
            imageAreaStartMonitor.Width = panelLeft.Width - imageAreaStartMonitor.Left - 25;
            imageAreaStartMonitor.Height = ConfigAreaHelper.ControlHeight(imageAreaStartMonitor);

            imageAreaNumMonitorsConfigCombo.Top = imageAreaStartMonitor.Bottom + 10;
            imageAreaNumMonitorsConfigCombo.Left = 10;
            imageAreaNumMonitorsConfigCombo.Width = panelLeft.Width - imageAreaNumMonitorsConfigCombo.Left - 25;
            imageAreaNumMonitorsConfigCombo.Height = ConfigAreaHelper.ControlHeight(imageAreaNumMonitorsConfigCombo);

            extendedMonitorConfigNumUpDown.Top = imageAreaNumMonitorsConfigCombo.Bottom + 10;
            extendedMonitorConfigNumUpDown.Left = 10;
            extendedMonitorConfigNumUpDown.Width = panelLeft.Width - extendedMonitorConfigNumUpDown.Left - 25;
            extendedMonitorConfigNumUpDown.Height = ConfigAreaHelper.ControlHeight(extendedMonitorConfigNumUpDown);

            // right panel
            totalMonitorsUserControl.Top = 10;
            totalMonitorsUserControl.Left = 10;
            // Leaves 10 pixels on each side; with the designer width of 861 this gives 841. Height
            // is not set here and keeps its designer value of 244.
            totalMonitorsUserControl.Width = panelRight.Width - (totalMonitorsUserControl.Left * 2);

            var leftBottom = extendedMonitorConfigNumUpDown.Bottom;
            var rightBottom = totalMonitorsUserControl.Bottom;
            // All three panels take the taller column's bottom so neither column is clipped; for
            // example, a left bottom of 200 and a right bottom of 254 (top 10 plus height 244)
            // gives 254.
            var theBottom = leftBottom > rightBottom ? leftBottom : rightBottom;

            panelLeft.Height = theBottom;
            panelRight.Height = theBottom;
            panelMain.Height = theBottom;

            ResumeLayout();
        }

        protected override void Dispose(bool disposing)
        {
            // Standard designer disposal; the child controls created in InitializeComponent are
            // disposed separately in ShutDown.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        public override void ShutDown()
        {
            try
            {
                // Cleared first so a layout pass during teardown does not touch controls that are
                // being disposed.
                initialized = false;

                if (stationConfigDetailsModel != null)
                {
                    // Unsubscribing stops the model from calling back into this page after it is
                    // gone.
                    stationConfigDetailsModel.DisplayAreaNumberOfMonitorsChanged -= stationConfigDetailsModel_DisplayAreaNumberOfMonitorsChanged;
                }

                // Handlers are removed before the controls are disposed so no value-change event
                // runs against a half-torn-down page.
                if (imageAreaNumMonitorsConfigCombo != null)
                {
                    imageAreaNumMonitorsConfigCombo.configSelectionChangedEvent -= imageAreaNumMonitorsConfigCombo_configSelectionChangedEvent;
                }

                if (imageAreaStartMonitor != null)
                {
                    imageAreaStartMonitor.configValueChangedEvent -= imageAreaStartMonitor_configValueChangedEvent;
                }

                if (listAreaMonitor != null)
                {
                    listAreaMonitor.configValueChangedEvent -= listAreaMonitor_configValueChangedEvent;
                }

                if (extendedMonitorConfigNumUpDown != null)
                {
                    extendedMonitorConfigNumUpDown.configValueChangedEvent -= extendedMonitorConfigNumUpDown_configValueChangedEvent;
                }

                if (imageAreaNumMonitorsConfigCombo != null)
                {
                    imageAreaNumMonitorsConfigCombo.Dispose();
                }

                if (imageAreaStartMonitor != null)
                {
                    imageAreaStartMonitor.Dispose();
                }

                if (listAreaMonitor != null)
                {
                    listAreaMonitor.Dispose();
                }

                if (extendedMonitorConfigNumUpDown != null)
                {
                    extendedMonitorConfigNumUpDown.Dispose();
                }

                if (totalMonitorsUserControl != null)
                {
                    totalMonitorsUserControl.Dispose();
                }

                // Nulling the fields makes the null checks above skip these steps if ShutDown runs
                // again.
                imageAreaNumMonitorsConfigCombo = null;
                imageAreaStartMonitor = null;
                listAreaMonitor = null;
                extendedMonitorConfigNumUpDown = null;
                totalMonitorsUserControl = null;

                stationConfigDetailsModel = null;

                base.ShutDown();
            }
            catch (Exception ex)
            {
                // Any exception goes to ConfigAreaHelper.HandleShutDownException instead of
                // propagating; steps after the throwing one, including base.ShutDown, are then
                // skipped.
                ConfigAreaHelper.HandleShutDownException(ex);
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.imageAreaNumMonitorsConfigCombo = new ZenlaDex.ConfigArea.ConfigComboBox();
            this.imageAreaStartMonitor = new ZenlaDex.ConfigArea.ConfigNumUpDownItem();
            this.listAreaMonitor = new ZenlaDex.ConfigArea.ConfigNumUpDownItem();
            this.totalMonitorsUserControl = new ZenlaDex.ConfigArea.TotalMonitorsUserControl();
            this.extendedMonitorConfigNumUpDown = new ZenlaDex.ConfigArea.ConfigNumUpDownItem();
            this.panelLeft.SuspendLayout();
            this.panelRight.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(1230, 741);
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.extendedMonitorConfigNumUpDown);
            this.panelLeft.Controls.Add(this.imageAreaNumMonitorsConfigCombo);
            this.panelLeft.Controls.Add(this.imageAreaStartMonitor);
            this.panelLeft.Controls.Add(this.listAreaMonitor);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(369, 244);
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.totalMonitorsUserControl);
            this.panelRight.Location = new System.Drawing.Point(369, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(861, 284);
            // 
            // imageAreaNumMonitorsConfigCombo
            // 
            this.imageAreaNumMonitorsConfigCombo.ComboBoxEnabled = true;
            this.imageAreaNumMonitorsConfigCombo.ConfigSelectedIndex = -1;
            this.imageAreaNumMonitorsConfigCombo.ConfigText = "";
            this.imageAreaNumMonitorsConfigCombo.ConfigTitle = "";
            this.imageAreaNumMonitorsConfigCombo.ConfigToolTipText = "";
            this.imageAreaNumMonitorsConfigCombo.DataSource = null;
            this.imageAreaNumMonitorsConfigCombo.DisplayMember = "";
            this.errorProvider.SetIconAlignment(this.imageAreaNumMonitorsConfigCombo, System.Windows.Forms.ErrorIconAlignment.BottomRight);
            this.errorProvider.SetIconPadding(this.imageAreaNumMonitorsConfigCombo, 4);
            this.imageAreaNumMonitorsConfigCombo.Location = new System.Drawing.Point(16, 116);
            this.imageAreaNumMonitorsConfigCombo.Name = "imageAreaNumMonitorsConfigCombo";
            this.imageAreaNumMonitorsConfigCombo.SelectedItem = null;
            this.imageAreaNumMonitorsConfigCombo.SelectedValue = null;
            this.imageAreaNumMonitorsConfigCombo.Size = new System.Drawing.Size(332, 44);
            this.imageAreaNumMonitorsConfigCombo.TabIndex = 16;
            this.imageAreaNumMonitorsConfigCombo.ValueMember = "";
            this.imageAreaNumMonitorsConfigCombo.configSelectionChangedEvent += new ZenlaDex.ConfigArea.ConfigComboBox.ConfigSelectionChangedEvent(this.imageAreaNumMonitorsConfigCombo_configSelectionChangedEvent);
            // 
            // imageAreaStartMonitor
            // 
            this.imageAreaStartMonitor.BackColor = System.Drawing.Color.White;
            this.imageAreaStartMonitor.ConfigDecimalPlaces = 0;
            this.imageAreaStartMonitor.ConfigIncrement = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.imageAreaStartMonitor.ConfigMaxValue = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.imageAreaStartMonitor.ConfigMinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.imageAreaStartMonitor.ConfigReadOnly = true;
            this.imageAreaStartMonitor.ConfigTitle = "";
            this.imageAreaStartMonitor.ConfigToolTipText = "";
            this.imageAreaStartMonitor.ConfigValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.imageAreaStartMonitor.Location = new System.Drawing.Point(16, 64);
            this.imageAreaStartMonitor.Name = "imageAreaStartMonitor";
            this.imageAreaStartMonitor.Size = new System.Drawing.Size(332, 46);
            this.imageAreaStartMonitor.TabIndex = 15;
            this.imageAreaStartMonitor.configValueChangedEvent += new ZenlaDex.ConfigArea.ConfigNumUpDownItem.ConfigValueChangedEvent(this.imageAreaStartMonitor_configValueChangedEvent);
            // 
            // listAreaMonitor
            // 
            this.listAreaMonitor.BackColor = System.Drawing.Color.White;
            this.listAreaMonitor.ConfigDecimalPlaces = 0;
            this.listAreaMonitor.ConfigIncrement = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.listAreaMonitor.ConfigMaxValue = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.listAreaMonitor.ConfigMinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.listAreaMonitor.ConfigReadOnly = true;
            this.listAreaMonitor.ConfigTitle = "";
            this.listAreaMonitor.ConfigToolTipText = "";
            this.listAreaMonitor.ConfigValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.listAreaMonitor.Location = new System.Drawing.Point(16, 12);
            this.listAreaMonitor.Name = "listAreaMonitor";
            this.listAreaMonitor.Size = new System.Drawing.Size(332, 46);
            this.listAreaMonitor.TabIndex = 14;
            this.listAreaMonitor.configValueChangedEvent += new ZenlaDex.ConfigArea.ConfigNumUpDownItem.ConfigValueChangedEvent(this.listAreaMonitor_configValueChangedEvent);
            // 
            // totalMonitorsUserControl
            // 
            this.totalMonitorsUserControl.Location = new System.Drawing.Point(20, 24);
            this.totalMonitorsUserControl.Margins = 3;
            this.totalMonitorsUserControl.MonitorColor = System.Drawing.Color.Blue;
            this.totalMonitorsUserControl.MonitorNumberColor = System.Drawing.Color.DarkGray;
            this.totalMonitorsUserControl.Name = "totalMonitorsUserControl";
            this.totalMonitorsUserControl.NumMonitors = 3;
            this.totalMonitorsUserControl.Size = new System.Drawing.Size(801, 244);
            this.totalMonitorsUserControl.TabIndex = 0;
            // 
            // extendedMonitorConfigNumUpDown
            // 
            this.extendedMonitorConfigNumUpDown.ConfigDecimalPlaces = 0;
            this.extendedMonitorConfigNumUpDown.ConfigIncrement = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.extendedMonitorConfigNumUpDown.ConfigMinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.extendedMonitorConfigNumUpDown.ConfigReadOnly = false;
            this.extendedMonitorConfigNumUpDown.ConfigTitle = "";
            this.extendedMonitorConfigNumUpDown.ConfigToolTipText = "";
            this.extendedMonitorConfigNumUpDown.ConfigValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.extendedMonitorConfigNumUpDown.Location = new System.Drawing.Point(16, 168);
            this.extendedMonitorConfigNumUpDown.Name = "extendedMonitorConfigNumUpDown";
            this.extendedMonitorConfigNumUpDown.Size = new System.Drawing.Size(332, 44);
            this.extendedMonitorConfigNumUpDown.TabIndex = 17;
            this.extendedMonitorConfigNumUpDown.configValueChangedEvent += new ZenlaDex.ConfigArea.ConfigNumUpDownItem.ConfigValueChangedEvent(this.extendedMonitorConfigNumUpDown_configValueChangedEvent);
            // 
            // GeneralMonitorPageView
            // 
            this.ConfigProportion = 0.3D;
            this.Name = "GeneralMonitorPageView";
            this.Size = new System.Drawing.Size(1230, 741);
            this.panelLeft.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);

        }



        #endregion

        #region Control events

        private void imageAreaNumMonitorsConfigCombo_configSelectionChangedEvent(object sender)
        {
            // SelectedItem is null when nothing is selected (the designer sets index -1); then the
            // model is left unchanged but validation and EndCurrentEdit still run.
            if (imageAreaNumMonitorsConfigCombo.SelectedItem != null)
            {
                var item = (ConfigListItem)imageAreaNumMonitorsConfigCombo.SelectedItem;
                // Unboxing cast, so ValueMember must hold a boxed int or this throws.
                var intvalue = (int)item.ValueMember;
                log.Debug("imageAreaNumMonitorsConfigCombo_configSelectionChangedEvent(): Setting display area number of monitors property in the model to '" + intvalue + "'");
                stationConfigDetailsModel.DisplayAreaNumberOfMonitors = intvalue;
            }

            // Runs after the model update so the check uses the newly chosen count.
            this.ValidateImageAreaNumMonitors();
            EndCurrentEdit();
        }

        private void imageAreaStartMonitor_configValueChangedEvent(object sender)
        {
            // Caps the value at MonitorsTotal; for example with 3 monitors a value of 4 is set
            // back to 3 and this call returns without EndCurrentEdit.
            if (imageAreaStartMonitor.ConfigValue > stationConfigDetailsModel.MonitorsTotal)
            {
                imageAreaStartMonitor.ConfigValue = stationConfigDetailsModel.MonitorsTotal;
                return;
            }

            EndCurrentEdit();            
        }

        private void listAreaMonitor_configValueChangedEvent(object sender)
        {
            // Same cap as the starting monitor: a list area monitor above MonitorsTotal is reset
            // to MonitorsTotal.
            if (listAreaMonitor.ConfigValue > stationConfigDetailsModel.MonitorsTotal)
            {
                listAreaMonitor.ConfigValue = stationConfigDetailsModel.MonitorsTotal;
                return;
            }

            EndCurrentEdit();            
        }


        #endregion

        #region Model event handling

        private void stationConfigDetailsModel_DisplayAreaNumberOfMonitorsChanged(object sender, EventArgs e)
        {
            log.Debug("stationConfigDetailsModel_MonitorCalibrationChanged(): display area number of monitors is '" + stationConfigDetailsModel.DisplayAreaNumberOfMonitors + "'");
            // Keeps the combo in step when the model value changes, by finding that value's index
            // in the same list the combo shows.
            imageAreaNumMonitorsConfigCombo.ConfigSelectedIndex = stationConfigDetailsModel.FindDataSourceIndex(stationConfigDetailsModel.DisplayAreaNumMonitorsDataSource, stationConfigDetailsModel.DisplayAreaNumberOfMonitors);
        }

        /// <summary>
        /// This function is used for validation and to display the error for the display area
        /// </summary>
        private void ValidateImageAreaNumMonitors()
        {
            // The last monitor used is start plus count minus one; with start 2, count 3 and total
            // 3 that is 4, above 3, so the error is shown, while start 1 gives 3 and clears it.
            if (stationConfigDetailsModel.DisplayAreaNumberOfMonitors + stationConfigDetailsModel.DisplayAreaStartingMonitor - 1 > stationConfigDetailsModel.MonitorsTotal)
            {
                errorProvider.SetError(imageAreaNumMonitorsConfigCombo, LR.GetString("LR_NOT_ENOUGH_MONITORS"));
            }
            else
            {
                // An empty message removes the error icon from the combo.
                errorProvider.SetError(imageAreaNumMonitorsConfigCombo, "");
            }
        }
        
        #endregion

        private void extendedMonitorConfigNumUpDown_configValueChangedEvent(object sender)
        {
            // Same cap as the other numeric items; the designer sets no maximum for this one, so
            // this is its only upper bound here.
            if (extendedMonitorConfigNumUpDown.ConfigValue > stationConfigDetailsModel.MonitorsTotal)
            {
                extendedMonitorConfigNumUpDown.ConfigValue = stationConfigDetailsModel.MonitorsTotal;
                return;
            }

            EndCurrentEdit();

        }

    }
}
