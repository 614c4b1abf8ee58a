/*
 * Shows a DICOM report page in the web browser inherited from HtmlAttachmentViewer and forces one
 * font face, pixel size and text color onto every element once a page finishes loading. Loading
 * and clearing navigate with the browser hidden, and if it raises UnauthorizedAccessException the
 * browser is replaced once and navigation retried. The DocumentCompleted handler restyles the
 * page, shows or hides the button row and makes the browser visible again. Two buttons raise or
 * lower the font size within fixed bounds, and every change is saved to the user preference that
 * the constructor reads.
 */
using System;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;
using Quatenex.FentaRa.UI.WinForms.CooperControls;
using System.Drawing;
using log4net;

namespace ZenlaDex.TextArea
{
    public class DicomReportViewer : HtmlAttachmentViewer
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.TextArea.DicomReportViewer");
        private readonly Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton buttonUp;

        private readonly Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton buttonDown;
        private CustomToolTip ttTip;

        private readonly string fontFace;
        /// <summary>
        /// Fallback size used when no preference is stored.
        /// </summary>
        private int fontSize = 16;
        /// <summary>
        /// Used both for the button text and for the color written into every element's style.
        /// </summary>
        private Color textColor = CooperColors.Grey4;

        public DicomReportViewer()
        {
            // create tooltip
            ttTip = new CustomToolTip(ToolTipType.Balloon);

            // copy font
            this.fontFace = GuiFonts.NormalRegular(screenIndex).Name;
            // The stored value is read as a float and rounded by Convert.ToInt32, so a stored 15.5
            // becomes 16.
            this.fontSize = Convert.ToInt32(UserPreferences.GetFloat("zenlaDex-PreferencesImpaxTextAreaSticky", "TextAreaReportFontSize", true, this.fontSize));

            // apply css style
            this.SetCssStyle();

            // create buttons

            this.buttonUp = new Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton { BackColor = CooperColors.Grey1, Font = GuiFonts.NormalRegular(screenIndex), ForeColor = this.textColor, Image = ImpaxGraphics.GetBitmap("BMP_arrow-up.bmp", Color.Cyan), Location = new Point(260, 0), Name = "buttonUp", Size = new Size(24, 24), TabIndex = 6 };
            buttonUp.Click += this.buttonUp_Click;
            ttTip.SetBalloonText(this.buttonUp, buttonUp.Handle, LR.GetString("LR_INCREASE_FONT"));

            // Both buttons start at the same point; OnLayout later places them side by side.
            this.buttonDown = new Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton { BackColor = CooperColors.Grey1, Font = GuiFonts.NormalRegular(screenIndex), ForeColor = this.textColor, Image = ImpaxGraphics.GetBitmap("BMP_arrow-down.bmp", Color.Cyan), Location = new Point(260, 0), Name = "buttonDown", Size = new Size(24, 24), TabIndex = 6 };
            buttonDown.Click += this.buttonDown_Click;
            ttTip.SetBalloonText(this.buttonDown, buttonDown.Handle, LR.GetString("LR_DECREASE_FONT"));

            // add buttons
            this.buttonPanel.Controls.Add(this.buttonUp);
            this.buttonPanel.Controls.Add(this.buttonDown);

            // attributes
            this.Name = "DicomReportViewer";
            this.Dock = DockStyle.Fill;
            // The inherited paging and selection controls are hidden, leaving the two font buttons
            // and buttonPrint in the button row.
            this.buttonLeft.Visible = false;
            this.buttonRight.Visible = false;
            this.labelSelected.Visible = false;
            // This handler is what makes the browser visible again after LoadDicomReport or
            // ClearDicomReport hide it.
            this.browser.DocumentCompleted += this.BrowserOnDocumentCompleted;
        }

