using System;
using System.Net;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using System.Threading;
using ZenlaDex;
using ZenlaDex.Authentication.Common;
using ZenlaDex.Authentication.RoleSwitching;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Instrumentation;
using ZenlaDex.User.Security.Data;
using JetBrains.Annotations;
using log4net;

namespace ZenlaDex.Authentication
{
    /// <summary>
    /// Login module that uses windows credentials for login
    /// </summary>
    public class AuthenticationControllerWindows : LoginModuleBase
    {
        private static readonly ILog log = LogManager.GetLogger(typeof (AuthenticationControllerWindows));

        private SmartCardDetection smartCardDetection;
        private Thread detectionThread;
        /// <summary>
        /// Determines if the workstation is in the user's normal login domain.
        /// </summary>
        /// <remarks>
        /// if != Quatenex (e.g. off domain), then use domain evaluation service to log in
        /// if == Quatenex (e.g. On domain), then use windows credentials to login.
        /// </remarks>
        private bool UserOutsideDomain { get; set; }
        private X509Certificate selectedCertificate;

        private ForcedLogoutEvent forcedLogoutEvent;
        /// <summary>
        /// An event for the application to know when a force logout is being requested.  Implement it if you need this feature
        /// </summary>
        public override event ForcedLogoutEvent ApplicationForcedLogout
        {
            add { forcedLogoutEvent += value; }
            remove { forcedLogoutEvent -= value; }
        }

        /// <summary>
        /// Use this constructor if using the AuthMan service proxies, as is the case with loading an assembly 
        /// as a plugin.
        /// </summary>
        [UsedImplicitly]
        public AuthenticationControllerWindows()
        {
        }

        /// <summary>
        /// Use this constructor if you want to manually instantiate the authentication controller -
        /// for example, when using it as an assembly reference
        /// </summary>
        public AuthenticationControllerWindows(LoginModuleSettings lms)
        {
            settings = lms;
        }

        private void CardRemovedEvent()
        {
            log.DebugFormat("CardRemovedEvent: Smart card removal detected");

            attemptLogout();
        }

        private void CardFailureEvent()
        {
            log.DebugFormat("CardFailureEvent: Smart card failure detected");

            attemptLogout();
        }

        /// <summary>
        /// Runs on the detection thread, not the UI thread. On domain this does nothing, so card
        /// events are ignored. Off domain it blocks, polling once a second, until a handler is
        /// attached, so a handler that never arrives keeps this thread waiting forever.
        /// </summary>
        private void attemptLogout()
        {
            if (UserOutsideDomain)
            {
                if (forcedLogoutEvent == null)
                {
                    log.DebugFormat("attemptLogout: Failed to detect ApplicationForcedLogout event");
                    //Wait until the event is loaded
                    while (forcedLogoutEvent == null)
                    {
                        Thread.Sleep(1000);
                    }
                }

                log.DebugFormat("attemptLogout: Forcing application logout");
                // Handlers run on the detection thread; a subscriber touching forms must marshal
                // to the UI thread itself.
                forcedLogoutEvent();
            }
        }

        /// <summary>
        /// Logs in the user
        /// </summary>
        /// <param name="loginSession">The log in session to log in with</param>
        public override bool Login(LoginSession loginSession)
        {
            Func<ISmartCardCertificateSelector> certificateSelectorCreator = 
                () => new SmartCardCertificateSelector(SmartCardUtilities.Instance);

            return Login(loginSession, certificateSelectorCreator, SmartCardUtilities.Instance);
        }

