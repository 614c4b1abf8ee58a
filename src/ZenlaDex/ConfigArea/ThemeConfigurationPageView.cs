/*
 * Shows a theme picker and a preview image on the base view's left panel, backed by a
 * StationConfigDetailsModel passed in as the data source. Initialize must run after construction:
 * it hooks the model's themeChanged event and the left panel's Paint event, loads the first
 * preview, then sets initialized, which gates layout and combo handling. Picking a theme updates
 * the application-wide theme, writes it into the model marked as modified, and reloads the preview
 * bitmap. A theme change raised by the model selects the matching combo item instead.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using log4net;

using ZenlaDex.LanguageResources;
using ZenlaDex.GraphicsResources;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Framework;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// ThemeConfigurationPageView
    /// </summary>
    /// <remarks>
    /// This is the top level view associated with the theme configuration detail tasks. 
    /// </remarks>
    public class ThemeConfigurationPageView : BaseConfigDetailsPageView
    {
        #region Private (and protected) members

        //
        // Logging
        // 
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        //
        // class members
        //
        private bool initialized = false; // flag to prevent Layout from being called before we're ready for it
        private System.ComponentModel.Container components = null; // Required designer variable.

        private Label themeLabel;
        private ComboBox themeCombo;
        private Label previewLabel;

        /// <summary>
        /// Taken from dataSource in Initialize; stays null until then.
        /// </summary>
        private StationConfigDetailsModel stationConfigDetailsModel = null;
        /// <summary>
        /// Owned by this view: replaced in UpdatePreview and released in Dispose.
        /// </summary>
        private Bitmap previewBitmap = null;

        #endregion
      

        //------------------------------------------------
        //													CONSTRUCTORS 
        //------------------------------------------------		
        #region Constructors

        public ThemeConfigurationPageView() : base()
        {
            // The base constructor has already run the base InitializeComponent, so the panels
            // this method adds controls to exist by now.
            InitializeComponent();
        }

        public ThemeConfigurationPageView(object dataSource)
            : base(dataSource)
        {
            InitializeComponent();
            Dock = DockStyle.Fill;
        }
        #endregion
              
        #region Component Designer generated code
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

                if (previewBitmap != null)
                {
                    previewBitmap.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Clearing the flag first stops RedrawView and the combo handler from acting while the
        /// base class tears down and nulls the panels.
        /// </summary>
        public override void ShutDown()
        {
            try
            {
                initialized = false;
                base.ShutDown();
            }
            catch (Exception e)
            {
                ConfigAreaHelper.HandleShutDownException(e);
            }            
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Inializes this instance.
        /// </summary>
        /// <returns>Boolean to indicate successfull initialization</returns>
        public override bool Initialize()
        {
            if (!base.Initialize())
            {
                log.Error("Initialize(): call to base.Initialize() failed");
                return false;
            }

            // The data source must be a StationConfigDetailsModel; otherwise Initialize fails and
            // initialized stays false, so layout and combo changes are ignored.
            if (dataSource != null)
            {
                stationConfigDetailsModel = dataSource as StationConfigDetailsModel;
            }

            if (stationConfigDetailsModel == null)
            {
                log.Error("Initialize(): station config details model is null, cannot continue");
                return false;
            }
            stationConfigDetailsModel.themeChanged +=new StationConfigDetailsModel.ThemeChangedDelegate(stationConfigDetailsModel_themeChanged);
            this.panelLeft.Paint += new PaintEventHandler(panelLeft_Paint);
            // Runs before initialized is set, so it only loads the bitmap and requests a repaint.
            UpdatePreview();

            // Set last so that the next layout pass positions the controls.
            initialized = true;

            return true;
        }

      
        #endregion

        /// <summary>
        /// Finds the item whose value equals the model's theme, and leaves the selection unchanged
        /// if none matches. When the selected index changes, SelectedIndexChanged fires, which
        /// writes the theme back to the model and the application configuration.
        /// </summary>
        void stationConfigDetailsModel_themeChanged(object sender)
        {
            string currentTheme = stationConfigDetailsModel.Theme;

            foreach (ComboItem ci in themeCombo.Items)
            {
                if (ci.ValueMember == currentTheme)
                {
                    themeCombo.SelectedItem = ci;
                    break;
                }
            }
        }

        private void panelLeft_Paint(object sender, PaintEventArgs e)
        {
            if (previewBitmap != null)
            {
                // Draws the preview 5 pixels below the preview label, aligned with its left edge.
                e.Graphics.DrawImage(previewBitmap, new Point(previewLabel.Left, previewLabel.Bottom + 5));
            }
        }

        /// <summary>
        /// Called from the base Layout handler after ResizePanels.
        /// </summary>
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
            // Stacks the label, the combo and the preview label top to bottom, each placed
            // relative to the bottom of the one above.
            themeLabel.Location = new Point(10, 10);
            themeCombo.Location = new Point(themeLabel.Left, themeLabel.Bottom + 5);
            previewLabel.Location = new Point(themeCombo.Left, themeCombo.Bottom + 10);

            if (previewBitmap != null)
            {
                // The panel grows to fit the image: a label bottom of 60 and a bitmap 520 high
                // give a height of 590.
                panelLeft.Height = previewLabel.Bottom + 10 + previewBitmap.Height;
                previewLabel.Visible = true;
            }
            else
            {
                panelLeft.Height = themeCombo.Bottom + 10;
                previewLabel.Visible = false;
            }
            // Requires a parent control, since Parent is read without a null check.
            panelLeft.Width = Parent.ClientSize.Width;
            panelRight.Visible = false;
            panelMain.Width = 0;
            this.ResumeLayout();
        }

        /// <summary>
        /// The combo is filled before its handler is attached, and it is sorted, so items appear
        /// alphabetically by their localized text.
        /// </summary>
        private void InitializeComponent()
        {       
            // all initialization code goes here
            this.panelMain.SuspendLayout();
            this.panelLeft.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.SuspendLayout();

            themeLabel = new Label();
            themeLabel.AutoSize = true;
            themeLabel.Text = LR.GetString("LR_CURRENT_THEME") + ":";
            themeLabel.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;

            themeCombo = new ComboBox();
            themeCombo.Width = 300;
            themeCombo.Sorted = true;
            themeCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            themeCombo.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            themeCombo.ForeColor = GuiColors.ConfigAreaUserControlTextColor;
            
            PopulateThemesCombo();
            themeCombo.SelectedIndexChanged += new EventHandler(themeCombo_SelectedIndexChanged);
            

            previewLabel = new Label();
            previewLabel.AutoSize = true;
            previewLabel.Text = LR.GetString("LR_PREVIEW") + ":";
            previewLabel.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;

            panelLeft.Controls.Add(themeLabel);
            panelLeft.Controls.Add(themeCombo);
            panelLeft.Controls.Add(previewLabel);
            ConfigProportion = 1;


            this.Name = "ThemeConfigurationPageView";
            this.Dock = DockStyle.Fill;   
            this.panelMain.ResumeLayout(false);
            this.panelLeft.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private void PopulateThemesCombo()
        {
            themeCombo.BeginUpdate();
            themeCombo.Items.Clear();
            // Each display text is localized, and each value is the enum name, which lets the
            // selection handler parse it back.
            themeCombo.Items.Add(new ComboItem(LR.GetString("LR_GREEN"), GuiColors.Themes.Green.ToString()));
            themeCombo.Items.Add(new ComboItem(LR.GetString("LR_BLUE"), GuiColors.Themes.Blue.ToString()));
            themeCombo.Items.Add(new ComboItem(LR.GetString("LR_GRAY"), GuiColors.Themes.Gray.ToString()));
            themeCombo.EndUpdate();
        }

        private void themeCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!initialized)
            {
                return;
            }

            // The cast relies on every item being a ComboItem, as PopulateThemesCombo adds.
            string strValue = (themeCombo.SelectedItem as ComboItem).ValueMember;
            GuiColors.Themes value = (GuiColors.Themes)Enum.Parse(typeof(GuiColors.Themes), strValue);
            ApplicationConfiguration.Current.Theme = value;

            if (!initialized)
            {
                return;
            }

            if (stationConfigDetailsModel != null)
            {
                stationConfigDetailsModel.Theme = strValue;
                stationConfigDetailsModel.IsModified = true;
            }
            UpdatePreview(); 
        }

        private void UpdatePreview()
        {
            // No preview image is loaded for "Custom"; the previous bitmap stays in place.
            if (ApplicationConfiguration.Current.Theme.ToString() != "Custom")
            {
                // A new bitmap replaces the old one each time and the old one is disposed; the
                // latest is released in Dispose.
                Bitmap oldBitmap = previewBitmap;
                // The old bitmap is disposed only after the new one has been assigned, so Paint
                // never sees a disposed image.
                previewBitmap = ImpaxGraphics.GetBitmap(ApplicationConfiguration.Current.Theme.ToString() + ".jpg", 900, 520);
                if (oldBitmap != null)
                {
                    oldBitmap.Dispose();
                }
            }
            // Forces panelLeft_Paint to run again with the current bitmap.
            panelLeft.Invalidate();
        }

    }
}