        /// <summary>
        /// Navigates to reportUrl through NavigateWithTicket. If the browser raises
        /// UnauthorizedAccessException it is replaced by a new control and navigation is retried
        /// once; a failure of the retry, like any other failure, is logged through ExceptionLogger
        /// and not thrown to the caller.
        /// </summary>
        public void LoadDicomReport(string reportUrl)
        {
            try
            {
                browser.Show();
                browser.AllowNavigation = true;

                try
                {
                    NavigateWithTicket(reportUrl);
                }
                catch (UnauthorizedAccessException exc)
                {
                    log.Debug("LoadDicomReport: Browser locked by another process. Creating a new instance. Handled Exception is:" + exc.ToString());
                    CreateNewBrowserControl();
                    NavigateWithTicket(reportUrl);
                }
                // The browser stays hidden until BrowserOnDocumentCompleted sets it visible.
                browser.Visible = false;
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "LoadDicomReport: could not load dicom report. DICOM report to display :[" + reportUrl + "]", true, true);
            }
        }

        /// <summary>
        /// Same retry and logging as LoadDicomReport, but navigates to about:blank.
        /// </summary>
        public void ClearDicomReport()
        {
            try
            {
                browser.Show();
                browser.AllowNavigation = true;

                try
                {
                    browser.Navigate("about:blank");
                }
                catch (UnauthorizedAccessException exc)
                {
                    log.Debug("ClearDicomReport: Browser locked by another process. Creating a new instance. Handled Exception is:" + exc.ToString());
                    CreateNewBrowserControl();
                    browser.Navigate("about:blank");
                }
                browser.Visible = false;
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "ClearDicomReport: could not clear the DICOM report.", true, true);
            }
        }

        /// <summary>
        /// Detaches the load handler from the current browser, disposes the tooltip once by nulling
        /// the field, and disposes the two bitmaps loaded for the buttons.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                browser.DocumentCompleted -= this.BrowserOnDocumentCompleted;

                if (this.ttTip != null)
                {
                    this.ttTip.Dispose();
                    this.ttTip = null;
                }

                this.buttonUp.Image.Dispose();
                this.buttonDown.Image.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Colors are set on the document first; SetCssStyle then overrides each element's text
        /// color with textColor. Without a document the button row is hidden and the browser takes
        /// the client area; in both cases the browser is made visible.
        /// </summary>
        private void BrowserOnDocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs webBrowserDocumentCompletedEventArgs)
        {
            if (browser.Document != null)
            {
                browser.Document.BackColor = Color.Black;
                browser.Document.ForeColor = Color.White;

                this.SetCssStyle();
                this.DisplaySizingButtons();
            }
            else
            {
                this.HideSizingButtons();
            }

            browser.Visible = true;
        }

        private void buttonUp_Click(object sender, EventArgs e)
        {
            // The check runs before the increment, so the largest size is 65: at 64 a click gives
            // 65, at 65 it does nothing.
            if (this.fontSize <= 64)
            {
                ++this.fontSize;
                this.SetCssStyle();

                SaveFontSize();
            }
        }

        private void buttonDown_Click(object sender, EventArgs e)
        {
            // Likewise the smallest size is 3: at 4 a click gives 3, at 3 nothing changes. Each
            // accepted change restyles the loaded page and is saved at once.
            if (this.fontSize >= 4)
            {
                --this.fontSize;
                this.SetCssStyle();

                SaveFontSize();
            }
        }

        /// <summary>
        /// Puts the button row at the top and the browser panel under it. Buttons run left to right
        /// with gaps of 2 and 4 pixels: with 24-pixel buttons, up is at 0, down at 26 and print at
        /// 54. The row is two pixels taller than buttonPrint, and the browser panel fills the
        /// height left below it.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            this.SuspendLayout();

            // resize button panel
            buttonPanel.Location = new Point(8, 4);
            buttonPanel.Size = new Size(ClientSize.Width - 8, buttonPrint.Height + 2);

            // move buttons
            this.buttonUp.Location = new Point(0, 0);
            this.buttonDown.Location = new Point(this.buttonUp.Left + this.buttonUp.Width + 2, 0);
            this.buttonPrint.Location = new Point(this.buttonDown.Left + this.buttonDown.Width + 4, 0);

            // move and resize browser
            this.browserPanel.Location = new Point(8, buttonPanel.Bottom + 2);
            this.browserPanel.Size = new Size(ClientSize.Width - 10, ClientSize.Height - this.browserPanel.Top);

            this.ResumeLayout();
        }

        /// <summary>
        /// Replaces the whole inline style of every element, so any inline style the report carried
        /// is lost. At size 16 each element gets
        /// "font-family:&lt;face&gt;;font-size:16px;color:rgb(r, g, b);". Does nothing while no
        /// document exists.
        /// </summary>
        private void SetCssStyle()
        {
            // set css style
            if (browser.Document != null)
            {
                foreach (HtmlElement element in browser.Document.All)
                {
                    element.Style = "font-family:" + this.fontFace + ";font-size:" + this.fontSize + "px;color:rgb(" + textColor.R + ", " + textColor.G + ", " + textColor.B + ");";
                }
            }
        }

        private void SaveFontSize()
        {
            // Same section and key the constructor reads, so the chosen size is used by the next
            // viewer created.
            UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky", "TextAreaReportFontSize", this.fontSize.ToString(), true);
        }

        private void DisplaySizingButtons()
        {
            this.SuspendLayout();

            this.buttonPanel.Visible = true;
            this.browserPanel.Location = new Point(8, buttonPanel.Bottom + 2);
            this.browserPanel.Size = new Size(ClientSize.Width - 10, ClientSize.Height - this.browserPanel.Top);

            this.ResumeLayout();
        }

        /// <summary>
        /// Without the button row the browser panel starts one pixel from the top and is two pixels
        /// shorter than the client area.
        /// </summary>
        private void HideSizingButtons()
        {
            this.SuspendLayout();

            this.buttonPanel.Visible = false;
            this.browserPanel.Location = new Point(8, 1);
            this.browserPanel.Size = new Size(ClientSize.Width - 10, ClientSize.Height - 2);

            this.ResumeLayout();
        }
    }
}
