/*
 * Shows the login progress window: a gradient background with the login bitmap on top, a product
 * title, a main progress line, an optional sub-progress line and an optional demo license notice.
 * Its width is the bitmap width. Its height is the bitmap height plus each visible label, and the
 * labels stack upward from the bottom edge. The form is centred on the working area of a
 * configured screen. The progress update methods set a label's text, grow the label when the text
 * needs more lines, then request layout and a repaint. ShutDown and Dispose forward themselves to
 * the UI thread when called from another thread.
 */
#region Using Directives


using ZenlaDex.Framework;
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.Pacs.Framework;

#endregion

namespace ZenlaDex.Pacs.Application
{
    internal sealed class LaunchProgressView : BaseFormView
    {
        private delegate void DisposeDelegate(bool disposing);
        /// <summary>
        /// Index into SortedScreen.AllScreens; it is read at every layout, so a change applies at
        /// the next layout.
        /// </summary>
        private static int defaultScreenToShowOn = 0;
        /// <summary>
        /// The constructor reads this for the title label, so InitializeDefaults must run before
        /// construction for the configured caption to appear.
        /// </summary>
        private static string DefaultProductTitle = "IMPAX";
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger("ZenlaDex.Pacs.Application.LaunchProgressView");
        private Bitmap bmp;
        private readonly Label labelLicense;
        private readonly Label productLabel;
        private readonly Label progressLabel;
        private readonly int progressLabelOriginalHeight;
        /// <summary>
        /// Text height of the license notice, measured once in the constructor; the license label
        /// and the dialog height both use it plus 10 pixels of padding.
        /// </summary>
        private readonly int stringHeight;
        private readonly Label subProgressLabel;
        private readonly int subProgressLabelOriginalHeight;

        public LaunchProgressView()
        {
            Text = "";
            BackColor = GuiColors.FormBackColor;
            ControlBox = false;
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "LaunchProgressView";
            StartPosition = FormStartPosition.Manual;
            Font = GuiFonts.NormalRegular(this);
            TopMost = true;
            TopMost = false;

            productLabel = new Label { Text = DefaultProductTitle, ForeColor = GuiColors.TextareaBackground, BackColor = Color.Transparent, Font = GuiFonts.LargeRegular(this) };
            Controls.Add(productLabel);
            
            labelLicense = new Label { BackColor = Color.Transparent, ForeColor = GuiColors.LabelForeColor, Text = LanguageResources.LR.GetString("LR_DEMO_LICENSE"), TextAlign = ContentAlignment.MiddleCenter };
            Controls.Add(labelLicense);
            using (Graphics g = CreateGraphics())
            {
                stringHeight = Convert.ToInt32(g.MeasureString(labelLicense.Text, labelLicense.Font).Height);
            }

            
            progressLabel = new Label { TextAlign = ContentAlignment.MiddleCenter, ForeColor = GuiColors.LabelForeColor,BackColor = Color.Transparent };
            progressLabelOriginalHeight = progressLabel.Height;
            Controls.Add(progressLabel);
            subProgressLabel = new Label { TextAlign = ContentAlignment.MiddleCenter, ForeColor = GuiColors.LabelForeColor, BackColor = Color.Transparent, Visible = false };
            subProgressLabelOriginalHeight = subProgressLabel.Height;
            Controls.Add(subProgressLabel);
            
            Icon = GraphicsResources.ImpaxGraphics.GetIcon("ICON_Application.ico");
            Size = new Size(1024, 768);
            ShowInTaskbar = false;
            bmp = Utilities.GetLoginBitmap(false);
            
            Load += OnViewLoad;
            Layout += OnLayoutView;

            UpdateLoginProgress(LanguageResources.LR.GetString("LR_LOADING") + "...");
        }

        /// <summary>
        /// Visibility of the license label drives both the dialog height and the label positions at
        /// the next layout.
        /// </summary>
        public bool ShowDemoLicenseMessage
        {
            get { return labelLicense != null && labelLicense.Visible; }
            set
            {
                if (labelLicense != null)
                    labelLicense.Visible = value;
            }
        }

        public static int DefaultScreenToShowOn
        {
            set { defaultScreenToShowOn = value; }
        }

        public static void InitializeDefaults()
        {
            defaultScreenToShowOn = StaticDataCache.Instance.LoginScreen;
            DefaultProductTitle = ApplicationConfiguration.Current.GuiSetup.DefaultWindowCaption;
        }

