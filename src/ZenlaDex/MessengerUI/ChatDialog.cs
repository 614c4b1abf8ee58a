/*
 * Runs a chat window with one messaging user: typed lines, system notices and share-study requests
 * are stored as `<item>` elements in an XML document. After every change, the whole document is
 * turned into HTML with an embedded XSL stylesheet, URLs are rewritten into script links, and the
 * result is loaded into a WebBrowser. The page calls back into the form's public methods through
 * `window.external` for Accept, Decline and URL links. Those callbacks, the Send and Share
 * buttons, and status updates from outside raise the form's events or append further items. Font
 * size, control visibility and window position are kept in user preferences, and the font size is
 * written into the XSL text before each render.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Xsl;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;
using ZenlaDex.Messaging.Common;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Messaging.PacsClient;

namespace ZenlaDex.MessengerUI
{
    /// <summary>
    /// Exposing the form to COM lets script in the conversation page call OnAcceptLinkClicked,
    /// OnDeclineLinkClicked and OnUrlLinkClicked through `window.external`, which is how the links
    /// built by ProcessLinks and the stylesheet reach this code.
    /// </summary>
    [ComVisible(true)] // Needed for ObjectForScripting
    public class ChatDialog : BaseChatDialog
    {
        private static log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.MessengerUI.ChatDialog");
        /// <summary>
        /// Manifest resource name of the stylesheet that renders the conversation XML. LoadXsl
        /// reads it from the executing assembly.
        /// </summary>
        private const string xslResource = "ZenlaDex.GraphicsResources.impax_client_messaging.conversation.xslt";
        /// <summary>
        /// Placeholder tokens in the raw XSL text. LoadXsl replaces each one with an rgb() colour
        /// or a percentage font size before any transform runs.
        /// </summary>
        private const string xslBackColorTag = "[backcolor]";
        private const string xslForeColorTag = "[forecolor]";
        private const string xslFontSizeTag = "[fontsize]";
        /// <summary>
        /// Holds the font size, control visibility and window position. Font size and position are
        /// read and written as station-specific, while the two visibility flags are not.
        /// </summary>
        private readonly IUserPreferences userPreferences;
        /// <summary>
        /// Starts true, so the first assignment of false counts as a change and posts the
        /// connection-failed notice.
        /// </summary>
        private bool connectedToMessaging = true;
        /// <summary>
        /// Backing delegates for the public events below. Each is raised directly from this class
        /// and set to null in Dispose.
        /// </summary>
        private SharePatientHandler sharePatientHandler;
        private SendMessageHandler sendMessageHandler;
        private AcceptShareRequest acceptShareRequest;
        private DeclineShareRequest declineShareRequest;
        private ChatDlgGotFocus chatDlgGotFocus;

        /// <summary>
        /// Study the local user can share. The Study setter keeps the share button and its tooltip
        /// in step with it.
        /// </summary>
        private PacsStudy study;
        private Panel controlPanel;
        private Label userNameLabel;
        private LinkLabel emailLabel;
        private Label phoneNumberLabel;
        private WebBrowser conversation;
        private QuietTextBox messageText;
        private ContextMenuStrip textMenu;
        private Button shareStudyButton;
        private ToolTip shareToolTip;
        private Button sendButton;
        /// <summary>
        /// Status icons chosen by OnPaint from User.Status. This form creates them and disposes
        /// them in Dispose.
        /// </summary>
        private Bitmap availableImage;
        private Bitmap unavailableImage;
        private Bitmap emergencyOnlyImage;
        private TrackBar opacityBar;
        private Button increaseFontButton;
        private Button decreaseFontButton;
        private Button settingsButton;
        private ToolTip toolTip;
        /// <summary>
        /// Preference group and keys. Every setting in this class is stored under this one group.
        /// </summary>
        private const string ID_PREFERENCES = "zenlaDex-PreferencesImpaxListAreaSticky";
        private const string ID_OPACITY = "MessengerOpacityControlVisible";
        private const string ID_FONT = "MessengerFontControlsVisible";
        private const string ID_FONTSIZE = "MessengerFontSize";
        private const string ID_XPOSITION = "ChatWindowPositionX";
        private const string ID_YPOSITION = "ChatWindowPositionY";

        /// <summary>
        /// The whole conversation as a `&lt;conversation&gt;` root with one `&lt;item&gt;` child
        /// per line. Each update re-renders it in full instead of appending HTML.
        /// </summary>
        private XmlDocument conversationXml;
        /// <summary>
        /// Stylesheet text with the placeholder tokens already replaced. It stays empty if the
        /// resource could not be read on the first load.
        /// </summary>
        private string conversationXsl = "";
        /// <summary>
        /// Initialised from preferences in the constructor and changed by the settings dialog.
        /// CalculateFooterWidth and the button visibility both depend on these two flags.
        /// </summary>
        private bool fontButtonsVisible;
        private bool opacityControlVisible;
        /// <summary>
        /// Lets the first focus of the message box keep its prompt text; messageText_GotFocus
        /// clears it after that.
        /// </summary>
        private bool firstShow = true;

        public event SharePatientHandler OnSharePatient
        {
            // Lock-free subscribe: reads the current delegate, builds the combined one and swaps
            // it in only if the field still holds the value read. If another thread changed it in
            // between, CompareExchange returns the newer value and the loop retries with it.
            add { SharePatientHandler temp = sharePatientHandler; SharePatientHandler comparand; do { comparand = temp; SharePatientHandler combination = (SharePatientHandler)Delegate.Combine(comparand, value); temp = System.Threading.Interlocked.CompareExchange(ref sharePatientHandler, combination, comparand); } while (temp != comparand); }
            // Same retry loop as add, using Delegate.Remove so concurrent unsubscribes cannot lose
            // each other's changes.
            remove { SharePatientHandler temp = sharePatientHandler; SharePatientHandler comparand; do { comparand = temp; SharePatientHandler removal = (SharePatientHandler)Delegate.Remove(comparand, value); temp = System.Threading.Interlocked.CompareExchange(ref sharePatientHandler, removal, comparand); } while (temp != comparand); }
        }

        /// <summary>
        /// Raised by sendButton_Click after the text has already been added to the local
        /// conversation.
        /// </summary>
        public event SendMessageHandler OnSendMessage
        {
            add { SendMessageHandler temp = sendMessageHandler; SendMessageHandler comparand; do { comparand = temp; SendMessageHandler combination = (SendMessageHandler)Delegate.Combine(comparand, value); temp = System.Threading.Interlocked.CompareExchange(ref sendMessageHandler, combination, comparand); } while (temp != comparand); }
            remove { SendMessageHandler temp = sendMessageHandler; SendMessageHandler comparand; do { comparand = temp; SendMessageHandler removal = (SendMessageHandler)Delegate.Remove(comparand, value); temp = System.Threading.Interlocked.CompareExchange(ref sendMessageHandler, removal, comparand); } while (temp != comparand); }
        }

        /// <summary>
        /// Raised by OnAcceptLinkClicked when the page's Accept link is clicked, carrying the
        /// cached study and the text currently typed.
        /// </summary>
        public event AcceptShareRequest OnAcceptShareRequest
        {
            add { AcceptShareRequest temp = acceptShareRequest; AcceptShareRequest comparand; do { comparand = temp; AcceptShareRequest combination = (AcceptShareRequest)Delegate.Combine(comparand, value); temp = System.Threading.Interlocked.CompareExchange(ref acceptShareRequest, combination, comparand); } while (temp != comparand); }
            remove { AcceptShareRequest temp = acceptShareRequest; AcceptShareRequest comparand; do { comparand = temp; AcceptShareRequest removal = (AcceptShareRequest)Delegate.Remove(comparand, value); temp = System.Threading.Interlocked.CompareExchange(ref acceptShareRequest, removal, comparand); } while (temp != comparand); }
        }

        /// <summary>
        /// Raised by OnDeclineLinkClicked, in the same way as the accept event.
        /// </summary>
        public event DeclineShareRequest OnDeclineShareRequest
        {
            add { DeclineShareRequest temp = declineShareRequest; DeclineShareRequest comparand; do { comparand = temp; DeclineShareRequest combination = (DeclineShareRequest)Delegate.Combine(comparand, value); temp = System.Threading.Interlocked.CompareExchange(ref declineShareRequest, combination, comparand); } while (temp != comparand); }
            remove { DeclineShareRequest temp = declineShareRequest; DeclineShareRequest comparand; do { comparand = temp; DeclineShareRequest removal = (DeclineShareRequest)Delegate.Remove(comparand, value); temp = System.Threading.Interlocked.CompareExchange(ref declineShareRequest, removal, comparand); } while (temp != comparand); }
        }

        /// <summary>
        /// Raised by ChatDialog_Activated only while the control panel is disabled through
        /// EnableControls(false).
        /// </summary>
        public event ChatDlgGotFocus OnChatDlgGotFocus
        {
            add { ChatDlgGotFocus temp = chatDlgGotFocus; ChatDlgGotFocus comparand; do { comparand = temp; ChatDlgGotFocus combination = (ChatDlgGotFocus)Delegate.Combine(comparand, value); temp = System.Threading.Interlocked.CompareExchange(ref chatDlgGotFocus, combination, comparand); } while (temp != comparand); }
            remove { ChatDlgGotFocus temp = chatDlgGotFocus; ChatDlgGotFocus comparand; do { comparand = temp; ChatDlgGotFocus removal = (ChatDlgGotFocus)Delegate.Remove(comparand, value); temp = System.Threading.Interlocked.CompareExchange(ref chatDlgGotFocus, removal, comparand); } while (temp != comparand); }
        }

        public PacsStudy Study
        {
            get { return study; }
            // Storing the study also enables the share button when StudyIsValid holds, and labels
            // its tooltip with the accession number; otherwise the button is disabled and the
            // tooltip cleared.
            set
            {
                study = value;
                // Enable study-specific controls.
                if (shareStudyButton != null && StudyIsValid())
                {
                    shareStudyButton.Enabled = true;
                    shareToolTip.SetToolTip(shareStudyButton, LR.GetString("LR_ACC_NUMBER") + ": " + study.AccessionNumber);
                }
                else
                {
                    shareStudyButton.Enabled = false;
                    shareToolTip.SetToolTip(shareStudyButton, "");
                }
            }
        }

        /// <summary>
        /// Study named in an incoming share request. ShowAcceptedMessage, ShowDeclinedMessage and
        /// AddShareMessage read its fields, so it must be set before any of them is called.
        /// </summary>
        public PacsStudy StudyFromShareRequest { get; set; }

        /// <summary>
        /// The user on the other side of the chat. Only UpdateUser replaces it after construction;
        /// OnPaint and the outgoing events read it.
        /// </summary>
        public MessagingUser User { get; private set; }

        public bool ConnectedToMessaging
        {
            get { return connectedToMessaging; }
            // Records whether the value actually changed, so UpdateConnectedToMessaging posts a
            // notice only on a transition; repeated assignments of the same value only refresh the
            // buttons.
            set
            {
                bool changed = connectedToMessaging != value;
                connectedToMessaging = value;

                UpdateConnectedToMessaging(changed);
            }
        }


        public string ConversationXml
        {
            // Serialised conversation for callers outside the form, or an empty string if the XML
            // document was never created.
            get
            {
                if (conversationXml != null)
                    return conversationXml.OuterXml;
                else
                    return "";
            }
        }

        public bool AuthorizedForStudy { get; set; } //so when accepting share requests, we can verify if user accepting shared share is authorized for the study or not.

        protected override CreateParams CreateParams
        {
            get
            {
                // ORs the composited style into the base parameters so every other style bit the
                // base form sets is kept.
                CreateParams createParams = base.CreateParams;
                createParams.ExStyle |= 0x02000000; // WS_EX_COMPOSITED
                return createParams;
            }
        }

        /// <summary>
        /// Strips a trailing "@" followed by exactly 14 digits; for example "user@12345678901234"
        /// becomes "user", while a name with 13 digits or other text after them is returned
        /// unchanged.
        /// </summary>
        public static string FormatUserName(string userName)
        {
            Match match = Regex.Match(userName, "@[0-9]{14}$");
            if (match.Success)
            {
                // remove timestamp from name.
                return userName.Substring(0, match.Index);
            }

            return userName;
        }

        /// <summary>
        /// Builds every control in code, hooks events, loads the stylesheet and an empty
        /// conversation, applies preferences, sets the minimum size, then shows the form off screen
        /// until the first layout pass positions it.
        /// </summary>
        public ChatDialog(PacsStudy study, MessagingUser user, IUserPreferences userPreferences)
        {
            this.userPreferences = userPreferences;
            // Prevent flicker caused by repaint.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            availableImage = ImpaxGraphics.GetBitmap("bmp_messaging_available.bmp", Color.Cyan);
            unavailableImage = ImpaxGraphics.GetBitmap("bmp_messaging_unavailable.bmp", Color.Cyan);
            emergencyOnlyImage = ImpaxGraphics.GetBitmap("bmp_messaging_emergency_only.bmp", Color.Cyan);

            // The formatted name goes into the header label, while the window title below uses the
            // unformatted user.Name.
            string userName = FormatUserName(user.Name);

            Name = "ChatDialog";
            Text = LR.GetString("LR_CHAT") + " - " + user.Name;
            BackColor = GuiColors.TextareaBackground;
            Icon = ImpaxGraphics.GetIcon("Users.ico");
            StartPosition = FormStartPosition.Manual; // Needed for xy settings below
            Size = new Size(350, 450);
            Font = GuiFonts.NormalRegular(this);
            MaximizeBox = false;
            // KeyPreview routes key presses from child controls to ChatDialog_KeyPress first, so
            // ESC closes the dialog even while the message box has focus.
            KeyPreview = true;
            KeyPress += ChatDialog_KeyPress;
            // Both focus and a click on the form go through the same handler, which only reports
            // anything while the controls are disabled.
            GotFocus += ChatDialog_Activated;
            Click += ChatDialog_Activated;
            Closed += ChatDialog_Closed;

            toolTip = new ToolTip();

            controlPanel = new Panel();
            controlPanel.Name = "controlPanel";

            textMenu = new ContextMenuStrip();
            textMenu.Name = "messageTextMenu";
            // The order of these four items matters: TextMenuOpening enables them by index as 0
            // Cut, 1 Copy, 2 Paste and 3 Select All.
            textMenu.Items.Add(LR.GetString("LR_CUT"), null, OnTextBoxMenuClick);
            textMenu.Items.Add(LR.GetString("LR_COPY"), null, OnTextBoxMenuClick);
            textMenu.Items.Add(LR.GetString("LR_PASTE"), null, OnTextBoxMenuClick);
            textMenu.Items.Add(LR.GetString("LR_SELECT_ALL"), null, OnTextBoxMenuClick);

            textMenu.Opening += TextMenuOpening;

            messageText = new QuietTextBox();
            messageText.Name = "messageText";
            messageText.BackColor = GuiColors.TextareaBackgroundEditable;
            messageText.ForeColor = GuiColors.TextareaText;
            messageText.PromptText = LR.GetString("LR_ENTER_MESSAGE");
            messageText.PromptForeColor = GuiColors.TextareaText;
            messageText.TabIndex = 0;
            messageText.Multiline = true;
            messageText.WordWrap = true;
            messageText.ScrollBars = ScrollBars.Vertical;
            // Caps a single message at 2000 characters in the text box.
            messageText.MaxLength = 2000;
            messageText.ContextMenuStrip = textMenu;
            // The text box's own Enter event is forwarded to the Send button, so pressing Enter
            // sends through the same path as clicking.
            messageText.OnQuietEnterKeyPressed += messageText_OnQuietEnterKeyPressed;
            messageText.GotFocus += messageText_GotFocus;
            messageText.LostFocus += messageText_LostFocus;
            messageText.Click += messageText_Click;

            controlPanel.Controls.Add(messageText);

            userNameLabel = new Label();
            userNameLabel.Name = "userNameLabel";
            userNameLabel.Text = userName;
            userNameLabel.ForeColor = GuiColors.TextareaText;
            userNameLabel.AutoSize = true;
            Controls.Add(userNameLabel);

            emailLabel = new LinkLabel();
            emailLabel.Name = "emailLabel";
            emailLabel.AutoSize = true;
            emailLabel.TabStop = false;
            // With no address the link label is hidden and never gets a click handler; it still
            // sits in Controls and counts in CalculateHeaderWidth.
            if (!String.IsNullOrEmpty(user.Email))
            {
                emailLabel.Text = user.Email;
                emailLabel.Visible = true;
                emailLabel.LinkColor = GuiColors.TextareaText;
                emailLabel.LinkClicked += emailLabel_LinkClicked;
            }
            else
            {
                emailLabel.Text = "";
                emailLabel.Visible = false;
            }
            Controls.Add(emailLabel);

            phoneNumberLabel = new Label();
            phoneNumberLabel.Name = "phoneNumberLabel";
            phoneNumberLabel.Text = user.Telephone;
            phoneNumberLabel.ForeColor = GuiColors.TextareaText;
            phoneNumberLabel.AutoSize = true;
            Controls.Add(phoneNumberLabel);

            // Right-click menu for conversation browser
            ContextMenuStrip browserMenu = new ContextMenuStrip();
            // Own menu for the browser; OnBrowserMenuClick tells the items apart by their
            // localized text.
            browserMenu.Name = "conversationMenu";
            browserMenu.Items.Add(LR.GetString("LR_COPY"), null, OnBrowserMenuClick);
            browserMenu.Items.Add(LR.GetString("LR_SELECT_ALL"), null, OnBrowserMenuClick);

            conversation = new WebBrowser();
            conversation.Name = "conversation";
            conversation.TabIndex = 3;
            conversation.Height = 300;
            // Turning off the browser's built-in menu is what lets browserMenu appear on
            // right-click instead.
            conversation.IsWebBrowserContextMenuEnabled = false;
            conversation.ContextMenuStrip = browserMenu;
            conversation.AllowWebBrowserDrop = false;
            conversation.WebBrowserShortcutsEnabled = true;
            // Makes this form the `window.external` object seen by script in the page, which the
            // generated link handlers rely on.
            conversation.ObjectForScripting = this;
            // Black placeholder page shown until the first render; DocumentCompleted is hooked
            // afterwards and fires for this and every later DocumentText assignment.
            conversation.DocumentText = "<HTML><BODY bgcolor=black></BODY></HTML>";
            conversation.DocumentCompleted += conversation_DocumentCompleted;

            controlPanel.Controls.Add(conversation);

            // The stylesheet and the empty XML must both exist before any message is added,
            // because every Transform call ends in UpdateBrowser.
            LoadXsl();
            LoadXml();

            shareToolTip = new ToolTip();

            shareStudyButton = new Button();
            shareStudyButton.Name = "shareStudyButton";
            shareStudyButton.Click += shareStudyButton_Click;
            shareStudyButton.Text = LR.GetString("LR_SHARE_STUDY");
            shareStudyButton.BackColor = GuiColors.ButtonBackColor;
            shareStudyButton.ForeColor = GuiColors.ButtonForeColor;
            GuiUtilities.SizeButton(this, shareStudyButton);
            controlPanel.Controls.Add(shareStudyButton);

            sendButton = new Button();
            sendButton.Name = "sendButton";
            sendButton.Click += sendButton_Click;
            sendButton.Text = LR.GetString("LR_JOB_TYPE_SEND");
            sendButton.BackColor = GuiColors.ButtonBackColor;
            sendButton.ForeColor = GuiColors.ButtonForeColor;
            GuiUtilities.SizeButton(this, sendButton);
            controlPanel.Controls.Add(sendButton);

            settingsButton = new Button();
            settingsButton.Name = "settingsButton";
            settingsButton.Image = ImpaxGraphics.GetBitmap("BMP_config_wrench.bmp", Color.Cyan);
            settingsButton.BackColor = GuiColors.ButtonBackColor;
            settingsButton.Click += settingsButton_Click;
            toolTip.SetToolTip(settingsButton, LR.GetString("LR_SETTINGS"));
            settingsButton.Size = new Size(36, 36);
            controlPanel.Controls.Add(settingsButton);
            
            // Assigned only after shareStudyButton and shareToolTip exist, because the Study
            // setter configures both.
            this.Study = study;
            this.User = user;

            // Both visibility flags default to true when no preference is stored.
            fontButtonsVisible = userPreferences.Get<bool>(ID_PREFERENCES, ID_FONT, true, UserPreferenceOptions.None);
            opacityControlVisible = userPreferences.Get<bool>(ID_PREFERENCES, ID_OPACITY, true, UserPreferenceOptions.None);

            // Increase font size button
            increaseFontButton = new Button();
            increaseFontButton.Name = "increaseFontButton";
            increaseFontButton.Image = ImpaxGraphics.GetBitmap("BMP_increase_font.bmp", Color.Cyan);
            increaseFontButton.BackColor = GuiColors.ButtonBackColor;
            increaseFontButton.Click += fontUpButton_Click;
            increaseFontButton.Visible = fontButtonsVisible;
            increaseFontButton.Size = new Size(36, 36);
            toolTip.SetToolTip(increaseFontButton, LR.GetString("LR_INCREASE_FONT"));
            controlPanel.Controls.Add(increaseFontButton);

            // Decrease font size button
            decreaseFontButton = new Button();
            decreaseFontButton.Name = "decreaseFontButton";
            decreaseFontButton.Image = ImpaxGraphics.GetBitmap("BMP_decrease_font.bmp", Color.Cyan);
            decreaseFontButton.BackColor = GuiColors.ButtonBackColor;
            decreaseFontButton.Click += fontDownButton_Click;
            decreaseFontButton.Visible = fontButtonsVisible;
            decreaseFontButton.Size = new Size(36, 36);
            toolTip.SetToolTip(decreaseFontButton, LR.GetString("LR_DECREASE_FONT"));
            controlPanel.Controls.Add(decreaseFontButton);

            // Opacity slider (40 to 100%)
            opacityBar = new TrackBar();
            opacityBar.Name = "opacityBar";
            // TrackBar range 40 to 100; opacityBar_ValueChanged divides by 100, so the form's
            // opacity never drops below 0.4.
            opacityBar.Minimum = 40;
            opacityBar.Maximum = 100;
            opacityBar.Value = 100;
            opacityBar.TickStyle = TickStyle.Both;
            opacityBar.ValueChanged += opacityBar_ValueChanged;
            opacityBar.Visible = opacityControlVisible;
            toolTip.SetToolTip(opacityBar, LR.GetString("LR_ADJUST_OPACITY"));
            controlPanel.Controls.Add(opacityBar);

            Controls.Add(controlPanel);

            // Set the initial panel size so that there we won't be a flicker when the dialog is shown.
            // The layout method will resize the window to its "original" behavior. 
            MinimumSize = new Size(Math.Max(CalculateHeaderWidth(), CalculateFooterWidth()), 200);
            // Layout is hooked only once every control exists, because ChatDialog_Layout positions
            // all of them.
            Layout += ChatDialog_Layout;
            Location = new Point(-10000, -10000);  // prevent "flash" 
            // The form is shown at the off-screen location set above; ChatDialog_Layout then sizes
            // and places the controls.
            Show();
        }

        /// <summary>
        /// Adds the status icon width, the three auto-sized header labels and a 20-pixel margin.
        /// The minimum form width is the larger of this and the footer width.
        /// </summary>
        public int CalculateHeaderWidth()
        {
            // The header width must be as wide as the user name label + the email label + the phone label
            int headerWidth = availableImage.Width + userNameLabel.Width + emailLabel.Width + phoneNumberLabel.Width + 20;
            return headerWidth;
        }

        /// <summary>
        /// Sums only visible footer parts. For example, with 36-pixel buttons, both font buttons
        /// shown and the opacity bar hidden, this gives 36 + (36 + 36 + 4) + share + send + 40.
        /// </summary>
        public int CalculateFooterWidth()
        {
            // The width of the buttons at the bottom of the chat dialog.
            int footerWidth = settingsButton.Width + 
                              (fontButtonsVisible ? increaseFontButton.Width + decreaseFontButton.Width + 4 : 0) +
                              (opacityControlVisible ? opacityBar.Width + 2 : 0) +
                              shareStudyButton.Width +
                              sendButton.Width + 40;
            return footerWidth;
        }

        /// <summary>
        /// Called to automatically share the study that is linked to the chat dialog.
        /// </summary>
        public void AutoSendShare()
        {
            // Shares only when the button is enabled, that is, when a valid study was set and no
            // status change has disabled it.
            if(shareStudyButton != null && shareStudyButton.Enabled)
            {
                // Null sender and arguments are fine because shareStudyButton_Click reads neither.
                shareStudyButton_Click(null, null);
            }
        }


        /// <summary>
        /// Used to hide the contents of the chat dialog in case the chat dialog has been displayed previously when 
        /// another user has been selected.
        /// </summary>
        /// <param name="enabled">True to enable controls, false to disable</param>
        public void EnableControls(bool enabled)
        {
            // Disabling the panel greys every child control at once and also makes
            // ChatDialog_Activated start raising OnChatDlgGotFocus.
            controlPanel.Enabled = enabled;
        }

        /// <summary>
        /// The Send button follows this form's connection flag, while the share button follows
        /// StudyIsValid, which checks the application-wide setting instead.
        /// </summary>
        private void UpdateConnectedToMessaging(bool showMessage)
        {
            sendButton.Enabled = connectedToMessaging;
            shareStudyButton.Enabled = StudyIsValid();

            // Without a change, only the buttons are refreshed and no notice is added to the
            // conversation.
            if (!showMessage)
                return;

            if (!connectedToMessaging)
                AddMessage(LR.GetString("LR_MESSAGING_CONNECTION_FAILED"), true);
            else
                AddMessage(LR.GetString("LR_MESSAGING_CONNECTION_RE_ESTABLISHED"), true);
        }

        /// <summary>
        /// Steps the font size down by 10 percent with a floor of 50; for example 100 becomes 90,
        /// and 55 becomes 45, which is raised to 50.
        /// </summary>
        private void fontDownButton_Click(object sender, EventArgs e)
        {
            // 100 means 100 percent, the same default LoadXsl uses when no value is stored.
            int currentFontSize = userPreferences.Get<int>(ID_PREFERENCES, ID_FONTSIZE, 100, UserPreferenceOptions.StationSpecific);

            currentFontSize = currentFontSize - 10;
            if (currentFontSize < 50)
            {
                currentFontSize = 50;
            }

            // Written as a string and read back with Get<int>, the same way the other preference
            // handlers in this class store their values.
            userPreferences.Set<string>(ID_PREFERENCES, ID_FONTSIZE, currentFontSize.ToString(), UserPreferenceOptions.StationSpecific);
            // Re-reads the stylesheet and re-renders so the new percentage takes effect at once.
            SetFontSize();
        }

        /// <summary>
        /// Steps the font size up by 10 percent with a ceiling of 300; for example 300 stays at 300
        /// and 295 becomes 300.
        /// </summary>
        private void fontUpButton_Click(object sender, EventArgs e)
        {
            int currentFontSize = userPreferences.Get<int>(ID_PREFERENCES, ID_FONTSIZE, 100, UserPreferenceOptions.StationSpecific);

            currentFontSize = currentFontSize + 10;
            if (currentFontSize > 300)
            {
                currentFontSize = 300;
            }

            userPreferences.Set<string>(ID_PREFERENCES, ID_FONTSIZE, currentFontSize.ToString(), UserPreferenceOptions.StationSpecific);
            SetFontSize();
        }

        /// <summary>
        /// Opens the settings dialog modally with the current flags. On OK it applies the new
        /// visibility, saves both flags and recomputes the minimum size.
        /// </summary>
        private void settingsButton_Click(object sender, EventArgs e)
        {
            MessengerSettingsView messengerSettingsView = null;
            try
            {
                messengerSettingsView = new MessengerSettingsView();
                messengerSettingsView.ShowOpacity = opacityControlVisible;
                messengerSettingsView.ShowFontButtons = fontButtonsVisible;
                DialogResult result = messengerSettingsView.ShowDialog(this);

                if (result == DialogResult.OK && messengerSettingsView != null)
                {
                    fontButtonsVisible = messengerSettingsView.ShowFontButtons;
                    opacityControlVisible = messengerSettingsView.ShowOpacity;

                    opacityBar.Visible = opacityControlVisible;
                    increaseFontButton.Visible = fontButtonsVisible;
                    decreaseFontButton.Visible = fontButtonsVisible;

                    userPreferences.Set<string>(ID_PREFERENCES, ID_FONT, XmlConvert.ToString(fontButtonsVisible), UserPreferenceOptions.None);
                    userPreferences.Set<string>(ID_PREFERENCES, ID_OPACITY, XmlConvert.ToString(opacityControlVisible), UserPreferenceOptions.None);

                    // The footer width depends on which optional controls are visible, so the
                    // minimum size is recomputed before forcing a layout pass.
                    MinimumSize = new Size(Math.Max(CalculateHeaderWidth(), CalculateFooterWidth()), 200);
                    PerformLayout();
                }
            }
            catch (Exception ex)
            {
                log.Error("settingsButton_Click(): could not show settings dialog", ex);
            }
            finally
            {
                // Disposed whether the dialog closed normally or an exception was logged.
                if (messengerSettingsView != null)
                {
                    messengerSettingsView.Dispose();
                    messengerSettingsView = null;
                }
            }
        }

        /// <summary>
        /// Runs after every render. Any failure here, for example a document with no body yet, is
        /// only logged.
        /// </summary>
        private void conversation_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            try
            {
                // Scrolling to the full height of the body keeps the newest message in view after
                // each full re-render.
                conversation.Document.Window.ScrollTo(0, conversation.Document.Body.ScrollRectangle.Height);

                // Moves focus back to the message box only when this form is already active, so a
                // message arriving in the background does not pull focus.
                if (this == Form.ActiveForm)
                {
                    messageText.Focus();
                }
            }
            catch (Exception ex)
            {
                log.Error("conversation_DocumentCompleted(): could not scroll conversation browser", ex);
            }
        }

        /// <summary>
        /// Handles the browser's own Copy and Select All items by running the matching document
        /// commands.
        /// </summary>
        private void OnBrowserMenuClick(object sender, EventArgs args)
        {
            try
            {
                ToolStripDropDownItem menuItem = sender as ToolStripDropDownItem;
                if (menuItem != null)
                {
                    if (menuItem.Text == LR.GetString("LR_SELECT_ALL"))
                    {
                        conversation.Document.ExecCommand("SelectAll", true, null);
                    }
                    else if (menuItem.Text == LR.GetString("LR_COPY"))
                    {
                        conversation.Document.ExecCommand("copy", true, null);

                        // need to clear what's in the clipboard and remove trailing blank lines
                        string txt = Clipboard.GetText();
                        // Strips trailing line breaks and the spaces before each one. For example
                        // "hi \r\n\r\n" loses one break per pass, becomes "hi " and is then
                        // trimmed to "hi".
                        while (txt.EndsWith(Environment.NewLine))
                        {
                            txt = txt.Remove(txt.LastIndexOf(Environment.NewLine));
                            txt = txt.TrimEnd(' ');
                        }

                        // The trimmed text replaces whatever the copy command put on the
                        // clipboard.
                        Clipboard.Clear();
                        Clipboard.SetText(txt);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("OnBrowserMenuClick(): could not copy text to clipboard", ex);
            }
        }

        /// <summary>
        /// Matches the clicked item by its localized text and runs the corresponding TextBox
        /// command.
        /// </summary>
        private void OnTextBoxMenuClick(object sender, EventArgs args)
        {
            try
            {
                ToolStripDropDownItem menuItem = sender as ToolStripDropDownItem;
                if (menuItem != null)
                {
                    if (menuItem.Text == LR.GetString("LR_SELECT_ALL"))
                    {
                        messageText.SelectAll();
                    }
                    else if (menuItem.Text == LR.GetString("LR_COPY"))
                    {
                        messageText.Copy();
                    }
                    else if (menuItem.Text == LR.GetString("LR_CUT"))
                    {
                        messageText.Cut();
                    }
                    else if (menuItem.Text == LR.GetString("LR_PASTE"))
                    {
                        messageText.Paste();
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("OnTextBoxMenuClick(): could not perform menu selection. ", ex);
            }
        }

        /// <summary>
        /// Refreshes the items each time the menu opens: Cut and Copy need a selection, Paste needs
        /// text on the clipboard, and Select All needs a non-empty box.
        /// </summary>
        private void TextMenuOpening(object sender, CancelEventArgs args)
        {
            if (messageText.SelectedText == "")
            {
                textMenu.Items[0].Enabled = false;
                textMenu.Items[1].Enabled = false;
            }
            else
            {
                textMenu.Items[0].Enabled = true;
                textMenu.Items[1].Enabled = true;
            }

            textMenu.Items[2].Enabled = Clipboard.ContainsText();
            textMenu.Items[3].Enabled = (messageText.Text != "");
        }

        /// <summary>
        /// Reads the raw stylesheet from the assembly and fills in colours, font size and the
        /// localized Accept and Decline labels. On failure it logs and leaves the previous
        /// conversationXsl value in place.
        /// </summary>
        private void LoadXsl()
        {
            Stream stream = null;
            StreamReader reader = null;
            try
            {
                Assembly assem = System.Reflection.Assembly.GetExecutingAssembly();
                // The stream is read to the end and closed; the finally block disposes both the
                // reader and the stream.
                stream = assem.GetManifestResourceStream(xslResource);
                reader = new StreamReader(stream);

                conversationXsl = reader.ReadToEnd();
                reader.Close();
            }
            catch (Exception ex)
            {
                log.Error("LoadXsl(): could not load xsl", ex);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
                }
                if (stream != null)
                {
                    stream.Dispose();
                }
            }

            // The replacements run only on text that was actually loaded, so an empty stylesheet
            // stays empty.
            if (!String.IsNullOrEmpty(conversationXsl))
            {
                // Colours are written as CSS rgb() values, for example a background of R 30, G 30,
                // B 30 becomes "rgb(30,30,30)".
                conversationXsl = conversationXsl.Replace(xslBackColorTag, "rgb(" + GuiColors.TextareaBackground.R + "," + GuiColors.TextareaBackground.G + "," + GuiColors.TextareaBackground.B + ")");
                conversationXsl = conversationXsl.Replace(xslForeColorTag, "rgb(" + GuiColors.TextareaTextEditingActive.R + "," + GuiColors.TextareaTextEditingActive.G + "," + GuiColors.TextareaTextEditingActive.B + ")");
                // The stored size becomes a CSS percentage, for example 110 becomes "110%".
                int fontSize = userPreferences.Get<int>(ID_PREFERENCES, ID_FONTSIZE, 100, UserPreferenceOptions.StationSpecific);
                conversationXsl = conversationXsl.Replace(xslFontSizeTag, fontSize.ToString() + "%");
                // The bare tokens are replaced in the stylesheet text itself, so the Accept and
                // Decline links show localized captions.
                conversationXsl = conversationXsl.Replace("LR_ACCEPT", LR.GetString("LR_ACCEPT"));
                conversationXsl = conversationXsl.Replace("LR_DECLINE", LR.GetString("LR_DECLINE"));
            }
        }

        /// <summary>
        /// The placeholder tokens are gone after the first replacement, so the raw resource must be
        /// read again before the new size can be written in, and then the page is re-rendered.
        /// </summary>
        private void SetFontSize()
        {
            LoadXsl();
            UpdateBrowser();
        }

        /// <summary>
        /// Starts a new, empty conversation; any earlier items are discarded.
        /// </summary>
        private void LoadXml()
        {
            try
            {
                conversationXml = new XmlDocument();
                conversationXml.LoadXml("<conversation></conversation>");
            }
            catch (Exception ex)
            {
                log.Error("LoadXml(): could not load xml", ex);
            }
        }

        /// <summary>
        /// Opens the default mail handler addressed to the user, with the trimmed typed text as the
        /// body.
        /// </summary>
        private void emailLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                ProcessStartInfo eMailProcess = new ProcessStartInfo();
                eMailProcess.FileName = "mailto:" + User.Email + "?subject=" + "&body=" + messageText.Text.Trim();
                eMailProcess.UseShellExecute = true;
                Process.Start(eMailProcess);
            }
            catch (Exception ex)
            {
                log.Error("emailLabel_LinkClicked(): could not send email", ex);
            }
        }

        /// <summary>
        /// Character 27 is ESC; KeyPreview makes this work from any child control.
        /// </summary>
        private void ChatDialog_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)27) // ESC
                Close();
        }

        /// <summary>
        /// Reports focus only while the controls are disabled.
        /// </summary>
        private void ChatDialog_Activated(object sender, EventArgs e)
        {
            if(!controlPanel.Enabled && chatDlgGotFocus != null)
            {
                chatDlgGotFocus(this);
            }
        }

        /// <summary>
        /// Saves the position station-specifically when the form closes.
        /// </summary>
        private void ChatDialog_Closed(object sender, EventArgs e)
        {
            // remember window position
            if (WindowState != FormWindowState.Minimized)
            {
                userPreferences.Set<string>(ID_PREFERENCES, ID_XPOSITION, Left.ToString(), UserPreferenceOptions.StationSpecific);
                userPreferences.Set<string>(ID_PREFERENCES, ID_YPOSITION, Top.ToString(), UserPreferenceOptions.StationSpecific);
            }
        }

        /// <summary>
        /// Maps the slider value to form opacity; for example 75 gives 0.75.
        /// </summary>
        private void opacityBar_ValueChanged(object sender, EventArgs e)
        {
            float opacity = opacityBar.Value / 100.0F;
            Opacity = opacity;
        }

        /// <summary>
        /// Clicking the button programmatically runs sendButton_Click, so Enter and the Send button
        /// share one path.
        /// </summary>
        private void messageText_OnQuietEnterKeyPressed()
        {
            sendButton.PerformClick();
        }

        /// <summary>
        /// Restores the prompt whenever the box loses focus.
        /// </summary>
        private void messageText_LostFocus(object sender, EventArgs e)
        {
            messageText.PromptText = LR.GetString("LR_ENTER_MESSAGE");
        }
        
        /// <summary>
        /// Keeps the prompt on the first focus after construction and clears it on every later one.
        /// </summary>
        private void messageText_GotFocus(object sender, EventArgs e)
        {
            if (!firstShow)
            {
                messageText.PromptText = "";
            }
            firstShow = false;
        }

        /// <summary>
        /// A click always clears the prompt, including the very first focus that
        /// messageText_GotFocus leaves alone.
        /// </summary>
        private void messageText_Click(object sender, EventArgs e)
        {
            messageText.PromptText = "";
        }

        /// <summary>
        /// Trims the text and ignores blank input. Otherwise it adds the line to the local
        /// conversation first and then raises OnSendMessage.
        /// </summary>
        private void sendButton_Click(object sender, EventArgs e)
        {
            string text = messageText.Text.Trim();
            if (text.Length > 0)
            {
                // UpdateConversation clears the text box, but text was already captured, so the
                // event still receives the typed message.
                UpdateConversation(text, false);
                
                if (sendMessageHandler != null)
                    sendMessageHandler(this, new SendMessageEventArgs(User, text));
            }
        }

        /// <summary>
        /// Compiles the stylesheet on every call and transforms the input into a string. On any
        /// failure it logs the error and returns a minimal HTML page containing the exception
        /// message.
        /// </summary>
        private string TransformInMemory(string transform, string input)
        {
            try
            {
                XslCompiledTransform xct = new XslCompiledTransform();
                xct.Load(XmlReader.Create(new StringReader(transform)));

                StringBuilder sb = new StringBuilder();
                using (XmlReader reader = XmlReader.Create(new StringReader(input)))
                using (XmlWriter writer = XmlWriter.Create(sb))
                {
                    xct.Transform(reader, writer);
                }

                return sb.ToString();
            }
            catch (Exception ex)
            {
                log.Error("TransformInMemory(): could not transform", ex);
                return "<html><body>" + ex.Message + "</body></html>";
            }
        }

        /// <summary>
        /// Plain-message overload; null patient data means no share fields are added.
        /// </summary>
        private void Transform(string userName, string message, bool isSystemMessage)
        {
            Transform(userName, message, null, null, null, null, isSystemMessage);
        }

        /// <summary>
        /// Appends one `&lt;item&gt;` to the conversation and then re-renders it. System messages
        /// use "system_"-prefixed element names and the localized system user name instead of the
        /// given name.
        /// </summary>
        private void Transform(string userName, string message, string patientName, string studyUid, string accessionNumber, string description, bool isSystemMessage)
        {
            // The timestamp suffix is removed before the name is written into the XML.
            userName = FormatUserName(userName);

            try
            {
                XmlElement itemElement = conversationXml.CreateElement("item");

                string xslElementPrefix = "";
                if (isSystemMessage)
                {
                    xslElementPrefix = "system_";
                    userName = LR.GetString("LR_IMPAX_SYSTEM");
                }
                else
                {
                    // enable the Send button now that the first message has been sent
                    sendButton.Enabled = true;
                    // Rechecks StudyIsValid so share availability matches the study and the
                    // application-wide connection state.
                    shareStudyButton.Enabled = StudyIsValid();
                }

                // The element names, with or without the prefix, are what the stylesheet matches
                // to style user and system lines differently.
                XmlElement userElement = conversationXml.CreateElement(xslElementPrefix + "user");
                XmlElement messageElement = conversationXml.CreateElement(xslElementPrefix + "message");
                XmlElement timeElement = conversationXml.CreateElement(xslElementPrefix + "time");

                userElement.InnerText = userName;
                // The time is taken when the item is built, formatted and wrapped as "(time):".
                timeElement.InnerText = "(" + Utilities.FormatTime(DateTime.Now) + "):";
                messageElement.InnerText = message;

                itemElement.AppendChild(userElement);
                itemElement.AppendChild(timeElement);
                itemElement.AppendChild(messageElement);

                // if the message is a "share study", it needs to have the patient/study information, so that we can create the Accept/Decline links 
                XmlElement patientElement = null;
                XmlElement studyUidElement = null;
                XmlElement accessionElement = null;
                XmlElement descriptionElement = null;

                // Share fields are added only when a patient name is given, which happens only
                // from AddShareMessage.
                if (patientName != null)
                {
                    patientElement = conversationXml.CreateElement("patient");
                    studyUidElement = conversationXml.CreateElement("study_uid");
                    accessionElement = conversationXml.CreateElement("accession");
                    descriptionElement = conversationXml.CreateElement("description");

                    patientElement.InnerText = patientName;
                    studyUidElement.InnerText = studyUid;
                    accessionElement.InnerText = accessionNumber;
                    descriptionElement.InnerText = description;

                    itemElement.AppendChild(patientElement);
                    itemElement.AppendChild(studyUidElement);
                    itemElement.AppendChild(accessionElement);
                    itemElement.AppendChild(descriptionElement);
                }

                // New items always go last under the root, so the XML keeps the conversation in
                // order.
                conversationXml.DocumentElement.AppendChild(itemElement);
            }
            catch (Exception ex)
            {
                log.Error("Transform(): could not transform", ex);
            }
            // Re-renders even if building the item failed, so the page still reflects whatever the
            // XML already holds.
            UpdateBrowser();

        }

        /// <summary>
        /// Transforms the full conversation XML, turns URLs into script links and loads the result
        /// as the new document text.
        /// </summary>
        private void UpdateBrowser()
        {
            try
            {
                string html = TransformInMemory(conversationXsl, conversationXml.OuterXml);
                html = ProcessLinks(html);
                // If the previous load has not finished, a placeholder is written into the current
                // document first.
                if (conversation.ReadyState != WebBrowserReadyState.Complete)
                {
                    conversation.Document.Write("<HTML><BODY bgcolor=black></BODY></HTML>");
                }
                conversation.DocumentText = html;
            }
            catch (Exception ex)
            {
                log.Error("UpdateBrowser(): could not transform", ex);
            }
        }

        /// <summary>
        /// Turns each http or https URL in the rendered HTML into a clickable anchor that calls
        /// OnUrlLinkClicked through `window.external`.
        /// </summary>
        private string ProcessLinks(string html)
        {
            StringBuilder result = new StringBuilder();

            StringReader reader = null;
            try
            {
                // A match must end with a character from the last set, so a trailing full stop,
                // comma or semicolon after a URL is left outside the link.
                Regex pattern = new Regex(@"\(?\bhttps?://[-A-Za-z0-9+&@#/%?=~_()|!:,.;]*[-A-Za-z0-9+&@#/%=~_()|]",
                    RegexOptions.IgnoreCase | RegexOptions.Compiled);

                reader = new StringReader(html);
                string currentLine = null;
                // ReadLine drops the line breaks and the lines are appended back to back, so the
                // returned HTML has none.
                while ((currentLine = reader.ReadLine()) != null)
                {
                    // Each line is scanned with the pattern and every match found on it is
                    // turned into a link, each in its own place.
                    currentLine = pattern.Replace(currentLine, match =>
                    {
                        string url = match.Value;
                        // A URL matched together with surrounding parentheses has them removed for
                        // the link target and put back around the anchor.
                        bool parenthesized = url.StartsWith("(") && url.EndsWith(")");
                        if (parenthesized)
                        {
                            url = url.Substring(1, url.Length - 2); // drop the parentheses
                        }
                        // The script argument is escaped by ToScriptStringAttribute, while the
                        // visible text reuses the match as it appears in the HTML.
                        string newLink = "<a onclick=\"window.external.OnUrlLinkClicked('" + ToScriptStringAttribute(url) + "')\">" + url + "</a>";
                        return parenthesized ? "(" + newLink + ")" : newLink;
                    });

                    result.Append(currentLine);
                }
            }
            catch (Exception ex)
            {
                log.Error("ProcessLinks(): could not process links in the html", ex);
                // On error the unmodified HTML is appended so the conversation can still be shown.
                result.Append(html);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// Escapes a value for a single-quoted script string inside a double-quoted HTML attribute.
        /// For example a'b becomes a\'b and then a\&amp;#39;b; the browser decodes the attribute
        /// back to a\'b before the script runs.
        /// </summary>
        private static string ToScriptStringAttribute(string htmlText)
        {
            // The input is HTML-decoded first so entities such as &amp; become single characters
            // before escaping, and the result is HTML-encoded again at the end so it fits inside
            // an attribute value.
            string value = WebUtility.HtmlDecode(htmlText);
            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\\\"); break;
                    case '\'': sb.Append("\\'"); break;
                    case '"': sb.Append("\\\""); break;
                    default:
                        if (c < ' ' || c == '<' || c == '>' || c == '\u2028' || c == '\u2029')
                            sb.AppendFormat("\\u{0:x4}", (int)c);
                        else
                            sb.Append(c);
                        break;
                }
            }
            return WebUtility.HtmlEncode(sb.ToString());
        }

        /// <summary>
        /// Empties the message box.
        /// </summary>
        private void ClearMessageText()
        {
            if (messageText != null)
                messageText.Text = "";
        }

        /// <summary>
        /// Logs and returns if no system message is given. Otherwise any text still typed is posted
        /// as the local user's line before the system notice.
        /// </summary>
        private void UpdateConversationWithShareResponse(string systemMessage)
        {
            if (String.IsNullOrEmpty(systemMessage))
            {
                log.Debug("UpdateConversationWithShareResponse: System message not specified in call, not updating conversation.");
                return;
            }

            // The typed text is posted first, so it appears above the notice in the conversation.
            string currentMessage = messageText.Text.Trim();
            if (!String.IsNullOrEmpty(currentMessage))
                UpdateConversation(currentMessage, false);
            UpdateConversation(systemMessage, true);
        }

        /// <summary>
        /// Names the line with the default login session's user name and clears the text box
        /// afterwards.
        /// </summary>
        private void UpdateConversation(string message, bool isSystemMessage)
        {
            //This will "spoof" the Transform method into thinking that the current user sent the message instead of the person I am having a conversation with
            Transform(LoginSessionManager.GetDefaultSession().UserName, message, isSystemMessage);
            ClearMessageText();
        }

        /// <summary>
        /// Runs only when a study is set and someone subscribes to OnSharePatient. Typed text is
        /// posted as a normal line, then a "request sent" notice, and then the share event is
        /// raised.
        /// </summary>
        private void shareStudyButton_Click(object sender, EventArgs e)
        {
            if (Study != null && sharePatientHandler != null)
            {
                // Captured before UpdateConversation clears the box, so the same text is both
                // shown and sent with the event.
                string message = messageText.Text.Trim();
                if (message.Length > 0)
                    UpdateConversation(message, false);

                string patientName = Utilities.FormatName(Study.PatientName);
                string systemMessage = LR.GetString("LR_PATIENT_SHARE_REQUEST_SENT", patientName, Study.AccessionNumber);

                UpdateConversation(systemMessage, true);

                // Uses the study's "GFID" column when it holds a GlobalFolderId, and a new empty
                // one otherwise.
                GlobalFolderId myGlobalFolderId = Study.ColumnData["GFID"] as GlobalFolderId ?? new GlobalFolderId();

                sharePatientHandler(this, new SharePatientEventArgs(Study, myGlobalFolderId, User, message));
            }
        }

        /// <summary>
        /// Places the header labels on one row, sizes the panel below them and stacks the browser,
        /// message box and footer buttons from top to bottom.
        /// </summary>
        private void ChatDialog_Layout(object sender, LayoutEventArgs e)
        {
            SuspendLayout();

            userNameLabel.Location = new Point(12, 5);
            emailLabel.Location = new Point(userNameLabel.Right + 2, 5);
            phoneNumberLabel.Location = new Point(ClientSize.Width - phoneNumberLabel.Width - 2, 5);

            using (Graphics graphics = CreateGraphics())
            {
                // Makes the message box three text lines high; for example, if "Aq" measures 15.3
                // pixels, Convert rounds it to 15 and the height becomes 45.
                messageText.Height = Convert.ToInt32(graphics.MeasureString("Aq", Font).Height) * 3;
            }

            // The panel fills everything below the header line, leaving a 5-pixel gap under the
            // name label.
            controlPanel.Size = new Size(ClientSize.Width, ClientSize.Height - (userNameLabel.Bottom + 5));
            controlPanel.Location = new Point(0, userNameLabel.Bottom + 5);

            conversation.Location = new Point(2, 0);
            // The browser gets what is left after the footer; for example, a 400-pixel panel with
            // a 30-pixel Send button and a 45-pixel box gives 400 - 30 - 45 - 0 - 10 = 315.
            conversation.Size = new Size(controlPanel.Width - 4, controlPanel.Height - sendButton.Height - messageText.Height - conversation.Top - 10);

            int top = conversation.Bottom + 2;

            messageText.Location = new Point(2, top);
            messageText.Width = controlPanel.Width - 4;

            // Send is right-aligned and Share sits 5 pixels to its left on the same row.
            sendButton.Location = new Point(controlPanel.Width - sendButton.Width - 5, messageText.Bottom + 5);
            shareStudyButton.Location = new Point(sendButton.Left - shareStudyButton.Width - 5, sendButton.Top);

            settingsButton.Location = new Point(2, messageText.Bottom + 2);
            int nextLeft = settingsButton.Right + 2;
            // nextLeft skips past the font buttons only when they are visible, so the opacity bar
            // closes the gap when they are hidden.
            if (increaseFontButton.Visible)
            {
                increaseFontButton.Location = new Point(settingsButton.Right + 2, settingsButton.Top);
                decreaseFontButton.Location = new Point(increaseFontButton.Right + 2, increaseFontButton.Top);
                nextLeft = decreaseFontButton.Right + 2;
            }

            if (opacityBar.Visible)
            {
                opacityBar.Location = new Point(nextLeft, messageText.Bottom + 2);
            }

            ResumeLayout();
        }

        /// <summary>
        /// Draws the status icon to the left of the header and a separator line under it, after the
        /// base painting.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Bitmap bitmap = null;
            if (User != null)
            {
                // Statuses not listed here leave the bitmap null, so no icon is drawn.
                switch (User.Status)
                {
                    case MessagingStatus.Available:
                        bitmap = availableImage;
                        break;
                    case MessagingStatus.EmergencyOnly:
                        bitmap = emergencyOnlyImage;
                        break;
                    case MessagingStatus.Busy:
                    case MessagingStatus.InACall:
                    case MessagingStatus.Offline:
                        bitmap = unavailableImage;
                        break;
                }
            }
            
            if (bitmap != null)
            {
                // Centres the icon vertically against the bottom of the name label.
                e.Graphics.DrawImage(bitmap, new Point(2, (userNameLabel.Bottom - bitmap.Height) / 2));
            }

            // Draw separator below header
            using (Pen pen = new Pen(GuiColors.TextareaText, 1.0f))
            {
                e.Graphics.DrawLine(pen, 2, userNameLabel.Bottom + 1, ClientSize.Width - 4, userNameLabel.Bottom + 1);
            }
        }

        /// <summary>
        /// Drops all event subscribers and disposes the status bitmaps, button images, tooltip and
        /// browser before the base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                sharePatientHandler = null;
                sendMessageHandler = null;
                acceptShareRequest = null;
                declineShareRequest = null;
                chatDlgGotFocus = null;
                if (availableImage != null)
                    availableImage.Dispose();
                if (unavailableImage != null)
                    unavailableImage.Dispose();
                if (emergencyOnlyImage != null)
                    emergencyOnlyImage.Dispose();
                settingsButton.Image.Dispose();
                increaseFontButton.Image.Dispose();
                decreaseFontButton.Image.Dispose();
                toolTip.Dispose();
                conversation.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Called from script when Accept is clicked. Does nothing if no one subscribes or the UID
        /// is empty; otherwise it looks up the study in the shared cache and raises the accept
        /// event.
        /// </summary>
        public void OnAcceptLinkClicked(string studyUid)
        {
            if (acceptShareRequest != null && !String.IsNullOrEmpty(studyUid))
            {
                GlobalStudyId globalStudyId = new GlobalStudyId();
                globalStudyId.StudyUid = studyUid;
                PacsStudy st = PacsStudyCache.GetInstance().GetPacsStudy(globalStudyId);

                acceptShareRequest(this, new AcceptShareRequestEventArgs(st, User, messageText.Text.Trim()));

                // Read after the event is raised, so a value set by a handler during the event
                // decides whether the confirmation is posted.
                if (AuthorizedForStudy)
                {
                    string systemMessage = LR.GetString("LR_SHARE_REQUEST_ACCEPTED_CONFIRMATION", Utilities.FormatName(st.PatientName), st.AccessionNumber);
                    UpdateConversationWithShareResponse(systemMessage);
                }

                // The typed text was already sent with the event or posted by
                // UpdateConversationWithShareResponse, so the box is cleared.
                ClearMessageText();
            }
        }

        /// <summary>
        /// Called from script when Decline is clicked; it follows the same checks and lookup as
        /// OnAcceptLinkClicked.
        /// </summary>
        public void OnDeclineLinkClicked(string studyUid)
        {
            if (declineShareRequest != null && !String.IsNullOrEmpty(studyUid))
            {
                GlobalStudyId globalStudyId = new GlobalStudyId();
                globalStudyId.StudyUid = studyUid;
                PacsStudy st = PacsStudyCache.GetInstance().GetPacsStudy(globalStudyId);

                declineShareRequest(this, new DeclineShareRequestEventArgs(st, User, messageText.Text.Trim()));

                // Unlike accept, the decline confirmation is posted regardless of
                // AuthorizedForStudy.
                string systemMessage = LR.GetString("LR_SHARE_REQUEST_DECLINED_CONFIRMATION", Utilities.FormatName(st.PatientName), st.AccessionNumber);
                UpdateConversationWithShareResponse(systemMessage);

                ClearMessageText();
            }
        }

        /// <summary>
        /// Called from script links built by ProcessLinks. Empty URLs are ignored and launch
        /// failures are only logged.
        /// </summary>
        public void OnUrlLinkClicked(string url)
        {
            if (String.IsNullOrEmpty(url))
                return;
            try
            {

                ZenlaDex.Framework.Utilities.LaunchBrowser(url);
            }
            catch (Exception e)
            {
                log.Error("OnUrlLinkClicked(): could not launch browser with url: " + url, e);
            }
        }

        /// <summary>
        /// Posts the share-request item for StudyFromShareRequest.
        /// </summary>
        public void UpdatePatient()
        {
            AddShareMessage();
        }

        /// <summary>
        /// The specified message was accepted.
        /// </summary>
        /// <param name="msg"></param>
        public void ShowAcceptedMessage(SharePatientAcceptedMessage msg)
        {
            // The PacsWorker provided an optional message.
            if (!string.IsNullOrEmpty(msg.Message))
            {
                AddMessage(msg.Message, false);
            }

            // The confirmation names the patient and accession number of StudyFromShareRequest,
            // after any message sent with the acceptance.
            string shareAcceptMessage = LR.GetString("LR_SHARE_REQUEST_ACCEPTED_CONFIRMATION", Utilities.FormatName(StudyFromShareRequest.PatientName), StudyFromShareRequest.AccessionNumber);
            AddMessage(shareAcceptMessage, true);
        }

        /// <summary>
        /// The specified message was declined.
        /// </summary>
        /// <param name="msg"></param>
        public void ShowDeclinedMessage(SharePatientDeclinedMessage msg)
        {
            // Message from back-end, this could be a message that shows before the actual message (for instance the reason why the study can't be shared).
            if (!string.IsNullOrEmpty(msg.Message))
            {
                // Two known keys are localized here and end the method, so no declined
                // confirmation follows them. Any other text is shown as-is before the
                // confirmation.
                if (msg.Message == "LR_SHARE_PATIENT_NOT_AUTHORIZED_FOR_USER")
                {
                    // this gets localized on-the-fly
                    AddMessage(LR.GetString(msg.Message, User.Name), true);
                    return;
                }
                else if (msg.Message == "LR_SHARE_STUDY_FAILED_SENDER_MESSAGE")
                {
                    AddMessage(LR.GetString(msg.Message), true);
                    return;
                }
                else
                {
                    // This is the prepared message, not a key that needs to be localized.
                    AddMessage(msg.Message, false);
                }
            }

            // Reached when there is no message or it is free text; names the patient and accession
            // number of StudyFromShareRequest.
            string shareDeclinedMessage = LR.GetString("LR_SHARE_REQUEST_DECLINED_CONFIRMATION", Utilities.FormatName(StudyFromShareRequest.PatientName), StudyFromShareRequest.AccessionNumber);
            AddMessage(shareDeclinedMessage, true);
        }

        /// <summary>
        /// Builds the system line for an incoming share request and passes the patient, UID,
        /// accession and description, so the stylesheet can render Accept and Decline links that
        /// call back with the study UID.
        /// </summary>
        public void AddShareMessage()
        {
            string patientName = Utilities.FormatName(StudyFromShareRequest.PatientName);
            string accessionNumber = StudyFromShareRequest.Attributes["study.accession_number"] as string;
            string studyUid = StudyFromShareRequest.GlobalStudyId.StudyUid;


            // A missing accession number or description becomes an empty string so the formatted
            // message and the XML never hold null.
            if (accessionNumber == null) accessionNumber = "";

            string description = StudyFromShareRequest.Attributes["study.study_description"] as string;
            if (description == null) description = "";

            string message = LR.GetString("LR_SHARE_PATIENT_REQUEST", User.Name, patientName, accessionNumber, description) + ".";

            // The user name passed here is replaced by the system name inside Transform, because
            // the item is a system message.
            Transform(User.Name, message, patientName, studyUid, accessionNumber, description, true);
        }

        /// <summary>
        /// Adds a line under the other user's name, or as a system line. If the window is
        /// minimized, its taskbar entry is flashed.
        /// </summary>
        public void AddMessage(string message, bool isSystemMessage)
        {
            Transform(User.Name, message, isSystemMessage);

            if (WindowState == FormWindowState.Minimized)
            {
                Win32Window wnd = new Win32Window(Handle);
                wnd.FlashWindow();
            }
        }

        /// <summary>
        /// Accepts updates that report Available or EmergencyOnly, or that come from the same
        /// station as the current user; other updates are ignored. Status-change handling runs only
        /// if the accepted status differs from the old one.
        /// </summary>
        public void UpdateUser(MessagingUser messagingUser)
        {
            //do an update of the entire user if this is an update of the user with this conversation window opened, or
            //if the update is that the user is available or doing emergency only messaging.
            bool updateEntireUser = false;
            if (messagingUser.Status == MessagingStatus.Available || messagingUser.Status == MessagingStatus.EmergencyOnly)
            {
                updateEntireUser = true;
            }
            else if (User.StationId == messagingUser.StationId)
            {
                updateEntireUser = true;
            }

            // Compared against the old status before User is replaced. For example, current
            // Available and incoming Busy from the same station gives a change, while Busy from
            // another station gives none.
            bool statusChange = messagingUser.Status == User.Status ? false : updateEntireUser;

            if (updateEntireUser)
            {
                User = messagingUser;
            }

            if (statusChange)
            {
                string newStatus = "";
                switch (messagingUser.Status)
                {
                    case MessagingStatus.Available:
                        newStatus = LR.GetString("LR_AVAILABLE");
                        sendButton.Enabled = true;
                        shareStudyButton.Enabled = StudyIsValid();
                        break;
                    case MessagingStatus.Busy:
                    case MessagingStatus.Offline:
                        newStatus = LR.GetString("LR_UNAVAILABLE");
                        sendButton.Enabled = false;
                        shareStudyButton.Enabled = false;
                        break;
                    case MessagingStatus.EmergencyOnly:
                        newStatus = LR.GetString("LR_EMERGENCY_ONLY");
                        sendButton.Enabled = true;
                        shareStudyButton.Enabled = StudyIsValid();
                        break;
                    case MessagingStatus.InACall:
                        newStatus = LR.GetString("LR_UNAVAILABLE");
                        sendButton.Enabled = false;
                        shareStudyButton.Enabled = false;
                        break;
                }

                // Posts a system line naming the new status, then repaints so OnPaint draws the
                // matching icon.
                AddMessage(LR.GetString("LR_USER_STATUS_CHANGE", newStatus) + ".", true);

                Invalidate();
            }
        }

        /// <summary>
        /// A study can be shared only if it exists, is not on CD, and the application-wide
        /// configuration reports a messaging connection.
        /// </summary>
        private bool StudyIsValid()
        {
            return study != null && study.StudyIsOnCD == false && ApplicationConfiguration.Current.ConnectedToMessaging;
        }
    }
}
