/*
 * Lets the user pick the COM port for one device from a single combo box on a configuration page,
 * and keeps that choice in sync with a station configuration model. Initialize takes the model
 * from the data source and subscribes to two of its events. Whenever the model loads a new item or
 * its serial dictation port changes, the combo list is rebuilt from the model's available ports,
 * and the port the model already holds is selected. A user's selection is written back to the
 * model, except while a rebuild is running. Validation flags any selected port that the serial
 * dictation system already uses, and ShutDown removes every subscription.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using log4net;

using ZenlaDex;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Data;
using ZenlaDex.User.Data;
using ZenlaDex.User.Model;

using C1.Common;
using C1.Common.TokenEditing;
using C1.Win.C1FlexGrid;

namespace ZenlaDex.ConfigArea
{	/// <summary>
	/// Summary description for DisplayJLCooperPageView.
	/// </summary>
	public class DisplayJLCooperPageView : BaseConfigDetailsPageView
	{
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// While true, a change of the combo value is not copied into the model. LoadComboCOMPorts
        /// sets it for the length of a rebuild when called with withEvents false.
        /// </summary>
        private Boolean supressChangeEvent = false;
        /// <summary>
        /// Stops RedrawView from touching the combo before Initialize has finished or after
        /// ShutDown has begun.
        /// </summary>
        private bool initialized;


        private ConfigComboBox JLCooperConfigComboBox;

        private System.ComponentModel.Container components = null;
        private StationConfigDetailsModel stationConfigDetailsModel;

		public DisplayJLCooperPageView() { InitializeComponent(); }

		public DisplayJLCooperPageView(object dataSource)
			:
			base(dataSource)
		{
			InitializeComponent();
		}

		public override bool Initialize()
		{
			if (!base.Initialize())
			{
				log.Error("Initialize(): call to base.Initialize() failed");
				return false;
			}
        
            // A data source of another type makes this cast throw; the check below catches only a
            // null data source.
            stationConfigDetailsModel = (StationConfigDetailsModel)dataSource;
			if (stationConfigDetailsModel == null)
			{
				log.Error("Initialize(): station config details model is null, cannot continue");
				return false;
			}

			// Each subscription made here is removed in ShutDown, so the model holds no reference
			// to a closed page.
			stationConfigDetailsModel.newItemLoadedEvent += new StationConfigDetailsModel.NewItemLoadedEvent(stationConfigDetailsModel_newItemLoadedEvent);
			stationConfigDetailsModel.SerialDictationSystemComPortChanged += new EventHandler(stationConfigDetailsModel_SerialDictationSystemComPortChanged);

			this.JLCooperConfigComboBox.BackColor  = GuiColors.ConfigAreaBackground;
			this.JLCooperConfigComboBox.ConfigTitle = LR.GetString("LR_JL_COOPER_JOG_MCS2") + ":";

			initialized = true;
			return true;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}

			base.Dispose(disposing);
		}

		public override void ShutDown()
		{
			try
			{
				// Cleared first so that a layout pass during shutdown returns early instead of
				// using the combo, which is set to null below.
				initialized = false;
				if (stationConfigDetailsModel != null)
				{
					// Removing a freshly created delegate works because delegates compare equal
					// when they share target and method.
					stationConfigDetailsModel.newItemLoadedEvent -= new StationConfigDetailsModel.NewItemLoadedEvent(stationConfigDetailsModel_newItemLoadedEvent);
					stationConfigDetailsModel.SerialDictationSystemComPortChanged -= new EventHandler(stationConfigDetailsModel_SerialDictationSystemComPortChanged);
				}

				if (JLCooperConfigComboBox != null)
				{
					JLCooperConfigComboBox.configValueChangedEvent -= new ConfigComboBox.ConfigValueChangedEvent(JLCooperConfigComboBox_configValueChangedEvent);
					JLCooperConfigComboBox.configSelectionChangedEvent -=  new ConfigComboBox.ConfigSelectionChangedEvent(JLCooperConfigComboBox_configSelectionChangedEvent);
					JLCooperConfigComboBox.Validated -= new EventHandler(JLCooperConfigComboBox_Validated);
				}

				stationConfigDetailsModel = null;
				JLCooperConfigComboBox = null;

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
            RedrawView();
        }

        private void RedrawView()
        {
            if (!initialized)
            {
                return;
            }

            this.SuspendLayout();

            this.JLCooperConfigComboBox.Top = 10;
            this.JLCooperConfigComboBox.Left = 10;
            // Half the left panel's width less 25; at the designer width of 618 this gives 284.
            this.JLCooperConfigComboBox.Width = this.panelLeft.Width / 2 - 25;
            this.JLCooperConfigComboBox.Height = ConfigAreaHelper.ControlHeight(this.JLCooperConfigComboBox);

            // Stretches each panel from its top edge to the bottom of the client area.
            this.panelLeft.Height = this.ClientSize.Height - this.panelLeft.Top;
			this.panelRight.Height = this.ClientSize.Height - this.panelRight.Top;
			this.panelMain.Height = this.ClientSize.Height - this.panelMain.Top;

            this.ResumeLayout();
        }

		#region Component Designer generated code

        private void InitializeComponent()
        {
            this.JLCooperConfigComboBox = new ConfigComboBox();
            this.panelLeft.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(1236, 741);
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.JLCooperConfigComboBox);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(618, 64);
            // 
            // panelRight
            // 
            this.panelRight.Location = new System.Drawing.Point(618, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(618, 64);
            // 
            // JLCooperConfigComboBox
            // 
            this.JLCooperConfigComboBox.ComboBoxEnabled = true;
            this.JLCooperConfigComboBox.ConfigSelectedIndex = -1;
            this.JLCooperConfigComboBox.ConfigText = "";
            this.JLCooperConfigComboBox.ConfigTitle = "";
            this.JLCooperConfigComboBox.ConfigToolTipText = "";
            this.JLCooperConfigComboBox.DataSource = null;
            this.JLCooperConfigComboBox.DisplayMember = "";
            this.JLCooperConfigComboBox.Location = new System.Drawing.Point(16, 8);
            this.JLCooperConfigComboBox.Name = "JLCooperConfigComboBox";
            this.JLCooperConfigComboBox.SelectedItem = null;
            this.JLCooperConfigComboBox.SelectedValue = null;
            this.JLCooperConfigComboBox.Size = new System.Drawing.Size(589, 44);
            this.JLCooperConfigComboBox.TabIndex = 0;
            this.JLCooperConfigComboBox.ValueMember = "";
            this.JLCooperConfigComboBox.configValueChangedEvent += new ZenlaDex.ConfigArea.ConfigComboBox.ConfigValueChangedEvent(this.JLCooperConfigComboBox_configValueChangedEvent);
            this.JLCooperConfigComboBox.configSelectionChangedEvent += new ZenlaDex.ConfigArea.ConfigComboBox.ConfigSelectionChangedEvent(this.JLCooperConfigComboBox_configSelectionChangedEvent);
            this.JLCooperConfigComboBox.Validated += new System.EventHandler(this.JLCooperConfigComboBox_Validated);
            // 
            // DisplayJLCooperPageView
            // 
            this.Name = "DisplayJLCooperPageView";
            this.Size = new System.Drawing.Size(1246, 751);
            this.panelLeft.ResumeLayout(false);

        }
		#endregion

		#region Implementation

		// model event handlers
		private void stationConfigDetailsModel_newItemLoadedEvent(object sender)
		{
			// Loading a new item rebuilds without events, so the model keeps its stored port.
			LoadComboCOMPorts(false);
		}

        private void JLCooperConfigComboBox_configValueChangedEvent(object sender)
        {
            // The selected item supplies both the port string for the model and the tag that
            // validation checks.
            ConfigComboBoxItem item = (ConfigComboBoxItem)this.JLCooperConfigComboBox.SelectedItem;

            // During a rebuild the model keeps its stored port instead of taking the selection
            // that the rebuild makes.
            if (!supressChangeEvent)
            {
                stationConfigDetailsModel.JlCooperComPort =item.DataString;
            }
            // Kept on the combo so that ValidateComPort and the Validated handler can check it
            // later without the item.
            JLCooperConfigComboBox.Tag = item.Tag;
            ValidateComPort();
        }

		private void JLCooperConfigComboBox_configSelectionChangedEvent(object sender)
		{
			this.EndCurrentEdit();
		}

       	private void stationConfigDetailsModel_SerialDictationSystemComPortChanged(object sender, EventArgs e)
		{
			LoadComboCOMPorts(false);
		}

		private void LoadComboCOMPorts(bool withEvents)
		{
			// Stays set until the end of the method, so any value-change handler raised by the
			// rebuild below does not write to the model.
			supressChangeEvent = !withEvents;

			//read com ports
			ArrayList comPorts = stationConfigDetailsModel.GetAvailableComPorts();

			this.JLCooperConfigComboBox.ConfigItems.Clear();

			//add empty item
			this.JLCooperConfigComboBox.ConfigItems.Add(new ConfigComboBoxItem(LR.GetString("LR_NA"), "None"));

			// Each port becomes one item whose value is the plain port name; only the display text
			// gets the suffix.
			for (int i = 0; i < comPorts.Count; i++)
			{
				string port = (string)comPorts[i];
                //concat display value if its occupied by SD system port
                string displayStr = port;
                string tag = "";
                // A port equal to the serial dictation port gets a non-empty tag and a bracketed
                // suffix, for example "COM2 [label]", and ValidateComPort reports an error when it
                // is selected.
                if (port == stationConfigDetailsModel.SerialComPort)
                {
                    tag = LR.GetString("LR_SERIAL_DICTATION_SYSTEM");
                    displayStr = displayStr + " [" + tag + "]";
                }
                //add new item
                this.JLCooperConfigComboBox.ConfigItems.Add(new ConfigComboBoxItem(displayStr, port, tag));
            }

		    int selectedIndex = 0;

			if (stationConfigDetailsModel != null)
			{
			    // The +1 skips the "None" item at index 0. With ports COM1 and COM3 and a stored
			    // COM3, this gives 1 + 1 = 2. A stored port missing from the list gives -1 + 1 =
			    // 0, which selects "None".
			    selectedIndex = comPorts.IndexOf(stationConfigDetailsModel.JlCooperComPort) + 1;
			}

			this.JLCooperConfigComboBox.SelectedIndex(selectedIndex);

		    this.RedrawView();

            // Refreshes the error marker for the new selection, since the stored port may now
            // clash with the serial dictation port.
            ValidateComPort();

			supressChangeEvent = false;
		}

        private void ValidateComPort()
        {
            // An empty tag means the port is free; any other tag names the use that occupies the
            // port and is shown in the error text.
            if ((string)JLCooperConfigComboBox.Tag != "")
            {
                errorProvider.SetError(JLCooperConfigComboBox,LR.GetString("LR_COM_PORT_ALREADY_DEFINED_ON_BLAH_TAB",
                                                                           (string)JLCooperConfigComboBox.Tag));
                log.Debug("ValidateComPort(): Validation Failed.");
            }
            else
            {
                errorProvider.SetError(JLCooperConfigComboBox, "");
                log.Debug("ValidateComPort(): Validation Passed.");
            }
        }

        private void JLCooperConfigComboBox_Validated(object sender, EventArgs e)
        {
            // Checks again when the combo loses focus, so the error marker matches the final
            // choice.
            ValidateComPort();
        }

        #endregion

    }
}
