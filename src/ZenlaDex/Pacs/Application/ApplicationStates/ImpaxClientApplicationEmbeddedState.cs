namespace ZenlaDex.Pacs.Application.ApplicationStates
{
    using System;
    using System.Windows.Forms;
    using ZenlaDex.Framework;
    using ZenlaDex.Pacs.Framework;
    
    /// <summary>
    /// This class handles the ImpaxClientApplication when it is embedded inside another application.
    /// External applications require this implementation to be able to control the ImpaxClientApplication lifetime
    /// </summary>
    internal class ImpaxClientApplicationEmbeddedState : ImpaxClientApplicationState
    {
        readonly ApplicationGuiConfiguration.NumberOfMonitorsForImageDisplayChangeEvent numberOfDisplayMonitorsChangeEventHandler;

        /// <summary>
        /// Create an instance of the embedded state for the ImpaxClientApplication.
        /// </summary>
        /// <param name="impaxClientApplication">ImpaxClientApplication instance that will execute with the state's behvaior</param>
        public ImpaxClientApplicationEmbeddedState(ImpaxClientApplication impaxClientApplication)
            : base(impaxClientApplication)
        {
            this.numberOfDisplayMonitorsChangeEventHandler = this.NumberOfMonitorsForImageDisplayChanged;
        }

        #region ImpaxClientApplicationState Implementation

        /// <summary>
        /// Initializes the ImpaxClientApplication Host State in an embedded mode
        /// </summary>
        /// <returns>True if application is initialized, false otherwise</returns>
        public override bool Initialize()
        {
            ImpaxClientApplication app = this.ClientApplication;

            app.ApplicationController = new ApplicationController
            {
                ShowTextAreaButton = false,
            };

            log.Debug("Initialize(): Initializing the application controller");
            bool success = this.ClientApplication.ApplicationController.Initialize();
            if (!success)
            {
                log.Error("Initialize(): Failure to initialize the application controller");
                return false;
            }
            LoginSession session = LoginSessionManager.GetDefaultSession();
            session.credentialsRequestedEvent += new LoginSession.CredentialsRequestedEvent(this.CredentialsRequested);
            session.passwordChangeRequestedEvent += new LoginSession.PasswordChangeRequestedEvent(this.PasswordChangeRequested);

            return true;
        }

        /// <summary>
        /// Verifies the state of the main application controller and runs basic setup tasks in preparation for embedding
        /// </summary>
        /// <returns>True if setup succeeded, false otherwise</returns>
        public override bool PrepareApplication()
        {
            log.Debug("PrepareApplication(): Preparing the application controller...");
            this.ClientApplication.ApplicationController.DisplayContainer = this.ClientApplication.DisplayContainer;
            this.ClientApplication.ApplicationController.ShowProgressView = false;

            ApplicationGuiConfiguration.numberOfMonitorsForImageDisplayChangeEvent += this.numberOfDisplayMonitorsChangeEventHandler;
            
            log.Debug("PrepareApplication(): Preparing the application controller...");
            this.ClientApplication.ApplicationController.PrepareApplication();

            if (!LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.VIEW_STUDIES"))
            {
                log.Error(string.Format("{0} Athentication failed, user cannot view studies.", "PrepareApplication(): "));
                return false; // user can't view studies
            }

            // check that mainwindow is not null and if so, prevent it from showing itself w/ opacity = 0
            if (this.ClientApplication.ApplicationController.MainWindow != null)
            {
                this.ClientApplication.ApplicationController.MainWindow.Opacity = 0;
                this.ClientApplication.ApplicationController.MainWindow.ShowInTaskbar = false;
            }
            return true;
        }

        /// <summary>
        /// Authenticates the user, validates the license and starts the embedded application.
        /// </summary>
        /// <returns>RunState constant denoting the state of the application after starting</returns>
        public override RunState RunApplication()
        {
            if (this.ClientApplication.ApplicationController == null)
            {
                // Application is not fully setup
                log.Error("RunApplication(): Invalid application controller");
                return RunState.ProgramException;
            }
            log.Debug("RunApplication(): Requesting user authentication...");
            if (!this.AuthenticateUser())
            {
                log.Error("RunApplication(): Unable to authenticate the user...");
                return RunState.LoginFailed;
            }

            if (!ClientApplication.UpdateLicenseType())
            {
                log.Debug(string.Format("RunApplication(): UpdateLicenseType() returned false with: {0}", ClientApplication.LicenseType));
            }
            if (!LicenseManager.IsCurrentLicenseValid())
            {
                log.Error("RunApplication(): Unable to aquire any valid license...");
                return RunState.InvalidLicense;
            }
            this.StartApplication();

            return this.CurrentRunState;
        }

        /// <summary>
        /// Gracefully shutdown the Impax client application host state
        /// </summary>
        public override void ShutDown()
        {
            // remove the event handler added in PrepareApplication
            ApplicationGuiConfiguration.numberOfMonitorsForImageDisplayChangeEvent -= this.numberOfDisplayMonitorsChangeEventHandler;

            LoginSession session = LoginSessionManager.GetDefaultSession();
            session.credentialsRequestedEvent -= new LoginSession.CredentialsRequestedEvent(this.CredentialsRequested);
            session.passwordChangeRequestedEvent -= new LoginSession.PasswordChangeRequestedEvent(this.PasswordChangeRequested);

            if (this.ClientApplication.ApplicationController != null)
            {
                log.Debug("ShutDown(): Ending user's session...");
                this.ClientApplication.ApplicationController.ShutDownSession(true);

                log.Debug("ShutDown(): Completely shutting down the application controller...");
                ClientApplication.ApplicationController.ShutDown();
                this.ClientApplication.ApplicationController = null;
            }
            StopApplication();
        }

        private bool AuthenticateUser()
        {
            if (this.ClientApplication.ApplicationController == null)
            {
                log.Error("AuthenticateUser(): Invalid state, unable to continue");
                StopApplication();
                return false;
            }

            LoginSession session = LoginSessionManager.GetDefaultSession();

            log.Debug("AuthenticateUser():  LoginSession is valid = " + session.IsValid().ToString() +
                          "; LoginSession is expired = " + session.IsExpired().ToString() +
                          "; calling login = " + Convert.ToString(!session.IsValid() || session.IsExpired()));

            if (!session.IsValid() || session.IsExpired())
            {
                log.Debug("AuthenticateUser(): calling login");
                session.Login();
            }

            if (session.LoginResult == null || session.LoginResult.Status != ZenlaDex.User.Security.Data.AuthenticationStatus.Success)
            {
                log.Debug("AuthenticateUser(): Authentication not successful");
                return false;
            }

            System.Security.Principal.IPrincipal principal = System.Threading.Thread.CurrentPrincipal;
            ZenlaDex.Security.Client.QuatenexWindowsPrincipal wprincipal = principal as ZenlaDex.Security.Client.QuatenexWindowsPrincipal;
            if (wprincipal != null)
            {
                wprincipal.Session = session;
            }

            if (session.LoginResult.ValidPasswordDaysSpecified)
            {
                ClientApplication.ApplicationController.LoggedInUserDaysToPasswordExpire = session.LoginResult.ValidPasswordDays;
            }
            else
            {
                ClientApplication.ApplicationController.LoggedInUserDaysToPasswordExpire = -1; // Expired(0) and Never(-1) are different
            }

            ClientApplication.ApplicationController.LoggedInUserFailedLoginsCount = session.LoginResult.BadPasswordCount;

            ClientApplication.ApplicationController.LoggedInUserName = session.LoginResult.Name;
            ClientApplication.ApplicationController.Services = session.EnterpriseUrls;

            ClientApplication.ApplicationController.LoggedInUserId = LoginSessionManager.GetDefaultSession().UserId;
            ClientApplication.ApplicationController.LoggedInUserPassword = LoginSessionManager.GetDefaultSession().Password;
            ClientApplication.ApplicationController.UserDn = LoginSessionManager.GetDefaultSession().LoginResult.ProfileDn;
            return true;
        }

        /// <summary>
        /// Prepares and shows the embedded application, then adds the initial worklist to the display.
        /// </summary>
        private void StartApplication()
        {
            if (this.ClientApplication.ApplicationController == null)
            {
                // Application is not fully setup
                log.Error("StartApplication(): Invalid state, unable to continue");
                StopApplication();
                return;
            }

            log.Debug("StartApplication(): Preparing the main application...");
            if (!this.PrepareApplication())
            {
                log.Error("StartApplication(): Failed to prepare the application controller");
                StopApplication();
                return;
            }

            log.Debug("StartApplication(): Showing the main application...");
            if (!this.ClientApplication.ApplicationController.ShowApplication(false, true, false))
            {
                log.Error("StartApplication(): Unable to show the application");
                StopApplication();
                return;
            }

            this.ClientApplication.UpdateLogLevel();
            this.ClientApplication.UpdateImageRepresentation();

            if (ClientApplication.InitialWorkList != null)
            {
                log.Debug("StartApplication(): Adding initial worklist to display now...");
                AddToDisplayList(ClientApplication.InitialWorkList, false);
            }
            this.CurrentRunState = RunState.Success;
        }

        private void StopApplication()
        {
            this.CurrentRunState = RunState.NotInitialized;
            LoginSession session = LoginSessionManager.GetDefaultSession();
            if (session.IsValid())
            {
                session.Logout();
            }
        }

        private void CredentialsRequested(object sender, ref string userID, ref string password, ref string domain, ref bool performModalRequest, out bool switchRoles)
        {
            performModalRequest = false;
            switchRoles = false;
            ClientApplication.CredentialsRequested(ref userID, ref password, ref domain, ref performModalRequest);
        }

        private void PasswordChangeRequested(object sender, string userID, ref string oldPassword, ref string newPassword, ref bool performModalRequest)
        {
            performModalRequest = false; // We don't show the dialog to sso or active directory authenticated users
            ClientApplication.PasswordChangeRequested(userID, ref oldPassword, ref newPassword, ref performModalRequest);
        }

        private void NumberOfMonitorsForImageDisplayChanged(object sender, ref int proposedNumberOfMonitors)
        {
            int maximumSupportedMonitorsRequested = this.ClientApplication.NumMonitorsForDisplay;
            int installedMonitors = SystemInformation.MonitorCount;

            if (maximumSupportedMonitorsRequested > 0 && installedMonitors >= maximumSupportedMonitorsRequested)
            {
                // if the maximum supported monitors requested is greater than 0 and there are enough installed monitors
                // to support it, then set the image monitors to whatever is requested - do not use more monitors, however
                // as we may suddenly want to launch impax-client with one of those monitors.
                proposedNumberOfMonitors = maximumSupportedMonitorsRequested;
            }
        }
        #endregion
    }
}
