/*
 * Shows a settings page where the user can turn on manual toolbar button sizing and then pick
 * small or large buttons, each shown beside an icon. The page keeps its controls and a
 * StationConfigDetailsModel in step in both directions: clicks on the controls write to the model,
 * and the model's change events update the controls. Initialize must run before the page is used,
 * because it takes the model from the data source, subscribes to its events, and styles the
 * controls. Layout stays a no-op until Initialize finishes. ShutDown removes the event
 * subscriptions and releases the controls.
 */
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;
using log4net;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// DisplayButtonSizePageView class
    /// </summary>
    public class DisplayButtonSizePageView : BaseConfigDetailsPageView
    {
        #region Private fields

        /// <summary>
        /// A single static logger is shared by all instances of the page.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.GeneralButtonSizePageView");
        /// <summary>
        /// Gates RedrawView. It becomes true only at the end of a successful Initialize and goes
        /// back to false first thing in ShutDown.
        /// </summary>
        private bool initialized;
        private CheckBox enableManualCheckBox;
        private RadioButton smallButton;
        private RadioButton largeButton;
        private PictureBox smallIcon;
        private PictureBox largeIcon;
        private Container components;
        /// <summary>
        /// Set in Initialize from dataSource. Every model read, write and event subscription goes
        /// through this field, and ShutDown sets it back to null.
        /// </summary>
        private StationConfigDetailsModel stationConfigDetailsModel;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public DisplayButtonSizePageView()
        {
            // Creates the controls and wires their Click handlers. Colours, fonts, captions and
            // images are applied later, in Initialize.
            InitializeComponent();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dataSource"></param>
        public DisplayButtonSizePageView(object dataSource) : base(dataSource)
        {
            InitializeComponent();
        }

        #endregion


        #region Member methods

        /// <summary>
        /// Initialize this page
        /// </summary>
        /// <returns></returns>
        public override bool Initialize()
        {
            // On failure nothing below runs, so initialized stays false and RedrawView keeps
            // returning early.
            if (!base.Initialize())
            {
                log.Error("Initialize(): call to base.Initialize() failed");
                return false;
            }

            // This is a direct cast, so a data source of some other type throws here. A null data
            // source passes the cast and is caught by the check below.
            stationConfigDetailsModel = (StationConfigDetailsModel)dataSource;
            if (stationConfigDetailsModel == null )
            {
                log.Error("Initialize(): station config details model is null, cannot continue");
                return false;
            }
            // listen to changes in the model 
            stationConfigDetailsModel.EnableManualConfigChanged += new System.EventHandler(EnableManualChanged);
            // ShutDown removes these two subscriptions using new delegate instances. That works
            // because delegates with the same target and method compare equal.
            stationConfigDetailsModel.ButtonSizeChanged += new EventHandler(ButtonSizeChanged);

            //
            // enableManualCheckBox
            // 
            enableManualCheckBox.BackColor = GuiColors.ConfigAreaBackground;
            enableManualCheckBox.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            enableManualCheckBox.Text = LR.GetString("LR_ENABLE_MANUAL_TOOLBAR_BUTTON_SIZE");
            // These starting states (unchecked, small selected) are not read from the model here.
            // The controls only take model values when the model raises its change events.
            enableManualCheckBox.Checked = false;
            // 
            // smallButton
            // 
            smallButton.BackColor = GuiColors.ConfigAreaBackground;
            smallButton.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            smallButton.Font = GuiFonts.SmallRegular(this);
            smallButton.Text = LR.GetString("LR_SMALL_BUTTONS");
            smallButton.Checked = true;
            GuiUtilities.SizeButton(panelLeft, smallButton);
            //
            // largeButton
            // 
            largeButton.BackColor = GuiColors.ConfigAreaBackground;
            largeButton.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            largeButton.Font = GuiFonts.SmallRegular(this);
            largeButton.Text = LR.GetString("LR_LARGE_BUTTONS");
            largeButton.Checked = false;
            GuiUtilities.SizeButton(panelLeft, largeButton);
            //
            // smallIcon
            //
            smallIcon.BackColor = GuiColors.ConfigAreaBackground;
            // With AutoSize set in InitializeComponent, the picture boxes resize to these 42x42
            // and 82x82 images. RedrawView depends on those sizes for its spacing.
            smallIcon.Image = ImpaxGraphics.GetBitmap("BMP_DISPLAY_CONFIG", 42, 42, Color.Cyan);
            // 
            // largeIcon
            //
            largeIcon.BackColor = GuiColors.ConfigAreaBackground;
            largeIcon.Image = ImpaxGraphics.GetBitmap("BMP_DISPLAY_CONFIG", 82, 82, Color.Cyan);
            //
            // disable buttons until enable manual config is detected
            //
            EnableDisableButtonSizeControls(false);

            // Set last, so any layout pass triggered while the controls are being styled is
            // ignored by RedrawView.
            initialized = true;
            return true;
        }

        /// <summary>
        /// Clean up any resources being used.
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
        /// Shut down this page
        /// </summary>
        public override void ShutDown()
        {
            try
            {
                // Cleared first, so a layout pass during teardown does not reach controls that are
                // about to be disposed.
                initialized = false;
                // stop listening to changes in the model
                if (stationConfigDetailsModel != null)
                {
                    stationConfigDetailsModel.ButtonSizeChanged -= new EventHandler(ButtonSizeChanged);
                    stationConfigDetailsModel.EnableManualConfigChanged -= new System.EventHandler(EnableManualChanged);
                }
                if (enableManualCheckBox != null)
                {
                    enableManualCheckBox.Click -= new EventHandler(enableManualCheckBox_Click);
                }

                if (smallButton != null)
                {
                    smallButton.Click -= new EventHandler(buttonSize_ValueChanged);
                }
                if (largeButton != null)
                {
                    largeButton.Click -= new EventHandler(buttonSize_ValueChanged);
                }

                // The controls are disposed only after their handlers have been detached, and the
                // fields are nulled afterwards so the null checks above stay valid.
                if (enableManualCheckBox != null) enableManualCheckBox.Dispose();
                if (smallButton != null) smallButton.Dispose();
                if (largeButton != null) largeButton.Dispose();

                enableManualCheckBox = null;
                smallButton = null;
                largeButton = null;
                stationConfigDetailsModel = null;

                // This runs inside the try block, so an exception from the base teardown goes to
                // HandleShutDownException instead of propagating.
                base.ShutDown();
            }
            catch (Exception ex)
            {
                ConfigAreaHelper.HandleShutDownException(ex);
            }
        }

        /// <summary>
        /// Layout child controls
        /// </summary>
        protected override void LayoutChildControls()
        {
            base.LayoutChildControls();
            // Returns immediately if Initialize has not completed.
            RedrawView();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Redraw this view
        /// </summary>
        private void RedrawView()
        {
            if (!initialized)
            {
                return;
            }
            // Batches all the position changes below into one layout pass, which ResumeLayout
            // releases.
            SuspendLayout();

            // reposition components
            enableManualCheckBox.Top = 10;
            enableManualCheckBox.Left = 10;
            // Gives equal margins on both sides. For a 623-pixel panel with Left 10, the width is
            // 603.
            enableManualCheckBox.Width = panelLeft.Width - enableManualCheckBox.Left * 2;
            enableManualCheckBox.Height = ConfigAreaHelper.ControlHeight(enableManualCheckBox) + 20;
            // positions the button icon to its left.
            smallIcon.Top = enableManualCheckBox.Bottom + 10;
            // The two icons share a column, with the large one 20 pixels below the small one.
            smallIcon.Left = 40;
            largeIcon.Top = smallIcon.Bottom + 20;
            largeIcon.Left = 40;
            GuiUtilities.SizeButton(panelLeft, smallButton);
            // Both buttons are aligned past the wider large icon. With Left 40 and width 82, Right
            // is 122, so Left is 142, and a 623-pixel panel gives a width of 623 - 284 = 339.
            smallButton.Left = largeIcon.Right + 20;
            // Uses the Left value set above, so the width comes from the new position.
            smallButton.Width = panelLeft.Width - smallButton.Left * 2;
            // Centres the button against the small icon. With a 42-pixel icon and a 40-pixel
            // button, the offset is (42 - 40) / 2 = 1.
            smallButton.Top = enableManualCheckBox.Bottom + 10 + (smallIcon.Height - smallButton.Height)/2;
            GuiUtilities.SizeButton(panelLeft, largeButton);
            largeButton.Left = (largeIcon.Right + 20);
            largeButton.Width = panelLeft.Width - largeButton.Left * 2;
            // Uses the same gap of 20 below the small icon as the large icon, so the large button
            // is centred against the icon's own top.
            largeButton.Top = smallIcon.Bottom + 20 + (largeIcon.Height - largeButton.Height) / 2;

            RedrawHeight();
            ResumeLayout();
       }
        /// <summary>
        /// The panels end at the large icon's bottom, because it is the lowest control. If the
        /// checkbox bottom is B, the small icon spans B+10 to B+52, the large icon spans B+72 to
        /// B+154, and every panel becomes B+154 high.
        /// </summary>
        private void RedrawHeight()
		{
			int btm = largeIcon.Bottom;
			int h =  btm;
			panelLeft.Height = h;
			panelRight.Height = h;
			panelMain.Height = h;
		}

		/// <summary>
		/// Update the ui if the button size is changed in the model
		/// </summary>
		private void ButtonSizeChanged(object sender, EventArgs e)
		{
			// The radio buttons are wired to Click rather than CheckedChanged, so setting Checked
			// here does not write back to the model.
			if (smallButton.Checked != stationConfigDetailsModel.IsSmallButton)
			{
				smallButton.Checked = stationConfigDetailsModel.IsSmallButton;
				// Both buttons are set explicitly so the pair always shows the opposite states.
				largeButton.Checked = !stationConfigDetailsModel.IsSmallButton; //must be large
			}			
		}

		/// <summary>
		/// Update the ui if the manual config flag is changed in the model
		/// </summary>
		private void EnableManualChanged(object sender, EventArgs e)
		{
			// Enablement is toggled only on an actual change. When the user's own click caused the
			// model change, the checkbox already matches and enableManualCheckBox_Click has
			// already updated enablement.
			if (enableManualCheckBox.Checked != stationConfigDetailsModel.EnableManualConfig )
			{
				enableManualCheckBox.Checked = stationConfigDetailsModel.EnableManualConfig;
				EnableDisableButtonSizeControls(stationConfigDetailsModel.EnableManualConfig);
			}		
		}


        /// <summary>
        /// Enable or disable the buttons for button size
        /// </summary>
        /// <param name="enable"></param>
        private void EnableDisableButtonSizeControls(bool enable)
        {
            // The icons are enabled and disabled together with their buttons, so the pair always
            // appears in the same state.
            smallButton.Enabled = enable;
            smallIcon.Enabled = enable;
            largeButton.Enabled = enable;
            largeIcon.Enabled = enable;
        }


		#region Designer stuff

        /// <summary>
        /// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ResourceManager resources = new ResourceManager(typeof(DisplayButtonSizePageView));
            this.enableManualCheckBox = new CheckBox();
            this.smallButton = new RadioButton();
            this.largeButton = new RadioButton();
            this.smallIcon = new PictureBox();
            this.largeIcon = new PictureBox();
            this.panelMain.SuspendLayout();
            this.panelLeft.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new Size(953, 478);
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.largeIcon);
            this.panelLeft.Controls.Add(this.smallIcon);
            this.panelLeft.Controls.Add(this.largeButton);
            this.panelLeft.Controls.Add(this.smallButton);
            this.panelLeft.Controls.Add(this.enableManualCheckBox);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new Size(623, 192);
            // 
            // panelRight
            // 
            this.panelRight.Location = new Point(4688, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new Size(623, 200);
            // 
            // enableManualCheckBox
            // 
            this.enableManualCheckBox.Location = new Point(12, 12);
            this.enableManualCheckBox.Name = "enableManualCheckBox";
            this.enableManualCheckBox.Size = new Size(594, 24);
            this.enableManualCheckBox.TabIndex = 2;
            this.enableManualCheckBox.Text = "enableManualCheckBox";
            this.enableManualCheckBox.Click += new System.EventHandler(this.enableManualCheckBox_Click);
            // 
            // smallButton
            // 
            this.smallButton.Location = new Point(8, 40);
            this.smallButton.Name = "smallButton";
            this.smallButton.Size = new Size(120, 40);
            this.smallButton.TabIndex = 7;
            this.smallButton.Text = "Small Button";
            this.smallButton.Click += new System.EventHandler(this.buttonSize_ValueChanged);
            // 
            // largeButton
            // 
            this.largeButton.Location = new Point(8, 128);
            this.largeButton.Name = "largeButton";
            this.largeButton.Size = new Size(120, 32);
            this.largeButton.TabIndex = 8;
            this.largeButton.Text = "Large Button";
            this.largeButton.Click += new System.EventHandler(this.buttonSize_ValueChanged);
            // 
            // smallIcon
            // 
            this.smallIcon.Image = ((Image)(resources.GetObject("smallIcon.Image")));
            this.smallIcon.Location = new Point(144, 40);
            this.smallIcon.Name = "smallIcon";
            this.smallIcon.Size = new Size(22, 22);
            this.smallIcon.TabIndex = 9;
            this.smallIcon.TabStop = false;
            this.smallIcon.SizeMode = PictureBoxSizeMode.AutoSize;
            // 
            // largeIcon
            // 
            this.largeIcon.Image = ((Image)(resources.GetObject("largeIcon.Image")));
            this.largeIcon.Location = new Point(143, 125);
            this.largeIcon.Name = "largeIcon";
            this.largeIcon.Size = new Size(42, 42);
            this.largeIcon.TabIndex = 10;
            this.largeIcon.TabStop = false;
            this.largeIcon.SizeMode = PictureBoxSizeMode.AutoSize;
            // 
            // DisplayButtonSizePageView
            // 
            this.Name = "DisplayButtonSizePageView";
            this.Size = new Size(953, 478);
            this.panelMain.ResumeLayout(false);
            this.panelLeft.ResumeLayout(false);
            this.ResumeLayout(false);
            this.Dock = System.Windows.Forms.DockStyle.Fill;
        }
        #endregion

        /// <summary>
        /// Update the model when button size is changed and readjust the height
        /// </summary>
        private void buttonSize_ValueChanged(object sender, EventArgs e)
        {
            // By the time Click fires, the clicked radio is already checked, so a click on the
            // large button stores false. If the model then raises ButtonSizeChanged, the handler
            // finds the controls already matching and changes nothing.
            stationConfigDetailsModel.IsSmallButton = smallButton.Checked;
            // Only the panel heights are recomputed here. Control positions are left as they are.
            RedrawHeight();
        }

        /// <summary>
        /// Update the model when the manual config checkbox is changed
        /// </summary>
        private void enableManualCheckBox_Click(object sender, EventArgs e)
        {
            // The checkbox has already toggled when Click fires, so this reads the new state.
            stationConfigDetailsModel.EnableManualConfig = enableManualCheckBox.Checked;
            EnableDisableButtonSizeControls(enableManualCheckBox.Checked);
        }	


		#endregion	

    }
}
