/*
 * Stops a Windows service, copies the files in an "Updater" folder next to this executable into
 * that executable's parent folder, rewrites path settings in a service config file there, and
 * starts the service again. Main picks the log file and configures logging, then PerformUpdate
 * runs these steps in order. If the service cannot be stopped, nothing is copied or configured. A
 * failed copy ends the copying, but configuration and restart still run. The folders are worked
 * out once, in static fields, from where the executing assembly lives.
 */
using System;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using System.Xml.Linq;
using log4net;
using ZenlaDex.PACS.Client.Setup;

namespace ReplaceUpdater
{
    public class ReplaceUpdater
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ReplaceUpdater");

        private const string UpdaterServiceName = "PACS Client Updater";
        /// <summary>
        /// Given in seconds and turned into the TimeSpan that both StopUpdaterService and
        /// StartUpdaterService pass to WaitForStatus.
        /// </summary>
        private const int UpdaterServiceControlTimeout = 20; // timeout value for starting and stopping the updater 
        private static readonly TimeSpan waitTime = TimeSpan.FromSeconds(1);
        /// <summary>
        /// The copy loop runs retryCount from 0 through 5 inclusive, so a busy file gets up to six
        /// attempts, each failure followed by a one-second sleep.
        /// </summary>
        private const int MaxRetries = 5;
        private static readonly string assemblyDir = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
        private static readonly string updaterDir = Path.Combine(assemblyDir, "Updater");
        /// <summary>
        /// Parent of the executable's folder: if the executable sits in Root\Bin, files come from
        /// Root\Bin\Updater and are copied into Root.
        /// </summary>
        private static readonly string appRootDir = Path.GetDirectoryName(assemblyDir);


        private static readonly string defaultLogFile = Environment.ExpandEnvironmentVariables(@"%PUBLIC%\Impax\Logs\ReplaceUpdater.log");
        /// <summary>
        /// Not readonly because Main may replace it with the first argument before logging is
        /// configured.
        /// </summary>
        private static string logFile = defaultLogFile;

        [STAThread]
        static void Main(string[] args)
        {
            // If an argument is given, the first one explicitly sets the location of the log file.
            // Otherwise, just use the default location.
            if (args.Any())
            {
                logFile = args.First();
            }

            // Done before PerformUpdate so every message from the update goes to the chosen file.
            LoggingHelper.ConfigureLogging(logFile);

            try
            {
                PerformUpdate();
            }
            catch (Exception e)
            {
                log.Error("Caught exception trying to replace the updater.", e);
                // Rethrown after logging, so the process still ends on the exception instead of
                // reporting success.
                throw;
            }
        }

        private static void PerformUpdate()
        {
            // If stopping fails, return before any file is touched.
            if (!StopUpdaterService())
            {
                log.Error("PerformUpdate: Unable to stop PACS Client Updater service.  Will not replace updater files");
                return;
            }

            log.Debug("PerformUpdate: Attempt to copy the new updater files over");
            DirectoryInfo updaterDirInfo = new DirectoryInfo(updaterDir);
            // Only files directly in the folder are listed, not subfolders; a missing folder
            // throws here and reaches Main's handler.
            FileInfo[] fileInfos = updaterDirInfo.GetFiles();

            foreach (var info in fileInfos)
            {
                // The first file that cannot be copied ends the loop, and later files are not
                // attempted.
                if (!ReplaceUpdaterFile(info.Name))
                {
                    break;
                }
            }

            ConfigureUpdater();

            if (!StartUpdaterService())
            {
                log.Error("PerformUpdate: Unable to start PACS Client Updater service");
            }
        }
        
        private static void ConfigureUpdater()
        {
            // XElement.Load throws if this file is missing or malformed; the exception leaves
            // PerformUpdate, so the service is not restarted.
            var updaterXmlPath = Path.Combine(appRootDir, @"Quatenex.Client.Updater.Service.exe.config");
            XElement updaterXml = XElement.Load(updaterXmlPath);

            ReplaceElement(updaterXml, "baseDir", appRootDir);
            ReplaceElement(updaterXml, "xmlFile", Path.Combine(appRootDir, @"AppStart.exe.config"));
            ReplaceElement(updaterXml, "tempDir", Path.Combine(appRootDir, @"newFiles"));
            ReplaceElement(updaterXml, "xmlFileDest", Path.Combine(appRootDir, @"ServerManifest.exe"));
            updaterXml.Save(updaterXmlPath);
        }

