/*
 * Builds the login window and turns credential submissions into loginEvent calls. Initialize
 * applies the configured theme, creates a LoginView, and places an AuthenticationView into its
 * authentication container. LoginMessage and LoginDomains are copied into that view during
 * Initialize, so they must be set first. Submissions come from the authentication view's
 * loginEvent or from ForceLoginWithLoginSession, and the handler's endLogin decides whether the
 * form closes. ShutDown closes and releases both views.
 */
namespace ZenlaDex.Authentication
{
    using ZenlaDex.Framework;
    using ZenlaDex.Pacs.Framework;
    using System.Windows.Forms;
    using System.Reflection;

    public class LoginController : BaseController
    {
        // delegates
        public delegate void LoginEvent(object sender, string userID, string password, string domain, ref bool endLogin);
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType.FullName);
        private string loginMessage = "";
        /// <summary>
        /// Used to queue ForceLoginWithLoginSession onto the authentication view's thread.
        /// </summary>
        private delegate void ForceLoginDelegate(LoginSession loginSession);

        public event LoginEvent loginEvent;

        private AuthenticationView authenticationView;
        private LoginView loginView;

        public string LoginMessage
        {
            get
            {
                return loginMessage;
            }
            set
            {
                loginMessage = value;
            }
        }

        public string[] LoginDomains { get; set; }

        /// <summary>
        /// Null before Initialize and after ShutDown.
        /// </summary>
        public Form LoginForm
        {
            get { return loginView; }
        }

        public LoginController(IEventAggregator eventAggregator) : base(eventAggregator)
        {
        }

        public override bool Initialize()
        {
            log.Debug("Initialize: setting up login controller");

            ApplicationConfiguration applicationConfiguration = ApplicationConfiguration.Current;
            ThemeSerializer serializer = new ThemeSerializer();
            // The theme is applied before the views are built because LoginView.Initialize reads
            // GuiColors for its background colors.
            Theme theme = serializer.LoadNamedTheme(ApplicationConfiguration.Current.Theme);
            GuiColors.Reset();
            GuiColors.Instance(theme);

            this.loginView = new LoginView() { WindowTitle = applicationConfiguration.GuiSetup.WindowCaption, ScreenToShowOn = StaticDataCache.Instance.LoginScreen };
            loginView.Initialize();

            this.authenticationView = new AuthenticationView();
            // "AUTHENTICATION" is the only name for which LoginView returns a panel; any other
            // name returns null.
            this.authenticationView.Parent = loginView.GetContainer("AUTHENTICATION");
            this.authenticationView.LoginMessage = LoginMessage;
            this.authenticationView.LoginDomains = LoginDomains;
            this.authenticationView.Controller = this;
            this.authenticationView.Initialize();
            // The panel takes the view's size; LoginView_Layout then sizes the whole window from
            // this panel's height.
            this.authenticationView.Parent.Size = this.authenticationView.Size;
            this.authenticationView.loginEvent += LoginRequestedEvent;

            RegisterForEvents(new IControllerUser[] { loginView });

            return (true);
        }

        public override void ShutDown()
        {
            if (loginView != null)
            {
                // The form is closed before the view is shut down, and the login handler is
                // detached before authenticationView is released.
                loginView.Close();
                loginView.ShutDown();
                loginView = null;
            }

            if (authenticationView != null)
            {
                authenticationView.loginEvent -= LoginRequestedEvent;
                authenticationView.ShutDown();
                authenticationView = null;
            }

            base.ShutDown();
        }

        public void ResetUserData()
        {
            if (this.authenticationView != null)
            {
                this.authenticationView.ResetUserData();
            }
        }

        public void HandleLoginFailure(string userId)
        {
            if (this.authenticationView != null)
            {
                this.authenticationView.HandleLoginFailure(userId);
            }
        }

        public void HandleLicenseNotObtained()
        {
            if (authenticationView != null)
            {
                authenticationView.HandleLicenseNotObtained();
            }
        }

        /// <summary>
        /// Submits the session's user and password with the domain currently selected in the view.
        /// Called off the UI thread, it queues itself and returns at once; on the UI thread it runs
        /// the handler synchronously. It does nothing when no view exists.
        /// </summary>
        public void ForceLoginWithLoginSession(LoginSession loginSession)
        {
            if (authenticationView != null && authenticationView.InvokeRequired)
            {
                authenticationView.BeginInvoke(new ForceLoginDelegate(this.ForceLoginWithLoginSession), loginSession);
            }
            else if (authenticationView != null)
            {
                // The wait cursor is shown for the whole synchronous handler call, which can
                // include server login and password-change dialogs.
                Cursor.Current = Cursors.WaitCursor;

                // attempt the login
                bool endLogin = false;
                string domain = authenticationView.Domain;
                string userId = loginSession.UserId;
                string password = loginSession.Password;
                if (loginEvent != null)
                {
                    loginEvent(this, userId, password, domain, ref endLogin);
                    if (endLogin)
                    {
                        if (LoginForm != null)
                        {
                            LoginForm.Close();
                        }
                    }
                }

                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Relays a submission typed into the authentication view, with endLogin starting false so
        /// the form stays open unless the handler succeeds.
        /// </summary>
        private void LoginRequestedEvent(object sender, string userID, string password, string domain)
        {
            bool endLogin = false;

            if (loginEvent != null)
            {
                loginEvent(this, userID, password, domain, ref endLogin);
                if (endLogin)
                {
                    LoginForm.Close();
                }
            }
        }
    }
}
