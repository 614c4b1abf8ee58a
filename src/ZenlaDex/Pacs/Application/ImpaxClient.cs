/*
 * Starts the desktop client process and handles any exception that escapes it. Main checks the
 * operating system and calls StartImpaxClient, which does process-wide setup and then drives one
 * ImpaxClient instance through ParseArguments, InitializeApplication, RunApplication and ShutDown
 * in that order; a failed parse or initialization jumps straight to ShutDown. ParseArguments fills
 * private fields from the ImpaxClientArguments hashtable, and InitializeApplication copies them
 * onto a new ImpaxClientApplication, clearing the stored password afterwards. Exceptions from Main
 * and from both event handlers that the constructor attaches all go to HandleUnhandledException,
 * which logs and reports them, and for terminating ones shows a message box, logs out the default
 * session and exits with -1.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Resources;
using System.Security;
using System.Threading;
using System.Windows.Forms;
using System.Net;
using System.Runtime.InteropServices;

using ZenlaDex;
using ZenlaDex.Configuration.Manager;
using ZenlaDex.Pacs.Instrumentation;
using ZenlaDex.LanguageResources;

using ZenlaDex.Pacs.Framework;
using LR = ZenlaDex.LanguageResources.LR;
using log4net;
using log4net.Config;

namespace ZenlaDex.Pacs.Application
{
    /// <summary>
    /// The main entry point to the application
    /// </summary>
    public sealed class ImpaxClient
    {
        /// <summary>
        /// For the log4net system.  This should be the fully-qualified name of
        /// this class and should always be.  Do not reference or step through configuration
        /// settings in the log4net.config file in an attempt to vary this value.  It will
        /// screw things up in weird ways.  If you want to route or filter the logging output
        /// of this class inject a configuration change at runtime using log4net's
        /// ConfigureAndWatchHandler.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(
            "ZenlaDex.Pacs.Application.ImpaxClient");

        /// <summary>
        /// Passed to the new process that HandleUnhandledException starts. ImpaxClientArguments
        /// looks for "restart" anywhere in the joined command line, ignoring case, so this argument
        /// alone sets the restart flag and skips parsing of every other argument.
        /// </summary>
        private const string RestartArgument = "-restart";

        // Create a control to attach to on a parking window
        private static System.Windows.Forms.Control parkingWindowControl;

        /// <summary>
        /// Created only by InitializeApplication and null until then. RunApplication and ShutDown
        /// check for null because ShutDown also runs after a failed ParseArguments, before any
        /// application object exists.
        /// </summary>
        private ImpaxClientApplication clientApplication;

        /// <summary>
        /// Starts as Stopped. ParseArguments sets it to ImpaxClientState, or to
        /// UrlEprIntegrationState for the EPR URL form, and InitializeApplication copies it to the
        /// static ApplicationConfiguration.ApplicationState. HandleUnhandledException reads that
        /// static value to decide which dialog to show.
        /// </summary>
        private ApplicationConfiguration.ApplicationStates applicationState = ApplicationConfiguration.ApplicationStates.Stopped;
        private string userID = "";
        /// <summary>
        /// Holds the command-line password only from ParseArguments until InitializeApplication
        /// hands it to clientApplication and blanks it.
        /// </summary>
        private string password = "";      // make sure this is reset before we use clientApplication
        private string domain = "";
        private bool restartApplication = false;
        private bool bShutDownApplication = false;
        /// <summary>
        /// Forwarded unchanged to clientApplication. The loglevel argument replaces it verbatim,
        /// with no check against known level names.
        /// </summary>
        private string logLevel = "ERROR";   // the default log level is error
        private string serverName = "";
        /// <summary>
        /// Defaults to the enum member name produced by ToString. The representation argument
        /// overwrites it with whatever text was given.
        /// </summary>
        private string imageRepresentation = CompressionTypes.Original.ToString();
        private string licenseType = "";

        /// <summary>
        /// Holds the 1-based monitor number from the monitor argument. It stays 0 unless a positive
        /// number was parsed.
        /// </summary>
        private int displayMonitor = 0;
        private int displayWidth = 0;
        private int displayHeight = 0;
        private WorkListContents initialWorkList = null;
        /// <summary>
        /// Both screen indexes default to 1. The monitor argument sets ShowDisplayOnWhichScreen to
        /// its value minus one, but showdisplay is parsed later and overrides it. For example,
        /// "-monitor=3 -showdisplay=0" leaves 0.
        /// </summary>
        private int showListOnWhichScreen = 1;
        private int showDisplayOnWhichScreen = 1;
        private bool forceDisplayOnScreenSpecified = false;
        /// <summary>
        /// Clamped to at least 1 when the displaymonitors argument is present. A value of "abc"
        /// parses to 0 and becomes 1.
        /// </summary>
        private int numMonitorsForDisplay = 1;

        /// <summary>
        /// Windows API call to disable ghosting
        /// </summary>
        [DllImport("user32", EntryPoint = "DisableProcessWindowsGhosting")]
        private static extern void DisableProcessWindowsGhosting();

        /// <summary>
        /// Used only by PreloadOpenSsl to map a native library into the process early in startup.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "LoadLibrary")]
        internal static extern IntPtr LoadLibrary(string dllName);
               
        /// <summary>
        /// Called at the end of Main, just before Environment.Exit. It asks COM to unload
        /// in-process servers that are no longer in use.
        /// </summary>
        [DllImport("ole32.dll", EntryPoint = "CoFreeUnusedLibraries")]
        private static extern void CoFreeUnusedLibraries();

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        /// <param name="args">The arguments used to run this application.</param>
        [STAThread]
        static void Main(string[] args)
        {
            // Any exception thrown synchronously during startup or while the application runs
            // lands here and is treated as terminating. HandleUnhandledException normally ends the
            // process with -1, so Exit(0) below is reached on normal completion or when the
            // handler returns early, for example for a ThreadAbortException.
            try
            {
                // When this returns false, none of the client starts; only the unsupported-OS
                // message box is shown, and Main then exits with 0.
                if (ZenlaDex.Framework.Utilities.CanIRunOnThisOs())
                {
                    ImpaxClient.StartImpaxClient(args);
                }
                else
                {
                    ZenlaDex.Framework.Utilities.DisplayUnsupportedOsMessageBox();
                }
            }
            catch (Exception exception)
            {
                log.Error("Main: Unhandled exception caught, treating as a fatal exception");
                ImpaxClient.HandleUnhandledException(exception, true);
            }

            //To fix Death Star : start.exe reported hung issue about prerequisites tool 
            CoFreeUnusedLibraries();

            // Ends the process even if foreground threads are still running after the message loop
            // has returned.
            Environment.Exit(0);
        }

        /// <summary>
        /// Each failure path logs an error, calls ShutDown and returns normally, so control goes
        /// back to Main and its exit code 0. Only exceptions reach HandleUnhandledException. The
        /// instance is created after the static setup, so its exception handlers are in place
        /// before arguments are parsed.
        /// </summary>
        private static void StartImpaxClient(string[] args)
        {
            // Runs before ConfigureSystem and before the working directory is changed below. At
            // this point the library is found through the normal Windows DLL search from the
            // startup state.
            PreloadOpenSsl();

            //configure the configuration manager API as the first thing we do
            ClientConfigurationManager.ConfigureSystem();
            
            // Applies to the whole process. It must run before windows are created so that Windows
            // does not replace a hung client window with a ghost window.
            DisableProcessWindowsGhosting();

            // The Timestamp is disposed as soon as ApplicationStartBegin has recorded it. Only the
            // start moment is captured here.
            using (Timestamp startTime = new Timestamp())
            {
                ZenlaDex.Framework.ClientPerformanceLogger.ApplicationStartBegin(startTime);
            }

            log.Info("StartImpaxClient: ClientPerformance: starting client");

            // Shows a wait cursor during the rest of startup, until some later code changes it.
            Cursor.Current = Cursors.WaitCursor;

            // Created on the STA main thread and held in a static field, so it stays reachable for
            // the life of the process.
            parkingWindowControl = new System.Windows.Forms.Control();

            log.Debug("StartImpaxClient: Changing the current directory ... ");
            // The executable name is appended and then cut off at the last separator, which makes
            // the result independent of a trailing separator. "C:\App\bin\" and "C:\App\bin" both
            // become "C:\App\bin\impax-client-main.exe" and then "C:\App\bin".
            string currentDir = Path.Combine(ZenlaDex.Configuration.ConfigurationController.ApplicationBase,
                                            "impax-client-main.exe");
            Environment.CurrentDirectory = currentDir.Substring(0, currentDir.LastIndexOf(Path.DirectorySeparatorChar));
            log.Info("StartImpaxClient: Current directory : " + Environment.CurrentDirectory);

            // Names the thread so log entries and debugger views can tell it apart from worker
            // threads.
            Thread.CurrentThread.Name = "MainThread";
            // Always back our current culture up to our current UI culture so the ER framework
            // procedures can use the ApplicationBase.LanguageResources.LR api to query Quatenex
            // resource files to localize their messages and screens.  The challenge involves
            // the Route(...) procedures that are very naive and do likewise -- naively.  This
            // will allow it to operate in a meaningful way until we address the problem either
            // by way of ER.Route(...) new semantics or newly acquired thinking of our part
            Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
            log.Info("StartImpaxClient: current culture: " + Thread.CurrentThread.CurrentUICulture.EnglishName);

            // log information about monitor arrangements
            try 
            {
                // Logs the raw screen order and the framework's sorted order next to each other.
                // Any failure while reading screen details is only logged, and startup continues.
                int i;
                for (i = 0; i < Screen.AllScreens.Length; i++)
                {
                    log.Info("StartImpaxClient: Unsorted screen " + i + " bounds: " + Screen.AllScreens[i].Bounds);
                }

                for (i = 0; i < ZenlaDex.Framework.SortedScreen.AllScreens.Length; i++)
                {
                    log.Info("StartImpaxClient: Sorted screen " + i + " bounds: " + ZenlaDex.Framework.SortedScreen.AllScreens[i].Bounds);
                }
            }
            catch(Exception ex)
            {
                log.Error("StartImpaxClient: unable to log monitor details", ex);
            }

            // Disable the Expect: 100-continue handshake for all web requests
            ServicePointManager.Expect100Continue = false;

            // The private constructor attaches the unhandled-exception handlers, so everything
            // after this point, including parsing, is routed to HandleUnhandledException.
            ImpaxClient impaxClient = new ImpaxClient();


            log.Debug("StartImpaxClient: Parsing command line arguments... ");
            // Returns false only when the ImpaxClientArguments constructor throws. Bad individual
            // values are replaced with defaults inside ParseArguments.
            bool ret = impaxClient.ParseArguments(args);
            
            if (!ret)
            {
                log.Error("StartImpaxClient: Error in parsing command line arguments");
                impaxClient.ShutDown();
                return;
            }

            log.Debug("StartImpaxClient: Creating and initializing the client application...");
            // Fails only when clientApplication.Initialize returns false. An exception here goes
            // to Main's catch instead.
            ret = impaxClient.InitializeApplication();

            if (!ret)
            {
                log.Error("StartImpaxClient: Unable to create and initialize the application");
                impaxClient.ShutDown();
                return;
            }

            log.Debug("StartImpaxClient: Running application...");
            // ShutDown runs only after this call returns.
            impaxClient.RunApplication();

            log.Debug("StartImpaxClient: Application execution completed normally.  Shutting down...");
            impaxClient.ShutDown();            
        }

        /// <summary>
        /// Loads the library by name only, so the Windows DLL search order decides which file is
        /// used. The returned handle is neither kept nor freed, so the module stays loaded for the
        /// life of the process.
        /// </summary>
        private static void PreloadOpenSsl()
        {
            IntPtr ptrInt = ImpaxClient.LoadLibrary("libeay32.dll");
        }
        #region Properties

        private ApplicationConfiguration.ApplicationStates ApplicationState
        {
            get
            {
                return applicationState;
            }

            set
            {
                applicationState = value;
            }
        }

        private bool RestartApplication
        {
            get
            {
                return restartApplication;
            }

            set
            {
                restartApplication = value;
            }
        }
        
        private bool ShutDownApplication
        {
            get
            {
                return bShutDownApplication;
            }

            set
            {
                bShutDownApplication = value;
            }
        }

        private string UserID
        {
            get
            {
                return userID;
            }

            set
            {
                userID = value;
            }
        }

        private string Password
        {
            get
            {
                return password;
            }

            set
            {
                password = value;
            }
        }

        private string Domain
        {
            get
            {
                return domain;
            }

            set
            {
                domain = value;
            }
        }

        /// <summary>
        /// Defaults to false. ParseArguments leaves it false when the switchroles text cannot be
        /// converted.
        /// </summary>
        private bool SwitchRoles { get; set; }

        private string LogLevel
        {
            get
            {
                return logLevel;
            }

            set
            {
                logLevel = value;
            }
        }

        private string ServerName
        {
            get
            {
                return serverName;
            }

            set
            {
                serverName = value;
            }
        }

        private string ImageRepresentation
        {
            get
            {
                return imageRepresentation;
            }

            set
            {
                imageRepresentation = value;
            }
        }

        private string LicenseType
        {
            get
            {
                return licenseType;
            }
            
            set
            {
                licenseType = value;
            }
        }

        private int DisplayMonitor
        {
            get
            {
                return displayMonitor;
            }

            set
            {
                displayMonitor = value;
            }
        }

        private int DisplayWidth
        {
            get
            {
                return displayWidth;
            }

            set
            {
                displayWidth = value;
            }
        }

        private int DisplayHeight
        {
            get
            {
                return displayHeight;
            }

            set
            {
                displayHeight = value;
            }
        }

        /// <summary>
        /// Has no setter, so ParseArguments creates the object through the initialInitialWorkList
        /// field and then fills it through this property.
        /// </summary>
        private WorkListContents InitialWorkList
        {
            get
            {
                return initialWorkList;
            }

        }


        /// <summary>
        /// requested monitor for worklist
        /// </summary>
        private int ShowListOnWhichScreen
        {
            get
            {
                return showListOnWhichScreen;
            }

            set
            {
                showListOnWhichScreen = value;
            }
        }

        /// <summary>
        /// requested monitor for display
        /// </summary>
        private int ShowDisplayOnWhichScreen
        {
            get
            {
                return showDisplayOnWhichScreen;
            }

            set
            {
                showDisplayOnWhichScreen = value;
            }
        }

        /// <summary>
        /// whether to force display on this screen
        /// </summary>
        public bool ForceDisplayOnScreenSpecified
        {
            get
            {
                return forceDisplayOnScreenSpecified;
            }

            set
            {
                forceDisplayOnScreenSpecified = value;
            }
        }

        /// <summary>
        /// number of displays to use for image display area
        /// </summary>
        private int NumMonitorsForDisplay
        {
            get
            {
                return numMonitorsForDisplay;
            }

            set
            {
                numMonitorsForDisplay = value;
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Both handlers are static methods attached to process-wide static events; a second
        /// instance would add second subscriptions, and StartImpaxClient creates only one. The same
        /// thread-exception delegate is also handed to ExceptionLogger. If the domain handler
        /// cannot be attached, construction still succeeds, but exceptions from other threads do
        /// not reach HandleUnhandledException.
        /// </summary>
        private ImpaxClient()
        {
            ThreadExceptionEventHandler threadExceptionEventHandler = new ThreadExceptionEventHandler(UnhandledApplicationException);
            System.Windows.Forms.Application.ThreadException += threadExceptionEventHandler;
            ZenlaDex.Framework.ExceptionLogger.CurrentThreadExceptionHandler = threadExceptionEventHandler;
            try
            {
                AppDomain.CurrentDomain.UnhandledException +=
                    new UnhandledExceptionEventHandler(UnhandledDomainException);
            }
            catch (SecurityException securityException)
            {
                log.Error("ImpaxClient: Insufficient permission to attach to CurrentDomain.UnhandledException: " +
                                   securityException.Message);
            }
        }
        /// <summary>
        /// Initialize the application with the parsed command arguments
        /// </summary>
        /// <returns>true if there's no problem, false otherwise</returns>
        private bool InitializeApplication()
        {
            // Each call replaces clientApplication with a fresh instance, and every setting is
            // copied onto it below.
            clientApplication = new ImpaxClientApplication();

            // This attribute must be set BEFORE the call to Initialize has been made
            // Since the lauchComponent which was called depends on the correct ApplicationState

            ZenlaDex.Pacs.Framework.ApplicationConfiguration.ApplicationState = ApplicationState;

            log.Debug("InitializeApplication: Setting application's properties...");
            bool retVal;

            // The executable path is wrapped as a directory, so its Parent is the folder that
            // holds the exe, and Parent.Parent is the folder above it. For
            // "C:\App\bin\impax-client-main.exe", the search for appstart.exe.config runs in
            // "C:\App". If the file is not found, AppConfigPath is left unset.
            DirectoryInfo dir = new DirectoryInfo(System.Windows.Forms.Application.ExecutablePath);
            FileInfo[] files = dir.Parent.Parent.GetFiles("appstart.exe.config");

            if (files.Length > 0)
            {
                clientApplication.AppConfigPath = files[0].FullName;
            }

            clientApplication.RestartApplication = RestartApplication;
            clientApplication.ShutDownApplication = ShutDownApplication;
            // Adds TLS 1.0 to the protocols already enabled instead of replacing them. It happens
            // before Initialize, which may be the first code to make web requests.
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls;

            clientApplication.Domain = Domain;
            clientApplication.UserID = UserID;
            clientApplication.Password = Password;
            clientApplication.SwitchRoles = this.SwitchRoles;
            Password = "";     // make sure this is not stored for longer than necessary
            clientApplication.LogLevel = LogLevel;
            clientApplication.ServerName = ServerName;
            clientApplication.ImageRepresentation = ImageRepresentation;
            clientApplication.LicenseType = LicenseType;
            clientApplication.DisplayMonitor = DisplayMonitor;
            clientApplication.ForceDisplayOnScreenSpecified = ForceDisplayOnScreenSpecified;
            clientApplication.DisplayWidth = DisplayWidth;
            clientApplication.DisplayHeight = DisplayHeight;
            clientApplication.InitialWorkList = InitialWorkList;
            clientApplication.ShowListOnWhichScreen = ShowListOnWhichScreen;
            clientApplication.ShowDisplayOnWhichScreen = ShowDisplayOnWhichScreen;
            clientApplication.NumMonitorsForDisplay = NumMonitorsForDisplay;

            log.Debug("InitializeApplication: Initializing the ImpaxClientApplication instance...");
            // The properties above must all be set before this call, because Initialize works with
            // whatever values they hold at this moment.
            retVal = clientApplication.Initialize();

            if (retVal == false)
            {
                log.Error("InitializeApplication: Unable to initialize the application");
                return false;
            }

            log.Debug("InitializeApplication: Application creation and initialization complete");
            return true;
        }
 
        /// <summary>
        /// Parse the arguments
        /// </summary>
        /// <param name="commandArguments">The command line arguments.</param>
        /// <returns>true if the arguments could be parsed, false otherwise</returns>
        private bool ParseArguments(string[] commandArguments)
        {
            // ApplicationState is set to ImpaxClientState before the length check, so even a run
            // with no arguments leaves the normal client state.
            ImpaxClientArguments impaxClientArguments;
         
            // First initialize everything with default values
            ApplicationState = ApplicationConfiguration.ApplicationStates.ImpaxClientState;
       
            // With an empty argument array, every field keeps its initializer default and parsing
            // counts as successful.
            if (0 >= commandArguments.Length)
            {
                return true;
            }

            // Parse the arguments
            try
            {
                // A throwing constructor makes ParseArguments return false, and StartImpaxClient
                // then shuts down without initializing.
                impaxClientArguments = new ImpaxClientArguments(commandArguments);
            }
            catch (Exception exception)
            {
                log.Error("Could not parse command line arguments.", exception);
                return false;
            }

            // The constructor always seeds the restart, shutdown and EPR keys with boxed false, so
            // these unboxing casts find a bool. When restart is set, the constructor returns
            // before parsing anything else, so all the later Contains checks except shutdown fail.
            if ((bool)impaxClientArguments.m_hashArguments[ImpaxClientArguments.ParamRestart])
            {
                RestartApplication = true;
            }
            // EPR is true only when the joined command line starts with the EPR URL prefix. The
            // resulting UrlEprIntegrationState means HandleUnhandledException shows the
            // unrecoverable-error dialog instead of offering a restart.
            if ((bool)impaxClientArguments.m_hashArguments[ImpaxClientArguments.ParamEPR])
            {
                ApplicationState = ApplicationConfiguration.ApplicationStates.UrlEprIntegrationState;
            }
            // The key is always present because it is seeded. Only URL parsing overwrites it, with
            // true when the value is "true" or "1". The dash and options forms skip the
            // already-present key as a duplicate, so there it stays false. A true value returns at
            // once, so no credentials or display settings are read.
            if (impaxClientArguments.m_hashArguments.Contains(ImpaxClientArguments.ParamShutdown))
            {
                ShutDownApplication = (bool)impaxClientArguments.m_hashArguments[ImpaxClientArguments.ParamShutdown];

                if (ShutDownApplication)
                {
                    return true;
                }
            }

            if (impaxClientArguments.m_hashArguments.Contains(ImpaxClientArguments.ParamUsername))
            {
                // Every value from dash, options or URL parsing that is read with ToString is
                // stored as a string. The only exceptions are the patient and study entries, which
                // the URL form converts into tables.
                UserID = impaxClientArguments.m_hashArguments[ImpaxClientArguments.ParamUsername].ToString();
            }
            if (impaxClientArguments.m_hashArguments.Contains(ImpaxClientArguments.ParamPassword))
            {
                Password = impaxClientArguments.m_hashArguments[ImpaxClientArguments.ParamPassword].ToString();
            }
            if (impaxClientArguments.m_hashArguments.Contains(ImpaxClientArguments.ParamServer))
            {
                ServerName = impaxClientArguments.m_hashArguments[ImpaxClientArguments.ParamServer].ToString();
            }
            if (impaxClientArguments.m_hashArguments.Contains(ImpaxClientArguments.ParamDomain))
            {
                Domain = impaxClientArguments.m_hashArguments[ImpaxClientArguments.ParamDomain].ToString();
            }
            if (impaxClientArguments.m_hashArguments.Contains(ImpaxClientArguments.ParamSwitchRoles))
            {
                try
                {
                    // Convert.ToBoolean accepts "true" or "false" in any case, with surrounding
                    // spaces. Any other value, such as "1", throws; the error is logged and
                    // SwitchRoles keeps its previous value.
                    SwitchRoles = Convert.ToBoolean(impaxClientArguments.m_hashArguments[ImpaxClientArguments.ParamSwitchRoles].ToString());
                }
                catch (Exception exception)
                {
                    string errorMessage = String.Format("{0}switchroles value of {1} is invalid, using default value of {2}.", "ParseArguments: ", impaxClientArguments.m_hashArguments[ImpaxClientArguments.ParamSwitchRoles], SwitchRoles);
                    log.Error(errorMessage, exception);
                }
            }
            if (impaxClientArguments.m_hashArguments.Contains(ImpaxClientArguments.ParamLicense))
            {
                LicenseType = impaxClientArguments.m_hashArguments[ImpaxClientArguments.ParamLicense].ToString();
            }
            if (impaxClientArguments.m_hashArguments.Contains(ImpaxClientArguments.ParamRepresentation))
            {
                ImageRepresentation = impaxClientArguments.m_hashArguments[ImpaxClientArguments.ParamRepresentation].ToString();
            }
            if (impaxClientArguments.m_hashArguments.Contains(ImpaxClientArguments.ParamLogLevel))
            {
                LogLevel = impaxClientArguments.m_hashArguments[ImpaxClientArguments.ParamLogLevel].ToString();
            }
            if (impaxClientArguments.m_hashArguments.Contains(ImpaxClientArguments.ParamWidth))
            {
                // Convert.ToInt32 uses the current culture. "1280" gives 1280, while "abc" or
                // "99999999999" is logged at Debug and gives 0. The finally block assigns the
                // result in every case, so a bad width resets DisplayWidth to 0.
                int tempWidth = 0;  // default value for display width
                try
                {
                    tempWidth = Convert.ToInt32(impaxClientArguments.m_hashArguments[ImpaxClientArguments.ParamWidth].ToString());
                }
                catch (FormatException ex)
                {
                    log.Debug("ParseArguments: invalid width specified, using default: " + ex.Message);
                    tempWidth = 0;
                }
                catch (OverflowException ex)
                {
                    log.Debug("ParseArguments: invalid width specified, using default:" + ex.Message);
                    tempWidth = 0;
                }
                finally
                {
                    DisplayWidth = tempWidth;
                }
            }
            if (impaxClientArguments.m_hashArguments.Contains(ImpaxClientArguments.ParamHeight))
            {
                // Handled exactly like width: unparsable or overflowing text leaves DisplayHeight
                // at 0.
                int tempHeight = 0;  // default value for display height
                try
                {
                    tempHeight = Convert.ToInt32(impaxClientArguments.m_hashArguments[ImpaxClientArguments.ParamHeight].ToString());
                }
                catch (FormatException ex)
                {
                    log.Debug("ParseArguments: invalid height specified, using default: " + ex.Message);
                    tempHeight = 0;
                }
                catch (OverflowException ex)
                {
                    log.Debug("ParseArguments: invalid height specified, using default:" + ex.Message);
                    tempHeight = 0;
                }
                finally
                {
                    DisplayHeight = tempHeight;
                }
            }
            if (impaxClientArguments.m_hashArguments.Contains(ImpaxClientArguments.ParamMonitor))
            {
                // The monitor argument is 1-based. For example, "-monitor=2" sets DisplayMonitor
                // to 2, ShowDisplayOnWhichScreen to 1 and forces display on that screen. A value
                // of 0, a negative number or unparsable text leaves all three settings unchanged,
                // because only a value above 0 is applied.
                int tempMonitor = 0;  // default value for display monitor
                try
                {
                    tempMonitor = Convert.ToInt32(impaxClientArguments.m_hashArguments[ImpaxClientArguments.ParamMonitor].ToString());
                }
                catch (FormatException ex)
                {
                    log.Debug("ParseArguments: invalid monitor number specified, using default: " + ex.Message);
                    tempMonitor = 0;
                }
                catch (OverflowException ex)
                {
                    log.Debug("ParseArguments: invalid monitor number specified, using default:" + ex.Message);
                    tempMonitor = 0;
                }
                finally
                {
                    if (tempMonitor > 0)
                    {
                        DisplayMonitor = tempMonitor;
                        ShowDisplayOnWhichScreen = tempMonitor - 1;
                        ForceDisplayOnScreenSpecified = true;
                    }
                }
            }
            // Only ExtractURLArguments turns these entries into a Hashtable or an ArrayList. In
            // the dash and options forms they remain strings, so the type checks below fail and
            // InitialWorkList stays an empty WorkListContents rather than null.
            if (impaxClientArguments.m_hashArguments.Contains(ImpaxClientArguments.ParamPatientID) ||
                impaxClientArguments.m_hashArguments.Contains(ImpaxClientArguments.ParamGlobalPatientID) ||
                impaxClientArguments.m_hashArguments.Contains(ImpaxClientArguments.ParamStudyUID))
            {
                this.initialWorkList = new WorkListContents();
                if (impaxClientArguments.m_hashArguments.Contains(ImpaxClientArguments.ParamPatientID) &&
                    impaxClientArguments.m_hashArguments[ImpaxClientArguments.ParamPatientID] is Hashtable)
                {
                    // Maps each patient id to an ArrayList of its accession numbers, as built by
                    // ExtractURLArguments.
                    this.InitialWorkList.PatientID = (Hashtable) impaxClientArguments.m_hashArguments[ImpaxClientArguments.ParamPatientID];
                }
                if (impaxClientArguments.m_hashArguments.Contains(ImpaxClientArguments.ParamGlobalPatientID) &&
                    impaxClientArguments.m_hashArguments[ImpaxClientArguments.ParamGlobalPatientID] is Hashtable)
                {
                    this.InitialWorkList.GlobalPatientID = (Hashtable) impaxClientArguments.m_hashArguments[ImpaxClientArguments.ParamGlobalPatientID];
                }
                if (impaxClientArguments.m_hashArguments.Contains(ImpaxClientArguments.ParamStudyUID) &&
                    impaxClientArguments.m_hashArguments[ImpaxClientArguments.ParamStudyUID] is ArrayList)
                {
                    // Holds the study UIDs split on '^' and '|', in their original order.
                    this.InitialWorkList.StudyUID = (ArrayList) impaxClientArguments.m_hashArguments[ImpaxClientArguments.ParamStudyUID];
                }
            }

            if (impaxClientArguments.m_hashArguments.Contains(ImpaxClientArguments.ParamShowList))
            {
                int tempVal;
                // On failure TryParse sets tempVal to 0, so an invalid value replaces the default
                // of 1 with 0 instead of keeping it. The invariant culture means only plain digits
                // with an optional sign are accepted.
                int.TryParse(impaxClientArguments.m_hashArguments[ImpaxClientArguments.ParamShowList].ToString(), System.Globalization.NumberStyles.Integer, System.Globalization.NumberFormatInfo.InvariantInfo, out tempVal);
                ShowListOnWhichScreen = tempVal;
            }

            if (impaxClientArguments.m_hashArguments.Contains(ImpaxClientArguments.ParamShowDisplay))
            {
                int tempVal;
                // Runs after the monitor argument has been handled, so a valid or invalid
                // showdisplay value overrides the screen index that the monitor argument set.
                int.TryParse(impaxClientArguments.m_hashArguments[ImpaxClientArguments.ParamShowDisplay].ToString(), System.Globalization.NumberStyles.Integer, System.Globalization.NumberFormatInfo.InvariantInfo, out tempVal);
                ShowDisplayOnWhichScreen = tempVal;
            }

            if (impaxClientArguments.m_hashArguments.Contains(ImpaxClientArguments.ParamDisplayMonitors))
            {
                int tempVal;
                // As with showlist, unparsable text gives 0, and the clamp below then raises it to
                // 1. For example, "-displaymonitors=0" and "-displaymonitors=x" both end as 1,
                // while "3" stays 3.
                int.TryParse(impaxClientArguments.m_hashArguments[ImpaxClientArguments.ParamDisplayMonitors].ToString(), System.Globalization.NumberStyles.Integer, System.Globalization.NumberFormatInfo.InvariantInfo, out tempVal);
                NumMonitorsForDisplay = tempVal;

                // sanitize results
                if (numMonitorsForDisplay < 1)
                {
                    numMonitorsForDisplay = 1;
                }
            }

            return true;
        }

        /// <summary>
        /// Run the client application
        /// </summary>
        private void RunApplication()
        {
            // clientApplication is null only if InitializeApplication never ran. StartImpaxClient
            // calls this method only after initialization succeeds.
            if (null == clientApplication)
            {
                log.Error("RunApplication: Unable to run application - no valid application created");
                return;
            }

            log.Debug("RunApplication: Running the client application...");
            // Control stays here until the client application's run returns; StartImpaxClient then
            // calls ShutDown.
            clientApplication.RunApplication();
        }


        /// <summary>
        /// The last thing that should be done.
        /// </summary>
        private void ShutDown()
        {
            // Called on every exit path of StartImpaxClient, including after a failed parse when
            // there is no clientApplication to shut down.
            log.Debug("ShutDown: Shutting down the application...");

            if (null != clientApplication)
            {
                clientApplication.ShutDown();
            }

            log.Debug("ShutDown: Application ended.");
        }


        /// <summary>
        /// Called in the event of an unhandled Windows Forms exception caught by the 
        /// Control.OnThreadException procedure
        /// </summary>
        private static void UnhandledApplicationException(object sender,
            ThreadExceptionEventArgs e)
        {
            // Exceptions on the Windows Forms UI thread are always passed as terminating, so they
            // end the process unless the exception is null or a ThreadAbortException.
            log.Error("UnhandledApplicationException: Unhandled windows forms exception caught, treating as fatal exception");
            ImpaxClient.HandleUnhandledException(e.Exception, true);
        }


        /// <summary>
        /// Handles exceptions threw in thread except the main thread.
        /// </summary>
        private static void UnhandledDomainException(object sender,
            UnhandledExceptionEventArgs e)
        {
            // The runtime's IsTerminating value is passed through unchanged. This means a
            // non-terminating SEHException from another thread is dropped by
            // HandleUnhandledException.
            log.Error("UnhandledDomainExceptionUnhandled domain exception caught (is fatal=" + e.IsTerminating + ")");
            ImpaxClient.HandleUnhandledException(e.ExceptionObject, e.IsTerminating);
        }


        /// <summary>
        /// Shared by Main and both event handlers. The early returns cover a null object, a thread
        /// abort and a non-terminating SEH exception. Every other exception is logged and sent to
        /// the server, and then the process continues if the exception is not terminating, or exits
        /// with -1 if it is. A failure inside the handler also logs out and exits with -1, even for
        /// a non-terminating exception.
        /// </summary>
        private static void HandleUnhandledException(Object objectException, bool isTerminating)
        {
            bool bRestartApplication = false;

            try
            {
                // ExceptionObject from the domain event can be any object. If it is not an
                // Exception, the cast gives null, and the handler returns without exiting.
                Exception exception = objectException as Exception;
                if (null == exception)
                {
                    log.Error("HandleUnhandledException: Given exception object is not an exception (null)");
                    log.Error("HandleUnhandledException: Attempting to ignore null exception and continue...");
                    return;

                }
                // Cancels the pending abort of the current thread and returns. Nothing is reported
                // and the process does not exit.
                if (exception is System.Threading.ThreadAbortException)
                {
                    log.Debug("HandleUnhandledException:  Received ThreadAbortException", exception);
                    System.Threading.Thread.ResetAbort();
                    return;
                }
                // Non-terminating SEH exceptions are dropped silently with no logging, reporting
                // or shutdown.
                if (exception is System.Runtime.InteropServices.SEHException && !isTerminating)
                {
                    return;
                }
                
                // Builds one multi-line log entry. exception.ToString already contains the message
                // and stack trace, so they appear twice in the entry.
                string msg = "HandleUnhandledException: ";
                msg += "Unhandled exception: ";
                msg += exception.ToString();
                msg += Environment.NewLine;
                msg += Environment.NewLine;
                msg += "Exception is terminating: ";
                msg += isTerminating.ToString();
                msg += Environment.NewLine;
                msg += Environment.NewLine;
                msg += "Exception message: ";
                msg += exception.Message;
                msg += Environment.NewLine;
                msg += Environment.NewLine;
                msg += exception.StackTrace;
                log.Error(msg);

                // A Win32Exception triggers the full resource-use dump. Every other type logs only
                // the current GDI object count.
                if (exception is Win32Exception)
                {
                    ZenlaDex.Framework.ExceptionLogger.PerformResourceUseDumpToErrorLog();
                }
                else
                {
                    int gdiobjectcount = ZenlaDex.Framework.GuiUtilities.GetGDIObjects();
                    log.Error("GDI Objects: " + gdiobjectcount);
                }
                // Runs for both terminating and non-terminating exceptions, before the
                // continue-or-exit decision below.
                ZenlaDex.Framework.ExceptionLogger.SendExceptionToServer(exception, isTerminating, false);

                // A non-terminating exception ends here after being logged and reported, and the
                // application keeps running.
                if (!isTerminating)
                {
                    log.Error("HandleUnhandledException: Exception is not fatal, attempting to continue on now...");
                    return;
                }

                // If its a fatal error, check to see if we are allowed to restart.
                bool bAllowRestart = false;
                // Reads the static state that InitializeApplication published. A restart is
                // considered only in ImpaxClientState; the EPR integration state gets the
                // unrecoverable-error dialog below.
                if (ApplicationConfiguration.ApplicationState == ApplicationConfiguration.ApplicationStates.ImpaxClientState)
                {
                    bAllowRestart = true;
                }

                log.Error("HandleUnhandledException: Application allowed to be restarted: " + bAllowRestart.ToString());
                
                // We know this to be a fatal exception.
                if (bAllowRestart)
                {
                    // DefaultDesktopOnly with a null owner shows the box on the default desktop
                    // without tying it to any client window, which may already be in a broken
                    // state.
                    DialogResult dialogResult = MessageBox.Show((IWin32Window) null, 
                        LR.GetString("LR_UNHANDLED_EXCEPTION_HANDLER_MESSAGE"),
                        LR.GetString("LR_ERROR"), 
                        MessageBoxButtons.OK, 
                        MessageBoxIcon.Error, 
                        MessageBoxDefaultButton.Button1,
                        MessageBoxOptions.DefaultDesktopOnly);
                    if (DialogResult.Yes == dialogResult)
                    {
                        bRestartApplication = true;
                    }
                }
                else
                {
                    MessageBox.Show((IWin32Window) null, 
                        LR.GetString("LR_APPLICATION_UNRECOVERABLE_ERROR"),
                        LR.GetString("LR_CLOSE_ALL"),
                        MessageBoxButtons.OK, 
                        MessageBoxIcon.Error, 
                        MessageBoxDefaultButton.Button1,
                        MessageBoxOptions.DefaultDesktopOnly);
                }

                log.Error("HandleUnhandledException: Shutting down the application now...");

                // Asks every message loop to close its forms. Execution continues here, so the
                // logout and process exit below still run.
                System.Windows.Forms.Application.Exit();

                log.Error("HandleUnhandledException: Application shut down");

                //log off from the server
                ZenlaDex.Framework.LoginSession defaultSession = ZenlaDex.Framework.LoginSessionManager.GetDefaultSession();

                if (null != defaultSession)
                {
                    if (defaultSession.IsValid())
                    {
                        defaultSession.Logout();
                    }
                }

                if (bRestartApplication)
                {
                    log.Debug("HandleUnhandledException: Attempting to restart the application");
                    // Passes RestartArgument so that the new process takes the restart path in
                    // ImpaxClientArguments. DoEvents then pumps pending messages once before Exit.
                    Process.Start(System.Windows.Forms.Application.ExecutablePath, RestartArgument);
                    System.Windows.Forms.Application.DoEvents();
                }

                log.Debug("HandleUnhandledException: Calling Environment.Exit now...");
                // Ends with -1, so Main's Exit(0) is not reached for a terminating exception.
                Environment.Exit(-1);
            }
            catch (Exception e)
            {
                // Any failure while handling the exception, even for a non-terminating one, still
                // logs out the default session and ends the process with -1.
                log.Error("HandleUnhandledException: Exception generated while trying to handle unhandled exception" + e.Message);

                //log off from the server
                ZenlaDex.Framework.LoginSession defaultSession = ZenlaDex.Framework.LoginSessionManager.GetDefaultSession();

                if (null != defaultSession)
                {
                    if (defaultSession.IsValid())
                    {
                        defaultSession.Logout();
                    }
                }
                log.Debug("HandleUnhandledException: Calling Environment.Exit now...");
                Environment.Exit(-1);
            }
        }
        #endregion
    }
}
