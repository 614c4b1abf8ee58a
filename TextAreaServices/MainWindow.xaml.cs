/*
 * A hidden WPF window that keeps the background reporting services running for as long as the
 * process runs. The constructor sets up log4net if needed and may take a log level from the first
 * command-line argument. If certain appenders are present, it logs a startup banner and prepares
 * the performance database. It then builds the service host and passes in ShutDown so the service
 * can close this window. Closing the window disposes the host, so the services never outlive the
 * window.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Repository;
using log4net.Repository.Hierarchy;

using ZenlaDex.TextArea.Services.Service;

namespace ZenlaDex.TextArea.Services
{
   
    public partial class MainWindow
    {
        #region Fields

        private static readonly ILog Log = LogManager.GetLogger(typeof(MainWindow));
        private readonly BackgroundReportingServiceHost _clientServiceHost;

        #endregion Fields

        #region Constructors

        public MainWindow()
        {
            // Configuration from the application config is applied only once; a repository that
            // was configured earlier keeps its settings.
            if (!LogManager.GetRepository().Configured)
            { 
                //If not already configured, configure it
                XmlConfigurator.Configure();  
            }

            // Allow the logging to be set up via a commandline parameter.
            string[] commandLineArgs = Environment.GetCommandLineArgs();
            // Element 0 is the executable path, so a level name such as "DEBUG" would arrive as
            // element 1.
            if (commandLineArgs.Length > 1)
            {
                ChangeLogLevel(commandLineArgs[1]);
            }

            // The banner is written only when exactly one appender with this name exists in the
            // default repository.
            if (LogManager.GetRepository().GetAppenders().Where(appender => appender.Name == "ImpaxServiceAppender").Count() == 1)
            {
                Log.Info("################WCF-Host StartUp##################"); 
            }

            // The database step runs only when exactly one appender with this name exists.
            if (LogManager.GetRepository().GetAppenders().Where(appender => appender.Name == "PerformanceLoggerAccessAppender").Count() == 1)
            {
                ZenlaDex.GraphicsResources.impax_client_framework.PerformanceDatabaseResourceManager.EnsureAccessDbOnDisk();
            }

            InitializeComponent();
            // The window is hidden right after its components load, and nothing in this class
            // shows it again.
            this.Hide();
          
            try
            {
                Log.Debug("starting servicehost");
                // ShutDown is handed to the host, which gives it to the service so the service can
                // close this window.
                _clientServiceHost = new BackgroundReportingServiceHost(ShutDown);
                Log.Debug("start notifierservicehost");
                
            }
            catch (Exception exc)
            {
                Log.Error("MainWindow", exc);
                // The exception is rethrown after logging, so window construction fails instead of
                // running without a host.
                throw;
            }
            // The handler is subscribed only after the host is assigned, so Window_Closing never
            // sees a null host.
            this.Closing += this.Window_Closing;
        }

        private void ShutDown(bool forceImmediate)
        {
            // Close must run on the UI thread, so calls from other threads are marshalled through
            // Dispatcher.Invoke, which blocks until Close returns.
            if (Dispatcher.CheckAccess())
            {
                this.Close();
                return;
            }
            Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(this.Close));
        }
        
        #endregion Constructors

        #region Methods

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            Log.Info("#################Closing Application##############");
            // Disposing the host closes both service hosts and disposes the service.
            _clientServiceHost.Dispose();
        }

        /// <summary>
        /// Changes the global application log level.
        /// </summary>
        /// <param name="logLevel">intended log level as string</param>
        private void ChangeLogLevel(string logLevel)
        {
            ILoggerRepository[] repos = LogManager.GetAllRepositories();

            
                foreach (var repo in repos)
                {
                    // Both the repository Threshold and each logger's Level are set, so neither
                    // one filters out the requested level.
                    repo.Threshold = repo.LevelMap[logLevel];
                    // This cast assumes that every repository is a log4net Hierarchy.
                    var hierarchy = (Hierarchy)repo;
                    // Only loggers that already exist are updated here; the root level set below
                    // covers loggers without their own level.
                    var loggers = hierarchy.GetCurrentLoggers();
                    foreach (var logger in loggers)
                    {
                        ((Logger)logger).Level = (hierarchy.LevelMap[logLevel]);
                    }
                }
                //Set the level for the root logger of the default repository

                Hierarchy defaultHierarchy = (Hierarchy)LogManager.GetRepository();
                var rootLogger = defaultHierarchy.Root;
                // Loggers whose level is unset inherit this root level.
                rootLogger.Level = (defaultHierarchy.LevelMap[logLevel]);
            
        }

        #endregion Methods
    }
}
