/*
 * Runs the login and password-change flows for a LoginSession, silently when the session's request
 * handlers supply what is needed and through modal dialogs otherwise. Login first asks
 * RequestCredentialsEvent for credentials. It builds a LoginController and shows its form only
 * when no handler is set, the handler asks for the UI, or role-switching login fails. While the
 * form is open, each submission reaches LoginRequested through the controller's loginEvent.
 * LoginRequested authenticates, may run ChangePassword when the server demands a new password, and
 * sets endLogin to close the form. ChangePassword follows the same pattern, with its dialog's
 * events routed to ChangePasswordRequested and MandatoryChangePasswordCancelled. The
 * loginController and passwordChangeView fields carry the current UI between these calls, and the
 * handlers read the session from LoginSessionManager.GetDefaultSession.
 */
namespace ZenlaDex.Authentication
{
    using ZenlaDex.Authentication.RoleSwitching;
    using ZenlaDex.Framework;
    using ZenlaDex.Pacs.Framework;
    using System;
    using System.Diagnostics;
    using System.Reflection;
    using System.Windows.Forms;
    using ZenlaDex.Pacs.Instrumentation;
    using ZenlaDex.User.Security.Data;
    using ZenlaDex.LoginConstraints;
    using ZenlaDex.LanguageResources;
    using ZenlaDex.Web.Services.Proxy;

	public class AuthenticationController : LoginModuleBase
    {
        /// <summary>
        /// Raised with this controller as sender, queued onto the login form's thread just before
        /// the form is shown.
        /// </summary>
        public delegate void LoginDialogReady(object sender);

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType.FullName);

        public event LoginDialogReady loginDialogReady;

        /// <summary>
        /// Holds the login form's controller while it exists; a visible form here means Login has
        /// been re-entered while the dialog is open. PrepareLoginController creates it, and
        /// ClearLoginController shuts it down after a successful dialog login or before a
        /// replacement is built.
        /// </summary>
        private LoginController loginController;
        /// <summary>
        /// Built once on the first Login that has a RequestCredentialsEvent and then reused;
        /// LoginRequested relies on it whenever role switching is enabled.
        /// </summary>
        private RoleSwitchingController roleSwitchingController;
        /// <summary>
        /// Replaced on every PreparePasswordChangeView call; its handlers are detached after its
        /// dialog closes and again in Logout.
        /// </summary>
        private ChangePasswordView passwordChangeView;

        public override string Name
        {
            get
            {
                return "ZenlaDex.Authentication.QuatenexLoginModule";
            }
        }

        public override string Description
        {
            get
            {
                return "Quatenex Authentication Login Module";
            }
        }

