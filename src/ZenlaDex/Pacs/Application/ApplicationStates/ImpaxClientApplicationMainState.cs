/*
 * Runs the client as a stand-alone desktop application, with an outer loop that logs the user in,
 * shows the main window and runs the WinForms message loop until the window closes or the
 * application is stopped. The flag allowApplicationToRun is the state shared by the loop, the
 * window-closed handler and StopApplication: it decides whether the loop starts the application
 * again, launches a new process, or ends. Initialize must run before RunApplication so that the
 * controller exists. ShutDown stops the session and message loop before it shuts the controller
 * down and disposes the update restarter.
 */
namespace ZenlaDex.Pacs.Application.ApplicationStates
{
    using System;
    using ZenlaDex.Framework;
    using ZenlaDex.Pacs.Framework;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Diagnostics;
    using System.Configuration;
    using System.Windows.Forms;
    using log4net;
    using ZenlaDex.Pacs.Instrumentation;
    using System.Security.Principal;
    using ZenlaDex.Security.Client;
    using System.Threading;
    using System.Security.Authentication;

    /// <summary>
    /// This class handles the ImpaxClientApplication when it is running in full application mode (i.e. stand alone mode)
    /// </summary>
    internal class ImpaxClientApplicationMainState : ImpaxClientApplicationState
    {
        /// <summary>
        /// Key read from the appSettings section of the application configuration file in the
        /// constructor.
        /// </summary>
        private const string appConfigSettingCloseOnLogout = "closeOnLogout";

        /// <summary>
        /// Cleared by StopApplication, by exceptions out of the message loop and by
        /// OnApplicationClosed when running should not continue. After each message loop ends,
        /// RunApplication reads it to decide whether to start again.
        /// </summary>
        private bool allowApplicationToRun = false;
        /// <summary>
        /// Created at most once by Initialize, and only when the auto-update timer is not disabled;
        /// disposed and cleared in ShutDown.
        /// </summary>
        private ApplicationUpdateRestarter applicationUpdateRestarter;
        /// <summary>
        /// When true, RunApplication leaves its loop after the first message loop ends, ignoring
        /// role and license switches.
        /// </summary>
        private readonly bool closeOnUserLogout;
        /// <summary>
        /// Initializes an instance of the Main Impax Client Application State class
        /// </summary>
        /// <param name="impaxClientApplication">Impax Client Application to be associated with this state</param>
        public ImpaxClientApplicationMainState(ImpaxClientApplication impaxClientApplication)
            : base(impaxClientApplication)
        {
            // Read only once, so changing the setting needs a new instance of this state.
            string closeOnLogoutSetting = ConfigurationManager.AppSettings[appConfigSettingCloseOnLogout];
            if (closeOnLogoutSetting == null)
            {
                // A missing key keeps the application alive across logouts.
                this.closeOnUserLogout = false;
            }
            else
            {
                // The parsed value is written straight into the readonly field through the out
                // argument.
                ZenlaDex.Framework.Utilities.BooleanTryParse(closeOnLogoutSetting, out this.closeOnUserLogout);
            }
        }

