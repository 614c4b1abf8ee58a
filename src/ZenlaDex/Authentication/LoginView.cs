/*
 * Shows the login window: a splash-image panel on the left and the authentication panel on the
 * right, centred on a chosen screen. ScreenToShowOn keeps the index valid. The Layout handler
 * matches the panel heights, sizes the window and centres it in that screen's working area.
 * Initialize reads GuiColors and GuiFonts and sets the font used to paint the window title over
 * the splash image. Escape closes the form.
 */
namespace ZenlaDex.Authentication
{
    using ZenlaDex.Framework;
    using ZenlaDex.GraphicsResources;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;

    public class LoginView : BaseFormView, IHandle<AuthenticationViewShowOptionsToggleEvent>
    {
        private BaseComponentView graphicPanel;
        private BaseComponentView authenticationPanel;
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType.FullName);
        public PictureBox splashPicture;
        private readonly Container components;
        private string windowTitle;
        /// <summary>
        /// Index into SortedScreen.AllScreens, defaulting to 0.
        /// </summary>
        private int screenToShowOn;
        /// <summary>
        /// Set in Initialize and used only when painting the title onto the splash image.
        /// </summary>
        private Font labelFont;

        public string WindowTitle
        {
            get { return windowTitle; }
            set { windowTitle = value; }
        }

        public int ScreenToShowOn
        {
            get
            {
                return screenToShowOn;
            }
            set
            {
                // Out-of-range values fall back to the first screen. For example, with two screens
                // a value of 2 or -1 gives 0.
                if (value < 0 || value >= SortedScreen.Count())
                {
                    screenToShowOn = 0;
                    log.Info("ScreenToShowOn: value is out of scope, set as 0");
                }
                else
                {
                    screenToShowOn = value;
                    log.Info("ScreenToShowOn: value = " + value);
                }
            }
        }

