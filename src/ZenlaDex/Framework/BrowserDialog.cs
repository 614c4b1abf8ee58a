using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using AxSHDocVw;

using log4net;

using ZenlaDex.GraphicsResources;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// This dialog contains a web browser control.
    /// </summary>
    public class BrowserDialog : System.Windows.Forms.Form
    {
        #region Private Fields

        /// <summary>
        /// Logger for this class.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof (BrowserDialog));

        /// <summary>
        /// WndProc constant for the parent notify message.
        /// </summary>
        private const int WM_PARENTNOTIFY = 0x0210;

        /// <summary>
        /// WndProc constant for the destroy message.
        /// </summary>
        private const int WM_DESTROY = 0x0002;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components;

        /// <summary>
        /// The browser control this form encapsulates.
        /// </summary>
        private AxWebBrowser browser;

        /// <summary>
        /// The URL to open in the control on load.
        /// </summary>
        private String url;
        
        #endregion

        /// <summary>
        /// Create an instance of this class with a URL to navigate to.
        /// </summary>
        /// <param name="url">URL to navigate to.</param>
        public BrowserDialog(String url)
        {
            // Required for Windows Form Designer support
            InitializeComponent();
            this.StartPosition = FormStartPosition.CenterScreen;
            this.BackColor = System.Drawing.Color.Black;
            this.Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");
            this.Size = new Size(1024,768);
            this.url = url;
            // The browser is put through BeginInit again after InitializeComponent so that the
            // ActiveX host can be tied to this form before the control is shown.
            this.browser.BeginInit();
            this.browser.ContainingControl = this;
            // Defer visibility until the URL has been set...
            browser.Visible = false;

            // Navigation waits for Load instead of running here, so the form and the browser
            // control exist as windows before a URL is sent to them.
            this.Load += new System.EventHandler(BrowserDialog_Load);
        }

        #region Clean up of any resources being used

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
                if (this.browser != null)
                {
                    this.browser.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        
        #endregion

        #region Windows Form Designer generated code

        #region InitializeComponent

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change it's contents with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(BrowserDialog));
            this.browser = new AxSHDocVw.AxWebBrowser();
            ((System.ComponentModel.ISupportInitialize)(this.browser)).BeginInit();
            this.SuspendLayout();
            // 
            // browser
            // 
            this.browser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.browser.Enabled = true;
            this.browser.Location = new System.Drawing.Point(0, 0);
            this.browser.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("browser.OcxState")));
            this.browser.Size = new System.Drawing.Size(528, 358);
            this.browser.TabIndex = 0;
            // 
            // BrowserDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(528, 358);
            this.Controls.Add(this.browser);
            this.Name = "BrowserDialog";
            this.Text = "BrowserDialog";
            ((System.ComponentModel.ISupportInitialize)(this.browser)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
        #endregion

        /// <summary>
        /// On load, navigate to the initial URL.
        /// </summary>
        private void BrowserDialog_Load(object sender, System.EventArgs e)
        { 
            // Navigate takes its flags, target frame, post data and headers by ref, so one null
            // object fills all four.
            object junk = null;  

            // A null or empty URL leaves the browser hidden and the dialog blank.
            if (url != null && url.Length > 0)
            {
                try
                {
                    // The browser is shown only just before navigating, to match the hidden state
                    // set in the constructor.
                    browser.Visible = true;
                    browser.Navigate(url, ref junk, ref junk, ref junk, ref junk);
                }
                catch(Exception ex)
                {
                    // Navigation failures are logged, not rethrown, so the dialog stays open
                    // without a page.
                    ExceptionLogger.LogException(ex, "BrowserDialog_Load(): could not navigate to: " + url, true, true);
                }
            }
            
        } // BrowserDialog_Load()

        /// <summary>
        /// WndProc override to check for a closed parent notification.
        /// </summary>
        /// <param name="m">Reference to Message to process.</param>
        protected override void WndProc(ref Message m) 
        {
            // WM_PARENTNOTIFY reaches this form when a child window is created or destroyed.
            if (m.Msg == WM_PARENTNOTIFY)
            {
                Int32 iV, xMsg;
                IntPtr hWndChild = m.LParam;
                hWndChild.ToInt32();
                iV = m.WParam.ToInt32();
                // The low 16 bits of WParam carry the child event; for example, 0x00010002 gives
                // 0x0002, which is WM_DESTROY.
                xMsg = iV & 0xFFFF;
                if (xMsg == WM_DESTROY)
                {
                    // The dialog closes itself once a child window is destroyed, so no empty frame
                    // is left behind.
                    this.Close();	// Tear it down.
                }
            }
            // Every message, including this one, still goes to the base handler.
            base.WndProc(ref m);
        }
    } // class BrowserDialog
} // namespace ZenlaDex.Framework