        public bool Login(LoginSession loginSession, Func<ISmartCardCertificateSelector> certificateSelectorCreator, 
            ISmartCardUtilities smartCardUtilities)
        {
            log.DebugFormat("Login: logging in with windows authentication");
            Guard.AgainstNull(loginSession, "loginSession");

            ClientPerformanceLogger.LoginBegin(new Timestamp());

            //First try with the online authentication method
            loginSession.Proxy.Url = settings.BasicLoginServiceUrl;
            // Safe credentials are switched on only around the domain check and switched off again
            // before either login path runs.
            settings.SetSafeCredentials = true;

            // Must run before the URL choice below, since UserOutsideDomain decides which service
            // and credentials are used.
            setupUserDomainStatus(loginSession);

            // Clears the initialization fetched for the domain check so the real login starts from
            // a fresh state.
            loginSession.ResetLoginInitialization();
            settings.SetSafeCredentials = false;

            if (UserOutsideDomain)
            {
                log.DebugFormat("Login: Client machine lies outside of the domain.  Using off domain authentication");
                loginSession.Proxy.Url = settings.OffDomainLoginServiceUrl;
                log.DebugFormat("Login: Login URL is: {0}", loginSession.Proxy.Url);

                // Read before the dialog so a cancel can be told apart from having no certificates
                // at all.
                var certificates = smartCardUtilities.MyCertificates;
                log.DebugFormat("Login: Got the certificates from the certificate store.");

                log.DebugFormat("Login: About to show the certificate selector dialog.");
                var certificateSelector = certificateSelectorCreator.Invoke();
                var result = certificateSelector.ShowDialog();

                // Stored in a field so the chosen certificate outlives this call.
                selectedCertificate = certificateSelector.Certificate;

                // Both an OK result and a picked certificate are needed; OK with no certificate
                // falls through as a failed login.
                if (result == System.Windows.Forms.DialogResult.OK && selectedCertificate != null)
                {
                    smartCardUtilities.ShowSplash();
                    try
                    {
                        var webReq = (HttpWebRequest) WebRequest.Create(loginSession.Proxy.Url);
                        ClientPerformanceLogger.LoginStep(new Timestamp(), "LoginWithClientCertificate");
                        loginSession.LoginWithClientCertificate(selectedCertificate, webReq);
                    }
                    finally
                    {
                        smartCardUtilities.StopSplash();
                    }
                    // Restored after the certificate login so later calls go to the basic service
                    // with safe credentials on.
                    loginSession.Proxy.Url = settings.BasicLoginServiceUrl;
                    settings.SetSafeCredentials = true;
                }
                else if (result == System.Windows.Forms.DialogResult.Cancel && certificates == null)
                {
                    //This is a bypass path - Use regular windows authentication since the user
                    //doesn't have access to a smart card certificate
                    return false;
                }
                //do nothing since login failed - user has locked the smart card for example
            }
            else
            {
                log.DebugFormat("Login: Using default windows credentials");
                loginSession.Proxy.Url = settings.LoginServiceUrl;
                // Uses the identity of the running Windows process; no password is ever asked for.
                var cred = CredentialCache.DefaultCredentials;

                if (cred == null)
                {
                    log.ErrorFormat("Login: Unable to obtain default windows credentials");
                    return false;
                }
                loginSession.SetCredentials(cred);

                // With role switching the controller performs the login itself, so
                // LoginUsingCredentials is not called again here.
                if (loginSession.LoginInitialization.IsRoleSwitchingEnabled)
                {
                    log.DebugFormat("Login: Role switching is enabled - attempting role selection");
                    var controller = new RoleSwitchingController(loginSession, new RoleSwitchingForm());
                    controller.Initialize();
                    if (!controller.LoginUser())
                    {
                        return false;
                    }   
                }
                else
                {
                    ClientPerformanceLogger.LoginStep(new Timestamp(), "LoginUsingCredentials");
                    loginSession.LoginUsingCredentials();
                }
            }

            // A null LoginResult counts as failure, which covers paths where no login request was
            // made.
            var success = loginSession.LoginResult != null &&
                            AuthenticationStatus.Success == loginSession.LoginResult.Status;

            log.DebugFormat("Login: finished logging in using default credentials. Login status = {0}", success);

            // Card watching starts only after a successful off-domain login; on domain a card is
            // never required.
            if (success && UserOutsideDomain)
            {
                setupSmartCardDetection();
            }

            ClientPerformanceLogger.LoginEnd(new Timestamp());
            return success;
        }

        /// <summary>
        /// Logs out the user
        /// </summary>
        /// <param name="loginSession">The login session to logout</param>
        public override void Logout(LoginSession loginSession)
        {
            log.DebugFormat("Logout: logging out");
            Guard.AgainstNull(loginSession, "loginSession");
            // Null when no off-domain login has succeeded. This only flags the loop to stop; the
            // thread is not joined and the event handlers stay attached.
            if (smartCardDetection != null)
            {
                smartCardDetection.StopCardDetectionEvents = true;
            }
            log.DebugFormat("Logout: finished logging out");
        }
        
        /// <summary>
        /// Changes the user's password.
        /// </summary>
        /// <param name="loginSession">The login session to change the user's password for</param>
        public override bool ChangePassword(LoginSession loginSession)
        {
            Guard.AgainstNull(loginSession, "loginSession");

            // Password changes are always refused; the session is only checked for null.
            log.Warn("ChangePassword: user is trying to change their windows password.  Please use Ctrl-Alt-Del instead");
            return false;
        }

        /// <summary>
        /// The name of the authentication controller
        /// </summary>
        public override string Name
        {
            // Resolves to this class's full type name, so renaming or moving the class changes the
            // module name.
            get { return MethodInfo.GetCurrentMethod().DeclaringType.FullName; }
        }

        public override string Description
        {
            get { return "Quatenex Windows Login/Authentication Module"; }
        }

        private void setupSmartCardDetection()
        {
            log.DebugFormat("setupSmartCardDetection: Setting up smart card detection");
            // The detector is reused across logins; each call attaches the handlers once and
            // starts another thread, whose loop clears the stop flag set by logout.
            if (smartCardDetection == null)
            {
                smartCardDetection = new SmartCardDetection();
            }
            smartCardDetection.CardRemovedEvent -= CardRemovedEvent;
            smartCardDetection.CardFailureEvent -= CardFailureEvent;
            smartCardDetection.CardRemovedEvent += CardRemovedEvent;
            smartCardDetection.CardFailureEvent += CardFailureEvent;
            // Timeout for the detector, set before the thread starts so the first wait already
            // uses it.
            smartCardDetection.TimeoutValue = 1000;
            detectionThread = new Thread(smartCardDetection.RunCardDetection)
            {
                Name = "SmartCardDetection"
            };
            detectionThread.Start();
        }


        /// <summary>
        /// Compares the domain part of the current account against the session's valid domains and
        /// records the match.
        /// </summary>
        private void setupUserDomainStatus(LoginSession loginSession)
        {
            var wi = WindowsIdentity.GetCurrent();
            char[] separator = { '\\' };
            string fullName = wi.Name;
            string[] split = fullName.Split(separator);
            string localDomain = split[0];

            string[] validDomains = loginSession.Domains;

            foreach (String validDomain in validDomains)
            {
                // Culture-aware, case-insensitive match; the session keeps the spelling from its
                // own list, not the account's.
                if (String.Equals(validDomain, localDomain,
                                  StringComparison.CurrentCultureIgnoreCase))
                {
                    UserOutsideDomain = false;
                    loginSession.Domain = validDomain;
                    return;
                }
            }

            // Also reached when the domain list is empty, so an empty list sends every user down
            // the smart-card path.
            UserOutsideDomain = true;
        }
    }
}