        /// <summary>
        /// Returns true in three cases: after a forced login is handed to an open form; after a
        /// silent attempt that leaves any non-null LoginResult; or after the dialog closes with a
        /// successful result and an obtained license.
        /// </summary>
        public override bool Login(LoginSession loginSession)
        {
            if (loginSession == null)
            {
                throw new ArgumentNullException("loginSession", "Login: cannot login using a null session");
            }

            ClientPerformanceLogger.LoginBegin(new Timestamp());

            // The Url is overwritten only when a service URL is configured, so a null setting
            // keeps whatever Url the session already has.
            if (settings.LoginServiceUrl != null)
            {
        loginSession.Url = settings.LoginServiceUrl;
            }

            // check to see if the login view is already displayed and we're being called again
            // we will do this only if we get created with an incomplete set of credentials, which might happen due to our session
            // keepalive mechanism that can trigger a login/relogin sequence through a background thread/a deep logic path
            // basically, we will never deliberately try to pop up a login view to deal with login failure (we'll just log the failure via HandleLoginFailure() and will let
            // the session keepalive view reopen to deal with logins)
            if (loginController != null && loginController.LoginForm != null && loginController.LoginForm.Visible)
            {
                if (!string.IsNullOrEmpty(loginSession.UserId) && !string.IsNullOrEmpty(loginSession.Password))
                {
                    // if we have credentials, we will use them anyway
                    log.Debug("Login: forcing login with credentials");

                    // ForceLoginWithLoginSession queues the attempt when called off the form's
                    // thread, so true here means the credentials were handed to the form, not that
                    // authentication succeeded.
                    loginController.ForceLoginWithLoginSession(loginSession);
                    return (true);
                }
                else
                {
                    // if we don't have complete credentials and there is a login form being displayed, something is wrong
                    // (most likely, an abnormal logic path got us here)
                    StackTrace trace = new StackTrace(true);
                    log.Error("Login: Something is trying to force a login with incomplete credentials. Stack trace is:" + trace);

                    return (false);
                }
            }

            // Despite its name, this flag decides whether the login form below is shown. Without a
            // RequestCredentialsEvent it stays true, so the form always appears.
            bool displayChangePasswordDialog = true;

            if (loginSession.RequestCredentialsEvent != null)
            {
                string userId = "";
                string password = "";
                string domain = "";
                // It is cleared before the handler runs, so a handler that leaves it alone
                // requests a silent login.
                displayChangePasswordDialog = false;

                log.Debug("Login: requesting credentials");
                ClientPerformanceLogger.LoginStep(new Timestamp(), "RequestCredentialsEvent");
                loginSession.RequestCredentialsEvent(loginSession, ref userId, ref password, ref domain, ref displayChangePasswordDialog, out bool roleSwitchingEnabled);

                if (roleSwitchingController == null)
                {
                    // It is created even if the handler then asks for the dialog, because
                    // LoginRequested uses it once the form submits credentials.
                    roleSwitchingController = new RoleSwitchingController(loginSession, new RoleSwitchingForm());
                    roleSwitchingController.Initialize();
                }

                if (!displayChangePasswordDialog)
                {
                    // complete authentication is possible, let's do it
                    log.Debug("Login: attempting to authenticate");

                    try
                    {
                        bool roleSwitchingEnabledSetting = loginSession.LoginInitialization.IsRoleSwitchingEnabled;
                        loginSession.Domain = domain;
                        loginSession.SetCredentials(userId, password);
                        ClientPerformanceLogger.InitializeBegin(new Timestamp());
                        if (roleSwitchingEnabledSetting)
                        {
                            // A failed role-switching login falls back to the interactive form
                            // instead of returning.
                            if (!roleSwitchingController.LoginUser())
                            {
                                displayChangePasswordDialog = true;
                            }
                        }
                        else
                        {
                            ClientPerformanceLogger.LoginStep(new Timestamp(), "LoginUsingCredentials");
                            loginSession.LoginUsingCredentials();
                            ClientPerformanceLogger.LoginEnd(new Timestamp());
                        }
                    }
                    catch (Exception e)
                    {
                        // Exceptions are only logged; the outcome is judged afterwards from
                        // LoginResult.
                        string msg = "Login: could not login: " + e.Message;
                        log.Error(msg);
                    }

                    if (!displayChangePasswordDialog)
                    {
                        // no need for a UI, we're either logged in, or trapped by the recovery scenario
                        // if it's the recovery scenario, known by HandlingLoginResponse.UserLimitReached state, caveat: Not Expired
                        if (loginSession.LoginResult != null)
                        {
                            // Any non-null result counts here, whatever its status. The dialog
                            // path below also requires Success and an obtained license.
                            return true;
                        }
                        return false;
                    }
                }
            }

            log.Debug("Login: preparing login controller");

            // Server problems met while preparing are shown as a message on the form, so the
            // dialog still opens for another try.
            if (!PrepareLoginController())
            {
                log.Error("Login: PrepareLoginController returned false");
                return (false);
            }

            log.Debug("Login: showing login dialog");
            if (loginDialogReady != null)
            {
                // Notify the listeners asynchronously, so that showing the dialog below is not held up.
                loginController.LoginForm.BeginInvoke(new LoginDialogReady(loginDialogReady), this);
            }
            loginController.LoginForm.Activate();

            ClientPerformanceLogger.ApplicationStartEnd(new Timestamp());
            ClientPerformanceLogger.LoginStep(new Timestamp(), "LoginForm.ShowDialog");
            // Blocks until the form closes. Meanwhile LoginRequested runs once per submission and
            // closes the form by setting endLogin.
            loginController.LoginForm.ShowDialog();

            if (loginSession.LoginResult != null && loginSession.LoginResult.Status == AuthenticationStatus.Success && loginSession.LicenseCheckoutStatus == LicenseCheckoutStatusType.LicenseObtained)
            {
                // On failure the controller is kept; the next PrepareLoginController call shuts it
                // down.
                ClearLoginController();
                return (true);
            }

            return (false);
        }