        private void InitializeComponent()
        {
            this.graphicPanel = new ZenlaDex.Framework.BaseComponentView();
            this.splashPicture = new System.Windows.Forms.PictureBox();
            this.authenticationPanel = new ZenlaDex.Framework.BaseComponentView();
            this.graphicPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // graphicPanel
            //
            this.graphicPanel.Controls.Add(this.splashPicture);
            this.graphicPanel.Location = new System.Drawing.Point(8, 8);
            this.graphicPanel.Name = "graphicPanel";
            this.graphicPanel.TabStop = false;
            this.graphicPanel.Size = new System.Drawing.Size(432, 456);
            this.graphicPanel.TabIndex = 2;
            //
            // splashPicture
            //
            this.splashPicture.Name = "splashPicture";
            this.splashPicture.Size = new System.Drawing.Size(307, 434);
            this.splashPicture.Location = new System.Drawing.Point(0, 0);
            this.splashPicture.TabIndex = 0;
            this.splashPicture.TabStop = false;
            this.splashPicture.Paint += new PaintEventHandler(this.splashPicture_Paint);
            //
            // authenticationPanel
            //
            this.authenticationPanel.Location = new System.Drawing.Point(452, 16);
            this.authenticationPanel.Name = "authenticationPanel";
            this.authenticationPanel.Size = new System.Drawing.Size(156, 448);
            this.authenticationPanel.TabStop = true;
            this.authenticationPanel.TabIndex = 0;

            //
            // LoginView
            //
            this.Controls.Add(this.authenticationPanel);
            this.Controls.Add(this.graphicPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoginView";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Load += new EventHandler(LoginView_Load);
            this.Layout += new LayoutEventHandler(LoginView_Layout);
            this.graphicPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public LoginView()
        {
            InitializeComponent();
            this.Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");
            // This starting size is replaced by LoginView_Layout, which sets Height and, once the
            // panel has controls, Width.
            this.Size = new System.Drawing.Size(1024, 768);
        }

        public override bool Initialize()
        {
            log.Debug("Initialize: setting up the login view");
            BackColor = GuiColors.FormBackColor;
            this.authenticationPanel.BackColor = GuiColors.FormBackColor;
            this.graphicPanel.BackColor = GuiColors.LoginImageBackground;
            this.Font = GuiFonts.NormalRegular(this);
            this.labelFont = GuiFonts.LargeRegular(this);
            Text = windowTitle;
            this.splashPicture.SizeMode = PictureBoxSizeMode.StretchImage;
            this.splashPicture.Image = Utilities.GetLoginBitmap(true);
            return true;
        }

        public override Control GetContainer(string whichComponent)
        {
            switch (whichComponent)
            {
                case "AUTHENTICATION":
                    return this.authenticationPanel;
            }

            string errorMessage = "GetContainer: Unknown component: " + whichComponent;
            log.Error(errorMessage);

            return null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            Icon.Dispose();
            base.Dispose(disposing);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Escape closes the form, which ends the ShowDialog call in
            // AuthenticationController.Login; Login then returns according to the session's
            // current result.
            if (keyData == Keys.Escape)
            {
                Close();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Heights are made equal first, then the window is sized, and then it is centred. For
        /// example, a 307-by-448 image, a 156-wide panel and a 10-pixel gap give a width of
        /// 307+10+156+15=488; on a 1920-wide screen the left edge is screen left plus
        /// (1920-488)/2=716.
        /// </summary>
        private void LoginView_Layout(object sender, LayoutEventArgs e)
        {
            SuspendLayout();

            // Adjust for the window border height to avoid accidental
            // resizes via dragging
            int borderHeight = SystemInformation.CaptionHeight + SystemInformation.BorderSize.Height;

            int x = 0;
            int y = 0;
            int screenWidth = 1024;
            int screenHeight = 768;
            // If the screen lookup throws, the defaults stay and the window is centred in a
            // 1024x768 area at (0,0).
            try
            {
                x = SortedScreen.AllScreens[screenToShowOn].WorkingArea.Left;
                y = SortedScreen.AllScreens[screenToShowOn].WorkingArea.Top;
                screenWidth = SortedScreen.AllScreens[screenToShowOn].WorkingArea.Width;
                screenHeight = SortedScreen.AllScreens[screenToShowOn].WorkingArea.Height;
            }
            catch (Exception)
            {
            }

            // Stretch the image panel to the same size as the authentication panel
            splashPicture.Height = authenticationPanel.Height;

            // The image panel takes the picture's size, so both panels now start at the
            // authentication panel's height.
            graphicPanel.Size = splashPicture.Size;
            graphicPanel.Location = new Point(0, 0);

            // Center the authentication controls
            authenticationPanel.Location = new Point(graphicPanel.Left + graphicPanel.Width + 10, 0);

            // Resize the main window window to account for the new panel sizes
            if (graphicPanel.Height > authenticationPanel.Height)
            {
                Height = graphicPanel.Top + graphicPanel.Height + borderHeight;
                authenticationPanel.Height = graphicPanel.Height;
            }
            else
            {
                Height = authenticationPanel.Top + authenticationPanel.Height + borderHeight;
                // In this branch the authentication panel is at least as tall, and both panels are
                // set to the window height minus the border.
                authenticationPanel.Height = Height - borderHeight;
                graphicPanel.Height = authenticationPanel.Height;
            }

            // Center the splash image vertically
            int v_spare = graphicPanel.Height - splashPicture.Height;
            // With equal heights v_spare is 0 and the image sits at the top.
            splashPicture.Location = new Point(0, v_spare / 2);

            // And adjust the width of the window as the login panel is visible
            if (authenticationPanel.Controls.Count > 0)
            {
                // The window is widened only once the authentication view has been placed in the
                // panel. The 10 is the gap between the panels and the 15 is the right margin.
                Width = graphicPanel.Left + graphicPanel.Width + 10 + authenticationPanel.Width + 15;
            }

            // Center this form in the desktop working area
            x = x + (screenWidth - Width) / 2;
            y = y + (screenHeight - Height) / 2;

            Location = new Point(x, y);

            this.ResumeLayout();
        }

        private void splashPicture_Paint(object sender, PaintEventArgs e)
        {
            // The window title is drawn in labelFont at (10, 45) over the stretched splash image
            // on every repaint.
            e.Graphics.DrawString(windowTitle, this.labelFont, Brushes.Black, 10, 45);
        }

        private void LoginView_Load(object sender, EventArgs e)
        {
            // Make the inherited cursor the default
            if (TopLevelControl != null)
            {
                TopLevelControl.Cursor = Cursors.Default;
            }
        }

        public void HandleEvent(AuthenticationViewShowOptionsToggleEvent e)
        {
            // The splash bitmap is reloaded whenever the authentication view toggles its options
            // display.
            this.splashPicture.Image = Utilities.GetLoginBitmap(true);
        }
    }
}
