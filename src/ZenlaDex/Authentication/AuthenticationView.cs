/*
 * Builds and runs a login panel that collects a user ID, password, application server and domain,
 * then raises loginEvent so a subscriber can do the actual login. The subscriber reports back
 * through HandleLoginFailure, HandleAppServerFailure, HandleLicenseNotObtained or ResetUserData.
 * Initialize must run after construction: it styles the controls, reads the ShowOptions flag and
 * calls RefreshView, which fills the domain and app server lists. Picking, typing or leaving the
 * app server combo calls InitializeLogin to fetch a LoginInitialization from the default session.
 * When that succeeds, SwitchAppServers adopts the new message and domains. The optionsVisibility
 * and loggingIn fields are shared state read by the constructor, layout, options toggle and button
 * handlers.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using log4net;
using ZenlaDex.Framework;
using ZenlaDex.Cache;
using ZenlaDex.LanguageResources;
using ZenlaDex.User.Security.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Instrumentation;
using lanrovel;

namespace ZenlaDex.Authentication
{
    public class AuthenticationView : BaseComponentView
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(AuthenticationView));

        /// <summary>
        /// Raised only by loginButton_Click with the text as typed. The domain argument is
        /// domainCombo.Text, which is empty when the domain list has no items.
        /// </summary>
        public delegate void LoginEvent(object sender, string userID, string password, string domain);
        public event LoginEvent loginEvent;

        #region Properties

        /// <summary>
        /// Replaced with the default session each time InitializeLogin runs, i.e. on every app
        /// server change.
        /// </summary>
        private LoginSession LoginSession { get; set; }

        public string LoginMessage
        {
            get { return loginMessage; }
            set { loginMessage = value; }
        }

        public string[] LoginDomains
        {
            get { return loginDomains; }
            set { loginDomains = value; }
        }

        /// <summary>
        /// Because domainCombo is a DropDownList, this is either the selected entry's text or
        /// empty.
        /// </summary>
        public string Domain
        {
            get { return domainCombo.Text; }
        }
        
        #endregion Properties
        
        /// <summary>
        /// Created at field initialisation, so it already exists when the constructor calls
        /// SetupCapsLockTooltip. It is disposed in Dispose.
        /// </summary>
        readonly ToolTip capslockToolTip = new ToolTip();

        /// <summary>
        /// InitializeComponent has already copied ShowOptions into optionsVisibility, so the suffix
        /// here matches the cached state: "&gt;&gt;" while options are collapsed, "&lt;&lt;" while
        /// they are shown.
        /// </summary>
        public AuthenticationView()
        {
            InitializeComponent();

            optionsButton.Text = LR.GetString("LR_OPTIONS");
            if (!optionsVisibility)
            {
                optionsButton.Text += "  >>";
            }
            else
            {
                optionsButton.Text += "  <<";
            }

            SetupCapsLockTooltip();

            userIDText.KeyPress += userIDText_KeyPress;
            userIDText.GotFocus += userIDText_GotFocus;
            passwordText.KeyPress += passwordText_KeyPress;
            passwordText.KeyDown += passwordText_KeyDown;
            passwordText.GotFocus += passwordText_GotFocus;
            passwordText.LostFocus += passwordText_LostFocus;
        }

        /// <summary>
        /// Hides the Caps Lock balloon when the password box loses focus, so the warning does not
        /// stay over other fields.
        /// </summary>
        private void passwordText_LostFocus(object sender, EventArgs e)
        {
            capslockToolTip.Hide(this);
        }

        private void userIDText_GotFocus(object sender, EventArgs e)
        {
            userIDText.SelectAll();
        }

        private void passwordText_GotFocus(object sender, EventArgs e)
        {
            passwordText.SelectAll();
            CheckCapsLock();
        }

        private void passwordText_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.KeyCode == Keys.Capital)
            {
                CheckCapsLock();
            }
        }

        /// <summary>
        /// Reads the keyboard toggle state through Console.CapsLock. The balloon is anchored just
        /// under the password box (x 0, y = its height); otherwise any open balloon is hidden.
        /// </summary>
        private void CheckCapsLock()
        {
            if (Console.CapsLock)
            {
                // force the tooltip to always appear by repeating show twice. This prevents the lag it seems to suffer on first display
                capslockToolTip.Show(LR.GetString("LR_CAPS_LOCK_WARNING_BODY"), passwordText, 0, passwordText.Height);
                capslockToolTip.Show(LR.GetString("LR_CAPS_LOCK_WARNING_BODY"), passwordText, 0, passwordText.Height);
            }
            else
                capslockToolTip.Hide(this);
        }


        private void SetupCapsLockTooltip()
        {
            capslockToolTip.ToolTipIcon = ToolTipIcon.Warning;
            capslockToolTip.ToolTipTitle = LR.GetString("LR_CAPS_LOCK_IS_ON");
            capslockToolTip.IsBalloon = true;
            capslockToolTip.UseFading = true;
            // 60000 ms keeps the balloon up for one minute unless focus leaves the password box or
            // Caps Lock is turned off first.
            capslockToolTip.AutoPopDelay = 60000;
            capslockToolTip.ShowAlways = true;
        }
        
        /// <summary>
        /// Rebuilds the domain combo from loginDomains with duplicates removed, then reloads app
        /// servers. It selects the last-used domain from StaticDataCache, falling back to the first
        /// item, and leaves nothing selected if the list is empty. Example: domains {"A","B","A"}
        /// with last domain "B" gives items A, B and SelectedIndex 1.
        /// </summary>
        private void RefreshView()
        {
            string lastLoginDomain = StaticDataCache.Instance.LastLoginDomain;
            bool hasloginDomain = false;

            domainCombo.Items.Clear();
            if ( loginDomains != null )
            {
                foreach ( string domain in loginDomains.Distinct() )
                {
                    domainCombo.Items.Add( domain );
                }
            }
            // LoadAppServers skips names already in the combo, so calling RefreshView again after
            // a server switch does not duplicate entries.
            LoadAppServers();
            if (!string.IsNullOrEmpty(lastLoginDomain) && loginDomains != null)
            {
                log.Debug("RefreshView: loginDomain = " + lastLoginDomain);
                for (int i = 0; i < domainCombo.Items.Count; i++)
                {
                    // Domains are matched against the combo items, which were filled from
                    // Distinct(), so the index always points at the matching item. Keep this
                    // loop and the fill in step if either one changes.
                    if ((string)domainCombo.Items[i] == lastLoginDomain)
                    {
                        domainCombo.SelectedIndex = i;
                        hasloginDomain = true;
                        break;
                    }
                }
            }
            // Also covers a remembered domain that the new server no longer offers: the first
            // domain is chosen instead.
            if (!hasloginDomain )
            {
                if (domainCombo.Items.Count > 0)
                {
                    domainCombo.SelectedIndex = 0;
                }
            }

            messageTextBox.Text = loginMessage;

            if ( this.TopLevelControl != null )
                this.TopLevelControl.Cursor = Cursors.Default;

            // This only ever enables the button; disabling is left to userIDText_TextChanged,
            // Initialize and HandleAppServerFailure.
            if ( userIDText.TextLength > 0 )
            {
                loginButton.Enabled = true;
            }
        }

        /// <summary>
        /// Always returns true. RefreshView runs before the app server combo handlers are attached,
        /// so setting SelectedItem inside LoadAppServers does not fire
        /// appServerCombo_SelectedIndexChanged or contact a server during setup.
        /// </summary>
        public override bool Initialize()
        {
            log.Debug("Initialize: setting up authentication view");
            
            BackColor = GuiColors.FormBackColor;
            
            userIDLabel.Text = LR.GetString("LR_USER_ID") + ":";
            userIDLabel.ForeColor = GuiColors.LabelForeColor;
            passwordLabel.Text = LR.GetString("LR_PASSWORD") + ":";
            passwordLabel.ForeColor = GuiColors.LabelForeColor;
            
            appServerLabel.Text = LR.GetString("LR_APPLICATION_SERVER") + ":";
            appServerLabel.ForeColor = GuiColors.LabelForeColor;
            
            domainLabel.Text = LR.GetString("LR_DOMAIN") + ":";
            domainLabel.ForeColor = GuiColors.LabelForeColor;
            
            // Re-read so the visibility of the server and domain controls reflects the cached flag
            // at the moment Initialize runs.
            optionsVisibility = StaticDataCache.Instance.ShowOptions;

            appServerLabel.Visible =
            appServerCombo.Visible =
            domainLabel.Visible =
            domainCombo.Visible = optionsVisibility;

            RefreshView();

            appServerCombo.Width = userIDText.Width + 60;
            // The app server combo accepts free text, which is resolved in
            // appServerCombo_LostFocus. The domain combo below is DropDownList, so only listed
            // domains can be chosen.
            appServerCombo.DropDownStyle = ComboBoxStyle.DropDown;
            appServerCombo.KeyDown += appServerCombo_KeyDown;
            appServerCombo.SelectedIndexChanged += appServerCombo_SelectedIndexChanged;
            appServerCombo.LostFocus += appServerCombo_LostFocus;

            domainCombo.Width = userIDText.Width + 60;
            domainCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            domainCombo.KeyDown += domainCombo_KeyDown;

            // A non-empty message is shown read-only with a vertical scrollbar. An empty one hides
            // the box, though AuthenticationView_Layout still reserves its space.
            if (loginMessage.Length > 0)
            {
                messageTextBox.Text = loginMessage;
                messageTextBox.ReadOnly = true;
                messageTextBox.ScrollBars = RichTextBoxScrollBars.Vertical;
                messageTextBox.BackColor = GuiColors.XPanderBackColor;
                messageTextBox.BorderStyle = BorderStyle.Fixed3D;
                messageTextBox.ForeColor = GuiColors.LabelForeColor;
                messageTextBox.Cursor = Cursors.Arrow;
            }
            else
            {
                messageTextBox.Visible = false;
            }

            loginButton.Text = LR.GetString("LR_LOGIN");
            loginButton.BackColor = GuiColors.ButtonBackColor;
            loginButton.ForeColor = GuiColors.ButtonForeColor;
            // Login starts disabled; typing a user ID enables it through userIDText_TextChanged.
            loginButton.Enabled = false;
            GuiUtilities.SizeButton(this, loginButton);

            optionsButton.BackColor = GuiColors.ButtonBackColor;
            optionsButton.ForeColor = GuiColors.ButtonForeColor;
            GuiUtilities.SizeButton(this, optionsButton);

            return true;
        }

        /// <summary>
        /// Clears both combo lists and disposes the tooltip, which is not added to Controls and so
        /// would not be disposed by the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                domainCombo.Items.Clear();
                appServerCombo.Items.Clear();
                if (capslockToolTip != null)
                {
                    capslockToolTip.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Reads ShowOptions first because tab indices and visibility depend on it. With options
        /// collapsed the tab order is user ID 0, password 1, login 2, options 3, app server 4,
        /// domain 5. With options shown, app server and domain move to 2 and 3, and login and
        /// options move to 4 and 5. The fixed locations set here are overwritten by
        /// AuthenticationView_Layout.
        /// </summary>
        private void InitializeComponent()
        {
            this.optionsVisibility = StaticDataCache.Instance.ShowOptions;
            this.userIDLabel = new Label();
            this.passwordLabel = new Label();
            this.loginButton = new Button();
            this.optionsButton = new Button();
            this.userIDText = new TextBox();
            this.passwordText = new TextBox();
            this.appServerLabel = new Label();
            this.appServerCombo = new ComboBox();
            this.domainLabel = new Label();
            this.domainCombo = new ComboBox();
            this.messageTextBox = new RichTextBox();
            this.failedLoginLabel = new Label();
            
            this.appServerList = new AutoCompleteStringCollection();
            this.SuspendLayout();
            // 
            // userIDLabel
            // 
            this.userIDLabel.AutoSize = true;
            this.userIDLabel.BackColor = Color.Transparent;
            this.userIDLabel.Location = new Point(68, 144);
            this.userIDLabel.Name = "userIDLabel";
            this.userIDLabel.Size = new Size(85, 21);
            this.userIDLabel.TabStop = false;
            this.userIDLabel.Text = "userIDLabel";
            // 
            // passwordLabel
            // 
            this.passwordLabel.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.passwordLabel.AutoSize = true;
            this.passwordLabel.BackColor = Color.Transparent;
            this.passwordLabel.Location = new Point(64, 208);
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.Size = new Size(104, 21);
            this.passwordLabel.TabStop = false;
            this.passwordLabel.Text = "passwordLabel";
            // 
            // loginButton
            // 
            this.loginButton.Location = new Point(296, 320);
            this.loginButton.Name = "loginButton";
            this.loginButton.Size = new Size(108, 28);

            if ( !optionsVisibility )
            {
                this.loginButton.TabIndex = 2;
            }
            else
            {
                this.loginButton.TabIndex = 4;
            }

            this.loginButton.Text = "loginButton";
            this.loginButton.Click += loginButton_Click;
            // 
            // optionsButton
            // 
            this.optionsButton.Location = new Point(178, 320);
            this.optionsButton.Name = "optionsButton";
            this.optionsButton.Size = new Size(108, 28);

            if ( !optionsVisibility )
            {
                this.optionsButton.TabIndex = 3;
            }
            else
            {
                this.optionsButton.TabIndex = 5;
            }

            this.optionsButton.Text = "optionsButton";
            this.optionsButton.Click += optionsButton_Click;
            // 
            // userIDText
            // 
            this.userIDText.Location = new Point(64, 176);
            this.userIDText.Name = "userIDText";
            this.userIDText.Size = new Size(184, 25);
            this.userIDText.TabIndex = 0;
            this.userIDText.Text = "";
            this.userIDText.TextChanged += userIDText_TextChanged;
            // 
            // passwordText
            // 
            this.passwordText.Location = new Point(64, 240);
            this.passwordText.Name = "passwordText";
            this.passwordText.PasswordChar = '*';
            this.passwordText.Size = new Size(184, 25);
            this.passwordText.TabIndex = 1;
            this.passwordText.Text = "";
            // 
            // appServerLabel
            // 
            this.appServerLabel.AutoSize = true;
            this.appServerLabel.BackColor = Color.Transparent;
            this.appServerLabel.Location = new Point(68, 272);
            this.appServerLabel.Name = "appServerLabel";
            this.appServerLabel.Size = new Size(90, 21);
            this.appServerLabel.TabStop = false;
            this.appServerLabel.Text = "appServerLabel";
            this.appServerLabel.Visible = optionsVisibility;
            // 
            // appServerCombo
            // 
            this.appServerCombo.Location = new Point(64, 304);
            this.appServerCombo.Name = "appServerCombo";
            this.appServerCombo.Size = new Size(192, 26);

            if ( !optionsVisibility )
            {
                this.appServerCombo.TabIndex = 4;
            }
            else
            {
                this.appServerCombo.TabIndex = 2;
            }

            this.appServerCombo.Visible = optionsVisibility;
            // 
            // domainLabel
            // 
            this.domainLabel.AutoSize = true;
            this.domainLabel.BackColor = Color.Transparent;
            this.domainLabel.Location = new Point(68, 336);
            this.domainLabel.Name = "domainLabel";
            this.domainLabel.Size = new Size(90, 21);
            this.domainLabel.TabStop = false;
            this.domainLabel.Text = "domainLabel";
            this.domainLabel.Visible = optionsVisibility;
            // 
            // domainCombo
            // 
            this.domainCombo.Location = new Point(64, 368);
            this.domainCombo.Name = "domainCombo";
            this.domainCombo.Size = new Size(192, 26);

            if ( !optionsVisibility )
            {
                this.domainCombo.TabIndex = 5;
            }
            else
            {
                this.domainCombo.TabIndex = 3;
            }

            this.domainCombo.Visible = optionsVisibility;

            // 
            // messageTextBox
            // 
            this.messageTextBox.Name = "messageTextBox";
            this.messageTextBox.ScrollBars = RichTextBoxScrollBars.Vertical;
            this.messageTextBox.Size = new Size(420, 100);
            this.messageTextBox.TabStop = false;
            this.messageTextBox.Text = "";
            // 
            // failedLoginLabel
            // 
            this.failedLoginLabel.Location = new Point(320, 176);
            this.failedLoginLabel.Name = "failedLoginLabel";
            this.failedLoginLabel.Size = new Size(256, 36);
            this.failedLoginLabel.TabStop = false;
            // 
            // Authentication
            // 
            this.Controls.Add(this.failedLoginLabel);
            this.Controls.Add(this.messageTextBox);
            this.Controls.Add(this.appServerCombo);
            this.Controls.Add(this.appServerLabel);
            this.Controls.Add(this.domainCombo);
            this.Controls.Add(this.domainLabel);
            this.Controls.Add(this.passwordText);
            this.Controls.Add(this.userIDText);
            this.Controls.Add(this.loginButton);
            this.Controls.Add(this.optionsButton);
            this.Controls.Add(this.passwordLabel);
            this.Controls.Add(this.userIDLabel);
            this.Name = "AuthenticationView";
            this.Size = new Size(604, 492);
            this.Layout += AuthenticationView_Layout;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Detaches the handlers wired in InitializeComponent, Initialize and the constructor, as
        /// listed here, and drops loginInitialization before the base shutdown.
        /// </summary>
        public override void ShutDown()
        {
            if ( this.loginButton != null )
                this.loginButton.Click -= loginButton_Click;
            if ( this.optionsButton != null )
                this.optionsButton.Click -= optionsButton_Click;
            if ( this.userIDText != null )
            {
                this.userIDText.TextChanged -= userIDText_TextChanged;
                this.userIDText.KeyPress -= userIDText_KeyPress;
            }

            this.Layout -= AuthenticationView_Layout;

            if ( this.passwordText != null )
                this.passwordText.KeyPress -= passwordText_KeyPress;

            if ( appServerCombo != null )
            {
                this.appServerCombo.KeyDown -= this.appServerCombo_KeyDown;
                this.appServerCombo.LostFocus -= this.appServerCombo_LostFocus;
                this.appServerCombo.SelectedIndexChanged -= this.appServerCombo_SelectedIndexChanged;
            }

            loginInitialization = null;
            base.ShutDown();
        }

        /// <summary>
        /// Pushes the trimmed combo text into the login settings and points the proxy at the
        /// resulting LoginServiceUrl. If the proxy has no credentials, it supplies a credential
        /// using SafeCredentialUsername with an empty password. It then resets and reads
        /// LoginInitialization. Any exception leaves loginInitialization null and calls
        /// HandleAppServerFailure, so callers test it for null. The cursor is restored to Default
        /// in both outcomes.
        /// </summary>
        private void InitializeLogin()
        {
            LoginSession = LoginSessionManager.GetDefaultSession();
            try
            {
                LoginSession.LoginModule.Settings.AppServer = appServerCombo.Text.Trim();
                LoginSession.Proxy.Url = LoginSession.LoginModule.Settings.LoginServiceUrl;
                if (LoginSession.Proxy.Credentials == null)
                {
                    LoginSession.Proxy.Credentials = new System.Net.NetworkCredential(LoginSession.LoginModule.Settings.SafeCredentialUsername, string.Empty);
                }
                LoginSession.ResetLoginInitialization();
                ClientPerformanceLogger.LoginStep(new Timestamp(), "GetInitialization");
                loginInitialization = LoginSession.LoginInitialization;
            }
            catch (Exception ex)
            {
                log.Error("InitializeLogin: App server invalid!", ex);
                loginInitialization = null;
                HandleAppServerFailure();
            }
            finally
            {
                if (this.TopLevelControl != null)
                    this.TopLevelControl.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Skips the server call when the chosen server is already current and no error is on
        /// screen. A non-empty failedLoginLabel forces a retry even for the same server. On success
        /// it records the trimmed combo text as CurrentAppServer and switches.
        /// </summary>
        private void appServerCombo_SelectedIndexChanged(Object sender, EventArgs e)
        {
            if ((ImpaxSettings.CurrentAppServer == appServerCombo.Text.Trim()) &&
                (failedLoginLabel.Text.Equals("")))
            {
                return;
            }

            if (this.TopLevelControl != null)
                this.TopLevelControl.Cursor = Cursors.WaitCursor;

            InitializeLogin();

            if (loginInitialization != null)
            {
                if (this.TopLevelControl != null)
                    this.TopLevelControl.Cursor = Cursors.Default;

                ImpaxSettings.CurrentAppServer = appServerCombo.Text.Trim();

                SwitchAppServers();
            }
        }
        
        private String GetAppServerName()
        {
            int index = appServerCombo.Text.Trim().IndexOf("//", StringComparison.Ordinal);
            if (index <= -1)
            {
                return appServerCombo.Text.Trim();
            }
            return appServerCombo.Text.Trim().Substring(index + 2);
        }

        /// <summary>
        /// Also reached when Enter is pressed in the combo. Does nothing for an empty name, or for
        /// the current server when no error is shown. A name listed in ImpaxSettings.AppServers is
        /// handed to the selection handler. Any other typed name goes through InitializeLogin here,
        /// and the stripped name becomes CurrentAppServer.
        /// </summary>
        private void appServerCombo_LostFocus(Object sender, EventArgs e)
        {
            String name = GetAppServerName();

            if ((string.IsNullOrEmpty(name)) ||
                ((ImpaxSettings.CurrentAppServer == name) &&
                 (failedLoginLabel.Text.Equals(""))))
            {
                return;
            }

            if (this.TopLevelControl != null)
                this.TopLevelControl.Cursor = Cursors.WaitCursor;

            // Domains are cleared before contacting the server, so a failed switch does not leave
            // the previous server's domains selectable.
            domainCombo.Items.Clear();

            if (ImpaxSettings.AppServers.Contains(name))
            {
                appServerCombo_SelectedIndexChanged(appServerCombo, e);
                return;
            }

            InitializeLogin();

            if (loginInitialization != null)
            {
                ImpaxSettings.CurrentAppServer = name;

                SwitchAppServers();

                if (this.TopLevelControl != null)
                    this.TopLevelControl.Cursor = Cursors.Default;

            }
        }

        /// <summary>
        /// Needs a non-null loginInitialization; both callers check this first. It clears the error
        /// text and flushes the cache, then takes the new server's message and domains before
        /// RefreshView redraws them.
        /// </summary>
        private void SwitchAppServers()
        {
            failedLoginLabel.Text = "";
            CacheManager.GetCacheManager().Flush();
            loginMessage = loginInitialization.LoginMessage;
            loginDomains = loginInitialization.Domains;
            RefreshView();
        }

        private void appServerCombo_KeyDown(Object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                appServerCombo_LostFocus(sender, e);
            }
        }

        private void LoadAppServers()
        {
            log.DebugFormat("{0}loading app servers list", "LoadAppServers: ");
            try
            {
                if (ImpaxSettings.AppServers.Count < 1)
                {
                    log.Error("LoadAppServers: No AppServers were found in " + ImpaxSettings.PublicConfigFile);
                    // An empty configuration leaves the combo without items or autocomplete; the
                    // user can still type a server.
                    return;
                }

                string appServerName;
                foreach (string appServer in ImpaxSettings.AppServers)
                {
                    appServerName = appServer;
                    if ( appServer.StartsWith("https://") || appServer.StartsWith("http://") )
                    {
                        appServerName = appServer.Substring( appServer.IndexOf( "//", StringComparison.Ordinal ) +2 );
                    }

                    if (!appServerCombo.Items.Contains(appServerName))
                    {
                        appServerCombo.Items.Add(appServerName);
                        appServerList.Add(appServerName);
                    }
                }

                appServerCombo.SelectedItem = ImpaxSettings.CurrentAppServer;
                log.DebugFormat("{0}Setting default app server to [{1}]", "LoadAppServers: ", appServerCombo.SelectedItem);

                appServerCombo.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                appServerCombo.AutoCompleteSource = AutoCompleteSource.CustomSource;
                appServerCombo.AutoCompleteCustomSource = appServerList;
            }
            catch (Exception ex)
            {
                log.Error("LoadAppServers: could not load app servers list", ex);
            }
        }

        /// <summary>
        /// Branches on the state before the toggle. Expanding moves both buttons under the domain
        /// combo and uses the expanded tab order from InitializeComponent. Collapsing moves them
        /// under the password box and restores the collapsed order. The options button stays to the
        /// right of login and bottom-aligned with it.
        /// </summary>
        private void optionsButton_Click(Object sender, EventArgs e)
        {
            log.Info("optionsButton_Click: triggering options");

            optionsButton.Text = LR.GetString("LR_OPTIONS");
            if (!optionsVisibility)
            {
                loginButton.Location = new Point(domainCombo.Left, domainCombo.Bottom + 10);
                optionsButton.Location = new Point(loginButton.Left + loginButton.Width + 10, loginButton.Top + loginButton.Height - optionsButton.Height);

                // mangle the Tab indices so that Tabbing goes in the correct order
                loginButton.TabIndex = optionsButton.TabIndex = appServerCombo.TabIndex = domainCombo.TabIndex = 0;
                loginButton.TabIndex = 4; 
                optionsButton.TabIndex = 5; 
                appServerCombo.TabIndex = 2; 
                domainCombo.TabIndex = 3; 
                optionsButton.Text += "  <<";
            }
            else
            {
                loginButton.Location = new Point(passwordText.Left, passwordText.Bottom + 10);
                optionsButton.Location = new Point(loginButton.Left + loginButton.Width + 10, loginButton.Top + loginButton.Height - optionsButton.Height);

                // mangle the Tab indices so that Tabbing goes in the correct order
                loginButton.TabIndex = optionsButton.TabIndex = appServerCombo.TabIndex = domainCombo.TabIndex = 0;
                loginButton.TabIndex = 2; 
                optionsButton.TabIndex = 3; 
                appServerCombo.TabIndex = 4; 
                domainCombo.TabIndex = 5; 
                optionsButton.Text += "  >>";
            }

            // toggle show options
            optionsVisibility = !optionsVisibility;
            // Persisted so that the next construction and Initialize start in the same state, and
            // published so other listeners can react.
            StaticDataCache.Instance.ShowOptions = optionsVisibility;
            Controller.Publish(new AuthenticationViewShowOptionsToggleEvent());

            appServerCombo.Visible =
            appServerLabel.Visible =
            domainLabel.Visible =
            domainCombo.Visible = optionsVisibility;
        }

        /// <summary>
        /// Also called from the Enter handlers in the password and domain fields, with this as
        /// sender and null event args. It ignores an empty user ID and re-entry while loggingIn is
        /// set. The domain is remembered even when the password is blank. A blank password is
        /// treated as a failed login without raising loginEvent. Otherwise the event is raised
        /// synchronously, and the button and flag are restored once subscribers return.
        /// </summary>
        private void loginButton_Click(Object sender, EventArgs e)
        {
            log.Info("loginButton_Click: starting login");
            failedLoginLabel.Text = "";
            if (userIDText.Text.Length == 0)
            {
                return;
            }
            if (loggingIn)
            {
                return;
            }

            loggingIn = true;

            if (this.TopLevelControl != null)
                this.TopLevelControl.Cursor = Cursors.WaitCursor;
            loginButton.Enabled = false;

            // Remember this login domain
            string loginDomain = domainCombo.SelectedItem as string;
            // SelectedItem is null when the domain list is empty, which leaves the previously
            // remembered domain in place.
            if (loginDomain != null)
            {
                StaticDataCache.Instance.LastLoginDomain = loginDomain;
            }
            if (passwordText.Text.Length == 0)
            {
                log.Error("loginButton_Click: Blank passwords are not allowed.");
                HandleLoginFailure(userIDText.Text);
                return;
            }

            // transmit login event
            if (loginEvent != null)
                loginEvent(this, userIDText.Text, passwordText.Text, domainCombo.Text);

            loginButton.Enabled = true;
            loggingIn = false;
            
            if ( this.TopLevelControl != null )
                this.TopLevelControl.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Stacks every control at x 0, with a 2 px gap between each label and its field and 5 px
        /// between groups. The message box height is the larger of five font heights and 200. For
        /// example, FontHeight 15 gives 75, so 200 is used; FontHeight 45 gives 225. The panel
        /// height ends 20 px below the buttons, and the width follows the domain combo's right
        /// edge, widened for some UI languages. The parent is then resized to match, so a parent
        /// must exist.
        /// </summary>
        private void AuthenticationView_Layout(Object sender, LayoutEventArgs e)
        {
            SuspendLayout();
 
            messageTextBox.Location = new Point(0, 5);
            messageTextBox.Height = (FontHeight * 5) > 200 ? FontHeight * 5 : 200;
            failedLoginLabel.Location = new Point(0, (messageTextBox.Top + messageTextBox.Height + 2));
            failedLoginLabel.BackColor = Color.Transparent;
            failedLoginLabel.Height = FontHeight * 2;
            userIDLabel.Location = new Point(0, (failedLoginLabel.Top + failedLoginLabel.Height + 5));
            userIDText.Location = new Point(0, (userIDLabel.Top + userIDLabel.Height + 2));
            passwordLabel.Location = new Point(0, (userIDText.Top + userIDText.Height + 5));
            passwordText.Location = new Point(0, (passwordLabel.Top + passwordLabel.Height + 2));
            appServerLabel.Location = new Point(0, (passwordText.Top + passwordText.Height + 5));
            appServerCombo.Location = new Point(0, (appServerLabel.Top + appServerLabel.Height + 2));
            domainLabel.Location = new Point(0, (appServerCombo.Top + appServerCombo.Height + 5));
            domainCombo.Location = new Point(0, (domainLabel.Top + domainLabel.Height + 2));
            
            if (!optionsVisibility)
            {
                loginButton.Location = new Point(passwordText.Left, passwordText.Bottom + 10);
                optionsButton.Location = new Point(loginButton.Left + loginButton.Width + 10, loginButton.Top + loginButton.Height - optionsButton.Height);
            }
            else
            {    
                loginButton.Location = new Point(domainCombo.Left, domainCombo.Bottom + 10);
                optionsButton.Location = new Point(loginButton.Left + loginButton.Width + 10, loginButton.Top + loginButton.Height - optionsButton.Height);
            }
                        
            if (!optionsVisibility)
            {
                Height = (optionsButton.Top + optionsButton.Height) + 20;
            }
            else
            {
                Height = domainCombo.Top + domainCombo.Height + optionsButton.Height + 20;
            }
            Width = domainCombo.Left + domainCombo.Width;
            // A Bulgarian UI widens the panel by 1.5x and a Russian UI by 1.4x. For example, a
            // width of 200 becomes 300 or 280.
            switch (Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName)
            {
                case "bg":
                    Width = Convert.ToInt32(Width * 1.5);
                    break;
                case "ru":
                    Width = Convert.ToInt32(Width * 1.4);
                    break;
            }
            Parent.Size = Size;

            messageTextBox.Width = this.ClientSize.Width;

            ResumeLayout();
        }

        /// <summary>
        /// Re-enables login and then clears both fields. Clearing a non-empty user ID raises
        /// TextChanged, which sets the button back to disabled until a new ID is typed.
        /// </summary>
        public void ResetUserData()
        {
            loggingIn = false;
            loginButton.Enabled = true;
            userIDText.Text = "";
            passwordText.Text = "";
            userIDText.Focus();
        }

        /// <summary>
        /// Unlike the other handlers this disables login, since no usable server is set. The error
        /// text it shows keeps failedLoginLabel non-empty, which makes the app server handlers
        /// retry even for the same server.
        /// </summary>
        public void HandleAppServerFailure()
        {
            loggingIn = false;
            loginButton.Enabled = false;
            if (this.TopLevelControl != null)
                this.TopLevelControl.Cursor = Cursors.Default;
            failedLoginLabel.Text = LR.GetString("LR_SERVER_ERROR");
            failedLoginLabel.ForeColor = GuiColors.LabelForeColor;
        }

        /// <summary>
        /// Keeps the user ID, clears only the password and puts focus back in the password box for
        /// another try.
        /// </summary>
        public void HandleLoginFailure(string userId)
        {
            loggingIn = false;
            loginButton.Enabled = true;
            if (this.TopLevelControl != null)
                this.TopLevelControl.Cursor = Cursors.Default;
            failedLoginLabel.Text = LR.GetString("LR_LOGIN_FAILED_FOR_USER", userId);
            failedLoginLabel.ForeColor = GuiColors.LabelForeColor;
            passwordText.Text = "";
            passwordText.Focus();
        }

        /// <summary>
        /// Leaves both fields as entered so the user can retry once a license is free.
        /// </summary>
        public void HandleLicenseNotObtained()
        {
            loggingIn = false;
            loginButton.Enabled = true;
            if (this.TopLevelControl != null)
                this.TopLevelControl.Cursor = Cursors.Default;
            failedLoginLabel.Text = LR.GetString("LR_LICENSE_CURRENTLY_UNAVAILABLE");
            failedLoginLabel.ForeColor = GuiColors.LabelForeColor;
        }

        /// <summary>
        /// Ties the login button to whether any user ID text exists, including when the text is
        /// cleared in code.
        /// </summary>
        private void userIDText_TextChanged(Object sender, EventArgs e)
        {
            loginButton.Enabled = userIDText.Text.Length > 0;
        }

        /// <summary>
        /// Enter moves focus to the password box; marking keys handled keeps the control from
        /// processing Enter or Escape further.
        /// </summary>
        private void userIDText_KeyPress(Object sender, KeyPressEventArgs e)
        {
            // Handle 'enter' key
            if (e.KeyChar == 13)
            {
                passwordText.Focus();
                e.Handled = true;
            }
            else if (e.KeyChar == 27) // escape
            {
                e.Handled = true;
            }

        }

        /// <summary>
        /// Enter in the domain list starts a login only when a user ID is present.
        /// </summary>
        private void domainCombo_KeyDown(Object sender, KeyEventArgs e)
        {
            // Handle 'enter' key
            if (e.KeyCode == Keys.Return && userIDText.Text.Length > 0)
            {
                loginButton_Click(this, null);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Enter submits only when a user ID is present; otherwise the keystroke falls through to
        /// the text box.
        /// </summary>
        private void passwordText_KeyPress(Object sender, KeyPressEventArgs e)
        {
            // Handle 'enter' key
            if (e.KeyChar == 13 && userIDText.Text.Length > 0)
            {
                loginButton_Click(this, null);
                e.Handled = true;
            }
            else if (e.KeyChar == 27) // escape
            {
                e.Handled = true;
            }

        }

        /// <summary>
        /// Set at the start of loginButton_Click and cleared when it finishes, and by every failure
        /// handler and ResetUserData, so a new login can start after any outcome.
        /// </summary>
        private bool loggingIn;
        /// <summary>
        /// Supplied through LoginMessage before Initialize, and replaced by the server's message in
        /// SwitchAppServers.
        /// </summary>
        private string loginMessage;
        /// <summary>
        /// Supplied through LoginDomains or replaced in SwitchAppServers; RefreshView removes
        /// duplicates when filling the combo.
        /// </summary>
        private string[] loginDomains;

        private Label userIDLabel;
        private Label passwordLabel;
        private Button loginButton;
        private Button optionsButton;
        private TextBox userIDText;
        private TextBox passwordText;
        private Label appServerLabel;
        private ComboBox appServerCombo;
        private AutoCompleteStringCollection appServerList;
        private Label domainLabel;
        private ComboBox domainCombo;
        private RichTextBox messageTextBox;
        private Label failedLoginLabel;

        /// <summary>
        /// Null after a failed InitializeLogin and after ShutDown; SwitchAppServers must only run
        /// while it is set.
        /// </summary>
        private LoginInitialization loginInitialization;

        /// <summary>
        /// True while the app server and domain controls are shown. It drives tab order, button
        /// placement and panel height, and is mirrored in StaticDataCache.ShowOptions.
        /// </summary>
        private bool optionsVisibility;
    }
}
