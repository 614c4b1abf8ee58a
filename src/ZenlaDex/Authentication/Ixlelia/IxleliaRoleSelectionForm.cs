/*
 * Provides two modal dialogs used around authentication. The role selection dialog is filled
 * through RoleList or the two-argument constructor, takes its text, colours and layout from
 * Initialize, and re-centres itself on the configured monitor each time it is activated. Closing
 * it with OK leaves the chosen role in SelectedRole, which can still be null. The lockout dialog
 * picks its message from a LockOutType, can count down one second per tick to an automatic logout,
 * and cancels every close until logout, CloseOK or ForceAbort clears its close guard. CloseOK and
 * ForceAbort move onto the form's own thread, so another thread can end the modal loop.
 */
using log4net;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.User.Security.Data;

namespace ZenlaDex.Authentication.Ixlelia
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Security.Principal;
    using System.Text;
    
	/// <summary>
	/// Dialog that lets the user select the role to log in with.
	/// </summary>
	public class IxleliaRoleSelectionForm : Form
	{
	    private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		private System.Windows.Forms.Label welcomeMsgLabel;
		private System.Windows.Forms.ListBox roleListBox;
        private System.Windows.Forms.Button loginButton;
        private System.Windows.Forms.Button cancelButton;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Holds the result read by callers after the dialog closes with OK; Login sets it, or sets
        /// it to null when no valid row is selected.
        /// </summary>
        private Role selectedRole;
        private bool offline;

        private string userName = "";

        /// <summary>
        /// Kept parallel to the list box rows: PopulateRoleList adds one row per role in array
        /// order, so a row index is also an index into this array.
        /// </summary>
        private Role[] roleList;

        public Role SelectedRole
        {
            get { return this.selectedRole;  }
            set { this.selectedRole = value; }
        }

        public bool Offline 
        {
            get { return this.offline;  }
            set	{ this.offline = value; }
        }

        /// <summary>
        /// Setting this fills the list box right away, so the list box must already exist; both
        /// constructors call InitializeComponent before anything can reach this setter.
        /// </summary>
        public Role[] RoleList
        {
            get { return this.roleList;  }
            set
            {
                this.roleList = value;
                PopulateRoleList();
            }
        }

        public string UserName
        {
            get { return this.userName;  }
            set	{ this.userName = value; }
        }


		/// <summary>
		/// Leaves RoleList unset, so until a caller assigns it the list is empty, the login button
		/// is not enabled by a selection, and Login would report a null role.
		/// </summary>
		public IxleliaRoleSelectionForm()
		{
            // This was being reset in the call to initializeComponent
            // (See Online Help titled "Initialization Problems")
            this.Size = new System.Drawing.Size(480, 360); 

			InitializeComponent();
        }

        public IxleliaRoleSelectionForm(string uName, Role[] roles)
        {
            // This was being reset in the call to initializeComponent
            // (See Online Help titled "Initialization Problems")
            this.Size = new System.Drawing.Size(640, 480); 

            InitializeComponent();

            // Set the role list.
            this.RoleList = roles;
            // Set the username
            this.UserName = uName;
        }

        /// <summary>
        /// Centres the form on the monitor chosen by ShowListOnWhichScreen, using that monitor's
        /// working area. For example, on a monitor at Left 1920 with a working width of 1920, a
        /// form 400 wide gets left = 1920 + (1920 - 400) / 2 = 2680.
        /// </summary>
        private void positionForm()
        {
            int left = 0;
            int top = 0;

            //use an initial default if the specified monitor cannot be retrieved, otherwise dialog would be positioned at (0,0)
            //after specifying a non-existing monitor number
            int width = 1024;
            int height = 768;

            // The index is the same on every line, so an out-of-range monitor number fails on the
            // first read, leaving left and top at 0 and centring within the 1024x768 default.
            try
            {
                left = System.Windows.Forms.Screen.AllScreens[ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen].Bounds.Left;
                top = System.Windows.Forms.Screen.AllScreens[ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen].Bounds.Top;
                width = System.Windows.Forms.Screen.AllScreens[ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen].WorkingArea.Width;
                height = System.Windows.Forms.Screen.AllScreens[ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen].WorkingArea.Height;
            }
            catch(Exception ex)
            {
                log.Error("Could not figure out screen area for screen: " + ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen, ex);
            }

            left += (width - this.Width) / 2;
            top += (height - this.Height) / 2;
            
            Location = new System.Drawing.Point(left, top);
        }

        /// <summary>
        /// Adds role names to whatever rows the list box already holds and preselects the default
        /// role. If several roles are marked default, the last one wins; with roles A, B (default)
        /// and C (default) row 2 is selected, and with none marked, row 0 is selected.
        /// </summary>
        private void PopulateRoleList()
        {
            int defaultIndex = 0;
            int currentIndex;

            foreach (Role r in roleList)
            {
                currentIndex = roleListBox.Items.Add(r.Name);
                if (r.DefaultRole)
                {
                    defaultIndex = currentIndex;
                }
            }
            // Only selects when there is a row, because setting SelectedIndex to 0 on an empty
            // list box throws. The assignment raises SelectedIndexChanged, which enables the login
            // button through UpdateButtons.
            if (roleListBox.Items.Count > 0)
            {
                roleListBox.SelectedIndex = defaultIndex;
            }
        }

        /// <summary>
        /// Enables login only while a row is selected and a role array is present; it runs on every
        /// selection change.
        /// </summary>
        private void UpdateButtons()
        {
            if (roleListBox.SelectedIndex > -1 &&
                roleList != null && 
                roleList.Length >= roleListBox.SelectedIndex)
            {
                loginButton.Enabled = true;
            }
            else
            {
                loginButton.Enabled = false;
            }
        }

        /// <summary>
        /// Shared by the login button and a double-click on a row. It returns OK even when no role
        /// could be taken, so callers must handle a null SelectedRole.
        /// </summary>
        private void Login()
        {
            if (roleListBox.SelectedIndex > -1 && 
                roleList != null &&
                roleList.Length > roleListBox.SelectedIndex)
            {
                this.selectedRole = roleList.GetValue(roleListBox.SelectedIndex) as Role;
            }
            else
            {
                this.selectedRole = null;
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        
        /// <summary>
        /// Must be called by the owner after UserName, Offline and RoleList are set, because the
        /// welcome text is built from them here. The layout is computed from the current
        /// ClientSize.
        /// </summary>
        public void Initialize()
        {
            //
            // Form Atributes
            //
            this.Font = GuiFonts.NormalRegular(0);
            this.BackColor = GuiColors.FormBackColor;    
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;

            this.Text = LR.GetString("LR_SELECT_ROLE");
            // Moving the form to (0,0) first makes this.Left and this.Top zero, so the label below
            // lands at (10,10) inside the form. positionForm moves the form again when it is
            // activated.
            this.Location = new Point(0,0);
            this.StartPosition = FormStartPosition.Manual;

            //
            // Welcome Message
            //
            welcomeMsgLabel.AutoSize          = false;
            welcomeMsgLabel.Font              = GuiFonts.LargeRegular(this);
            welcomeMsgLabel.ForeColor         = GuiColors.TextareaText;
            // A null or empty user name drops the greeting and shows only the request to pick a
            // role; the offline prefix is only shown when a name is present.
            if (userName != null && userName.Length > 0)
            {
                if (offline)
                {
                    welcomeMsgLabel.Text = LR.GetString("LR_USER_AUTHENTICATED_OFFLINE") + " " +
                    LR.GetString
                        ("LR_WELCOME_BLAH", this.userName) + " " + LR.GetString("LR_PLEASE_SELECT_YOUR_ROLE");
                }
                else
                {
                    welcomeMsgLabel.Text = LR.GetString("LR_WELCOME_BLAH", this.userName) + " " + 
                                           LR.GetString("LR_PLEASE_SELECT_YOUR_ROLE");
                }
            }
            else
            {
            	welcomeMsgLabel.Text = LR.GetString("LR_PLEASE_SELECT_YOUR_ROLE");
            }

            // Static Layout Controls Initialize.
            // Currently we only have static layout controls.
            int spacing = 10;

            // Welcome Message Label
            welcomeMsgLabel.Height = GuiUtilities.ControlHeight(welcomeMsgLabel);
            welcomeMsgLabel.Location = new System.Drawing.Point(this.Left + spacing, this.Top + spacing);

            // Role List Box.
            roleListBox.BackColor = GuiColors.TextareaBackgroundEditable;
		    roleListBox.ForeColor = GuiColors.TextareaText;

            // cancel button
            this.cancelButton.BackColor = GuiColors.ButtonBackColor;
            this.cancelButton.ForeColor = GuiColors.ButtonForeColor;
            this.cancelButton.Text = LR.GetString("LR_CANCEL");

            // login button
            this.loginButton.BackColor = GuiColors.ButtonBackColor;
            this.loginButton.ForeColor = GuiColors.ButtonForeColor;
            this.loginButton.Text = LR.GetString("LR_LOGIN");

            // Resize the buttons.
            GuiUtilities.SizeButton(this, this.loginButton);
            GuiUtilities.SizeButton(this, this.cancelButton);

            // Buttons are anchored to the bottom-right corner of the client area. For example,
            // with a client height of 310 and a button height of 23, cancel gets Top = 310 - 10 -
            // 23 = 277, and login sits one spacing to its left on the same row.
            this.cancelButton.Top = this.ClientSize.Height - spacing - cancelButton.Height;
            this.cancelButton.Left = this.ClientSize.Width - spacing - cancelButton.Width;
            this.loginButton.Top = this.cancelButton.Top;
            this.loginButton.Left = this.cancelButton.Left - spacing - loginButton.Width;

            // Configure the role listbox.
            this.roleListBox.Left = spacing;
            this.roleListBox.Top = this.welcomeMsgLabel.Top + this.welcomeMsgLabel.Height + spacing;
            // The list box fills the space between the welcome label and the button row, with one
            // spacing above and below it, so the label height must be final before this runs.
            this.roleListBox.Height = this.loginButton.Top - this.roleListBox.Top - spacing;

            this.roleListBox.Focus();

            // Set the Accept and Cancel buttons.
            this.CancelButton = this.cancelButton;
            // With these set, Enter clicks the login button and Escape clicks the cancel button.
            this.AcceptButton = this.loginButton;
        }

        /// <summary>
        /// Dispose
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the design-time layout; the sizes and positions here are later replaced by
        /// Initialize and positionForm. It also wires the list box, button and Activated handlers
        /// that drive the dialog.
        /// </summary>
        private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(IxleliaRoleSelectionForm));
            this.welcomeMsgLabel = new System.Windows.Forms.Label();
            this.roleListBox = new System.Windows.Forms.ListBox();
            this.loginButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // welcomeMsgLabel
            // 
            this.welcomeMsgLabel.Location = new System.Drawing.Point(8, 176);
            this.welcomeMsgLabel.Name = "welcomeMsgLabel";
            this.welcomeMsgLabel.Size = new System.Drawing.Size(352, 16);
            this.welcomeMsgLabel.TabIndex = 0;
            this.welcomeMsgLabel.Text = "welcomeMsgLabel";
            // 
            // roleListBox
            // 
            this.roleListBox.Location = new System.Drawing.Point(8, 200);
            this.roleListBox.Name = "roleListBox";
            this.roleListBox.Size = new System.Drawing.Size(360, 69);
            this.roleListBox.TabIndex = 1;
            this.roleListBox.DoubleClick += new System.EventHandler(this.roleListBox_DoubleClick);
            this.roleListBox.SelectedIndexChanged += new System.EventHandler(this.roleListBox_SelectedIndexChanged);
            // 
            // loginButton
            // 
            this.loginButton.Location = new System.Drawing.Point(288, 280);
            this.loginButton.Name = "loginButton";
            this.loginButton.TabIndex = 2;
            this.loginButton.Text = "loginButton";
            this.loginButton.Click += new System.EventHandler(this.loginButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(208, 280);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "cancelButton";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // IxleliaRoleSelectionForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(376, 310);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.loginButton);
			this.Controls.Add(this.roleListBox);
			this.Controls.Add(this.welcomeMsgLabel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "IxleliaRoleSelectionForm";
            this.Text = "IxleliaRoleSelectionForm";
            this.Activated += new System.EventHandler(this.IxleliaRoleSelectionForm_Activated);
            this.ResumeLayout(false);
	
		}
        
        private void loginButton_Click(object sender, System.EventArgs e)
        {
            Login();
        }

        private void cancelButton_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void roleListBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            UpdateButtons();
        }

        private void roleListBox_DoubleClick(object sender, System.EventArgs e)
        {
            Login();
        }

        /// <summary>
        /// Activated fires each time the form regains focus, so the dialog is re-centred on the
        /// configured monitor every time, not only when it is first shown.
        /// </summary>
        private void IxleliaRoleSelectionForm_Activated(object sender, System.EventArgs e)
        {
            positionForm();
        }
    }

    /// <summary>
    /// A form that the client displays on system lockout to tell the user what happened before exiting the application.
    /// </summary>
    public class LockOutForm : Form
    {
        private Button logoutButton;
        private TextBox lockoutMsg;
        private Timer countDownTimer;

        /// <summary>
        /// Set once in the constructor from the lockout type; the countdown text is appended to it
        /// on every tick.
        /// </summary>
        private string lockoutDescription;
        private int ticksCounted;
        /// <summary>
        /// Seconds before the automatic logout; zero or less turns the countdown off and leaves
        /// countDownTimer null.
        /// </summary>
        private int timeToWait;
        private LockOutType lockType;

        private System.ComponentModel.Container components;
        /// <summary>
        /// Starts true so that any close not made through logout, CloseOK or ForceAbort is
        /// cancelled by LockOutForm_Closing.
        /// </summary>
        private bool preventFormClose = true;

        /// <summary>
        /// Constructor for LockOutForm
        /// </summary>
        public LockOutForm(LockOutType typeIn, int timeOut)
        {
            this.lockType = typeIn;
            this.timeToWait = timeOut;
            InitializeComponent();

            // Registered after InitializeComponent so that the guard in LockOutForm_Closing
            // applies to every later close attempt.
            this.Closing += new System.ComponentModel.CancelEventHandler(this.LockOutForm_Closing);

            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ControlBox = false;
            this.ShowInTaskbar = false;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.BackColor = GuiColors.PopupDialogBackColor;
            this.StartPosition = FormStartPosition.CenterScreen;

            this.KeyPreview = true;

            this.Text = LR.GetString("LR_IMPAX_CLIENT_LOCKED");
            
            // check the type of lockout and present appropriate message
            switch (lockType)
            {
                // A type with no case below leaves lockoutDescription null, so the box shows only
                // the countdown line, or nothing when there is no countdown.
                case LockOutType.IdentityAgentUnavailable:
                    lockoutDescription = LR.GetString("LR_IDENTITY_AGENT_OFFLINE_MESSAGE");
                    break;
                
                case LockOutType.USER_DELETED_RECOVERABLE:
                    lockoutDescription = LR.GetString("LR_USER_REAUTHENTICATION_FAILED_MESSAGE");
                    break;
                
                case LockOutType.RoleInvalid:
                    lockoutDescription = LR.GetString("LR_ROLE_INVALID_MESSAGE");
                    break;

                case LockOutType.SmartCardRemoved:
                    lockoutDescription = LR.GetString("LR_SMART_CARD_REMOVED_MESSAGE");
                    break;

                case LockOutType.SmartCardRemovedTerminal:
                    lockoutDescription = LR.GetString("LR_SMART_CARD_REMOVED_NO_RECOVERY");
                    break;

                case LockOutType.PermissionsChanged:
                    lockoutDescription = LR.GetString("LR_PERMISSIONS_CHANGED_MESSAGE");
                    break;

                case LockOutType.INVALID_SMARTCARD_RECOVERABLE:
                    lockoutDescription = LR.GetString("LR_USER_AUTHENTICATION_FAILED_MESSAGE");
                    break;

                case LockOutType.CardReaderError:
                    lockoutDescription = LR.GetString("LR_SMART_CARD_READER_ERROR");
                    break;

                case LockOutType.CardsChangedDuringLogin:
                lockoutDescription = LR.GetString("LR_SMART_CARD_CHANGED_DURING_LOGIN_NO_RECOVERY");
                    break;
            }

            ticksCounted = 0;

            // For example, with timeToWait 30 the message first shows 30. Each 1000 ms tick lowers
            // the count, ticks 1 to 29 show 29 down to 1, and tick 30 logs out.
            if (timeToWait > 0)
            {
                lockoutMsg.Text = lockoutDescription + System.Environment.NewLine + System.Environment.NewLine +
                                       LR.GetString("LR_TIME_TO_AUTO_LOGOUT", timeToWait.ToString());

                countDownTimer = new Timer();
                countDownTimer.Interval = 1000;
                countDownTimer.Tick += new EventHandler(countDownTimer_Tick);
                countDownTimer.Enabled = true;
            }
            else
            {
                lockoutMsg.Text = lockoutDescription;
                // Places the caret at the start with no selection, so the read-only text is not
                // shown highlighted.
                lockoutMsg.Select(0, 0);
            }

            // Layout the form.
            layoutForm();
        }
        
        /// <summary>
        /// Layout components of the form.
        /// </summary>
        private void layoutForm()
        {
            // Adjust logout button location and size.
            int border = SystemInformation.CaptionHeight + SystemInformation.BorderSize.Height;
            // The button is right-aligned inside a margin made of the caption height plus the
            // border height, just below the message box, which ends at y 168. The width set next
            // works out to the current Width, so only the height changes: it becomes the button
            // bottom plus one more button height plus the margin.
            this.logoutButton.Location = new Point(this.Width - this.logoutButton.Width - border, 176);

            // Adjust the overall size of the dialog.
            this.Size = new Size(this.logoutButton.Right + border, this.logoutButton.Bottom + this.logoutButton.Height + border);
        }
        
        /// <summary>
        /// Dispose
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// This method is called from the constructor to 
        /// initialize the form's components.
        /// </summary>
        private void InitializeComponent()
        {
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Name = "lockoutForm";

            this.logoutButton = new System.Windows.Forms.Button();
            this.lockoutMsg = new System.Windows.Forms.TextBox();

            this.logoutButton.BackColor = GuiColors.ButtonBackColor;
            this.logoutButton.ForeColor = GuiColors.ButtonForeColor;
            this.logoutButton.TabStop = false;
            this.logoutButton.Text = LR.GetString("LR_LOGOUT");
            this.logoutButton.TabIndex = 1;
            this.logoutButton.Click += new System.EventHandler(this.logoutButton_Click);
            this.logoutButton.Font = GuiFonts.NormalRegular(this);

            this.lockoutMsg.Font = GuiFonts.NormalRegular(this);
            this.lockoutMsg.Location = new System.Drawing.Point(8, 8);
            this.lockoutMsg.Multiline = true;
            this.lockoutMsg.Name = "LockoutMessage";
            this.lockoutMsg.ScrollBars = ScrollBars.Both;
            this.lockoutMsg.Size = new System.Drawing.Size(520, 160);
            this.lockoutMsg.TabIndex = 2;
            this.lockoutMsg.BackColor = GuiColors.ConfigAreaBackground;
            this.lockoutMsg.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
            this.lockoutMsg.ReadOnly = true;

            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(538, 207);
            this.Controls.Add(lockoutMsg);
            this.Controls.Add(this.logoutButton);

            GuiUtilities.SizeButton(this, this.logoutButton);
        }
        
        /// <summary>
        /// Logout Button Listener
        /// </summary>
        private void logoutButton_Click(object sender, EventArgs e)
        {
            // Ends the dialog with Abort. The guard is cleared before Close, because otherwise
            // LockOutForm_Closing would cancel the close.
            DialogResult = DialogResult.Abort;
            preventFormClose = false;
            this.Close();
        }

        /// <summary>
        /// countDownTimer Listener
        /// </summary>
        private void countDownTimer_Tick(object sender, EventArgs e)
        {
            // update count down
            ticksCounted++;
            // Reached exactly once, on tick number timeToWait. The timer is disabled before the
            // logout so that no further tick arrives while the form closes.
            if (ticksCounted == timeToWait)
            {
                // close window progress
                countDownTimer.Enabled = false;
                // Calls the handler directly rather than through the button, so the automatic
                // logout still happens when DisableLogoutButton has disabled the button.
                logoutButton_Click(this, null);
            }
            else
            {
                int timeRemaining = timeToWait - ticksCounted;
                lockoutMsg.Text = lockoutDescription + System.Environment.NewLine + System.Environment.NewLine +
                    LR.GetString("LR_TIME_TO_AUTO_LOGOUT", timeRemaining.ToString());
                // Repaints at once so the new remaining time is visible without waiting for the
                // next paint message.
                this.Refresh();
            }
        }

        /// <summary>
        /// Closing Listener.
        /// </summary>
        private void LockOutForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancels while the guard is set; when the close is allowed and a countdown exists,
            // the timer is stopped so it cannot tick on a closing form.
            e.Cancel = preventFormClose;
            if (!e.Cancel && countDownTimer != null)
            {
                countDownTimer.Stop();
            }
        }

        /// <summary>
        /// Stops the countdown and then displays a new message.
        /// </summary>
        public void StopCountDown(string newMsg)
        {
            // Safe when no countdown was started, because the timer is only created when
            // timeToWait is above zero. The form stays open afterwards, since the close guard is
            // not touched.
            if (countDownTimer != null)
            {
                countDownTimer.Stop();
            }

            // Replaces the whole message, including the lockout description and the remaining-time
            // line.
            lockoutMsg.Text = newMsg;
            this.Refresh();
        }

        /// <summary>
        /// Display the ReAuthenticationFailed message.
        /// </summary>
        public void ReAuthenticationFailed()
        {
            lockoutMsg.Text = LR.GetString("LR_USER_REAUTHENTICATION_FAILED_MESSAGE");
            this.Refresh();
            // Pairs with DisableLogoutButton and gives the user back the manual logout after a
            // failed re-authentication.
            logoutButton.Enabled = true;
        }

        /// <summary>
        /// Close with DialogResult OK.
        /// </summary>
        public void CloseOK()
        {
            // The re-authentication thread calls this: the form is closed on its own thread, where its modal loop runs.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(CloseOK));
                return;
            }
            // Allowed before the result is set: Mono's modal dialog closes as soon as it gets a result, and a close
            // the Closing handler cancels leaves it with no result, which ends it as a logout.
            preventFormClose = false;
            // By the time LockOutForm_Closing runs for this close, the guard is already false, so
            // the close goes through and any countdown timer is stopped.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Abort without checking to see if allowed.
        /// </summary>
        public void ForceAbort()
        {
            // The re-authentication thread calls this: the form is closed on its own thread, where its modal loop runs.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(ForceAbort));
                return;
            }
            // Produces the same Abort result as the logout button, but through a call that another
            // thread can make.
            this.DialogResult = DialogResult.Abort;
            preventFormClose = false;
            this.Close();
        }

        /// <summary>
        /// Diables log out button so no one clicks it.
        /// </summary>
        public void DisableLogoutButton()
        {
            // Only blocks the user's click; a running countdown still logs out when it expires.
            logoutButton.Enabled = false;
        }
    }
}
