using System;
using System.Drawing;
using System.Net;
using System.Threading;
using System.Windows.Forms;

using log4net;

using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Licensing.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.Security.Client;
using ZenlaDex.User.Security.Data;

namespace ZenlaDex.Pacs.Application.ApplicationStates
{
    /// <summary>
    /// This class represents the state of this application.
    /// </summary>
    class ImpaxClientApplicationUrlState : ImpaxClientApplicationState
    {
        #region Private Members

        /// <summary>
        /// Our display window
        /// </summary>
        private DisplayWindow displayWindow = null;

        /// <summary>
        /// Handler To NumberOfMonitorsForImageDisplayChanged
        /// </summary>
        private readonly ApplicationGuiConfiguration.NumberOfMonitorsForImageDisplayChangeEvent numberOfDisplayMonitorsChangeEventHandler = null;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="impaxClientApplication">ImpaxClientApplication.</param>
        public ImpaxClientApplicationUrlState(ImpaxClientApplication impaxClientApplication)
            : base( impaxClientApplication )
        {
            numberOfDisplayMonitorsChangeEventHandler = new ApplicationGuiConfiguration.NumberOfMonitorsForImageDisplayChangeEvent(NumberOfMonitorsForImageDisplayChanged);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Initializes all necessary components that are needed by this application.
        /// </summary>
        /// <returns>true when the initialization was successful otherwise false.</returns>
        override public bool Initialize()
        {
            ImpaxClientApplication impaxClientApplication = this.ClientApplication;

            ApplicationController applicationController = new ApplicationController();

            // The text area button added to the url epr integration application is forced to false 
            applicationController.ShowTextAreaButton = false;

            impaxClientApplication.ApplicationController = applicationController;

            log.Debug( "Initialize(): Initializing the application controller" );
            bool success = this.ClientApplication.ApplicationController.Initialize();
            if ( ! success )
            {
                log.Error( "Initialize(): Failure to initialize the application controller" );
                return false;
            }

            return true;
        }

        /// <summary>
        /// Prepare the application.
        /// </summary>
        /// <returns>true if the services are prepared successfully otherwise false.</returns>
        override public bool PrepareApplication()
        {
            // Need to initialize the display window now so we can set the control this application will be rendered on.
            InitializeDisplayWindow();

            // Determine if we need to display the splash screen on a specific screen
            if (0 < ClientApplication.DisplayMonitor)
            {
                // Set the splash screen to the correct screen for display
                ClientApplication.ApplicationController.SetSplashScreenLocation(ClientApplication.DisplayMonitor - 1);
            }

            // A handler is added on every PrepareApplication call and removed once in ShutDown.
            ApplicationGuiConfiguration.numberOfMonitorsForImageDisplayChangeEvent += numberOfDisplayMonitorsChangeEventHandler;
           
            // Prepare the application so we can show it
            log.Debug("PrepareApplication(): Preparing the application controller...");
            ClientApplication.ApplicationController.PrepareApplication();

            // Now we authenticate the user as someone who has access to this application
            if (!LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.VIEW_STUDIES"))
            {
                log.Debug("PrepareApplication(): Authentication failed, user cannot view study");
                return false;
            }

            if (!PrepareDisplayWindow())
            {
                log.Error("PrepareApplication(): Unable to prepare display window");
                return false;
            }

            // Setup a close handler for our application controller
            ClientApplication.ApplicationController.MainWindow.Closed += new EventHandler(OnApplicationClosed);

            // We must hide the application window until we are ready to display it.
            if (ClientApplication.ApplicationController.MainWindow != null)
            {
                // The window is hidden this way, rather than through Visible, so that it keeps its
                // handle and layout until it is shown.
                ClientApplication.ApplicationController.MainWindow.Opacity = 0.0;
                ClientApplication.ApplicationController.MainWindow.ShowInTaskbar = false;
            }

            return true;
        }

        /// <summary>
        /// Runs the URL EPR integration application.
        /// </summary>
        /// <returns>RunState.</returns>
        override public RunState RunApplication()
        {
            if (null == ClientApplication.ApplicationController)
            {
                log.Error("RunApplication(): Invalid application controller");
                return RunState.ProgramException;
            }

            //authenticate the user
            log.Debug("RunApplication(): Requesting user authentication...");
            if (!AuthenticateUser())
            {
                log.Error("RunApplication(): Unable to authenticate the user...");
                return RunState.LoginFailed;
            }

            // A failure to update the licence type is only logged. The validity check below
            // decides whether to continue.
            if (!ClientApplication.UpdateLicenseType())
            {
                log.Debug("RunApplication(): UpdateLicenseType() returned false with: " + ClientApplication.LicenseType);
            }

            // Ensure we have valid licenses before loading the main application
            if (!LicenseManager.IsCurrentLicenseValid())
            {
                log.Error("RunApplication(): Unable to aquire valid license...");

                GenericDialog.Show(null,
                                   LR.GetString("LR_LICENSE_CURRENTLY_UNAVAILABLE"),
                                   LR.GetString("LR_ERROR"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Asterisk);

                return RunState.InvalidLicense;
            }

            //come here to start the application
            log.Debug("RunApplication(): Starting the application...");
            RunState runState = StartApplication();
            if (runState != RunState.Success)
            {
                log.Debug("RunApplication(): Unable to start the application...");
                return runState;
            }

            log.Debug("RunApplication(): Starting event loop...");
            // This call blocks until Application.Exit, which StopApplication calls once the
            // windows close.
            System.Windows.Forms.Application.Run();
            log.Debug("RunApplication(): Event loop ended...");

            return RunState.Success;
        }

        /// <summary>
        /// Shutdown and release all resources used by this application.
        /// </summary>
        override public void ShutDown()
        {
            // The unsubscribe happens first so that configuration changes during teardown do not
            // reach this state.
            ApplicationGuiConfiguration.numberOfMonitorsForImageDisplayChangeEvent -= numberOfDisplayMonitorsChangeEventHandler;
            // stop the application
            StopApplication();

            if (null != ClientApplication.ApplicationController)
            {
                ClientApplication.ApplicationController.ShutDown();
            }
            // The controller reference is cleared even when it was already null, so later calls
            // find no controller.
            ClientApplication.ApplicationController = null;

            if ((displayWindow != null) &&
                (!displayWindow.IsDisposed))
            {
                displayWindow.Dispose();
            }
            displayWindow = null;
        }

        /// <summary>
        /// Add the worklist contents to the display list
        /// </summary>
        /// <param name="workListContents">The worklist contents to display.</param>
        /// <param name="clearExistingDisplayList">Ignored, the existing display list is always cleared.</param>
        /// <returns>The result of adding the contents to the display list.</returns>
        override public bool AddToDisplayList(WorkListContents workListContents, bool clearExistingDisplayList)
        {
            // The clear flag is ignored, so each new worklist always replaces what is currently
            // displayed.
            return base.AddToDisplayList(workListContents, true);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Authenticate the user.
        /// </summary>
        /// <returns>true if authentication is successful otherwise false.</returns>
        private bool AuthenticateUser()
        {
            if (null == ClientApplication.ApplicationController)
            {
                log.Error("AuthenticateUser(): Invalid state, unable to continue");
                this.StopApplication();
                return false;
            }

            LoginSession loginSession = LoginSessionManager.GetDefaultSession();

            bool keepGoing = true;
            LoginSession.CredentialsRequestedEvent loginSessionCredentialsRequestedEvent =
            new LoginSession.CredentialsRequestedEvent(CredentialsRequested);
            loginSession.credentialsRequestedEvent += loginSessionCredentialsRequestedEvent;
            Uri loginUri;
            string loginUrl;
            // The loop repeats only while the result asks for a new password. A null result or a
            // failed Login call ends the method with false.
            while (keepGoing)
            {
                if (!String.IsNullOrEmpty(ClientApplication.ServerName))
                {
                    loginUri = new Uri(loginSession.LoginModule.Settings.LoginServiceUrl);
                    loginUrl = string.Format("{0}://{1}{2}", loginUri.Scheme, ClientApplication.ServerName, loginUri.AbsolutePath);
                    log.DebugFormat("{0}Connecting to the following login url according to the server name provided as a parameter: {1}", "AuthenticateUser(): ", loginUrl);
                    loginSession.LoginModule.Settings.LoginServiceUrl = loginUrl;
                }

                if (!loginSession.Login())
                {
                    log.Debug(String.Format("{0}Authentication cancelled", "AuthenticateUser(): "));
                    loginSession.credentialsRequestedEvent -= loginSessionCredentialsRequestedEvent;
                    GenericDialog.Show(null, LR.GetString("LR_LOGIN_SERVER_NOT_FOUND"), LR.GetString("LR_ERROR"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }

                // The credentials handler is detached after the first Login call, so any repeated
                // login inside the loop prompts the user instead of reusing the command-line
                // credentials.
                if (loginSessionCredentialsRequestedEvent != null)
                {
                    loginSession.credentialsRequestedEvent -= loginSessionCredentialsRequestedEvent;
                    loginSessionCredentialsRequestedEvent = null;
                }
                if (loginSession.LoginResult != null)
                {
                    if (loginSession.LoginResult.Status != AuthenticationStatus.MustChangePassword)
                    {
                        keepGoing = false;
                    }
                }
                else
                {
                    GenericDialog.Show(null, LR.GetString("LR_USER_AUTHENTICATION_FAILED_MESSAGE"),
                                       LR.GetString("LR_ERROR"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
            }

            // Any status other than AuthSuccess fails here, even when the loop ended normally.
            if (loginSession.LoginResult.Status != AuthenticationStatus.Success)
            {
                log.Debug("AuthenticateUser(): Authentication failed, unable to authenticate the user");
                return false;
            }

            // Set the Session property of QuatenexWindowsPrincipal.  This step is being done so that this
            // object remains alive as the current session.
            QuatenexWindowsPrincipal quatenexWindowsPrincipal = Thread.CurrentPrincipal as QuatenexWindowsPrincipal;
            if (quatenexWindowsPrincipal != null)
                quatenexWindowsPrincipal.Session = loginSession;

            if (loginSession.LoginResult.ValidPasswordDaysSpecified)
            {
                ClientApplication.ApplicationController.LoggedInUserDaysToPasswordExpire = loginSession.LoginResult.ValidPasswordDays;
            }
            else
            {
                // -1 marks that the server gave no password-expiry day count.
                ClientApplication.ApplicationController.LoggedInUserDaysToPasswordExpire = -1;
            }
            ClientApplication.ApplicationController.LoggedInUserFailedLoginsCount = loginSession.LoginResult.BadPasswordCount;
            ClientApplication.ApplicationController.LoggedInUserName = loginSession.LoginResult.Name;
            ClientApplication.ApplicationController.Services = loginSession.EnterpriseUrls;

            NetworkCredential networkCredentials = loginSession.Credentials as NetworkCredential;
            if (networkCredentials != null)
            {

                // These values are read back from the default session, which is the same object as
                // loginSession.
                ClientApplication.ApplicationController.LoggedInUserId = LoginSessionManager.GetDefaultSession().UserId;
                ClientApplication.ApplicationController.LoggedInUserPassword = LoginSessionManager.GetDefaultSession().Password;
                ClientApplication.ApplicationController.UserDn = LoginSessionManager.GetDefaultSession().LoginResult.ProfileDn;
            }
            else
            {
                log.Debug("AuthenticateUser(): Unable to retrieve User ID and Password from credentials");
                // Without a network credential, the Windows user name of this process stands in as
                // the user id, and no password or DN is set.
                ClientApplication.ApplicationController.LoggedInUserId = SystemInformation.UserName;
            }



            return true;
        }

        /// <summary>
        /// Start the application.
        /// </summary>
        /// <returns>RunState.</returns>
        private RunState StartApplication()
        {
            if (ClientApplication.ApplicationController == null)
            {
                log.Error("StartApplication(): Invalid state, unable to continue");
                return RunState.ProgramException;
            }

            LoginSession loginSession = LoginSessionManager.GetDefaultSession();

            ClientApplication.ApplicationController.Services = loginSession.EnterpriseUrls;

            // Setup the application before we actually show it to the user.
            log.Debug("StartApplication(): Preparing the main application...");
            // PrepareApplication creates a new display window and subscribes the monitor-count
            // handler again on each call. ShutDown removes one subscription.
            if (!this.PrepareApplication())
            {
                log.Error("StartApplication(): Failed to prepare the application controller");
                StopApplication();
                return RunState.ProgramException;
            }

            // Note that if licensing is not preset the user will be
            // shown the selection UI but the function will return false.
            log.Debug("StartApplication(): Showing the main application...");
            // If this returns false, for example when licensing is not yet set, the application is
            // stopped and the run fails even though selection UI was shown.
            if (!ClientApplication.ApplicationController.ShowApplication(false, true, false))
            {
                log.Error("StartApplication(): Unable to show the application");
                StopApplication();
                return RunState.ProgramException;
            }

            if (displayWindow != null)
            {
                displayWindow.Show();
                // Refresh forces a paint so the window is ready before the display list is filled
                // below.
                displayWindow.Refresh();  // ensure that the display window is ready to display before adding images via the display controller.
            }

            // Ensure that the log level is assigned during URL EPR integration!
            ClientApplication.UpdateLogLevel();
            ClientApplication.UpdateImageRepresentation(); 

            if ( ClientApplication.InitialWorkList != null )
            {
                log.Debug("StartApplication(): Adding initial worklist to display now...");
                // Worklist contents are added only after the windows are shown and the log level
                // and image representation are set.
                this.AddToDisplayList( ClientApplication.InitialWorkList, true ); // add the worklist, clearing any currently-displayed list contents first
            }

            log.Debug( "StartApplication(): Enabling remote application access to this application instance..." );
            // Remote access is enabled last, so remote requests arrive only once the initial
            // worklist has been queued.
            ImpaxClientApplicationRemoteAccess.EnableServerRemoteAccess(ClientApplication);

            // All done
            this.CurrentRunState = RunState.Success;
            log.Debug("StartApplication(): Application now running...");

            return RunState.Success;
        }

        /// <summary>
        /// Stop the application.
        /// </summary>
        private void StopApplication()
        {
            // Logout is skipped when the session is no longer valid, so StopApplication can run
            // more than once, from the close handlers and again from ShutDown.
            LoginSession loginSession = LoginSessionManager.GetDefaultSession();

            if (loginSession.IsValid())
            {
                loginSession.Logout();
            }

            if (System.Windows.Forms.Application.MessageLoop)
            {
                System.Windows.Forms.Application.Exit();
            }

            // CurrentRunState goes back to NotInitialized on every stop, including stops after a
            // failed start.
            this.CurrentRunState = RunState.NotInitialized;

        }

        private void InitializeDisplayWindow()
        {
            log.Debug("InitializeDisplayWindow(): Initializing the display window for URL EPR Integration...");
            this.displayWindow = new DisplayWindow();

            // Assign the display window to our application
            ClientApplication.ApplicationController.DisplayContainer = displayWindow;
        }

        /// <summary>
        /// Prepares the window that URL EPR integration will display data on..
        /// </summary>
        /// <returns>true when successful.</returns>
        private bool PrepareDisplayWindow()
        {
            log.Debug("PrepareDisplayWindow(): Preparing the display window for URL EPR Integration...");

            int displayWidth = ClientApplication.DisplayWidth;
            int displayHeight = ClientApplication.DisplayHeight;
            int imageDisplayMonitor = ClientApplication.DisplayMonitor;
            int numberOfMonitorsForImages;
            bool maximizeOnScreen = true;

            if (null == displayWindow)
            {
                log.Error("PrepareDisplayWindow(): Display window not initialized, unable to prepare display window");
                return false;
            }

            // NOTE: We call this function on the GUI thread (current thread)
            string caption = ApplicationConfiguration.Current.GuiSetup.WindowCaption;

            displayWindow.ClientSize = new Size(displayWidth, displayHeight);
            displayWindow.ControlBox = true;
            displayWindow.FormBorderStyle = FormBorderStyle.Sizable;
            displayWindow.Location = new Point(0, 0);
            displayWindow.MaximizeBox = true;
            displayWindow.MinimizeBox = true;
            displayWindow.Name = caption;
            displayWindow.Text = caption;
            displayWindow.ShowInTaskbar = true;
            displayWindow.StartPosition = FormStartPosition.Manual;
            displayWindow.Visible = false;
            displayWindow.AllowClose = true;

            // Set the display window as the active application window
            Win32Window displayWin32Window = new Win32Window(displayWindow.Handle);
            displayWin32Window.MakeAppWindow();

            //Determine if we need to display the study image browse on a specific screen, or by default screen
            if ((0 >= imageDisplayMonitor) &&
                ((0 >= displayWidth) ||
                 (0 >= displayHeight)))
            {
                //No specific screen and no resolution specified, get the proper setting from the configuration file
                imageDisplayMonitor = ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen;
                numberOfMonitorsForImages = ApplicationConfiguration.Current.GuiSetup.NumberOfMonitorsForImageDisplay;
            }
            else
            {
                //Ensure we set the number of monitors to be 1
                //This ensures the proper height is set in displayWindow.PositionWindow
                numberOfMonitorsForImages = 1;

                if (0 >= imageDisplayMonitor)
                {
                    //No specific screen configured at command prompt, get the screen from the configuration file
                    imageDisplayMonitor = ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen;
                }
                else
                {
                    //The screen configured at command prompt is one-based
                    imageDisplayMonitor--;
                }

                // Both values must be positive to keep the window at the requested size. A width
                // of 1280 with a height of 0 still maximizes on the chosen screen.
                if ((0 < displayWidth) &&
                    (0 < displayHeight))
                {
                    //If the display resolution is also passed in, then we don't
                    //want to maximize the study images on that screen
                    maximizeOnScreen = false;
                }

                // These values are written back to the shared GUI configuration, so later readers
                // of it see the command-line screen and a single monitor, not the values from the
                // configuration file.
                ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen = imageDisplayMonitor;
                ApplicationConfiguration.Current.GuiSetup.NumberOfMonitorsForImageDisplay = numberOfMonitorsForImages;

                // Keep the study list on the same screen and not show the study list
                ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen = imageDisplayMonitor;
            }

            // Now position this window
            this.displayWindow.PositionWindow(imageDisplayMonitor, numberOfMonitorsForImages, maximizeOnScreen);

            Rectangle displayRectangle = this.displayWindow.DisplayRectangle;
            Point windowLocation = this.displayWindow.Location;

            // Set bounds before show to avoid flashing.
            this.displayWindow.SetBounds( displayRectangle.Left, 
                                          displayRectangle.Top, 
                                          displayRectangle.Width, 
                                          displayRectangle.Height );
            //
            // Restore original location if we happened to alter it here (it was messing things
            // up when in 'windowed' mode...Top & Left were based off of client area size rather
            // than 'outside' window size).
            //
            this.displayWindow.Location = windowLocation;

            // Setup a close handler for our Display Window
            this.displayWindow.Closed += new System.EventHandler(OnApplicationClosed);

            return true;
        }

        /// <summary>
        /// Credentials Requested Event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="userID">userID</param>
        /// <param name="password">password</param>
        /// <param name="domain">domain</param>
        /// <param name="performModalRequest">performModalRequest</param>
        private void CredentialsRequested(object sender, ref string userID, ref string password, ref string domain, ref bool performModalRequest, out bool switchRoles)
        {
            performModalRequest = true;

            switchRoles = false;

            // Credentials are supplied without a prompt only when user and domain are non-empty
            // and a password is present, which may be empty. Otherwise performModalRequest stays
            // true and the login module asks the user.
            if (ClientApplication.UserID != null && ClientApplication.Password != null && ClientApplication.Domain != null &&
                ClientApplication.UserID.Length > 0 && ClientApplication.Domain.Length > 0)
            {
                domain = ClientApplication.Domain;
                userID = ClientApplication.UserID;
                password = ClientApplication.Password;

                performModalRequest = false;
            }
        }

        /// <summary>
        /// The main application was closed
        /// </summary>
        /// <param name="sender">object.</param>
        /// <param name="e">EventArgs.</param>
        private void OnApplicationClosed(object sender, EventArgs e)
        {
            ClientApplication.ApplicationController.ShutDownSession(true);
            // Pending messages are processed after the session shuts down and before the event
            // loop is exited, so the shutdown can finish its window work.
            System.Windows.Forms.Application.DoEvents();
            StopApplication(); // cause the event loop that started this application to end
        }

        /// <summary>
        /// Number of Monitors For Image Display Changed Event handler
        /// </summary>
        /// <param name="proposedNumberOfMonitors">Proposed number of monitors</param>
        private void NumberOfMonitorsForImageDisplayChanged(object sender, ref int proposedNumberOfMonitors)
        {
            // The display width and height arguments double as the condition here: when a screen
            // was named on the command line, or both width and height were given, any proposed
            // count becomes 1. The local names do not describe the values read.
            int numberOfCurrentScreens = ClientApplication.DisplayWidth;
            int numberOfMonitorsForImages = ClientApplication.DisplayHeight;
            int imageDisplayMonitor = ClientApplication.DisplayMonitor;

            // If we are using a single monitor, then the number of monitors used for display will always be one!
            if (0 < imageDisplayMonitor || 0 < numberOfCurrentScreens && 0 < numberOfMonitorsForImages)
            {
                // When using a single monitor, we do not want flickering back and forth between the series-list
                // and the image-list. Ensure that the number proposed of monitors is equal to 1!
                proposedNumberOfMonitors = 1;
            }
        }

        #endregion
    }
}
