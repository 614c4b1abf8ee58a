using System;
using System.Threading;
using System.Windows.Forms;

using ZenlaDex.Framework;
using ZenlaDex.Pacs.Application.ApplicationStates;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Pacs.Application
{
    /// <summary>
    /// The client application as the start class (059) or a host (057) creates it: it holds the
    /// settings given on the command line or by the host and runs them through the state that
    /// ApplicationConfiguration.ApplicationState asks for (main, URL, embedded or remote).
    /// </summary>
    public class ImpaxClientApplication : IEmbeddedImpaxClientApplication
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.Pacs.Application.ImpaxClientApplication");

        /// <summary>
        /// Raised when the login asks the host for credentials.
        /// </summary>
        public delegate void CredentialsRequestedEvent(object sender, ref string userID, ref string password, ref string domain, ref bool performModalRequest);

        /// <summary>
        /// Raised when the login asks the host for a new password.
        /// </summary>
        public delegate void PasswordChangeRequestedEvent(object sender, string userID, ref string oldPassword, ref string newPassword, ref bool performModalRequest);

        private event CredentialsRequestedEvent credentialsRequestedEvent;
        private event PasswordChangeRequestedEvent passwordChangeRequestedEvent;

        private const string InstanceMutexName = "ImpaxClientApplication.Instance";
        private static Mutex instanceMutex;

        private ImpaxClientApplicationState applicationState;

        public ApplicationController ApplicationController { get; set; }

        public string AppConfigPath { get; set; }
        public bool RestartApplication { get; set; }
        public bool ShutDownApplication { get; set; }
        public bool FlashApplication { get; set; }

        public string UserID { get; set; }
        public string Password { get; set; }
        public string Domain { get; set; }
        public bool SwitchRoles { get; set; }

        public string LogLevel { get; set; }
        public string ServerName { get; set; }
        public string ImageRepresentation { get; set; }
        public string LicenseType { get; set; }

        public int DisplayMonitor { get; set; }
        public bool ForceDisplayOnScreenSpecified { get; set; }
        public int DisplayWidth { get; set; }
        public int DisplayHeight { get; set; }
        public int ShowListOnWhichScreen { get; set; }
        public int ShowDisplayOnWhichScreen { get; set; }
        public int NumMonitorsForDisplay { get; set; }

        public WorkListContents InitialWorkList { get; set; }

        /// <summary>
        /// Control in which an embedding host wants the display drawn.
        /// </summary>
        public Control DisplayContainer { get; set; }

        public string Ticket
        {
            get { return LoginSessionManager.GetDefaultSession().AuthenticationTicket; }
        }

        public string TicketID
        {
            get { return LoginSessionManager.GetDefaultSession().AuthenticationTicketId; }
        }

        /// <summary>
        /// Picks the run state and initializes it. A second start of the program while another one
        /// runs hands its arguments to the first (remote state).
        /// </summary>
        public bool Initialize()
        {
            ApplicationConfiguration.ApplicationStates state = ApplicationConfiguration.ApplicationState;

            if (state != ApplicationConfiguration.ApplicationStates.EmbeddedEprIntegrationState && !RestartApplication && IsAnotherInstanceRunning())
            {
                log.Debug("Initialize: another instance is running, handing the arguments to it");
                state = ApplicationConfiguration.ApplicationStates.RemoteState;
                FlashApplication = InitialWorkList == null;
            }

            applicationState = ImpaxClientApplicationStateFactory.CreateApplicationState(this, state);
            if (applicationState == null)
            {
                log.Error("Initialize: no application state for " + state);
                return false;
            }

            return applicationState.Initialize();
        }

        public RunState RunApplication()
        {
            if (applicationState == null)
            {
                log.Error("RunApplication: application not initialized");
                return RunState.NotInitialized;
            }

            return applicationState.RunApplication();
        }

        public void ShutDown()
        {
            if (applicationState != null)
            {
                applicationState.ShutDown();
            }
        }

        public void AddToDisplayList(WorkListContents workListContents, bool clearExistingDisplayList)
        {
            if (applicationState == null)
            {
                log.Error("AddToDisplayList: application not initialized");
                return;
            }

            applicationState.AddToDisplayList(workListContents, clearExistingDisplayList);
        }

        public void SetLicenseType(string licenseType)
        {
            LicenseType = licenseType;
        }

        public void SetServerName(string serverName)
        {
            ServerName = serverName;
        }

        public void SetImageRepresentation(string imageRepresentation)
        {
            ImageRepresentation = imageRepresentation;
        }

        /// <summary>
        /// Takes over the login session another instance exported.
        /// </summary>
        public void SetDefaultSession(string session)
        {
            LoginSessionManager.ImportSession(session);
        }

        public void SetLogLevel(string logLevel)
        {
            LogLevel = logLevel;
            UpdateLogLevel();
        }

        public void SetImageViewerLogLevel(string logLevel)
        {
            if (ApplicationController != null)
            {
                ApplicationController.SetDisplayLogLevel(logLevel);
            }
        }

        /// <summary>
        /// Requests the licence named by LicenseType; false when none is named or it is not granted.
        /// </summary>
        public bool UpdateLicenseType()
        {
            if (ApplicationController == null || string.IsNullOrEmpty(LicenseType))
            {
                return false;
            }

            return ApplicationController.SetDisplayLicenseType(LicenseType);
        }

        public void UpdateLogLevel()
        {
            if (ApplicationController != null && !string.IsNullOrEmpty(LogLevel))
            {
                ApplicationController.SetClientLogLevel(LogLevel);
            }
        }

        public void UpdateImageRepresentation()
        {
            if (ApplicationController != null && !string.IsNullOrEmpty(ImageRepresentation))
            {
                ApplicationController.SetDisplayImageRepresentation(ImageRepresentation);
            }
        }

        /// <summary>
        /// Logs in with a ticket the host already holds.
        /// </summary>
        public void SetAuthenticationTicket(string ticket, string ticketID)
        {
            LoginSessionManager.CreateDefaultSessionFromTicket(ticket, ticketID);
        }

        public void AddCredentialsRequestedEventHandler(CredentialsRequestedEvent eventHandler)
        {
            credentialsRequestedEvent += eventHandler;
        }

        public void RemoveCredentialsRequestedEventHandler(CredentialsRequestedEvent eventHandler)
        {
            credentialsRequestedEvent -= eventHandler;
        }

        public void AddPasswordChangeRequestedEventHandler(PasswordChangeRequestedEvent eventHandler)
        {
            passwordChangeRequestedEvent += eventHandler;
        }

        public void RemovePasswordChangeRequestedEventHandler(PasswordChangeRequestedEvent eventHandler)
        {
            passwordChangeRequestedEvent -= eventHandler;
        }

        /// <summary>
        /// Asks the host for credentials (embedded state).
        /// </summary>
        public void CredentialsRequested(ref string userID, ref string password, ref string domain, ref bool performModalRequest)
        {
            CredentialsRequestedEvent handler = credentialsRequestedEvent;
            if (handler != null)
            {
                handler(this, ref userID, ref password, ref domain, ref performModalRequest);
            }
        }

        /// <summary>
        /// Asks the host for a new password (embedded state).
        /// </summary>
        public void PasswordChangeRequested(string userID, ref string oldPassword, ref string newPassword, ref bool performModalRequest)
        {
            PasswordChangeRequestedEvent handler = passwordChangeRequestedEvent;
            if (handler != null)
            {
                handler(this, userID, ref oldPassword, ref newPassword, ref performModalRequest);
            }
        }

        /// <summary>
        /// The first instance holds a named mutex for its lifetime; a later start finds it taken.
        /// </summary>
        private static bool IsAnotherInstanceRunning()
        {
            if (instanceMutex == null)
            {
                bool createdNew;
                instanceMutex = new Mutex(true, InstanceMutexName, out createdNew);
                if (!createdNew)
                {
                    instanceMutex.Close();
                    instanceMutex = null;
                    return true;
                }
            }
            return false;
        }
    }
}
