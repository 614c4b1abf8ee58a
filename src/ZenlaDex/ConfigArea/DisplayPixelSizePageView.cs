/*
 * Builds a configuration page where the monitor's physical pixel size is edited in a spin control
 * bound to the PixelSize property of the station config model, shown beside a description label
 * and a pixel-size drawing control. Initialize styles the controls, adds the binding and then sets
 * the initialized flag. RedrawView lays out the controls only once that flag is set. ShutDown
 * clears the flag first, then unhooks and disposes the controls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.ComponentModel;
using ZenlaDex.LanguageResources;
using log4net;


using static ZenlaDex.Client.Core.Data.StationContainerCustomData;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using System.Drawing.Printing;

namespace ZenlaDex.ConfigArea
{
    public class DisplayPixelSizePageView : BaseConfigDetailsPageView
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType.FullName);

        /// <summary>
        /// Set only at the end of a successful Initialize and cleared first in ShutDown; while it
        /// is false, RedrawView leaves the designer positions as they are.
        /// </summary>
        bool initialized = false;
        
        private StationConfigDetailsModel stationConfigDetailsModel = null;

        private PixelSizeUserControl pixelSizeUserControl;
        private ConfigNumUpDownItem pixelSizeConfigNumUpDown;
        private Label pixelSizeDescriptionLabel;

        public DisplayPixelSizePageView()
            : base()
        {
            InitializeComponent();
            // Fills its parent, unlike the data-source constructor, which leaves Dock at its
            // default.
            this.Dock = DockStyle.Fill;
        }

        public DisplayPixelSizePageView(object dataSource)
            : base(dataSource)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns false, after logging, when the base setup fails or the data source is null; a
        /// non-null source of another type makes the cast throw instead.
        /// </summary>
        public override bool Initialize()
        {

            if (base.Initialize() == false)
            {
                log.Error("Initialize(): call to base.Initialize() failed");
                return (false);
            }

            stationConfigDetailsModel = (StationConfigDetailsModel)dataSource;

            if (stationConfigDetailsModel == null)
            {
                log.Error("Initialize(): station config details model is null, cannot continue");
                return false;
            }

            pixelSizeConfigNumUpDown.BackColor = GuiColors.ConfigAreaBackground;
            pixelSizeConfigNumUpDown.ConfigTitle = LR.GetString("LR_PHYSICAL_MONITOR_PIXEL_SIZE_MM") + ":";

            pixelSizeUserControl.BackColor = GuiColors.ConfigAreaBackground;
            pixelSizeUserControl.BackgroundColor = GuiColors.ConfigAreaBackground;
            pixelSizeUserControl.CaptionColor = Color.WhiteSmoke;
            pixelSizeUserControl.LineColor = Color.WhiteSmoke;
            pixelSizeUserControl.CaptionFont = GuiFonts.NormalRegular(this);

            pixelSizeDescriptionLabel.BackColor = GuiColors.ConfigAreaBackground;
            pixelSizeDescriptionLabel.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            pixelSizeDescriptionLabel.Text = LR.GetString("LR_PIXEL_SIZE_DESCRIPTION");

            // Ties the spin control's ConfigValue to the model's PixelSize, so once the binding is
            // added the control shows the model's value instead of the designer default.
            pixelSizeConfigNumUpDown.DataBindings.Add("ConfigValue", dataSource, "PixelSize");

            // Set last, so that layout only positions the controls once all styling and the
            // binding are in place.
            initialized = true;

            return (true);
        }
        /// <summary>
        /// Releases the unmanaged resources and does other cleanup/finalisation before the
        /// (inherited) class can be garbage collected. This is an implmentation of the
        /// dispose pattern, as laid out by the .net framework specification.
        /// </summary>
        /// <param name="disposing">true if being called through the IDisposable interface, false if
        /// through the finaliser.</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        public override void ShutDown()
        {
            try
            {
                // Cleared first, so a layout pass raised while the controls are being disposed
                // returns from RedrawView before touching them.
                initialized = false;

                if (pixelSizeConfigNumUpDown != null)
                {
                    // Unhooked before disposal so a value change during teardown no longer reaches
                    // EndCurrentEdit.
                    pixelSizeConfigNumUpDown.configValueChangedEvent -= new ConfigNumUpDownItem.ConfigValueChangedEvent(pixelSizeConfigNumUpDown_configValueChangedEvent);
                }
                

                if (pixelSizeUserControl != null)
                {
                    pixelSizeUserControl.Dispose();
                }

                if (pixelSizeConfigNumUpDown != null)
                {
                    pixelSizeConfigNumUpDown.Dispose();
                }

                pixelSizeConfigNumUpDown = null;
                pixelSizeUserControl = null;
                stationConfigDetailsModel = null;

                base.ShutDown();

            }
            catch (Exception e)
            {
                // A failure anywhere in teardown goes to ConfigAreaHelper instead of propagating,
                // and the steps after the throwing one, including base.ShutDown, are skipped.
                ConfigAreaHelper.HandleShutDownException(e);
            }
        }

        #region Methods

        protected override void LayoutChildControls()
        {
            base.LayoutChildControls();
            RedrawView();
        }

        private void RedrawView()
        {

            if (initialized == false)
                return;

            this.SuspendLayout();

            pixelSizeConfigNumUpDown.Location = new Point(10, 10);
            // Spans panelLeft with equal margins on both sides: with the designer width of 381 and
            // a Left of 10, the width is 381 - 20 = 361.
            pixelSizeConfigNumUpDown.Size = new Size(panelLeft.Width - (pixelSizeConfigNumUpDown.Left * 2), ConfigAreaHelper.ControlHeight(pixelSizeConfigNumUpDown));

            pixelSizeDescriptionLabel.Location = new Point(10, pixelSizeConfigNumUpDown.Bottom + 10);
            // Height is three times the label's preferred height; a longer description is cut off
            // rather than making the label grow.
            pixelSizeDescriptionLabel.Size = new Size(panelLeft.Width - (pixelSizeDescriptionLabel.Left * 2), (pixelSizeDescriptionLabel.PreferredHeight * 3));

            pixelSizeUserControl.Location = new Point(10, 10);

            // All three panels take the taller of the two columns: the 500-pixel control at top 10
            // ends at 510, so a description ending at 200 still makes every panel 510 high.
            int panelLeftHeight = pixelSizeDescriptionLabel.Bottom;
            int panelRightHeight = pixelSizeUserControl.Bottom;
            int highestHeight = panelLeftHeight > panelRightHeight ? panelLeftHeight : panelRightHeight;
            
            this.panelLeft.Height = highestHeight;
            this.panelRight.Height = highestHeight;
            this.panelMain.Height = highestHeight;


            this.ResumeLayout();
        }
        #endregion Methods
        #region Code
        #region Component Designer generated code

        #region Methods
        /// <summary>
        /// CONTROL INITIALIZATION
        /// </summary>
        private void InitializeComponent()
        {
            this.pixelSizeConfigNumUpDown = new ZenlaDex.ConfigArea.ConfigNumUpDownItem();
            this.pixelSizeUserControl = new ZenlaDex.ConfigArea.PixelSizeUserControl();
            this.pixelSizeDescriptionLabel = new System.Windows.Forms.Label();
            this.panelLeft.SuspendLayout();
            this.panelRight.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(1273, 740);
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.pixelSizeDescriptionLabel);
            this.panelLeft.Controls.Add(this.pixelSizeConfigNumUpDown);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(381, 460);
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.pixelSizeUserControl);
            this.panelRight.Location = new System.Drawing.Point(382, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(891, 544);
            // 
            // pixelSizeConfigNumUpDown
            // 
            // a monitor's pixel size in mm is a fraction of a millimetre (0.28): whole numbers showed it as 0
            this.pixelSizeConfigNumUpDown.ConfigDecimalPlaces = 2;
            this.pixelSizeConfigNumUpDown.ConfigIncrement = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.pixelSizeConfigNumUpDown.ConfigMaxValue = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.pixelSizeConfigNumUpDown.ConfigMinValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.pixelSizeConfigNumUpDown.ConfigReadOnly = false;
            this.pixelSizeConfigNumUpDown.ConfigTitle = "";
            this.pixelSizeConfigNumUpDown.ConfigToolTipText = "";
            this.pixelSizeConfigNumUpDown.ConfigValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.pixelSizeConfigNumUpDown.Location = new System.Drawing.Point(16, 8);
            this.pixelSizeConfigNumUpDown.Name = "pixelSizeConfigNumUpDown";
            this.pixelSizeConfigNumUpDown.Size = new System.Drawing.Size(353, 44);
            this.pixelSizeConfigNumUpDown.TabIndex = 0;
            this.pixelSizeConfigNumUpDown.configValueChangedEvent += new ZenlaDex.ConfigArea.ConfigNumUpDownItem.ConfigValueChangedEvent(this.pixelSizeConfigNumUpDown_configValueChangedEvent);
            // 
            // pixelSizeUserControl
            // 
            this.pixelSizeUserControl.BackgroundColor = System.Drawing.Color.Black;
            this.pixelSizeUserControl.CaptionColor = System.Drawing.Color.DarkGray;
            this.pixelSizeUserControl.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.pixelSizeUserControl.LineColor = System.Drawing.Color.DarkGray;
            this.pixelSizeUserControl.LineEndWidth = 15;
            this.pixelSizeUserControl.LineThickness = 2F;
            this.pixelSizeUserControl.Location = new System.Drawing.Point(84, 16);
            this.pixelSizeUserControl.Name = "pixelSizeUserControl";
            this.pixelSizeUserControl.Size = new System.Drawing.Size(500, 500);
            this.pixelSizeUserControl.TabIndex = 0;
            // 
            // pixelSizeDescriptionLabel
            // 
            this.pixelSizeDescriptionLabel.Location = new System.Drawing.Point(20, 68);
            this.pixelSizeDescriptionLabel.Name = "pixelSizeDescriptionLabel";
            this.pixelSizeDescriptionLabel.Size = new System.Drawing.Size(349, 376);
            this.pixelSizeDescriptionLabel.TabIndex = 2;
            this.pixelSizeDescriptionLabel.Text = "pixelSizeDescriptionLabel";
            // 
            // DisplayPixelSizePageView
            // 
            this.ConfigProportion = 0.3D;
            this.Name = "DisplayPixelSizePageView";
            this.Size = new System.Drawing.Size(1275, 743);
            this.panelLeft.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);

        }

        void pixelSizeConfigNumUpDown_configValueChangedEvent(object sender)
        {
            // EndCurrentEdit is not overridden in this class, so each value change of the spin
            // control runs the base version.
            EndCurrentEdit();
        }

        #endregion Methods
        #endregion Component Designer generated code

        #endregion Code
    }
}
