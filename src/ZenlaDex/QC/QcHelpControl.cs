/*
 * Shows a help panel. The constructor loads an icon bitmap and creates a title label and a help
 * label. OnPaint draws the icon at the top-left corner, and the Layout handler places both labels
 * to the icon's right. Callers supply text through the write-only Title and Help properties. The
 * control owns the bitmap and releases it in Dispose.
 */
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.QC
{
    public class QcHelpControl : BaseQCControl
    {
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Loaded once in the constructor. Its width sets the labels' left edge, and its size sets
        /// the painted area.
        /// </summary>
        private Image helpImage;
        private Label titleLabel;
        private Label helpLabel;
        
        #region QcHelpControl Properties

        public string Title
        {
            set { titleLabel.Text = value; }
        }

        public string Help
        {
            set { helpLabel.Text = value; }
        }

        #endregion
 
        #region QcHelpControl Methods

        public QcHelpControl()
        {
            InitializeComponent();

            this.BackColor = GuiColors.WorklistLightBackground;
            
            helpImage = ImpaxGraphics.GetBitmap("BMP_help_info.bmp", Color.Cyan);

            titleLabel = new Label();
            titleLabel.ForeColor = GuiColors.QcLabelForeColor;
            // The title auto-sizes, so its Bottom is known when the help label is positioned
            // beneath it. The help label is instead sized explicitly in the Layout handler.
            titleLabel.AutoSize = true;
            helpLabel = new Label();
            helpLabel.ForeColor = GuiColors.QcLabelForeColor;

            this.Controls.Add(titleLabel);
            this.Controls.Add(helpLabel);

            this.Layout += new LayoutEventHandler(QcHelpControl_Layout);
        }
        #endregion

        #region BaseQCControl Member Functions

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
                // Disposes the bitmap created in the constructor. After this, OnPaint and the
                // Layout handler can no longer use it.
                helpImage.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region QcHelpControl GUI Code

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Drawn at natural size after base painting, so it sits over the background.
            e.Graphics.DrawImage(helpImage, 0, 0, helpImage.Width, helpImage.Height);
        }

        #endregion

        #region QcHelpControl Event Handlers

        private void QcHelpControl_Layout(object sender, LayoutEventArgs e)
        {
            this.SuspendLayout();
            
            // The title starts 5 pixels right of the icon; for example, a 16-pixel icon puts it at
            // x = 21.
            titleLabel.Location = new Point(helpImage.Width + 5, 0);
            helpLabel.Location = new Point(titleLabel.Left, titleLabel.Bottom + 10);
            // The help label fills the rest of the client area below the title. For example, a 300
            // by 120 client area with the label at (21, 33) gives a 279 by 87 label.
            helpLabel.Size = new Size(ClientSize.Width-helpLabel.Left, ClientSize.Height-helpLabel.Top);
            
            this.ResumeLayout();
        }

        #endregion
    }
}
