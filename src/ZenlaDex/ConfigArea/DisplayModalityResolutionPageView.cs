/*
 * Presents one label and drop-down pair per modality so the user can choose between optimal
 * resolution and optimal performance, with an instruction text beside them. Initialize takes the
 * StationConfigDetailsModel from the data source and subscribes to its ResolutionSettingChanged
 * event. The first notification that finds no loaded table takes the model's Hashtable of
 * ModalityResolutionItem objects, hooks each item's change event and adds its controls to the left
 * panel. A drop-down change then writes the same table back to the model. RedrawView stacks the
 * rows, and ShutDown unhooks and disposes the items in reverse.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using log4net;
using ZenlaDex;
using ZenlaDex.LanguageResources;
using ZenlaDex.Framework;

namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// Summary description for DisplayModalityResolutionPageView.
	/// </summary>
	public class DisplayModalityResolutionPageView : BaseConfigDetailsPageView
	{
		private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.DisplayModalityResolutionPageView");
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label InstructionLabel;

        /// <summary>
        /// Stored per-modality values: SelectedResolution maps drop-down index 1 to
        /// OPTIMAL_PERFORMANCE and every other case to OPTIMAL_RESOLUTION.
        /// </summary>
        public const int OPTIMAL_PERFORMANCE = -1;
        public const int OPTIMAL_RESOLUTION = 0;


		/// <summary>
		/// Set only at the end of a successful Initialize and cleared in ShutDown, so RedrawView
		/// lays out nothing before setup or after teardown.
		/// </summary>
		private bool initialized = false;

        private Hashtable supportedModalityResolutionItems;
		/// <summary>
		/// Set just before this view writes the settings back to the model;
		/// ResolutionSettingsChanged clears it on every call.
		/// </summary>
		private bool knownChange;

		private StationConfigDetailsModel stationConfigDetailsModel;

		public DisplayModalityResolutionPageView()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public DisplayModalityResolutionPageView(object dataSource ) : base( dataSource )
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            this.Dock = DockStyle.Fill;
		}

		public override bool Initialize()
		{
			if (!base.Initialize())
			{
				log.Error("Initialize(): call to base.Initialize() failed");
				return false;
			}

			// A direct cast throws if the data source has another type, while a null data source
			// reaches the null check below.
			stationConfigDetailsModel = (StationConfigDetailsModel)dataSource;
			if (stationConfigDetailsModel == null)
			{
				log.Error("Initialize(): station config details model is null, cannot continue");
				return false;
			}

            // The item table is loaded later, in ResolutionSettingsChanged, not here.
            stationConfigDetailsModel.ResolutionSettingChanged += new EventHandler(ResolutionSettingsChanged);

            // Styling
            InstructionLabel.BackColor = GuiColors.ConfigAreaBackground;
            InstructionLabel.ForeColor = GuiColors.ConfigAreaRegularTextColor;

            // Display text in proper language
            InstructionLabel.Text = LR.GetString("LR_MODALITY_RESOLUTION_INSTRUCTIONS");
        
			initialized = true;
			return true;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        public override void ShutDown()
        {
            try
            {
                initialized = false;

                if (stationConfigDetailsModel != null)
                {
                    // A new delegate instance still removes the earlier subscription, because
                    // delegates compare equal by target and method.
                    stationConfigDetailsModel.ResolutionSettingChanged -= new EventHandler(ResolutionSettingsChanged);
                }

                if (supportedModalityResolutionItems != null)
                {
					// Mirrors the load in ResolutionSettingsChanged, which hooks items only when
					// panelLeft exists.
					if (panelLeft != null)
					{
						foreach (ModalityResolutionItem nextItem in supportedModalityResolutionItems.Values)
						{
							nextItem.ShutDown();
							nextItem.resolutionChangedEvent -= new ModalityResolutionItem.resolutionChangedEventHandler(ResolutionChangedEvent);
						}
						supportedModalityResolutionItems.Clear();
					}
                }
                supportedModalityResolutionItems = null;

                stationConfigDetailsModel = null;

                base.ShutDown();
            }
            catch (Exception e)
            {
                // Any exception during teardown is passed to the shared handler instead of
                // propagating to the caller.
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
            if (!initialized)
            {
                return;
            }

            this.SuspendLayout();

            // Each row starts 10 pixels below the bottom of the taller control in the row above.
            int top = 10; // starting top for the left column

            if (supportedModalityResolutionItems != null)
            {
                // Rows appear in the Hashtable's enumeration order, which need not match the order
                // in which the items were added.
                foreach (ModalityResolutionItem nextItem in supportedModalityResolutionItems.Values)
                {
                    if (nextItem.Label != null)
                    {
                        nextItem.Label.Location = new Point(10, top);
                        // Label.Left is already 10 here, so the width is a quarter of the panel
                        // minus 20. For a 612-pixel panel that is 153 - 20 = 133 pixels.
                        nextItem.Label.Size = new Size(panelLeft.Width / 4 - nextItem.Label.Left * 2, ConfigAreaHelper.ControlHeight(nextItem.Label));

                        // With that label, the combo box starts at 10 + 133 + 10 = 153 and is half
                        // the panel wide (306 pixels).
                        nextItem.ComboBox.Location = new Point(nextItem.Label.Right + 10, top);
                        nextItem.ComboBox.Size = new Size(panelLeft.Width / 2, ConfigAreaHelper.ControlHeight(nextItem.ComboBox));

                        top = Math.Max(nextItem.Label.Bottom, nextItem.ComboBox.Bottom) + 10;
                    }
                }
            }

            InstructionLabel.Location = new Point(10, 10);
            InstructionLabel.Size = new Size(panelRight.Width - InstructionLabel.Left * 2, ConfigAreaHelper.ControlHeight(InstructionLabel));

            // The left panel height is the running top after the last row, so an empty table
            // leaves it at 10 pixels.
            panelLeft.Height = top;
            panelRight.Height = InstructionLabel.Top + InstructionLabel.Height;
            // The main panel grows to fit whichever column is taller.
            panelMain.Height = Math.Max(panelLeft.Height, panelRight.Height);

            this.ResumeLayout();
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.InstructionLabel = new System.Windows.Forms.Label();
			this.panelMain.SuspendLayout();
			this.panelRight.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelMain
			// 
			this.panelMain.Name = "panelMain";
			this.panelMain.Size = new System.Drawing.Size(1224, 583);
			// 
			// panelLeft
			// 
			this.panelLeft.Location = new System.Drawing.Point(12, 8);
			this.panelLeft.Name = "panelLeft";
			this.panelLeft.Size = new System.Drawing.Size(612, 292);
			// 
			// panelRight
			// 
			this.panelRight.Controls.Add(this.InstructionLabel);
			this.panelRight.Location = new System.Drawing.Point(624, 0);
			this.panelRight.Name = "panelRight";
			this.panelRight.Size = new System.Drawing.Size(612, 300);
			// 
			// InstructionLabel
			// 
			this.InstructionLabel.Location = new System.Drawing.Point(116, 20);
			this.InstructionLabel.Name = "InstructionLabel";
			this.InstructionLabel.Size = new System.Drawing.Size(460, 204);
			this.InstructionLabel.TabIndex = 0;
			// 
			// DisplayModalityResolutionPageView
			// 
			this.Name = "DisplayModalityResolutionPageView";
			this.Size = new System.Drawing.Size(1224, 583);
			this.panelMain.ResumeLayout(false);
			this.panelRight.ResumeLayout(false);
			this.ResumeLayout(false);

		}

        private void ResolutionChangedEvent()
        {
            knownChange = true;
            // The whole table is assigned back, so the model receives every modality's current
            // item, not only the one that changed.
            stationConfigDetailsModel.ResolutionSettings = supportedModalityResolutionItems;
        }

        private void ResolutionSettingsChanged(object sender, EventArgs e)
        {
            // The table is loaded only once. Later notifications leave the existing controls and
            // subscriptions untouched until ShutDown sets the table to null.
            if (!knownChange && (supportedModalityResolutionItems == null))
            {
                supportedModalityResolutionItems = stationConfigDetailsModel.ResolutionSettings;
                if (supportedModalityResolutionItems != null)
                {
					if (panelLeft != null)
					{
						foreach (ModalityResolutionItem nextItem in supportedModalityResolutionItems.Values)
						{
							nextItem.resolutionChangedEvent += new ModalityResolutionItem.resolutionChangedEventHandler(ResolutionChangedEvent);
							panelLeft.Controls.Add(nextItem.Label);
							panelLeft.Controls.Add(nextItem.ComboBox);
						}
					}
                }
            }
            // Reset unconditionally, so only the one notification after this view's own write is
            // treated as self-caused.
            knownChange = false;
        }

    }
    /// <summary>
    /// Owns one modality's label and two-entry drop-down. It turns the drop-down index into a
    /// resolution constant and reports user changes through a parameterless event.
    /// </summary>
    internal class ModalityResolutionItem
    {
        public delegate void resolutionChangedEventHandler();
        public event resolutionChangedEventHandler resolutionChangedEvent;

        private Label modalityLabel;
        private ComboBox modalityCombo;


        public Label Label
        {
            get
            {
                return modalityLabel;
            }
        }

        public ComboBox ComboBox
        {
            get
            {
                return modalityCombo;
            }
        }

        /// <summary>
        /// Returns OPTIMAL_PERFORMANCE only for index 1. Index 0, no selection and a disposed combo
        /// box all give OPTIMAL_RESOLUTION.
        /// </summary>
        public int SelectedResolution
        {
            get
            {
                int result = DisplayModalityResolutionPageView.OPTIMAL_RESOLUTION;
                if (modalityCombo != null)
                {
                    if (modalityCombo.SelectedIndex == 1)
                    {
                        result = DisplayModalityResolutionPageView.OPTIMAL_PERFORMANCE;
                    }
                }
                return result;
            }
            set
            {
                // Only OPTIMAL_PERFORMANCE selects index 1; any other value, such as 5, selects
                // index 0.
                int index = 0;
                if (modalityCombo != null)
                {
                    try
                    {
                        if (value == DisplayModalityResolutionPageView.OPTIMAL_PERFORMANCE)
                        {
                            index = 1;
                        }
                        // Changing the index this way fires SelectedIndexChanged and so raises
                        // resolutionChangedEvent. Any exception is swallowed.
                        modalityCombo.SelectedIndex = index;
                    }
                    catch
                    { // we dont really want to cause any issues for the user if the value passed in is corrupt
                    }

                }
            }
        }

        /// <summary>
        /// Uses the label text as the modality name, or an empty string if there is no label.
        /// </summary>
        public string Modality
        {
            get
            {
                if (modalityLabel != null)
                {
                    return modalityLabel.Text;
                }
                return String.Empty;
            }
        }


        public ModalityResolutionItem(string text)
        {
            modalityLabel = new Label();
            Label.Text = text;
            Label.BackColor = GuiColors.ConfigAreaBackground;
            Label.ForeColor = GuiColors.ConfigAreaRegularTextColor;

            modalityCombo = new ComboBox();
            ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            ComboBox.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            ComboBox.ForeColor = GuiColors.ConfigAreaUserControlTextColor;
            ComboBox.Items.AddRange(new object[] { LanguageResources.LR.GetString("LR_OPTIMAL_RESOLUTION"), LanguageResources.LR.GetString("LR_OPTIMAL_PERFORMANCE") });
            // The default is index 1, optimal performance. It is set before the handler below is
            // attached, so it raises no change event.
            ComboBox.SelectedIndex = 1;

            ComboBox.SelectedIndexChanged += new EventHandler(ComboBox_SelectedIndexChanged);
        }

        /// <summary>
        /// Private, so items can only be created with their label text.
        /// </summary>
        private ModalityResolutionItem()
        {
        }

        public void ShutDown()
        {
            ComboBox.SelectedIndexChanged -= new EventHandler(ComboBox_SelectedIndexChanged);
            // After this, the combo box field is null and SelectedResolution reports
            // OPTIMAL_RESOLUTION.
            ComboBox.Dispose();
            modalityCombo = null;
        }

        #region Private methods

        private void ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The event is null when nothing is subscribed, which is the case before the page
            // hooks the item.
            if (resolutionChangedEvent != null)
            {
                resolutionChangedEvent();
            }
        }

        #endregion
    }
}