        #region ImpaxClientApplicationState Implementation
        /// <summary>
        /// Initializes the ImpaxClientApplication Main State in a stand alone mode
        /// </summary>
        /// <returns>True if application is initialized, false otherwise</returns>
        public override bool Initialize()
        {
            ImpaxClientApplication app = this.ClientApplication;

            // The controller receives the screen placement and display monitor count chosen on the
            // client application before it is initialized.
            app.ApplicationController = new ApplicationController
            {
                ShowListOnWhichScreen = this.ClientApplication.ShowListOnWhichScreen,
                ShowDisplayOnWhichScreen = this.ClientApplication.ShowDisplayOnWhichScreen,
                NumMonitorsForDisplay = this.ClientApplication.NumMonitorsForDisplay
            };

            // The null check keeps repeated calls to Initialize from creating a second restarter.
            if (this.applicationUpdateRestarter == null && !ApplicationConfiguration.Current.DisableAutoUpdateTimer)
            {
                this.applicationUpdateRestarter = new ApplicationUpdateRestarter(this.ClientApplication);
            }

            log.Debug("Initialize(): Initializing the application controller");
            // A failed controller initialization is reported to the caller as false; nothing is
            // rolled back here.
            bool success = this.ClientApplication.ApplicationController.Initialize();
            if (!success)
            {
                log.Error("Initialize(): Failure to initialize the application controller");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs preliminary setup before main application view is shown
        /// </summary>
        /// <returns>True if setup succeeded, false otherwise</returns>
        public override bool PrepareApplication()
        {
            log.Debug("PrepareApplication(): Preparing the application controller...");
            // Runs on every pass of the RunApplication loop, because StartApplication calls it
            // each time the application is started.
            this.ClientApplication.ApplicationController.PrepareApplication();
            // Dereferences MainWindow, so the controller's PrepareApplication must have created
            // it. The handler decides what happens after the window closes.
            this.ClientApplication.ApplicationController.MainWindow.Closed += this.OnApplicationClosed;
            return true;
        }

        /// <summary>
        /// Run the ImpaxClientApplication Main State
        /// </summary>
        /// <returns>RunState constant denoting the state of the application when it finishes executing</returns>
        public override RunState RunApplication()
        {
            // Guards against RunApplication being called before Initialize has created the
            // controller.
            if (this.ClientApplication.ApplicationController == null)
            {
                    log.Error("RunApplication(): Invalid application controller");
                return RunState.ProgramException;
            }
            // Each pass starts the application, runs the message loop until Application.Exit is
            // called, then decides whether to loop again, launch a new process or finish.
            this.allowApplicationToRun = true;
            while (this.allowApplicationToRun)
            {
                log.Debug("RunApplication(): Starting the application...");
                try
                {
                    // Reading the version is informational only; any failure is logged and startup
                    // continues.
                    Assembly executingAssembly = Assembly.GetExecutingAssembly();
                    FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(executingAssembly.Location);
                    wlog.InfoFormat("Impax Client file version: {0}", versionInfo.FileVersion);
                }
                catch (Exception versionException)
                {
                    wlog.Info("Impax Client file version: <unknown>");
                    log.Error("RunApplication(): Unable to obtain the file version of this running instance", versionException);
                }

                // Any result other than Success, such as a cancelled login, ends RunApplication at
                // once with that result.
                RunState startupState = this.StartApplication();
                if (startupState != RunState.Success)
                {
                    log.Error("RunApplication(): Unable to start the application...");
                    return startupState;
                }
                log.Debug("RunApplication(): Starting event loop...");
                // The timestamp is handed to the performance logger to mark the end of startup and
                // disposed right after.
                using (Timestamp t = new Timestamp())
                {
                    ClientPerformanceLogger.InitializeEnd(t);
                }
                try
                {
                    // Without a form argument, Application.Run blocks until Application.Exit is
                    // called, here from StopApplication or OnApplicationClosed.
                    Application.Run();
                }
                catch (System.Runtime.InteropServices.SEHException e)
                {                    
                        // A structured exception from native code ends the loop quietly with a
                        // debug log, so RunApplication still returns Success.
                        log.Debug(e.Message);
                        this.allowApplicationToRun = false;
                }
                catch (Exception ex)
                {
                    // Any other exception clears the flag and is rethrown to the caller after
                    // logging.
                    this.allowApplicationToRun = false;
                        log.Error("RunApplication(): ", ex);
                    throw;
                }
                finally
                {
                        log.Debug("RunApplication(): Event loop ended...");
                }
                // With closeOnLogout set, the loop ends here whatever OnApplicationClosed decided.
                if (this.closeOnUserLogout)
                {
                    allowApplicationToRun = false;
                }
                else if (this.allowApplicationToRun)
                {
                    // A license type switch restarts the application inside this process: the flag
                    // is cleared and the loop runs again. OnApplicationClosed did not log out in
                    // that case, so StartApplication finds a valid session and skips the login.
                    if (this.ClientApplication.ApplicationController.SwitchingLicenseTypes)
                    {
                        this.ClientApplication.ApplicationController.SwitchingLicenseTypes = false;
                    }
                    else
                    {
                        // Any other continuation starts a fresh process, with "-restart" as its
                        // argument unless roles are being switched.
                        string restart = "-restart";
                        if (this.ClientApplication.ApplicationController.SwitchingRoles)
                        {
                            // The dictionary indexer throws if the userId, password or domain key
                            // is absent; the null-coalescing only covers keys present with null
                            // values.
                            Dictionary<string, string> savedRoleSwitchCredentials = this.ClientApplication.ApplicationController.SavedRoleSwitchCredentials;
                            // Each value is UTF-8 encoded and then Base64 encoded, so "true"
                            // becomes "dHJ1ZQ==" and a null user name becomes an empty string.
                            // This keeps commas and colons in the values from breaking the option
                            // list.
                            string switchRoles = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("true"));
                            string encodedUserID = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(savedRoleSwitchCredentials["userId"] ?? ""));
                            string encodedPassword = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(savedRoleSwitchCredentials["password"] ?? ""));
                            string encodedDomain = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(savedRoleSwitchCredentials["domain"] ?? ""));
                            restart = string.Format("-options=switchroles:{0},user:{1},password:{2},domain:{3}", switchRoles, encodedUserID, encodedPassword, encodedDomain);
                        }
                        // If the new process started, this loop ends and this instance exits; if
                        // starting it failed, the loop runs again in this process.
                        allowApplicationToRun = !ReStartImpax(restart);
                        // Set to true only when a new process was launched.
                        this.ClientApplication.ApplicationController.SurpressContextServerShutDown = !allowApplicationToRun;
                    }
                }
            }
            return RunState.Success;
        }
        /// <summary>
        /// Returns true only when Process.Start neither throws nor returns null; every failure is
        /// logged and reported as false.
        /// </summary>
        private bool ReStartImpax(string args)
        {
            try
            {
                log.Debug("ReStartImpax(): Starting impax-client-main.exe");
                if (Process.Start("impax-client-main.exe", args) == null)
                {
                    log.Error("ReStartImpax(): Unable to start a new instance of the impax-client-main.exe process");
                    return false;
                }
            }
            catch (Exception e)
            {
                log.Error("ReStartImpax(): ", e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// This class does not wait for a display list, so if a display list request is received, it will be ignored.
        /// </summary>
        /// <param name="workListContents">work list contents, not used</param>
        /// <param name="clearExistingDisplayList">determines if the current list should be cleared before adding a new item or not, not used</param>
        /// <returns>true</returns>
        public override bool AddToDisplayList(WorkListContents workListContents, bool clearExistingDisplayList)
        {
            // Stand-alone mode has no external caller supplying worklists, so the request is
            // accepted and dropped.
            log.Debug("AddToDisplayList(): Request ignored");
            return true;
        }

        /// <summary>
        /// Gracefully shutdown the Impax client application main state
        /// </summary>
        public override void ShutDown()
        {
            // Logging out and exiting the message loop come before the controller is shut down.
            StopApplication();
            if (ClientApplication.ApplicationController != null)
            {
                ClientApplication.ApplicationController.ShutDown();
            }
            // Cleared even when it was already null, so a later RunApplication returns
            // ProgramException until Initialize runs again.
            this.ClientApplication.ApplicationController = null;

            if (this.applicationUpdateRestarter != null)
            {
                this.applicationUpdateRestarter.Dispose();
                this.applicationUpdateRestarter = null;
            }
        }

        /// <summary>
        /// Repeats login attempts until the login is cancelled or a result other than
        /// MustChangePassword comes with a valid license. Returns false on cancel, on a license
        /// failure where the login module ends the application on logout, or when the final status
        /// is not Success.
        /// </summary>
        private bool AuthenticateUser()
        {
            LoginSession session;
            if (ClientApplication.ApplicationController == null)
            {
                log.Error("AuthenticateUser(): Invalid state, unable to continue");
                StopApplication();
                return false;
            }

            bool unauthorizedUser = true;
            session = LoginSessionManager.GetDefaultSession();

            // Only an AuthenticationController raises loginDialogReady; StartApplication
            // unsubscribes first, so at most one subscription exists across loop passes.
            ZenlaDex.Authentication.AuthenticationController authenticationController = session.LoginModule as ZenlaDex.Authentication.AuthenticationController;

            if (authenticationController != null)
            {
                authenticationController.loginDialogReady += this.authenticationController_loginDialogReady;
            }

            // Attached for the first Login call only, so command-line or role-switch credentials
            // are offered once; later attempts fall back to the modal dialog.
            LoginSession.CredentialsRequestedEvent credentialsRequestedEvent = CredentialsRequested;
            session.credentialsRequestedEvent += credentialsRequestedEvent;

            while (unauthorizedUser)
            {
                // A server name given to the client application overrides the current server from
                // the settings, and is set again before every attempt.
                if (!string.IsNullOrEmpty(ClientApplication.ServerName))
                {
                    session.LoginModule.Settings.AppServer = this.ClientApplication.ServerName;
                }
                else
                {
                    session.LoginModule.Settings.AppServer = lanrovel.ImpaxSettings.CurrentAppServer;
                }

                // A false result from Login is treated as the user cancelling, and authentication
                // stops.
                if (!session.Login())
                {
                    log.Debug("AuthenticateUser(): Authentication cancelled");
                    return false;
                }

                if (credentialsRequestedEvent != null)
                {
                    session.credentialsRequestedEvent -= credentialsRequestedEvent;
                    credentialsRequestedEvent = null;
                }

                // A MustChangePassword result repeats the loop. Every other result, including
                // failures, goes on to the license check, and its status is examined after the
                // loop.
                if (session.LoginResult != null && session.LoginResult.Status != ZenlaDex.User.Security.Data.AuthenticationStatus.MustChangePassword)
                {
                    ClientApplication.ApplicationController.Services = session.EnterpriseUrls;
                    // Web services must point at the session's enterprise URLs before the license
                    // check runs.
                    ApplicationConfiguration.Current.SetupWebServices(session.EnterpriseUrls);

                    if (LicenseManager.IsCurrentLicenseValid())
                    {
                        log.Debug("AuthenticateUser(): Authentication successful, and valid license obtained");
                        ClientApplication.ApplicationController.SetLicenseInfo();
                        unauthorizedUser = false;
                    }
                    else
                    {
                        log.Debug("AuthenticateUser(): Authentication successful, but could not validate any licenses for this user - logging out...");
                        // The session is logged out before the message is shown, so the next pass
                        // starts a clean login.
                        session.Logout();
                        GenericDialog.Show(null, ZenlaDex.LanguageResources.LR.GetString("LR_LICENSE_CURRENTLY_UNAVAILABLE"), ZenlaDex.LanguageResources.LR.GetString("LR_UNABLE_TO_LOGIN"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Exclamation, true);
                        // Stops here only when the login module ends the application on logout;
                        // otherwise the user gets another login attempt.
                        if (!ContinueRunningAfterLogout(session.LoginModule))
                        {
                            return false;
                        }
                    }
                }

                // Don't prefill the login form again after the login has failed.
                this.ClientApplication.UserID = null;
                // Clears the password along with the user and domain so that CredentialsRequested
                // does not supply them again.
                this.ClientApplication.Password = null;
                this.ClientApplication.Domain = null;
            }

            // A result that left the loop with a valid license but without Success, for example a
            // failed login, still fails here.
            if (session.LoginResult.Status != ZenlaDex.User.Security.Data.AuthenticationStatus.Success)
            {
                log.Debug("AuthenticateUser(): Authentication failed, unable to authenticate the user");
                return false;
            }

            // Attaches the session to the thread principal when it is of the client principal
            // type; other principal types are left alone.
            QuatenexWindowsPrincipal wprincipal = Thread.CurrentPrincipal as QuatenexWindowsPrincipal;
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
                // When no day count is given, -1 is stored, so a value of 0 keeps meaning already
                // expired.
                ClientApplication.ApplicationController.LoggedInUserDaysToPasswordExpire = -1; // Expired(0) and Never(-1) are different
            }

            ClientApplication.ApplicationController.LoggedInUserFailedLoginsCount = session.LoginResult.BadPasswordCount;

            ClientApplication.ApplicationController.LoggedInUserName = session.LoginResult.Name;
            ClientApplication.ApplicationController.Services = session.EnterpriseUrls;

            // User ID, password and DN are copied only when the session holds a NetworkCredential;
            // otherwise the Windows user name stands in for the user ID.
            System.Net.NetworkCredential nc = session.Credentials as System.Net.NetworkCredential;
            if (nc != null)
            {
                ClientApplication.ApplicationController.LoggedInUserId = LoginSessionManager.GetDefaultSession().UserId;
                ClientApplication.ApplicationController.LoggedInUserPassword = LoginSessionManager.GetDefaultSession().Password;
                ClientApplication.ApplicationController.UserDn = LoginSessionManager.GetDefaultSession().LoginResult.ProfileDn;
            }
            else
            {
                log.Debug("AuthenticateUser(): Unable to retrieve User ID and Password from credentials");
                ClientApplication.ApplicationController.LoggedInUserId = SystemInformation.UserName;
            }

            return true;
        }

        /// <summary>
        /// Returns Success, LoginFailed or ProgramException, and on Success leaves the window shown
        /// and remote access enabled.
        /// </summary>
        private RunState StartApplication()
        {
            if (this.ClientApplication.ApplicationController == null)
            {
                // Application is not fully setup
                log.Error("StartApplication(): Invalid state, unable to continue");
                return RunState.ProgramException;
            }

            // if the user cancels log in here, we don't want to try to start the app
            this.allowApplicationToRun = true;

            // check authentication
            LoginSession session = LoginSessionManager.GetDefaultSession();

            // A session that is still valid, as after a license type switch, skips the login
            // entirely.
            if (!session.IsValid())
            {
                ZenlaDex.Authentication.AuthenticationController authenticationController = session.LoginModule as ZenlaDex.Authentication.AuthenticationController;

                if (authenticationController != null)
                {
                    // Removes the handler before AuthenticateUser adds it again, so repeated
                    // starts do not stack subscriptions.
                    authenticationController.loginDialogReady -= this.authenticationController_loginDialogReady;
                }

                log.Debug("StartApplication(): Authenticating user...");

                if (!this.AuthenticateUser())
                {
                    return RunState.LoginFailed;
                }
            }

            // The flag was set true above and is only cleared here by StopApplication having run
            // during authentication.
            if (!this.allowApplicationToRun)
            {
                log.Error("StartApplication(): Failed to start up the application...");
                return RunState.ProgramException;
            }
            log.Info("StartApplication(): Login started.");

            log.Debug("StartApplication(): Preparing the main application...");
            // A failure logs out and exits any running message loop before ProgramException is
            // returned.
            if (!this.PrepareApplication())
            {
                log.Error("StartApplication(): Failed to prepare the application controller");
                StopApplication();
                return RunState.ProgramException;
            }

            log.Debug("StartApplication(): Showing the main application...");

            log.Info("StartApplication(): Login completed.");

            if (!this.ClientApplication.ApplicationController.ShowApplication(true, true, true))
            {
                log.Error("StartApplication(): Unable to show the application");
                StopApplication();
                return RunState.ProgramException;
            }

            log.Debug("StartApplication(): Enabling remote application access to this application instance...");
            // Remote access is turned on only after the window has been shown successfully.
            ImpaxClientApplicationRemoteAccess.EnableServerRemoteAccess(this.ClientApplication);

            this.CurrentRunState = RunState.Success;
            log.Debug("StartApplication(): Application now running...");
            return RunState.Success;
        }

        /// <summary>
        /// Fills in credentials for the login module: saved role-switch credentials first, then
        /// credentials given on the command line, otherwise the modal login dialog.
        /// </summary>
        private void CredentialsRequested(object sender, ref string userID, ref string password, ref string domain, ref bool performModalRequest, out bool switchRoles)
        {
            // Defaults to showing the dialog with no role switch unless a branch below supplies
            // credentials.
            performModalRequest = true;
            switchRoles = false;

            if (this.ClientApplication.ApplicationController.SwitchingRoles)
            {
                Dictionary<string, string> savedRoleSwitchCredentials = this.ClientApplication.ApplicationController.SavedRoleSwitchCredentials;
                performModalRequest = false;
                userID = savedRoleSwitchCredentials["userId"];
                password = savedRoleSwitchCredentials["password"];
                domain = savedRoleSwitchCredentials["domain"];
                // The saved values are blanked and SwitchingRoles is cleared, so the saved
                // credentials are used for one login only.
                savedRoleSwitchCredentials["userId"] = "";
                savedRoleSwitchCredentials["password"] = "";
                savedRoleSwitchCredentials["domain"] = "";
                this.ClientApplication.ApplicationController.SavedRoleSwitchCredentials = savedRoleSwitchCredentials;
                this.ClientApplication.ApplicationController.SwitchingRoles = false;
                return;
            }

            // Check for Login Credential Information passed in via -options command-line parameter
            if (!string.IsNullOrEmpty(ClientApplication.Domain) && !string.IsNullOrEmpty(ClientApplication.UserID) && ClientApplication.Password != null)
            {
                domain = ClientApplication.Domain;
                userID = ClientApplication.UserID;
                password = ClientApplication.Password;
                performModalRequest = false;
                switchRoles = ClientApplication.SwitchRoles;
            }
        }

        /// <summary>
        /// Logs out, exits a running message loop, shuts down the background reporting client if
        /// its process is running, and marks the state not initialized with running disallowed.
        /// </summary>
        private void StopApplication()
        {
            LoginSession session = LoginSessionManager.GetDefaultSession();
            if (session.IsValid())
            {
                session.Logout();
            }

            // Application.Exit is only called while a message loop is running, so a stop during
            // startup does not try to exit a loop.
            if (Application.MessageLoop)
            {
                Application.Exit();
            }

            if (ZenlaDex.TextArea.EmbeddedReporting.Controllers.BackgroundReportingServiceClientController.IsProcessRunning)
            {
                ZenlaDex.TextArea.EmbeddedReporting.Controllers.ControllerRegistry.Instance.BackgroundServiceClientController.ShutDown();
            }

            this.allowApplicationToRun = false;
            this.CurrentRunState = RunState.NotInitialized;
        }
        /// <summary>
        /// Runs when the main window closes, and decides through allowApplicationToRun what
        /// RunApplication does once Application.Run returns.
        /// </summary>
        private void OnApplicationClosed(object sender, EventArgs e)
        {
            // Pending window messages are handled before the session is logged out.
            Application.DoEvents();
            LoginSession session = LoginSessionManager.GetDefaultSession();
            // The session survives a license type switch so the restart inside this process can
            // skip login.
            if (session.IsValid() && !this.ClientApplication.ApplicationController.SwitchingLicenseTypes)
            {
                session.Logout();
            }
            // Example: a user closes the window with no switch in progress and a login module set
            // to end the application on logout, so the flag becomes false and RunApplication
            // returns Success after the loop.
            this.allowApplicationToRun = (this.ClientApplication.ApplicationController.SwitchingRoles || this.ClientApplication.ApplicationController.SwitchingLicenseTypes || ContinueRunningAfterLogout(session.LoginModule));
            this.CurrentRunState = RunState.NotInitialized;
            if (Application.MessageLoop)
            {
                Application.Exit();
            }
        }

        /// <summary>
        /// A null login module or null settings count as ending the application, so running only
        /// continues when the settings explicitly keep it alive.
        /// </summary>
        private static bool ContinueRunningAfterLogout(ILogin loginModule)
        {
            // When logout completes, break the event loop (and allow main to terminate), unless the loginModule was configured
            // to continue running after logout.
            return loginModule != null && loginModule.Settings != null && !loginModule.Settings.TerminateApplicationOnLogout;
        }
        /// <summary>
        /// Starts background pre-login work as soon as the login dialog signals that it is ready.
        /// </summary>
        private void authenticationController_loginDialogReady(object sender)
        {
            PreLoginOptimizer.DoPreLoginWorkInBackground();
        }
        #endregion
    }
}
