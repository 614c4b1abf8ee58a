/*
 * Shows a barcode configuration page: two combo boxes in the left panel choose the barcode field
 * and barcode action, and two single-character text items in the right panel set the start and
 * stop characters. Initialize takes the StationConfigDetailsModel from dataSource, subscribes to
 * its BarCodeFieldChanged and BarCodeActionChanged events, binds the text items to
 * BarCodeStartChar and BarCodeEndChar, and fills the combos from the model's data sources. Data
 * flows both ways: a combo selection writes its ValueMember into the model, and a model change
 * event moves the combo to the matching index found by FindDataSourceIndex. ShutDown detaches
 * every handler before disposing the controls, and RedrawView lays nothing out until Initialize
 * has succeeded.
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
    /// Uses the inherited panelLeft, panelRight and panelMain; the combos go in the left panel and
    /// the text items in the right.
    /// </summary>
    public class GeneralBarcodePageView : BaseConfigDetailsPageView
    // #######################################################################################
    {
        /// <summary> Logger for this class .</summary>
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.GeneralBarcodePageView");


        /// <summary>
        /// True only between a successful Initialize and ShutDown; RedrawView returns at once while
        /// it is false.
        /// </summary>
        private bool                initialized;

        private ConfigComboBox      barcodeFieldConfigCombo;
        /// <summary>
        /// Bound to BarCodeEndChar and limited to one character by ConfigMaxLength in
        /// InitializeComponent.
        /// </summary>
        private ConfigTextItem      barcodeStopCharConfigText;
        /// <summary>
        /// Bound to BarCodeStartChar and also limited to one character.
        /// </summary>
        private ConfigTextItem      barcodeStartCharConfigText;
        private ConfigComboBox      barcodeActionCombo;


        /// <summary>
        /// Taken from dataSource in Initialize and cleared in ShutDown; all four change handlers
        /// use it.
        /// </summary>
        private StationConfigDetailsModel   stationConfigDetailsModel;
        private System.ComponentModel.Container components = null;

        public GeneralBarcodePageView(object dataSource) : base(dataSource)
        // -------------------------------------------------------------------------------
        {
            InitializeComponent();
            this.Dock = DockStyle.Fill;
        }

        public override bool Initialize()
        // --------------------------------------------------------------------------
        {
            if (!base.Initialize())
            {
                log.Error("Initialize(): call to base.Initialize() failed");
                return false;
            }

            // The as cast turns both a null dataSource and an object of another type into null, so
            // both cases end in the false return below.
            stationConfigDetailsModel = dataSource as StationConfigDetailsModel;
            if (stationConfigDetailsModel == null)
            {
                log.Error("Initialize(): station config details model is null, cannot continue");
                return false;
            }
            // These handlers keep each combo's selected index in step when the model's field or
            // action changes.
            stationConfigDetailsModel.BarCodeFieldChanged   += stationConfigDetailsModel_BarCodeFieldChanged;
            stationConfigDetailsModel.BarCodeActionChanged  += stationConfigDetailsModel_BarCodeActionChanged;

            barcodeFieldConfigCombo.BackColor           = GuiColors.ConfigAreaBackground;
            barcodeStopCharConfigText.BackColor         = GuiColors.ConfigAreaBackground;
            barcodeStartCharConfigText.BackColor        = GuiColors.ConfigAreaBackground;
            barcodeActionCombo.BackColor                = GuiColors.ConfigAreaBackground;


            barcodeFieldConfigCombo.ConfigTitle         = LR.GetString("LR_BARCODE_FIELD") + ":";
            barcodeStopCharConfigText.ConfigTitle       = LR.GetString("LR_BARCODE_STOP_CHAR") + ":";
            barcodeStartCharConfigText.ConfigTitle      = LR.GetString("LR_BARCODE_START_CHAR") + ":";
            barcodeActionCombo.ConfigTitle              = LR.GetString("LR_BARCODE_ACTION") + ":";

            // The bindings name the model properties as strings, so a rename only fails when this
            // runs.
            barcodeStartCharConfigText.DataBindings.Add("ConfigValue", dataSource, "BarCodeStartChar");
            barcodeStopCharConfigText.DataBindings.Add("ConfigValue", dataSource, "BarCodeEndChar");

           

            // The display and value member names refer to properties of the items in each data
            // source; the selection handlers below read ValueMember back through ConfigListItem.
            barcodeFieldConfigCombo.DataSource  = stationConfigDetailsModel.BarCodeFieldDataSource;
            barcodeFieldConfigCombo.DisplayMember = "DisplayMember";
            barcodeFieldConfigCombo.ValueMember = "ValueMember";

            barcodeActionCombo.DataSource = stationConfigDetailsModel.BarCodeActionDataSource;
            barcodeActionCombo.DisplayMember = "DisplayMember";
            barcodeActionCombo.ValueMember = "ValueMember";
          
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
                initialized = false;

                // Detached first because these handlers set the combos' selected index, and the
                // combos are disposed and set to null below.
                if (stationConfigDetailsModel != null)
                {
                    stationConfigDetailsModel.BarCodeFieldChanged   -= stationConfigDetailsModel_BarCodeFieldChanged;
                    stationConfigDetailsModel.BarCodeActionChanged  -= stationConfigDetailsModel_BarCodeActionChanged;
                }

                if (barcodeFieldConfigCombo != null)
                {
                    barcodeFieldConfigCombo.configValueChangedEvent -= barcodeFieldConfigCombo_configValueChangedEvent;
                }
                if (barcodeActionCombo != null)
                {
                    barcodeActionCombo.configValueChangedEvent      -= barcodeActionCombo_configValueChangedEvent;
                }
                if (barcodeStopCharConfigText != null)
                {
                    barcodeStopCharConfigText.configValueChangedEvent -= barcodeStopCharConfigText_configValueChangedEvent;
                }
                if (barcodeStartCharConfigText != null)
                {
                    barcodeStartCharConfigText.configValueChangedEvent -= barcodeStartCharConfigText_configValueChangedEvent;
                }

                if (barcodeFieldConfigCombo != null)
                {
                    barcodeFieldConfigCombo.Dispose();
                }
                if (barcodeActionCombo != null)
                {
                    barcodeActionCombo.Dispose();
                }
                if (barcodeStopCharConfigText != null)
                {
                    barcodeStopCharConfigText.Dispose();
                }
                if (barcodeStartCharConfigText != null)
                {
                    barcodeStartCharConfigText.Dispose();
                }

                barcodeFieldConfigCombo     = null;
                barcodeActionCombo          = null;
                barcodeStopCharConfigText   = null;
                barcodeStartCharConfigText  = null;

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

            // Each column stacks two controls 10 apart, starting 10 from the top-left of its
            // panel. Each control is as wide as its panel minus 10 on each side.
            barcodeFieldConfigCombo.Location    = new Point(10, 10);
            barcodeFieldConfigCombo.Size        = new Size(panelLeft.Width - barcodeFieldConfigCombo.Left*2, ConfigAreaHelper.ControlHeight(barcodeFieldConfigCombo));

            barcodeActionCombo.Location         = new Point(barcodeFieldConfigCombo.Left, barcodeFieldConfigCombo.Bottom + 10);
            // Size is a struct, so this copies the value and the action combo matches the field
            // combo's size exactly.
            barcodeActionCombo.Size             = barcodeFieldConfigCombo.Size;

            barcodeStartCharConfigText.Location = new Point(10, 10);
            barcodeStartCharConfigText.Size     = new Size(panelRight.Width - barcodeStartCharConfigText.Left*2, ConfigAreaHelper.ControlHeight(barcodeStartCharConfigText));

            barcodeStopCharConfigText.Location  = new Point(10, barcodeStartCharConfigText.Bottom + 10);
            barcodeStopCharConfigText.Size      = new Size(panelRight.Width - barcodeStopCharConfigText.Left*2, ConfigAreaHelper.ControlHeight(barcodeStopCharConfigText));

            
            // Example: if ControlHeight gives 44 for every control, the first control in each
            // column ends at 54, the second starts at 64 and ends at 108, and the panels become
            // 108 + 20 = 128 high.
            int btmLeft = barcodeActionCombo.Bottom;
            int btmRight = barcodeStopCharConfigText.Bottom ;
            int btm = btmLeft > btmRight  ? btmLeft  : btmRight;
            btm += 20;

            panelLeft.Height  = btm;
            panelRight.Height = btm;
            panelMain.Height  = btm;

            this.ResumeLayout();
        }


        private void InitializeComponent()
        // -------------------------------
        {
            this.barcodeFieldConfigCombo = new ConfigComboBox();
            this.barcodeActionCombo = new ConfigComboBox();
            this.barcodeStopCharConfigText = new ConfigTextItem();
            this.barcodeStartCharConfigText = new ConfigTextItem();
            this.panelLeft.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(1236, 741);
            this.panelLeft.Controls.Add(this.barcodeFieldConfigCombo);
            this.panelLeft.Controls.Add(this.barcodeActionCombo);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(618, 132);
            this.panelRight.Controls.Add(this.barcodeStopCharConfigText);
            this.panelRight.Controls.Add(this.barcodeStartCharConfigText);
            this.panelRight.Location = new System.Drawing.Point(618, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(618, 132);
            this.barcodeFieldConfigCombo.ComboBoxEnabled = true;
            this.barcodeFieldConfigCombo.ConfigSelectedIndex = -1;
            this.barcodeFieldConfigCombo.ConfigText = "";
            this.barcodeFieldConfigCombo.ConfigTitle = "";
            this.barcodeFieldConfigCombo.ConfigToolTipText = "";
            this.barcodeFieldConfigCombo.DataSource = null;
            this.barcodeFieldConfigCombo.DisplayMember = "";
            this.barcodeFieldConfigCombo.Location = new System.Drawing.Point(16, 12);
            this.barcodeFieldConfigCombo.Name = "barcodeFieldConfigCombo";
            this.barcodeFieldConfigCombo.SelectedItem = null;
            this.barcodeFieldConfigCombo.SelectedValue = null;
            this.barcodeFieldConfigCombo.Size = new System.Drawing.Size(590, 44);
            this.barcodeFieldConfigCombo.TabIndex = 0;
            this.barcodeFieldConfigCombo.ValueMember = "";
            this.barcodeFieldConfigCombo.configValueChangedEvent += new ConfigComboBox.ConfigValueChangedEvent(this.barcodeFieldConfigCombo_configValueChangedEvent);
            this.barcodeActionCombo.ComboBoxEnabled = true;
            this.barcodeActionCombo.ConfigSelectedIndex = -1;
            this.barcodeActionCombo.ConfigText = "";
            this.barcodeActionCombo.ConfigTitle = "";
            this.barcodeActionCombo.ConfigToolTipText = "";
            this.barcodeActionCombo.DataSource = null;
            this.barcodeActionCombo.DisplayMember = "";
            this.barcodeActionCombo.Location = new System.Drawing.Point(16, 12);
            this.barcodeActionCombo.Name = "barcodeActionCombo";
            this.barcodeActionCombo.SelectedItem = null;
            this.barcodeActionCombo.SelectedValue = null;
            this.barcodeActionCombo.Size = new System.Drawing.Size(590, 44);
            this.barcodeActionCombo.TabIndex = 0;
            this.barcodeActionCombo.ValueMember = "";
            this.barcodeActionCombo.configValueChangedEvent += new ConfigComboBox.ConfigValueChangedEvent(this.barcodeActionCombo_configValueChangedEvent);
            this.barcodeStopCharConfigText.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.barcodeStopCharConfigText.ConfigEnabled = true;
            this.barcodeStopCharConfigText.ConfigMaxLength = 1;
            this.barcodeStopCharConfigText.ConfigNumericOnly = false;
            this.barcodeStopCharConfigText.ConfigReadOnly = false;
            this.barcodeStopCharConfigText.ConfigTitle = "";
            this.barcodeStopCharConfigText.ConfigToolTipText = "";
            this.barcodeStopCharConfigText.ConfigValue = "";
            this.barcodeStopCharConfigText.Location = new System.Drawing.Point(8, 68);
            this.barcodeStopCharConfigText.Name = "barcodeStopCharConfigText";
            this.barcodeStopCharConfigText.PasswordChar = '\0';
            this.barcodeStopCharConfigText.Size = new System.Drawing.Size(594, 48);
            this.barcodeStopCharConfigText.TabIndex = 4;
            this.barcodeStopCharConfigText.TextBoxEnabled = true;
            this.barcodeStopCharConfigText.configValueChangedEvent += new ConfigTextItem.ConfigValueChangedEvent(this.barcodeStopCharConfigText_configValueChangedEvent);
            this.barcodeStartCharConfigText.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.barcodeStartCharConfigText.ConfigEnabled = true;
            this.barcodeStartCharConfigText.ConfigMaxLength = 1;
            this.barcodeStartCharConfigText.ConfigNumericOnly = false;
            this.barcodeStartCharConfigText.ConfigReadOnly = false;
            this.barcodeStartCharConfigText.ConfigTitle = "";
            this.barcodeStartCharConfigText.ConfigToolTipText = "";
            this.barcodeStartCharConfigText.ConfigValue = "";
            this.barcodeStartCharConfigText.Location = new System.Drawing.Point(8, 12);
            this.barcodeStartCharConfigText.Name = "barcodeStartCharConfigText";
            this.barcodeStartCharConfigText.PasswordChar = '\0';
            this.barcodeStartCharConfigText.Size = new System.Drawing.Size(594, 48);
            this.barcodeStartCharConfigText.TabIndex = 3;
            this.barcodeStartCharConfigText.TextBoxEnabled = true;
            this.barcodeStartCharConfigText.configValueChangedEvent += new ConfigTextItem.ConfigValueChangedEvent(this.barcodeStartCharConfigText_configValueChangedEvent);
            this.Name = "GeneralBarcodePageView";
            this.Size = new System.Drawing.Size(1236, 741);
            this.panelLeft.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
        }


        private void barcodeFieldConfigCombo_configValueChangedEvent(object sender)
        // -----------------------------------------------------------------------
        {
            // Nothing is written to the model when the selection is cleared.
            if (barcodeFieldConfigCombo.SelectedItem != null)
            {
                ConfigListItem item = barcodeFieldConfigCombo.SelectedItem as ConfigListItem;

                // The as cast gives null when ValueMember is not a string, and that null is what
                // the model receives; the action handler below converts with ToString instead.
                string configValue  = item.ValueMember as string;

                log.Debug("barcodeFieldConfigCombo_configValueChangedEvent(): Setting bar code field property in the model to '" + configValue + "'");

                stationConfigDetailsModel.BarCodeField = configValue;
            }
        }

        private void barcodeActionCombo_configValueChangedEvent(object sender)
        // -------------------------------------------------------------------
        {
            if (barcodeActionCombo.SelectedItem != null)
            {
                ConfigListItem item = barcodeActionCombo.SelectedItem as ConfigListItem;

                // ToString turns any value held in ValueMember into text, but it throws if
                // ValueMember is null.
                string configValue = item.ValueMember.ToString();

                log.Debug("barcodeActionCombo_configValueChangedEvent(): Setting bar code field property in the model to '" + configValue + "'");
              
                stationConfigDetailsModel.BarCodeAction = configValue;
            }
        }

        private void barcodeStartCharConfigText_configValueChangedEvent(object sender)
        // ---------------------------------------------------------------------------
        {
            // Both character items only call the inherited EndCurrentEdit; the ConfigValue
            // bindings set in Initialize are what tie their values to the model.
            EndCurrentEdit();
        }

        private void barcodeStopCharConfigText_configValueChangedEvent(object sender)
        // --------------------------------------------------------------------------
        {
            EndCurrentEdit();
        }

        private void stationConfigDetailsModel_BarCodeFieldChanged(object sender, EventArgs e)
        // -------------------------------------------------------------------------------------
        {
            log.Debug("stationConfigDetailsModel_BarCodeFieldChanged(): bar code field changed is '" + stationConfigDetailsModel.BarCodeField + "'");
            // Looks up the model's current value in the same data source the combo displays and
            // selects that position.
            barcodeFieldConfigCombo.ConfigSelectedIndex = stationConfigDetailsModel.FindDataSourceIndex(stationConfigDetailsModel.BarCodeFieldDataSource, stationConfigDetailsModel.BarCodeField);
        }

        private void stationConfigDetailsModel_BarCodeActionChanged(object sender, EventArgs e)
        // -------------------------------------------------------------------------------------
        {
            log.Debug("stationConfigDetailsModel_BarCodeActionChanged(): bar code action changed is '" + stationConfigDetailsModel.BarCodeAction + "'");
            // Same lookup for the action; BarCodeAction is turned into text with ToString before
            // the search, matching how the combo handler writes it.
            barcodeActionCombo.ConfigSelectedIndex = stationConfigDetailsModel.FindDataSourceIndex(stationConfigDetailsModel.BarCodeActionDataSource, stationConfigDetailsModel.BarCodeAction.ToString());
        }

    }
}
