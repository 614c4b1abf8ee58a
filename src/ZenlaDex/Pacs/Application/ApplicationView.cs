/*
 * The main window builds its menus, status strip and four stacked area panels in Initialize, using
 * properties the controller sets beforehand. Menu items, key presses and resizes only raise the
 * view's events, and any subscriber does the work. Only one area panel is visible at a time,
 * switched by BringAreaToFront. Each switch sets WhatHasFocus, which reports only real changes.
 * The user label is rebuilt whenever the user name, role or impersonation fields change, and key
 * presses are watched for a barcode framed by prefix and postfix characters.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.ImpaxClientJobMonitor;

using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.MessengerUI;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Pacs.Application
{
    /// <summary>
    /// The main window: the list area, text area and config area panels, the display area in a
    /// panel of its own (or, with more monitors, in the display window of the image area), the
    /// menus and the status of the logged-in user. The ApplicationController handles its events.
    /// </summary>
    public class ApplicationView : BaseFormView, ISynchronizerWithHandle
    {
        /// <summary>
        /// Each value becomes one help menu item in declared order, with the resource key
        /// "LR_HELP_" plus the upper-cased name; for example, GettingStarted reads
        /// "LR_HELP_GETTINGSTARTED".
        /// </summary>
        public enum HelpActions { Contents, GettingStarted, KeyboardShortcuts, ToolsIndex, ViewLogFiles, SendLogFiles, About }

        public delegate void HandleModalDialog(object windowInfo, bool shown);
        public delegate void WhatHasFocusChangedHandler(object sender);
        public delegate void CloseMe();
        public delegate void CloseDelegate();
        public delegate void CancelAllWorklistQueriesEvent();
        public delegate void ShowDisplayWindowEvent(object sender);
        public delegate void HideDisplayWindowEvent(object sender);
        public delegate void ShowTextAreaEvent(object sender);
        public delegate void KeyUpEvent(object sender, KeyEventArgs e);
        public delegate void BarcodeStartEvent(object sender);
        public delegate void BarcodeEvent(object sender, string barcode);
        public delegate void SwitchLicenseEvent(string licenseType, string licenseKey);
        public delegate void ConfigAreaItemSelectedHandler(string itemSelected, EventArgs e);
        public delegate void PasswordChangeRequestedEvent(object sender);
        public delegate void ApplicationResizeEvent(object sender, FormWindowState windowState);
        public delegate void HelpActionEvent(object sender, HelpActions helpAction);
        public delegate void ShowImageViewerPopupEvent(object sender, bool bShow);
        public delegate void StationConfigurationRequestedDelegate(object sender);
        public delegate void PreferencesConfigurationRequestedDelegate(object sender);
        public delegate void SwitchRoleRequested(object sender);
        public delegate void BRSErrorButtonClicked(object sender);
        /// <summary>
        /// Matches the signature of ApplicationForcedLockout, so that method can be attached to a
        /// handler of this type.
        /// </summary>
        public delegate void ApplicationForcedLockoutHandler(LockOutType typeIn, int timeOut);

        /// <summary>
        /// Every event below is raised only after a null check, so an event with no subscriber is
        /// skipped without error.
        /// </summary>
        public event MessengerStateChangedHandler OnChangeState;
        public event HandleModalDialog OnHandleModalDialog;
        public event WhatHasFocusChangedHandler OnWhatHasFocusChanged;
        /// <summary>
        /// When this event has a subscriber, the Exit menu item leaves closing to it; with none,
        /// the form closes itself.
        /// </summary>
        public event CloseMe closeMe;
        public event CancelAllWorklistQueriesEvent cancelAllWorklistQueriesEvent;
        public event ShowDisplayWindowEvent showDisplayWindowEvent;
        public event HideDisplayWindowEvent hideDisplayWindowEvent;
        public event ShowTextAreaEvent showTextAreaEvent;
        public event KeyUpEvent keyUpEvent;
        public event BarcodeStartEvent barcodeStartEvent;
        public event BarcodeEvent barcodeEvent;
        public event SwitchLicenseEvent switchLicenseEvent;
        public event ConfigAreaItemSelectedHandler ConfigAreaItemSelected;
        /// <summary>
        /// A subscriber that sets Cancel keeps the current area shown, and the chosen config
        /// section is then not reported.
        /// </summary>
        public event CancelEventHandler ConfigAreaChanging;
        /// <summary>
        /// A subscriber that sets Cancel keeps the config area shown instead of returning to the
        /// list area.
        /// </summary>
        public event CancelEventHandler ConfigAreaCollapsing;
        public event PasswordChangeRequestedEvent passwordChangeRequestedEvent;
        public event ApplicationResizeEvent applicationResizeEvent;
        /// <summary>
        /// Raised by the end-impersonation menu item; the view itself does not reset
        /// ImpersonationMode or the user label.
        /// </summary>
        public event EventHandler ImpersonationEnded;
        public event HelpActionEvent helpActionEvent;
        public event ShowImageViewerPopupEvent showImageViewerPopupEvent;
        public event StationConfigurationRequestedDelegate OnStationConfigurationRequested;
        public event PreferencesConfigurationRequestedDelegate OnPreferencesConfigurationRequested;
        public event SwitchRoleRequested OnSwitchRoleRequested;
        public event BRSErrorButtonClicked OnBRSErrorButtonClicked;

        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// These controls are created with the object rather than in Initialize, so setters such as
        /// ImpersonationMode and ImageCompressionSetting can change them before Initialize runs.
        /// </summary>
        private readonly MainMenu mainMenu = new MainMenu();
        private readonly MenuItem fileMenu = new MenuItem();
        private readonly MenuItem areaMenu = new MenuItem();
        private readonly MenuItem configMenu = new MenuItem();
        private readonly MenuItem licenseMenu = new MenuItem();
        private readonly MenuItem helpMenu = new MenuItem();
        private readonly MenuItem switchRoleMenuItem = new MenuItem();
        private readonly MenuItem endImpersonationMenuItem = new MenuItem();
        private readonly MenuItem textAreaMenuItem = new MenuItem();
        private readonly MenuItem configAreaMenuItem = new MenuItem();
        private readonly StatusStrip statusStrip = new StatusStrip();
        private readonly ToolStripStatusLabel userLabel = new ToolStripStatusLabel();
        private readonly ToolStripStatusLabel compressionLabel = new ToolStripStatusLabel();
        private readonly ToolStripButton brsErrorButton = new ToolStripButton();
        /// <summary>
        /// Holds the four area panels; BringAreaToFront walks all of its children, so any control
        /// added here is also hidden when an area is shown.
        /// </summary>
        private readonly Panel areaPanel = new Panel();
        private readonly Panel listAreaPanel = new Panel();
        private readonly Panel textAreaPanel = new Panel();
        private readonly Panel configAreaPanel = new Panel();
        private readonly Panel displayAreaPanel = new Panel();

        /// <summary>
        /// Because this starts at Startup, the first ShowListArea in Initialize counts as a change
        /// and raises OnWhatHasFocusChanged.
        /// </summary>
        private WhatHasFocusEnum whatHasFocus = WhatHasFocusEnum.Startup;
        /// <summary>
        /// Null means no barcode is being read; an empty string means the prefix has been seen and
        /// characters are being collected.
        /// </summary>
        private string barcodeBuffer;
        private JobMonitorView jobMonitorView;
        /// <summary>
        /// These start empty and their setters turn null into "", so UpdateUserLabel can read
        /// Length and concatenate without null checks.
        /// </summary>
        private string loggedInUserName = "";
        private string loggedInUserRole = "";
        private string impersonationUserName = "";
        private ImpersonationModes impersonationMode;

        public ApplicationView(IEventAggregator eventAggregator)
        {
            this.eventAggregator = eventAggregator;
            // With KeyPreview, the form sees key events before the focused child control, so
            // OnKeyPress catches barcode characters whichever control has focus.
            KeyPreview = true;
        }

        #region Properties set by the controller

        public int NumberOfMonitorsForImageDisplay { get; set; }
        public int ShowImageDisplayOnWhichScreen { get; set; }
        /// <summary>
        /// Read only by SetupGUI, so it must be set before that call; an index outside the screens
        /// falls back to screen 0.
        /// </summary>
        public int ShowListOnWhichScreen { get; set; }
        public bool IncludeTextArea { get; set; }
        public bool IncludeConfigArea { get; set; }
        public bool RoleSwitchingEnabled { get; set; }
        /// <summary>
        /// True shows the display in its panel; false raises showDisplayWindowEvent so the
        /// controller can show the display window.
        /// </summary>
        public bool ShowDisplayInPanel { get; set; }
        /// <summary>
        /// Setting either this or BarcodePostfix to '\0' turns barcode detection off entirely.
        /// </summary>
        public char BarcodePrefix { get; set; }
        public char BarcodePostfix { get; set; }
        public string BarcodeAttributeName { get; set; }
        public int CycleControlHeight { get; set; }
        /// <summary>
        /// Set only by PrepareDisplayArea; ShowDisplayArea calls that on the first show.
        /// </summary>
        public bool DisplayAreaPrepared { get; private set; }
        /// <summary>While a user or role is impersonated, the user label names it and LR_FILE offers its end.</summary>
        public ImpersonationModes ImpersonationMode
        {
            get { return impersonationMode; }
            set { impersonationMode = value; endImpersonationMenuItem.Visible = value != ImpersonationModes.None; UpdateUserLabel(); }
        }

        public string LoggedInUserName
        {
            get { return loggedInUserName; }
            // A null name is stored as "", and every change rebuilds the status-bar label.
            set { loggedInUserName = value ?? ""; UpdateUserLabel(); }
        }

        public string LoggedInUserRole
        {
            get { return loggedInUserRole; }
            set { loggedInUserRole = value ?? ""; UpdateUserLabel(); }
        }

        public string ImpersonationUserName
        {
            get { return impersonationUserName; }
            set { impersonationUserName = value ?? ""; UpdateUserLabel(); }
        }

        public string ImageCompressionSetting
        {
            get { return compressionLabel.Text; }
            set { compressionLabel.Text = value; }
        }

        public bool BRSErrorButtonVisible
        {
            get { return brsErrorButton.Visible; }
            set { brsErrorButton.Visible = value; }
        }

        public WhatHasFocusEnum WhatHasFocus
        {
            get { return whatHasFocus; }
            set
            {
                // This guard ensures subscribers hear only real changes, so calling ShowListArea
                // again while the list area shows raises nothing.
                if (whatHasFocus == value)
                    return;
                whatHasFocus = value;
                if (OnWhatHasFocusChanged != null)
                    OnWhatHasFocusChanged(this);
            }
        }

        public Panel ListAreaPanel { get { return listAreaPanel; } }

        /// <summary>
        /// The job monitor's view, at the foot of the window above the status bar.
        /// </summary>
        public JobMonitorView JobMonitorView
        {
            get { return jobMonitorView; }
            set
            {
                // The previous view's parent is the strip panel added below, so removing that
                // parent takes both the strip and the old view off the form.
                if (jobMonitorView != null)
                    Controls.Remove(jobMonitorView.Parent);
                jobMonitorView = value;
                if (jobMonitorView != null)
                {
                    // In a strip of its own: the view sizes itself as it paints (docked itself, its paints never ended).
                    Panel strip = new Panel { Dock = DockStyle.Bottom, AutoSize = true };
                    jobMonitorView.Visible = true;
                    strip.Controls.Add(jobMonitorView);
                    Controls.Add(strip);
                    // This needs Initialize to have added the status strip first. Taking the
                    // status strip's index moves the strip ahead of it, and WinForms docks from
                    // the end of the collection. The status strip therefore docks at the very
                    // bottom, this strip just above it, and the filling area panel takes the rest.
                    Controls.SetChildIndex(strip, Controls.GetChildIndex(statusStrip));
                }
            }
        }
        public Panel TextAreaPanel { get { return textAreaPanel; } }
        public Panel ConfigAreaPanel { get { return configAreaPanel; } }
        public Panel DisplayAreaPanel { get { return displayAreaPanel; } }

        #endregion

        /// <summary>
        /// Takes the window caption and the screen of the list from the GUI configuration.
        /// </summary>
        public void SetupGUI(ApplicationGuiConfiguration guiSetup)
        {
            // A null configuration leaves the caption, start position and bounds unchanged.
            if (guiSetup == null)
                return;

            Text = guiSetup.WindowCaption;
            Screen[] screens = SortedScreen.AllScreens;
            // The screen index is bounded against the screen array. For example,
            // ShowListOnWhichScreen 2 on a system with two screens gives index 0.
            int screen = (ShowListOnWhichScreen >= 0 && ShowListOnWhichScreen < screens.Length) ? ShowListOnWhichScreen : 0;
            // Manual start position keeps the bounds set next when the form is shown, instead of a
            // default position.
            StartPosition = FormStartPosition.Manual;
            // The working area leaves out the taskbar, so the window fills the chosen screen above
            // or beside it.
            Bounds = screens[screen].WorkingArea;
        }

        /// <summary>
        /// Builds the window from the properties set before: menus, status bar and the area panels.
        /// </summary>
        public override bool Initialize()
        {
            // Layout is suspended while menus and controls are added and resumed once at the end,
            // so the form is laid out a single time.
            SuspendLayout();

            fileMenu.Text = LR.GetString("LR_FILE");
            switchRoleMenuItem.Text = LR.GetString("LR_SWITCH_ROLE");
            switchRoleMenuItem.Visible = RoleSwitchingEnabled;
            switchRoleMenuItem.Click += delegate { if (OnSwitchRoleRequested != null) OnSwitchRoleRequested(this); };
            MenuItem changePassword = new MenuItem(LR.GetString("LR_CHANGE_PASSWORD"));
            changePassword.Click += delegate { if (passwordChangeRequestedEvent != null) passwordChangeRequestedEvent(this); };
            MenuItem exit = new MenuItem(LR.GetString("LR_EXIT"));
            // Exit hands closing to a closeMe subscriber when there is one; otherwise the form
            // closes itself.
            exit.Click += delegate { if (closeMe != null) closeMe(); else Close(); };
            endImpersonationMenuItem.Text = LR.GetString("LR_END_IMPERSONATION");
            // This takes the mode set before Initialize; the ImpersonationMode setter keeps it
            // current afterwards.
            endImpersonationMenuItem.Visible = ImpersonationMode != ImpersonationModes.None;
            endImpersonationMenuItem.Click += delegate { if (ImpersonationEnded != null) ImpersonationEnded(this, EventArgs.Empty); };
            fileMenu.MenuItems.AddRange(new MenuItem[] { switchRoleMenuItem, endImpersonationMenuItem, changePassword, exit });

            areaMenu.Text = LR.GetString("LR_VIEW");
            MenuItem listAreaMenuItem = new MenuItem(LR.GetString("LR_LIST_AREA"));
            // From the config area through its collapsing (the config area saves what was changed, or keeps an invalid page).
            listAreaMenuItem.Click += delegate { if (configAreaPanel.Visible) HideConfigArea(); else ShowListArea(); };
            textAreaMenuItem.Text = LR.GetString("LR_TEXT_AREA");
            textAreaMenuItem.Visible = IncludeTextArea;
            // The event is raised before switching areas, and ShowTextArea does nothing when
            // IncludeTextArea is false.
            textAreaMenuItem.Click += delegate { if (showTextAreaEvent != null) showTextAreaEvent(this); ShowTextArea(); };
            MenuItem displayMenuItem = new MenuItem(LR.GetString("LR_IMAGE_AREA"));
            // The image area item shows the display without activating the window.
            displayMenuItem.Click += delegate { ShowDisplayArea(); };
            configAreaMenuItem.Text = LR.GetString("LR_CONFIG_AREA");
            configAreaMenuItem.Visible = IncludeConfigArea;
            // One item per section of the config area; the controller opens the sections the user's rights allow.
            foreach (string section in new string[] { "Clients", "Preferences", "Users", "Printers", "Services" })
            {
                MenuItem sectionMenuItem = new MenuItem(section);
                // sectionMenuItem is declared inside the loop, so each handler passes its own
                // item's text; clicking "Users", for example, calls ShowConfigArea("Users").
                sectionMenuItem.Click += delegate { ShowConfigArea(sectionMenuItem.Text); };
                configAreaMenuItem.MenuItems.Add(sectionMenuItem);
            }
            areaMenu.MenuItems.AddRange(new MenuItem[] { listAreaMenuItem, textAreaMenuItem, displayMenuItem, configAreaMenuItem });

            configMenu.Text = LR.GetString("LR_CONFIGURE");
            MenuItem station = new MenuItem(LR.GetString("LR_STATION_CONFIGURATION"));
            station.Click += delegate { if (OnStationConfigurationRequested != null) OnStationConfigurationRequested(this); };
            MenuItem preferences = new MenuItem(LR.GetString("LR_PREFERENCES"));
            preferences.Click += delegate { if (OnPreferencesConfigurationRequested != null) OnPreferencesConfigurationRequested(this); };
            configMenu.MenuItems.AddRange(new MenuItem[] { station, preferences });

            // One item per licence the server offers this station; choosing one requests it.
            licenseMenu.Text = LR.GetString("LR_LICENSE");
            foreach (LicenseManager.LicenseInfo license in LicenseManager.GetConfiguredLicenses())
            {
                SwitchLicenseMenuItem item = new SwitchLicenseMenuItem(license.LocalizeName, license.AdminName, license.Lwsid, OnSwitchLicense);
                // Licences that are not available still appear in the menu but are disabled.
                item.Enabled = license.Available;
                licenseMenu.MenuItems.Add(item);
            }
            // With zero or one configured licence, the licence menu is hidden.
            licenseMenu.Visible = licenseMenu.MenuItems.Count > 1;

            helpMenu.Text = LR.GetString("LR_HELP");
            foreach (HelpActions action in Enum.GetValues(typeof(HelpActions)))
            {
                // The loop-local copy ensures each click handler reports its own help action.
                HelpActions helpAction = action;
                MenuItem item = new MenuItem(LR.GetString("LR_HELP_" + action.ToString().ToUpperInvariant()));
                item.Click += delegate { if (helpActionEvent != null) helpActionEvent(this, helpAction); };
                helpMenu.MenuItems.Add(item);
            }

            mainMenu.MenuItems.AddRange(new MenuItem[] { fileMenu, areaMenu, configMenu, licenseMenu, helpMenu });
            Menu = mainMenu;

            brsErrorButton.Text = LR.GetString("LR_BRS_ERROR");
            // The button stays hidden until the controller sets BRSErrorButtonVisible.
            brsErrorButton.Visible = false;
            brsErrorButton.Click += delegate { if (OnBRSErrorButtonClicked != null) OnBRSErrorButtonClicked(this); };
            // Spring lets the user label take all free width, which pushes the compression label
            // and the error button to the right end.
            userLabel.Spring = true;
            userLabel.TextAlign = ContentAlignment.MiddleLeft;
            statusStrip.Items.AddRange(new ToolStripItem[] { userLabel, compressionLabel, brsErrorButton });

            areaPanel.Dock = DockStyle.Fill;
            // All four panels fill the same space and start hidden; BringAreaToFront then shows
            // exactly one of them.
            foreach (Panel panel in new Panel[] { listAreaPanel, textAreaPanel, configAreaPanel, displayAreaPanel })
            {
                panel.Dock = DockStyle.Fill;
                panel.Visible = false;
                areaPanel.Controls.Add(panel);
            }

            // The area panel is added before the status strip, so the strip, docked first from the
            // end of the collection, holds the bottom edge and the fill panel takes what remains.
            Controls.Add(areaPanel);
            Controls.Add(statusStrip);

            ResumeLayout(true);
            UpdateUserLabel();
            // Building ends with the list area visible and focus moved from Startup to ListArea.
            ShowListArea();
            return base.Initialize();
        }

        /// <summary>
        /// The area panels by name, for the area views that embed themselves.
        /// </summary>
        public override Control GetContainer(string componentIdentifier)
        {
            // Area views ask for their host panel by these names; any other name is passed to the
            // base view.
            switch (componentIdentifier)
            {
                case "ListArea": return listAreaPanel;
                case "TextArea": return textAreaPanel;
                case "ConfigArea": return configAreaPanel;
                case "DisplayArea": return displayAreaPanel;
                default: return base.GetContainer(componentIdentifier);
            }
        }

        public void ShowListArea()
        {
            BringAreaToFront(listAreaPanel);
            WhatHasFocus = WhatHasFocusEnum.ListArea;
        }

        public void ShowTextArea()
        {
            // When the text area is excluded, neither the visible area nor WhatHasFocus changes.
            if (!IncludeTextArea)
                return;
            BringAreaToFront(textAreaPanel);
            WhatHasFocus = WhatHasFocusEnum.Text;
        }

        public void ShowDisplayArea()
        {
            ShowDisplayArea(false);
        }

        /// <summary>
        /// Shows the display: in its panel, or asks the controller to show the display window.
        /// </summary>
        public void ShowDisplayArea(bool activate)
        {
            // The display area is prepared lazily, on the first show only.
            if (!DisplayAreaPrepared)
                PrepareDisplayArea();

            if (ShowDisplayInPanel)
            {
                BringAreaToFront(displayAreaPanel);
                // Activate brings the form to the foreground when asked, for example when the
                // display is opened from elsewhere.
                if (activate)
                    Activate();
            }
            else if (showDisplayWindowEvent != null)
            {
                showDisplayWindowEvent(this);
            }
            // WhatHasFocus becomes Display on both paths, including when there is no subscriber to
            // show the display window.
            WhatHasFocus = WhatHasFocusEnum.Display;
        }

        public void PrepareDisplayArea()
        {
            DisplayAreaPrepared = true;
        }

        public void UpdateConfigArea()
        {
            configAreaMenuItem.Visible = IncludeConfigArea;
        }

        public void HideConfigArea()
        {
            // When the config area is not showing, nothing is raised and the visible area stays as
            // it is.
            if (!configAreaPanel.Visible)
                return;
            CancelEventArgs args = new CancelEventArgs();
            if (ConfigAreaCollapsing != null)
                ConfigAreaCollapsing(this, args);
            // The list area is shown only if no subscriber cancelled the collapse.
            if (!args.Cancel)
                ShowListArea();
        }

        public void StopAutoLogoutTimer()
        {
            // The idle logout of this window is run by the controller's idle detector; nothing runs here.
        }

        /// <summary>
        /// The login module locked the application out: the window is hidden while the module's lock form (the reason,
        /// a count-down to logout, unlocked again by the module) is shown; a logout there closes the window (the logout).
        /// </summary>
        public void ApplicationForcedLockout(LockOutType typeIn, int timeOut)
        {
            ILogin loginModule = LoginSessionManager.GetDefaultSession().LoginModule;
            // The window stays hidden while the login module's lock form is shown; Lockout returns
            // once the module unlocks or logs out.
            Visible = false;
            loginModule.LockoutParentForm = this;
            // Close is attached only for the duration of the lockout, so a forced logout then
            // closes this window. The detach after it keeps later logouts from the module from
            // reaching this form.
            loginModule.ApplicationForcedLogout += Close;
            loginModule.Lockout(typeIn, timeOut);
            loginModule.ApplicationForcedLogout -= Close;
            // Visibility is restored only if the window was not closed and disposed by a logout
            // during the lockout.
            if (!IsDisposed)
                Visible = true;
        }

        /// <summary>
        /// Callback passed to each SwitchLicenseMenuItem; it forwards the licence type and key to
        /// switchLicenseEvent subscribers.
        /// </summary>
        private void OnSwitchLicense(string licenseType, string licenseKey)
        {
            if (switchLicenseEvent != null)
                switchLicenseEvent(licenseType, licenseKey);
        }

        private void ShowConfigArea(string section)
        {
            CancelEventArgs args = new CancelEventArgs();
            if (ConfigAreaChanging != null)
                ConfigAreaChanging(this, args);
            // A cancelled change keeps the current area shown and leaves ConfigAreaItemSelected
            // unraised.
            if (args.Cancel)
                return;
            BringAreaToFront(configAreaPanel);
            // The section is reported after the config panel becomes visible; WhatHasFocus is not
            // changed here.
            if (ConfigAreaItemSelected != null)
                ConfigAreaItemSelected(section, EventArgs.Empty);
        }

        private void BringAreaToFront(Panel panel)
        {
            // Every child of areaPanel except the given panel is hidden, so at most one area is
            // visible at a time.
            foreach (Control control in areaPanel.Controls)
                control.Visible = control == panel;
        }

        private void UpdateUserLabel()
        {
            // For example, user "u1" with role "Admin" impersonating "u2" gives "u1 (Admin) - u2".
            // An empty role drops the parentheses, and the impersonated name is added only while a
            // mode is set and that name is not empty.
            string text = loggedInUserName;
            if (loggedInUserRole.Length > 0)
                text += " (" + loggedInUserRole + ")";
            if (impersonationMode != ImpersonationModes.None && impersonationUserName.Length > 0)
                text += " - " + impersonationUserName;
            userLabel.Text = text;
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            // The base handlers run first, then keyUpEvent subscribers get the same event
            // arguments.
            base.OnKeyUp(e);
            if (keyUpEvent != null)
                keyUpEvent(this, e);
        }

        /// <summary>
        /// A bar code reader types the prefix, the code and the postfix; the code between them is
        /// handed on.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            // With detection off, the buffer is left untouched and every key passes through
            // unhandled.
            if (BarcodePrefix == '\0' || BarcodePostfix == '\0')
                return;

            char key = e.KeyChar;
            if (barcodeBuffer == null)
            {
                // The prefix starts collection and is marked handled, so it does not reach the
                // focused control; any other key outside a barcode passes through.
                if (key == BarcodePrefix)
                {
                    barcodeBuffer = "";
                    e.Handled = true;
                    if (barcodeStartEvent != null)
                        barcodeStartEvent(this);
                }
                return;
            }

            // Inside a barcode, every character is swallowed, including a repeated prefix, which
            // is collected like any other character.
            e.Handled = true;
            if (key == BarcodePostfix)
            {
                // For example, with prefix '*' and postfix '#', typing "*123#" raises barcodeEvent
                // with "123". A postfix straight after the prefix gives an empty string.
                string barcode = barcodeBuffer;
                barcodeBuffer = null;
                if (barcodeEvent != null)
                    barcodeEvent(this, barcode);
            }
            else
            {
                barcodeBuffer += key;
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The event is raised after the base resize, so WindowState already holds the new
            // state, such as Minimized.
            if (applicationResizeEvent != null)
                applicationResizeEvent(this, WindowState);
        }
    }
}
