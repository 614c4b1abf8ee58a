/*
 * Entry point that sets up file logging, checks the command line, then runs each action from
 * CommandFactory in order and returns 0 or -1 as the exit code. During an install, the first
 * action that returns false or throws ends the run with -1. During an uninstall, such failures are
 * only logged and the run still returns 0.
 */
#region Using Directives

using System;
using System.IO;
using ZenlaDex.PACS.Client.Setup;
using ZenlaDex.PACS.Client.Setup.Commands;
using lanrovel;
using log4net;

#endregion

namespace ZenlaDex.PACS.Client.Installer
{
    public class InstallerMain
    {
        private static readonly ILog log = LogManager.GetLogger("Installation");

        private const int CustomActionSuccess = 0;
        private const int CustomActionFailure = -1;

        /// <summary>
        /// Cached after the first read of LogFile, so the path is worked out only once.
        /// </summary>
        private static string logFile;
        private static string LogFile
        {
            get
            {
                if (logFile != null)
                {
                    return logFile;
                }

                // FileInfo is used only to take the directory that holds the public config file;
                // DirectoryName is null when that path has no parent, such as a bare root.
                FileInfo impaxPublicConfigDirectory = new FileInfo(ImpaxSettings.PublicConfigFile);
                string publicDirectory = impaxPublicConfigDirectory.DirectoryName;

                if (publicDirectory == null)
                {
                    throw new ApplicationException("Could not determine PUBLIC variable.  It should be the directory of " + ImpaxSettings.PublicConfigFile);
                }

                // The assignment inside the return fills the cache; for example, a config file at
                // X:\Pub\cfg.settings gives X:\Pub\Logs\Installation.log.
                return logFile = Path.Combine(publicDirectory, "Logs\\Installation.log");
            }
        }

        // Used by InstallerLogHelper, which routes the updater helpers' logging into this log.
        internal static void logDebug(string message)
        {
            log.Debug(message);
        }

        internal static void logInfo(string message)
        {
            log.Info(message);
        }

        internal static void logError(string message)
        {
            log.Error(message);
        }

        internal static void logError(string message, Exception ex)
        {
            log.Error(message, ex);
        }

        [STAThread]
        public static int Main()
        {
            try
            {
                LoggingHelper.ConfigureLogging(LogFile);
            }
            catch (Exception)
            {
                // Logging is not set up at this point, so this failure leaves no log entry.
                return CustomActionFailure;
            }
            log.Info("Main: Perfoming custom actions on the client");

            if (!CommandLineWrapper.ContainsRequiredArguments)
            {
                // ContainsRequiredArguments has already logged which argument was missing or
                // conflicting.
                return CustomActionFailure;
            }

            // Read once, before the loop; it decides whether a failed action stops the run.
            bool isInstall = CommandLineWrapper.Install;
            foreach (IInstallerAction action in CommandFactory.Commands)
            {
                try
                {
                    log.Info("Main: Performing action " + action.Name);
                    bool success = action.Execute();

                    if (!success)
                    {
                        log.Error("Main: Failed to perform custom action: " + action.Name);
                        // Uninstall goes on to the next action, so the remaining cleanup is still
                        // tried.
                        if (isInstall)
                        {
                            return CustomActionFailure;
                        }
                    }
                }
                catch (Exception e)
                {
                    log.Error("Main: Could not perform action " + action.Name, e);
                    if (isInstall)
                    {
                        return CustomActionFailure;
                    }
                }
            }

            // Also reached during an uninstall where some actions failed.
            return CustomActionSuccess;
        }
    }
}