        public override bool Initialize()
        {
            return true;
        }

        public void ShutDown(object sender, EventArgs e)
        {
            // When called from another thread, this marshals to the UI thread and returns.
            if (IsHandleCreated && InvokeRequired)
            {
                Invoke(new EventHandler(ShutDown));
                return;
            }

            Close();
        }

        protected override void Dispose(bool disposing)
        {
            // When called off the UI thread, the work is marshalled to the UI thread, and this
            // call returns.
            if (IsHandleCreated && InvokeRequired)
            {
                // Invoke blocks until the UI thread has run Dispose with the same disposing flag;
                // the return then keeps this thread from disposing a second time.
                Invoke(new DisposeDelegate(Dispose), disposing);
                return;
            }

            // The bitmap and icon are released only on explicit disposal, before the base form
            // disposes its controls.
            if (disposing)
            {
                if (bmp != null)
                {
                    bmp.Dispose();
                    bmp = null;
                }
                if (Icon != null)
                {
                    Icon.Dispose();
                    Icon = null;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Fills the whole form with a horizontal gradient, then draws the bitmap at its native
        /// size in the top-left corner, so the gradient shows only where the form is larger than
        /// the bitmap.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            var rec = new Rectangle(0, 0, Width, Height);

            using (var brush = new System.Drawing.Drawing2D.LinearGradientBrush(rec, GuiColors.FormBackColor, GuiColors.XPanderBackColor, System.Drawing.Drawing2D.LinearGradientMode.Horizontal))
            {
                e.Graphics.FillRectangle(brush, rec);
            }

            if (bmp != null)
                e.Graphics.DrawImage(bmp, 0, 0, bmp.Width, bmp.Height);
        }

        private void OnLayoutView(object sender, LayoutEventArgs e)
        {
            SuspendLayout();
            int screenLeft;
            int screenRight;
            int screenTop;
            int screenBottom;
            // screenRight and screenBottom receive the working-area width and height, not edge
            // coordinates.
            GetScreenDimension(out screenLeft, out screenRight, out screenTop, out screenBottom);
            Size = new Size(bmp.Width, GetDialogHeight());

            if (labelLicense.Visible)
            {
                labelLicense.Size = new Size(ClientSize.Width, stringHeight + 10);
                labelLicense.Location = new Point(0, ClientSize.Height - labelLicense.Height);
            }
            if (progressLabel.Visible)
                progressLabel.Location = new Point(0, GetProgressLabelYPosition());
            
            if(subProgressLabel.Visible)
                subProgressLabel.Location = new Point(0, GetSubProgressLabelYPosition());

            productLabel.Location = new Point(10, 45);
            productLabel.Size = new Size(ClientSize.Width - 10, productLabel.Height + 10);

            // Centre on the chosen screen: for example, a screen at left 1920 with width 1920 and
            // a 600-pixel-wide form gives x = 1920 + 660 = 2580.
            screenLeft += (screenRight - Width) / 2;
            screenTop += (screenBottom - Height) / 2;
            Location = new Point(screenLeft, screenTop);
            ResumeLayout();
        }

        /// <summary>
        /// Places the sub-progress label directly above the license label, or at the bottom edge
        /// when the license is hidden.
        /// </summary>
        private int GetSubProgressLabelYPosition()
        {
            int y = ClientSize.Height;
            y -= subProgressLabel.Height;
            y -= labelLicense.Visible ? labelLicense.Height : 0;
            return y;
        }

        /// <summary>
        /// Places the progress label above both the license and sub-progress labels: for example,
        /// client height 353, progress 23, license 25 and sub-progress hidden gives y = 305.
        /// </summary>
        private int GetProgressLabelYPosition()
        {
            int y = ClientSize.Height;
            y -= progressLabel.Height;
            y -= labelLicense.Visible ? labelLicense.Height : 0; 
            y -= subProgressLabel.Visible ? subProgressLabel.Height : 0; 
            return y;
        }

        /// <summary>
        /// If the screen lookup throws, for instance because the index has no matching screen, the
        /// window falls back to a 1024 by 768 area at the origin and the error is logged.
        /// </summary>
        private static void GetScreenDimension(out int left, out int width, out int top, out int height)
        {
            try
            {
                left = SortedScreen.AllScreens[defaultScreenToShowOn].Bounds.Left;
                top = SortedScreen.AllScreens[defaultScreenToShowOn].Bounds.Top;
                width = SortedScreen.AllScreens[defaultScreenToShowOn].WorkingArea.Width;
                height = SortedScreen.AllScreens[defaultScreenToShowOn].WorkingArea.Height;
            }
            catch (Exception ex)
            {
                left = 0;
                top = 0;
                width = 1024;
                height = 768;
                Log.Error("GetScreenDimension(out int left, out int width, out int top, out int height): Could not figure out screen area for screen: " + defaultScreenToShowOn, ex);
            }
        }

        /// <summary>
        /// Worked example: a 300-pixel bitmap, a visible license with stringHeight 15 (+25), a
        /// hidden sub-progress label and a 23-pixel progress label (+28) give a height of 353.
        /// </summary>
        private int GetDialogHeight()
        {
            int height = bmp.Height;
            if (labelLicense.Visible)
            {
                height += stringHeight + 10;
            }
            if (subProgressLabel.Visible)
            {
                height += subProgressLabel.Height + 5;
            }
            if (progressLabel.Visible)
            {
                height += progressLabel.Height + 5;
            }

            return height;
        }

        /// <summary>
        /// Estimates the number of wrapped lines as the rounded ratio of measured text width to
        /// label width, then allots one original height per line plus 10. For example, 900 pixels
        /// of text in a 400-pixel label rounds 2.25 to 2, giving 2 × 23 + 10 = 56. The grown height
        /// applies only when the text is wider than the form minus 10; otherwise the original
        /// height is restored.
        /// </summary>
        private void AutoGrowLabel(Control label, int originalHeight)
        {
            using (Graphics g = CreateGraphics())
            {
                var measure = g.MeasureString(label.Text, label.Font);
                //Work out how many "chunks" of the original height we need to display label
                int newHeight = Convert.ToInt32(Math.Round(measure.Width / label.Width)) * originalHeight + 10; //Add 10 for space for text

                //If current width of label will fit text on a single line, reset height back to original
                //Also make sure we're subtracting the for width of border etc. of screen
                label.Size = (int)measure.Width > (Width - 10) ? new Size(label.Width, newHeight) : new Size(label.Width, originalHeight);
            }
        }

        private void OnViewLoad(object sender, EventArgs e)
        {
            if (TopLevelControl != null)
            {
                TopLevelControl.Cursor = Cursors.WaitCursor;
            }
        }

        /// <summary>
        /// Does nothing until the progress label has a window handle. Any exception is logged and
        /// not rethrown, so a failed update never interrupts the login that reports progress.
        /// </summary>
        public void UpdateLoginProgress(string message)
        {
            try
            {
                if (progressLabel == null || !progressLabel.IsHandleCreated)
                {
                    return;
                }

                progressLabel.Text = message;
                progressLabel.Width = ClientSize.Width;
                // Must follow the width assignment, because the line estimate divides by the
                // label's current width.
                this.AutoGrowLabel(progressLabel, progressLabelOriginalHeight);

                // The login bitmap is fetched again on every progress update, replacing the field
                // and disposing the previous one.
                Bitmap previous = bmp;
                bmp = Utilities.GetLoginBitmap(false);
                if (previous != null)
                    previous.Dispose();
                // Layout resizes the form to the new bitmap and label heights; Invalidate then
                // repaints the background with the new bitmap.
                PerformLayout();
                Invalidate();
              }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Same flow as UpdateLoginProgress, but it leaves the bitmap unchanged. The text only
        /// appears once ShowSubProgressLoginProgress has made the label visible.
        /// </summary>
        public void UpdateLoginSubProgress(string message)
        {
            try
            {
                if (subProgressLabel == null || !subProgressLabel.IsHandleCreated)
                {
                    return;
                }

                subProgressLabel.Text = message;
                subProgressLabel.Width = ClientSize.Width;
                AutoGrowLabel(subProgressLabel, subProgressLabelOriginalHeight);
                PerformLayout();
                Invalidate();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }


        }

        /// <summary>
        /// Once visible, the sub-progress label adds its height plus 5 to the dialog height and
        /// pushes the progress label up by its height at the next layout.
        /// </summary>
        public void ShowSubProgressLoginProgress()
        {
            if (subProgressLabel == null)
            {
                return;
            }

            subProgressLabel.Visible = true;
        }


    }
}