        private static void ReplaceElement(XContainer updaterXml, string elementName, string elementValue)
        {
            // Descendants searches at any depth; with several matches only the first is changed,
            // and a missing element is skipped silently.
            var xElement = updaterXml.Descendants(elementName).FirstOrDefault();
            if (xElement != null)
            {
                xElement.Value = elementValue;
            }
        }

        private static bool StopUpdaterService()
        {
            log.Debug("StopUpdaterService: Attempting to stop the updater service...");
            ServiceController sc = new ServiceController { ServiceName = UpdaterServiceName };
            var timeout = new TimeSpan(0, 0, UpdaterServiceControlTimeout);

            ServiceControllerStatus status;

            try
            {
                // Reading Status throws when no service with this name exists; any such exception
                // is reported as a failed stop.
                status = sc.Status;
            }
            catch (Exception e)
            {
                log.Error("StopUpdaterService: Could not find the status of the updater service 'PACS Client Updater' " + e.Message);
                return false;
            }

            // Only a running service is stopped; any other status, such as already stopped or
            // pending, counts as success without waiting.
            if (status == ServiceControllerStatus.Running)
            {
                sc.Stop();

                // WaitForStatus throws System.ServiceProcess.TimeoutException once the timeout
                // passes without the status being reached; that is the only exception caught here.
                try
                {
                    sc.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                    log.Debug("StopUpdaterService: The updater service has been successfully stopped");
                }

                catch (System.ServiceProcess.TimeoutException e)
                {
                    log.Error("StopUpdaterService: The updater service was not successfully stopped: " + e.Message);
                    return false;
                }
            }
            return true;
        }

        private static bool StartUpdaterService()
        {
            log.Debug("StartUpdaterService: Attempting to start the updater service...");
            ServiceController sc = new ServiceController { ServiceName = UpdaterServiceName };
            var timeout = new TimeSpan(0, 0, UpdaterServiceControlTimeout);

            ServiceControllerStatus status;

            try
            {
                status = sc.Status;
            }
            catch (Exception e)
            {
                log.Error("StartUpdaterService: Could not find the status of the updater service 'PACS Client Updater' " + e.Message);
                return false;
            }

            // Only a stopped service is started; any other status returns true without waiting.
            if (status == ServiceControllerStatus.Stopped)
            {
                sc.Start();
                try
                {
                    sc.WaitForStatus(ServiceControllerStatus.Running, timeout);
                    log.Debug("StartUpdaterService: The updater service has been successfully started");
                }
                catch (System.ServiceProcess.TimeoutException e)
                {
                    log.Error("StartUpdaterService: The updater service was not successfully started: " + e.Message);
                    return false;
                }
            }
            return true;
        }

        private static bool ReplaceUpdaterFile(string fileName)
        {
            try
            {
                // A missing source file returns false, which PerformUpdate treats like a failed
                // copy.
                if (File.Exists(Path.Combine(updaterDir, fileName)))
                {
                    for (int retryCount = 0; retryCount <= MaxRetries; retryCount++) 
                    {
                        try
                        {
                            // The third argument allows overwriting the existing file in the
                            // application folder.
                            File.Copy(Path.Combine(updaterDir, fileName), Path.Combine(appRootDir, fileName), true);
                            log.Debug("ReplaceUpdaterFile: Copied " + fileName);
                            return true;
                        }
                        catch (IOException)
                        {
                            log.DebugFormat("ReplaceUpdaterFile: " + fileName + " is busy.  Will retry in {0} seconds", waitTime.TotalSeconds);
                            Thread.Sleep(waitTime);

                            // The check comes after the sleep, so the last failed attempt still
                            // waits a second before giving up.
                            if (retryCount == MaxRetries)
                            {
                                log.Error("ReplaceUpdaterFile: Unable to copy file " + fileName);
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    log.DebugFormat("ReplaceUpdaterFile:  file {0} not found", fileName);
                    return false;
                }
            }
            catch (Exception e)
            {
                // Exceptions other than IOException, such as access being denied, are not retried
                // and fail the file at once.
                log.Error("ReplaceUpdaterFile: Unable to copy file " + fileName, e);
                return false;
            }
            return true;
        }
    }
}