        public override void Logout(LoginSession loginSession)
        {
            // Only the change-password view's handlers are released; the session itself is not
            // touched here.
            log.Debug("Logout: Basic authentication module is logging out.");

            // remove handlers that might still exist
            if (this.passwordChangeView != null)
            {
                this.passwordChangeView.changePasswordEvent -= ChangePasswordRequested;
                this.passwordChangeView.mandatoryChangePWCancelEvent -= MandatoryChangePasswordCancelled;
            }
        }

        public override bool ChangePassword(LoginSession loginSession)
        {
            // Unlike Login, the Url is set unconditionally, including to a null setting.
            loginSession.Url = settings.LoginServiceUrl;
            bool displayChangePassword = true;

            if (loginSession.RequestPasswordChangeEvent != null)
            {
                string currentPassword = "";
                string newPassword = "";
                displayChangePassword = false;

                log.Debug("ChangePassword: requesting a password change");
                // A handler that leaves displayChangePassword false must supply both passwords,
                // because the change is then attempted without any UI.
                loginSession.RequestPasswordChangeEvent(loginSession, loginSession.UserId, ref currentPassword, ref newPassword, ref displayChangePassword);

                if (!displayChangePassword)
                {
                    // Complete authentication using credentials is possible
                    // don't bring up the UI
                    log.Debug("ChangePassword: changing password");
                    try
                    {
                        bool changeResult = loginSession.ChangePasswordUsingCredentials(currentPassword, newPassword);
                        if (changeResult)
                        {
                            log.Debug("ChangePassword: password change successful");
                        }
                        else
                        {
                            log.Error("ChangePassword: password change failed");
                        }
                    }
                    catch (Exception e)
                    {
                        string msg = "ChangePassword: could not change password: " + e.Message;
                        log.Error(msg);
                    }
                    // The result comes from session.PasswordChanged, not changeResult, so a false
                    // return and an exception both report whatever state the session holds.
                    return loginSession.PasswordChanged;
                }
            }

            // In the "client-independent password aging" feature, the client could be involked from the recovery scenario:
            // 1. password expired. Actually, in this case login has been finished, so here only Request access.
            // 2. user limit reached.
            bool changeMandatory = loginSession.MandatoryPasswordChange;
            string message = "";
            if (changeMandatory)
            {
                log.Debug("ChangePassword: password change is mandatory");
                message = LR.GetString("LR_PASSWORD_NO_LONGER_VALID");
            }

            // set up for a display of the change password view.
            log.Debug("ChangePassword: preparing password change view");

            // prepare the password change UI
            if (!PreparePasswordChangeView(changeMandatory, message))
            {
                log.Error("ChangePassword: PreparePasswordChangeView returned false");
                return (false);
            }

            // show the UI
            log.Debug("ChangePassword: showing password change dialog");
            // Modal; ChangePasswordRequested closes it only after a successful change and
            // otherwise leaves it open for another try.
            passwordChangeView.ShowDialog();

            // remove handlers that might still exist
            this.passwordChangeView.changePasswordEvent -= ChangePasswordRequested;
            this.passwordChangeView.mandatoryChangePWCancelEvent -= MandatoryChangePasswordCancelled;

            return loginSession.PasswordChanged;
        }

