/*
 * Hosts an embedded web browser under a toolbar made of a search engine picker, a configure
 * button, back and forward buttons, an address box and a Go button. A SearchConfiguration should
 * be assigned before use, because Navigate and the engine handler read it without checking for
 * null. Assigning it fills the engine list, and the Layout handler then chooses which controls
 * show and places them in one row above the browser panel. URLs load through Navigate, which is
 * called directly or from the address box and the Go button; choosing an engine only updates the
 * configuration and raises navigateWeb so that a subscriber issues the request. Browser events
 * keep the address box current, silence script errors and pass page key presses out through
 * OnKeyDown, while an OK in the configure dialog raises configSaved.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using log4net;
using Quatenex.FentaRa.UI.WinForms.CooperControls;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;
using ZenlaDex.Client.Core.Data;

namespace ZenlaDex.TextArea
{
	public class WebSearch : BaseComponentView
	{
        public const string ABOUT_BLANK = "about:blank";
        /// <summary>
        /// The logger is named after the declaring type's full name, taken by reflection, so the
        /// log category follows the class.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType.FullName);

        #region Events

        /// <summary>
        /// event used by WebSearch to alert subscribers that a key has been pressed
        /// </summary>
        public event KeyEventHandler OnKeyDown;

        /// <summary>
        /// event used to request that a web navigate request be submitted to the web component by a subscriber
        /// This is necessary since the internet explorer browser requires an MTA threading type. 
        /// </summary>
        public event NavigateWeb navigateWeb;
        /// <summary>
        /// Handlers receive only the sender, which is the WebSearch raising the event; any data
        /// they need must be read from it.
        /// </summary>
        public delegate void NavigateWeb(object sender);

        /// <summary>
        /// event used by WebSearch to indicate that configuration has been changed
        /// </summary>
        public event ConfigSaved configSaved;
        /// <summary>
        /// Like NavigateWeb, handlers get only the sender and must read the new settings from its
        /// SearchConfiguration property.
        /// </summary>
        public delegate void ConfigSaved(object sender);

        #endregion

        #region Properties

        /// <summary>
        /// The setter refills the engine list only when the new value is non-null and Enabled;
        /// otherwise the old items stay in the combo box. The getter returns null until a value has
        /// been assigned.
        /// </summary>
        public SearchConfiguration SearchConfiguration
        {
            set
            {
                searchConfiguration = value;
                if (searchConfiguration != null && searchConfiguration.Enabled)
                {
                    // BeginUpdate and EndUpdate stop the combo box from repainting while its items
                    // are cleared and added again.
                    searchEngineComboBox.BeginUpdate();
                    searchEngineComboBox.Items.Clear();
                    foreach (string engine in searchConfiguration.SearchEngineDisplayNames)
                    {
                        searchEngineComboBox.Items.Add(engine);
                    }
                    // Selects the entry matching the configuration's current engine name, so the
                    // box shows the saved choice rather than the first item.
                    searchEngineComboBox.SelectedItem = searchConfiguration.SearchEngineDisplayName;
                    searchEngineComboBox.EndUpdate();
                }
            }
            get
            {
                return searchConfiguration;
            }
        }

        #endregion

        #region Private Member Variables

        private System.Windows.Forms.ComboBox	searchEngineComboBox;
        private System.Windows.Forms.Button configureButton;
		/// <summary>
		/// Null until the SearchConfiguration property is set. Layout tolerates null, but Navigate
		/// and searchEngineComboBox_SelectionChangeCommitted need it assigned first.
		/// </summary>
		private SearchConfiguration searchConfiguration = null;

        /// <summary>
        /// This stays null if construction of the browser throws. Navigate and the back and forward
        /// handlers use it without checking for null.
        /// </summary>
        private WebBrowserEx	browser = null;
        /// <summary>
        /// Holds the browser. Layout puts this panel below the toolbar row and stretches it to fill
        /// the rest of the client area.
        /// </summary>
        private System.Windows.Forms.Panel browserPanel;
        private System.Windows.Forms.Button backButton;
        private System.Windows.Forms.Button forwardButton;
        private System.Windows.Forms.TextBox addressText;
        private System.Windows.Forms.Button goButton;

		private System.ComponentModel.Container	components = null;

        #endregion

        #region Public Member Functions

        /// <summary>
        /// Builds every child control in code rather than in the designer and leaves all
        /// positioning to WebSearch_Layout, which is hooked last.
        /// </summary>
        public WebSearch()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Layout components (only for the brave)
            this.browserPanel = new System.Windows.Forms.Panel();
            this.Controls.Add(this.browserPanel);
            // Browser creation is wrapped so that a failure is only logged. The toolbar is still
            // built, browser stays null and nothing is added to the panel.
            try
            {
                this.browser = new WebBrowserEx();
                this.browser.AllowNavigation = true;
                this.browser.Dock = DockStyle.Fill;
                // Starts hidden; Navigate makes it visible when a URL is loaded.
                this.browser.Visible = false;
                this.browser.Navigated += new WebBrowserNavigatedEventHandler(browser_Navigated);
                this.browser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(browser_DocumentCompleted);
                this.browser.NavigateError += new WebBrowserNavigateErrorEventHandler(browser_NavigateError);
                log.Debug("WebSearch(): created WebBrowserEx");
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "WebSearch(): could not init browser", true, true);
            }

            if (browser != null)
            {
                this.browserPanel.Controls.Add(this.browser);
            }

            this.searchEngineComboBox = new System.Windows.Forms.ComboBox();
            this.searchEngineComboBox.BackColor = CooperColors.Grey3;
            this.searchEngineComboBox.ForeColor = CooperColors.Black;
            this.searchEngineComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.searchEngineComboBox.Width = searchEngineComboBox.Width = 200;
            this.Controls.Add(this.searchEngineComboBox);
            // SelectionChangeCommitted is raised only for selections made by the user, so
            // refilling the list in the SearchConfiguration setter does not start a search.
            this.searchEngineComboBox.SelectionChangeCommitted += new EventHandler(searchEngineComboBox_SelectionChangeCommitted);

            this.configureButton = new Button();
            this.configureButton.Text = LR.GetString("LR_CONFIGURE");
            this.configureButton.ForeColor = GuiColors.ButtonForeColor;
            this.configureButton.BackColor = GuiColors.ButtonBackColor;
            this.configureButton.Click += new EventHandler(configureButton_Click);
            GuiUtilities.SizeButton(this, this.configureButton);
            this.Controls.Add(this.configureButton);

            this.backButton = new Button();
            this.backButton.Image = ImpaxGraphics.GetBitmap("BMP_cyclecontrol-prev.bmp", Color.Cyan);
            this.backButton.BackColor = GuiColors.ButtonBackColor;
            this.backButton.ForeColor = GuiColors.ButtonForeColor;
            this.backButton.Click += new System.EventHandler(backButton_Click);
            // The button is sized to its image plus 5 pixels each way; for example, a 16x16 bitmap
            // gives a 21x21 button.
            this.backButton.Size = new Size(this.backButton.Image.Width + 5, this.backButton.Image.Height + 5);
            this.Controls.Add(this.backButton);

            this.forwardButton = new Button();
            this.forwardButton.Image = ImpaxGraphics.GetBitmap("BMP_cyclecontrol-next.bmp", Color.Cyan);
            this.forwardButton.Click += new EventHandler(forwardButton_Click);
            this.forwardButton.BackColor = GuiColors.ButtonBackColor;
            this.forwardButton.ForeColor = GuiColors.ButtonForeColor;
            this.forwardButton.Size = new Size(this.forwardButton.Image.Width + 5, this.forwardButton.Image.Height + 5);
            this.Controls.Add(this.forwardButton);

            this.addressText = new TextBox();
            this.addressText.BackColor = CooperColors.Grey3;
            this.addressText.ForeColor = CooperColors.Black;
            this.addressText.Width = 300;
            // Enter in the address box navigates through addressText_KeyPress, just like clicking
            // Go.
            this.addressText.KeyPress += new KeyPressEventHandler(addressText_KeyPress);
            this.Controls.Add(this.addressText);

            this.goButton = new Button();
            this.goButton.Text = LR.GetString("LR_GO");
            this.goButton.BackColor = GuiColors.ButtonBackColor;
            this.goButton.ForeColor = GuiColors.ButtonForeColor;
            this.goButton.Click += new EventHandler(goButton_Click);
            GuiUtilities.SizeButton(this, this.goButton);
            this.Controls.Add(this.goButton);

            this.Layout += new LayoutEventHandler(WebSearch_Layout);
        }

        /// <summary>
        /// Loads url only when it differs from the browser's current URL and the configuration is
        /// enabled. When the configuration is disabled, the browser and the engine list are hidden
        /// instead. A null or empty url is logged and ignored, and any exception raised inside is
        /// logged, not rethrown.
        /// </summary>
        public void Navigate(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                log.Error("Navigate(): url is empty");
                return;
            }

            log.Debug("Navigate(): loading URL: " + url);
            try
            {
                // The browser is shown before the checks, so a repeated URL leaves it visible;
                // only the disabled branch hides it again.
                this.browser.Visible = true;
                // Url is null before the first page loads. currentUrl then stays null, and any
                // non-empty url counts as new.
                string currentUrl = null;
                if (browser.Url != null)
                {
                    currentUrl = browser.Url.ToString();
                }
                if ( currentUrl != url )
                {
                    if (searchConfiguration.Enabled)
                    {
                        log.Debug("Navigate(): search configuration panel enabled, calling Navigate()");
                        searchEngineComboBox.Visible = true;
                        browser.Navigate(url);
                    }
                    else
                    {
                        log.Debug("Navigate(): search configuration panel disabled, NOT calling Navigate()");
                        searchEngineComboBox.Visible = false;
                        browser.Visible = false;
                    }
                }
            }
            catch (Exception exc)
            {
                ExceptionLogger.LogException(exc, "Navigate(): could not navigate to url: " + url, true, true);
            }
        }
        #endregion

        /// <summary>
        /// Calls base.Dispose first, then does its own cleanup only when disposing. It clears the
        /// three event fields so that subscribers are no longer referenced, and it unhooks and
        /// disposes the browser inside a try so that a failing teardown is only logged.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            log.Debug("Dispose(): function entry");

            base.Dispose(disposing);

            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                this.navigateWeb = null;
                this.configSaved = null;
                this.OnKeyDown = null;

                try
                {
                    if (this.browser != null)
                    {
                        // Removing with new delegate instances works because delegate removal
                        // matches on target and method, not on the instance.
                        this.browser.Navigated -= new System.Windows.Forms.WebBrowserNavigatedEventHandler(this.browser_Navigated);
                        this.browser.DocumentCompleted -= new WebBrowserDocumentCompletedEventHandler(this.browser_DocumentCompleted);
                        this.browser.NavigateError -= new WebBrowserNavigateErrorEventHandler(this.browser_NavigateError);
                        this.browser.Dispose();
                        log.Debug("Dispose(): successfully disposed of browser");
                    }
                }
                catch (Exception ex)
                {
                    ExceptionLogger.LogException(ex, "Dispose(): could not dispose browser", true, true);
                }
            }
        }

        #region Private Member Functions

        /// <summary>
        /// Sets only the name, the default size and the background; the constructor creates the
        /// child controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.Name = "WebSearch";
            this.Size = new System.Drawing.Size(656, 368);
            this.BackColor = GuiColors.TextareaBackground;
        }

        /// <summary>
        /// Runs on every Layout event. It first sets visibility from the configuration, then places
        /// the toolbar controls left to right starting from the configure button, and last fills
        /// the space below with the browser panel. SuspendLayout and ResumeLayout group the moves
        /// into one layout pass.
        /// </summary>
        private void WebSearch_Layout(object sender, LayoutEventArgs e)
        {
            SuspendLayout();

            if (this.searchConfiguration != null && this.searchConfiguration.Enabled)
            {
                // HideNavigation shows or hides back, forward, address and Go together as one
                // group.
                this.backButton.Visible = !this.searchConfiguration.HideNavigation;
                this.forwardButton.Visible = !this.searchConfiguration.HideNavigation;
                this.addressText.Visible = !this.searchConfiguration.HideNavigation;
                this.goButton.Visible = !this.searchConfiguration.HideNavigation;
                this.searchEngineComboBox.Visible = !this.searchConfiguration.HideSearchEngines;
                this.configureButton.Visible = !this.searchConfiguration.HideConfigureButton;
                this.browserPanel.Visible = true;
            }
            else
            {
                this.backButton.Visible = false;
                this.forwardButton.Visible = false;
                this.addressText.Visible = false;
                this.goButton.Visible = false;
                // With no configuration assigned, the configure button keeps its current
                // visibility, which is visible by default.
                if (this.searchConfiguration != null)
                {
                    this.configureButton.Visible = !this.searchConfiguration.HideConfigureButton;
                }
                this.browserPanel.Visible = false;
            }

            this.searchEngineComboBox.Location = new Point(5, 5);
            int yBelowSearchEngines = 5;
            // This second pass overrides the combo box visibility set above. It puts the configure
            // button either at the left edge or 10 pixels to the right of the combo box; a box at
            // x=5 that is 200 wide puts the button at x=215.
            if (this.searchConfiguration != null)
            {
                if (this.searchConfiguration.HideSearchEngines || !this.searchConfiguration.Enabled)
                {
                    this.searchEngineComboBox.Visible = false;
                    // AutoScrollPosition.Y is zero or negative, so when the control is scrolled
                    // the button moves up with the content.
                    this.configureButton.Location = new Point(5, this.searchEngineComboBox.Top + AutoScrollPosition.Y);
                }
                else
                {
                    this.searchEngineComboBox.Visible = true;
                    this.configureButton.Location = new Point(this.searchEngineComboBox.Right + 10, this.searchEngineComboBox.Top + AutoScrollPosition.Y);
                }
            }
            else
            {
                this.configureButton.Location = new Point(5, 5);
                this.searchEngineComboBox.Visible = false;
            }

            // The panel starts 5 pixels below a visible configure button, and at y=5 otherwise.
            // For example, a button at y=5 that is 23 high gives y=33.
            if (configureButton.Visible)
            {
                yBelowSearchEngines = configureButton.Bottom + 5;
            }

            // The navigation controls are placed from the configure button even when it is hidden,
            // so they sit in the same row.
            this.backButton.Location = new Point(this.configureButton.Right + 5, this.configureButton.Top);
            this.forwardButton.Location = new Point(this.backButton.Right + 2, this.backButton.Top);
            this.addressText.Location = new Point(this.forwardButton.Right + 2, this.forwardButton.Top);
            // The address box takes the width left before the Go button. For example, client width
            // 656, box left 300 and Go width 75 give 656-300-75-2 = 279.
            this.addressText.Width = this.ClientSize.Width - this.addressText.Left - this.goButton.Width - 2;
            this.goButton.Location = new Point(this.addressText.Right + 2, this.addressText.Top);

            this.browserPanel.Location = new Point(5, yBelowSearchEngines);
            if (this.browser != null)
            {
                this.browser.Size = this.browserPanel.Size;
            }
            // Leaves a 5-pixel margin on each side and runs from the panel's top to the bottom
            // edge. For example, a 656x368 client with the panel top at 33 gives 646x335.
            this.browserPanel.Size = new Size(this.ClientSize.Width - 10, this.ClientSize.Height - this.browserPanel.Top);

            ResumeLayout();
        }

        /// <summary>
        /// Handler function - click event for configure button
        /// </summary>
        /// <param name="sender">Object reference, not used</param>
        /// <param name="e">EventArgs, not used</param>
        private void configureButton_Click(object sender, EventArgs e)
        {
            //find out what the current configuration is
            WebSearchConfigDialog configDialog = new WebSearchConfigDialog();
            // The configuration is assigned before Initialize is called, so the dialog is set up
            // with the current settings.
            configDialog.SearchConfiguration = this.searchConfiguration;
            configDialog.Initialize();

            // Shown modally over the parent form; the rest of the handler runs only after the
            // dialog closes.
            DialogResult result = configDialog.ShowDialog(this.ParentForm);

            // Only OK raises configSaved and relays out, so any change to the Hide settings takes
            // effect; Cancel changes nothing here.
            if (result == DialogResult.OK)
            {
                //raise the WebSearchConfigSaved event
                if (configSaved != null)
                {
                    configSaved(this);
                }

                // An exception here is logged without being rethrown; if it comes from the browser
                // line, the PerformLayout call is skipped.
                try
                {
                    this.browser.Visible = true;
                    PerformLayout();
                }
                catch (Exception exc)
                {
                    ExceptionLogger.LogException(exc, "configureButton_Click(): could not make browser visible", true, false);
                }
            }

            // Disposed explicitly because a form shown with ShowDialog is not disposed when it
            // closes.
            configDialog.Dispose();
            configDialog = null;
        }

        /// <summary>
        /// Turns the chosen display name back into its index and stores that as the SearchEngines
        /// value, so the enum order must match SearchEngineDisplayNames. It then focuses the
        /// browser and raises navigateWeb instead of navigating itself.
        /// </summary>
        private void searchEngineComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // If no display name matches the selection, SearchEngine keeps its previous value.
            for (int index = 0; index < SearchConfiguration.SearchEngineDisplayNames.Length; index++)
            {
                if (searchEngineComboBox.SelectedItem as string == SearchConfiguration.SearchEngineDisplayNames[index])
                {
                    searchConfiguration.SearchEngine = (SearchEngines)index;
                    break;
                }
            }

            // set focus to web browser
            if (this.browser != null)
            {
                this.browser.Focus();
            }

            // call navigate so we get to our result page
            if (this.navigateWeb != null)
            {
                this.navigateWeb(this);
            }
        }

        /// <summary>
        /// Any exception from GoBack, including one caused by a missing browser, is swallowed so
        /// that the click never throws.
        /// </summary>
        private void backButton_Click(object sender, EventArgs e)
        {
            try
            {
                log.Debug("backButton_Click(): calling GoBack()");
                this.browser.GoBack();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Uses the same swallow-all pattern as the back button, here for forward history.
        /// </summary>
        private void forwardButton_Click(object sender, EventArgs e)
        {
            try
            {
                log.Debug("forwardButton_Click(): calling GoForward()");
                this.browser.GoForward();
            }
            catch
            {
            }
        }

        /// <summary>
        /// After each navigation, copies the browser's URL into the address box and hooks script
        /// error handling on the new page's window.
        /// </summary>
        private void browser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            try
            {
                if (this.browser != null)
                {
                    addressText.Text = this.browser.Url.ToString();
                    log.Debug("browser_Navigated(): Success navigating to " + this.browser.Url);
                    if (this.browser.Document != null && this.browser.Document.Window != null)
                    {
                        // Removing before adding leaves a single Window_Error subscription even if
                        // the same window is seen again.
                        this.browser.Document.Window.Error -= Window_Error;
                        this.browser.Document.Window.Error += Window_Error;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "browser_Navigated(): could not set address text", true, false);
            }
        }

        /// <summary>
        /// Key char 13 is carriage return, which is Enter; nothing happens when the box is empty.
        /// </summary>
        private void addressText_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 13 && this.addressText.Text.Length > 0)
            {
                Navigate(this.addressText.Text);
            }
        }

        /// <summary>
        /// Acts like Enter in the address box and skips empty text.
        /// </summary>
        private void goButton_Click(object sender, EventArgs e)
        {
            if (this.addressText.Text.Length > 0)
            {
                Navigate(this.addressText.Text);
            }
        }

        /// <summary>
        /// Hooks the page body's key events once the document has finished loading. It checks
        /// Document and Body for null first, because a page may have no body.
        /// </summary>
        private void browser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            try
            {
                if (this.browser.Document != null && this.browser.Document.Body != null)
                {
                    // Removing before adding keeps Body_KeyDown from being attached twice when the
                    // same body raises DocumentCompleted again.
                    this.browser.Document.Body.KeyDown -= new HtmlElementEventHandler(Body_KeyDown);
                    this.browser.Document.Body.KeyDown += new HtmlElementEventHandler(Body_KeyDown);
                    log.Debug("browser_DocumentCompleted(): post handler creation and hookup");
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "browser_DocumentCompleted(): could not hook browser events", true, false);
            }
        }

        private void browser_NavigateError(object sender, WebBrowserNavigateErrorEventArgs e)
        {
            try
            {
                // Logs the status code and URL of the failed request; the error is not passed to
                // any subscriber.
                log.Error("browser_NavigateError(): Error " + e.StatusCode + " attempting to navigate to " + e.Url);
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "browser_NavigateError(): error accessing NavigateErrorEvent.", true, false);
            }
        }

        private void Window_Error(object sender, HtmlElementErrorEventArgs e)
        {
            // Marking the error as handled stops the browser from showing its script error dialog.
            e.Handled = true;
        }

        /// <summary>
        /// Casts the HTML key code to Keys and raises OnKeyDown with this control as sender.
        /// Setting ReturnValue to true lets the page still handle the key normally.
        /// </summary>
        private void Body_KeyDown(object sender, HtmlElementEventArgs e)
        {
            if (OnKeyDown != null)
            {
                OnKeyDown(this, new KeyEventArgs((Keys)e.KeyPressedCode));
            }

            e.ReturnValue = true;
        }

        #endregion
    }
}