        /// <summary>
        /// Replaces any existing login controller, loads the server's login message and domain list
        /// into the new one, then initializes it and subscribes LoginRequested.
        /// </summary>
        private bool PrepareLoginController()
        {
            log.Debug("PrepareLoginController: preparing login controller");

            // caution: call this wrapper method instead of calling LoginSession.GetDefaultSession directly
            LoginSession session = ZenlaDex.Framework.LoginSessionManager.GetDefaultSession();

            // say goodbye to the old login controller (in case there was one before)
            ClearLoginController();

            loginController = new LoginController(MainEventAggregator.Instance);

            string errorMsg = null;

            try
            {
                if (settings.LoginServiceUrl == null)
                {
                    errorMsg = LR.GetString("LR_NO_APP_SERVER_CONFIGURED");
                }
                else
                {
                    // Reading these can throw SoapProxyBaseException; the catches below turn that
                    // into a user-facing message.
                    loginController.LoginMessage = session.LoginMessage;
                    loginController.LoginDomains = session.Domains;
                }
            }
            catch (SoapProxyBaseException e)
            {
                if (e.ExceptionType == SoapProxyBaseException.ExceptionTypes.TrustFailure)
                {
                    errorMsg = LR.GetString("LR_SERVER_ERROR") + "." + Environment.NewLine + LR.GetString("LR_TRUST_FAILURE");
                }
                else
                {
                    errorMsg = LR.GetString("LR_LOGIN_SERVER_NOT_FOUND");
                }
            }
            catch (Exception x)
            {
                errorMsg = LR.GetString("LR_LOGIN_SERVER_NOT_FOUND");
                log.Error("PrepareLoginController: invalid application server", x);
            }

            if (errorMsg != null)
            {
                // The error is shown twice: in a modal box now and as the form's login message
                // once it opens.
                loginController.LoginMessage = errorMsg;
                GenericDialog.Show(null, errorMsg, LR.GetString("LR_SERVER_ERROR"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Hand);
            }

            // Initialize copies LoginMessage and LoginDomains into the authentication view and
            // creates LoginForm, so it must run after they are set and before the two lines below.
            loginController.Initialize();
            loginController.loginEvent += LoginRequested;
            loginController.LoginForm.Cursor = Cursors.Default;

            return (true);
        }

        /// <summary>
        /// Builds a new change-password view for the default session's user and wires its events.
        /// The result of the view's Initialize becomes the return value.
        /// </summary>
        private bool PreparePasswordChangeView(bool changeMandatory, string message)
        {
            // caution: call this wrapper method instead of calling LoginSession.GetDefaultSession directly
            LoginSession session = ZenlaDex.Framework.LoginSessionManager.GetDefaultSession();

            // create the change password view
            log.Debug("PreparePasswordChangeView: creating password change view");

            passwordChangeView = new ChangePasswordView();

            passwordChangeView.changePasswordEvent += ChangePasswordRequested;
            passwordChangeView.mandatoryChangePWCancelEvent += MandatoryChangePasswordCancelled; 

            passwordChangeView.UserId = session.UserId;
            passwordChangeView.UserName = session.UserName;
            passwordChangeView.MustChangePW = changeMandatory;
            passwordChangeView.ChangePWMessage = message;

            return passwordChangeView.Initialize();
        }

        /// <summary>
        /// Safe to call when nothing exists; ShutDown closes the form and releases its views.
        /// </summary>
        private void ClearLoginController()
        {
            log.Debug("ClearLoginController: clearing the login controller");
            if (loginController != null)
            {
                loginController.ShutDown();
                loginController = null;
            }
        }

        /// <summary>
        /// endLogin starts false. It becomes true only after a successful role-switching login, or
        /// after a successful login with an obtained license, which closes the form.
        /// </summary>
        private void LoginRequested(object sender, string userID, string password, string domain, ref bool endLogin)
        {
            // caution: call this wrapper method instead of calling LoginSession.GetDefaultSession directly
            LoginSession session = ZenlaDex.Framework.LoginSessionManager.GetDefaultSession();
            endLogin = false;

            log.Debug("LoginRequested: attempting to authenticate");

            try
            {
                session.Domain = domain;
                session.SetCredentials(userID, password);
                // If LoginUser fails, control falls through to the mandatory-change and
                // LoginResult checks below instead of returning.
                if (session.LoginInitialization.IsRoleSwitchingEnabled)
                {
                    if (roleSwitchingController.LoginUser())
                    {
                        endLogin = true;
                        return;
                    }
                }
                else
                {
                    ClientPerformanceLogger.InitializeBegin(new Timestamp());
                    ClientPerformanceLogger.LoginStep(new Timestamp(), "LoginUsingCredentials");
                    session.LoginUsingCredentials();
                }
            }
            catch (Exception e)
            {
                string msg = "LoginRequested: could not login: " + e.Message;
                log.Error(msg);
            }

            // The server demands a new password first: the mandatory change, then the login with the new one.
            if (session.MandatoryPasswordChange && ChangePassword(session))
            {
                // The retry passes session.Password rather than the typed password, so it uses
                // whatever the session holds after the change. The recursion repeats for as long
                // as the server still demands a change and ChangePassword succeeds.
                LoginRequested(sender, userID, session.Password, domain, ref endLogin);
                return;
            }

            if (session.LoginResult != null && session.LoginResult.Status == AuthenticationStatus.Success)
            {
                // A correct password without a license leaves the form open; the authentication
                // view reports the license problem.
                if (session.LicenseCheckoutStatus != LicenseCheckoutStatusType.LicenseObtained)
                {
                    log.Error("LoginRequested: could not obtain a license");
                    loginController.HandleLicenseNotObtained();
                }
                else
                {
                    log.Debug("LoginRequested: login successful and license obtained");
                    endLogin = true;
                }
            }
            else
            {
                log.Error("LoginRequested: login failed");
                // The user id is passed so the view can report the failure for the account that
                // was tried.
                loginController.HandleLoginFailure(userID);
            }
            // Reached on every non-returning path; the early returns above skip it, although a
            // recursive call logs it itself.
            ClientPerformanceLogger.LoginEnd(new Timestamp());
        }

        /// <summary>
        /// Handles a submission from the change-password view: it attempts the change with the
        /// default session and then either closes the view or tells it the change failed.
        /// </summary>
        private void ChangePasswordRequested(object sender, string currentPassword, string newPassword)
        {
            // caution: call this wrapper method instead of calling LoginSession.GetDefaultSession directly
            LoginSession session = ZenlaDex.Framework.LoginSessionManager.GetDefaultSession();
            log.Debug("ChangePasswordRequested: attempting to change the password");

            try
            {
                // The session's password is set to the typed current password before the change
                // call, so the change is attempted with the credentials just entered.
                session.SetCredentials(session.UserId, currentPassword);
                bool changeResult = session.ChangePasswordUsingCredentials(currentPassword, newPassword);
                if (changeResult)
                {
                    log.Debug("ChangePasswordRequested: password change successful");
                }
                else
                {
                    log.Error("ChangePasswordRequested: password change failed");
                }
            }
            catch (Exception e)
            {
                string msg = "ChangePasswordRequested: change password failed: " + e.Message;
                log.Error(msg);
            }

            if (session.PasswordChanged)
            {
                // Closing the view ends the ShowDialog call in ChangePassword, which then returns
                // true.
                passwordChangeView.Close();
            }
            else
            {
                passwordChangeView.HandleFailedPasswordChange();
            }
        }

        /// <summary>
        /// Only acts when a login form exists, that is, when the mandatory change was triggered by
        /// LoginRequested during the dialog. The cancellation is then shown as a login failure for
        /// the session's user.
        /// </summary>
        private void MandatoryChangePasswordCancelled()
        {
            // caution: call this wrapper method instead of calling LoginSession.GetDefaultSession directly
            LoginSession session = ZenlaDex.Framework.LoginSessionManager.GetDefaultSession();

            if (loginController == null)
            {
                return;
            }

            log.Debug("MandatoryChangePasswordCancelled: mandatory password change was cancelled");
            loginController.HandleLoginFailure(session.UserId);
        }
    }
}
