using System;

using System.Diagnostics;
using System.Xml;
using ZenlaDex.Pacs.Framework;
using System.Threading;
using System.Windows.Forms;

namespace ZenlaDex.Pacs.Application
{
    /// <summary>
    /// Attempts to automatically update this client if updates are available.
    /// </summary>
    public class ApplicationUpdateRestarter : IDisposable
    {
        private delegate void UpdaterTimerDelegate(Object startInfo);

        private static readonly log4net.ILog log =
            log4net.LogManager.GetLogger(
                "ZenlaDex.Pacs.Application.ApplicationUpdateRestarter");
        // Check every five minutes.
        private const int FiveMinutes = 1000 * 60 * 5;

        private bool handlingUpdateTimer = false;
        private System.Threading.Timer updateTimer;
        // Note:  This isn't initialized until the constructor.
        // Then it doesn't change.
        private static string runningVersion = null;

        private ImpaxClientApplication application;

        private string appConfig;

        public ApplicationUpdateRestarter(ImpaxClientApplication app)
        {
            application = app;

            // Jira PACI-1122 : The running version is now stored in the Platform configuration.
            // It's by itself in a "new" configuration file that is just for this purpose.

            // But in the vast majority of cases, this file will not be there, nor will be the
            // XPath expression.  In those cases, we'll fall back to the old mechanism, of
            // getting the EXE version.

            try
            {
                appConfig = System.Windows.Forms.Application.StartupPath + @"\..\appstart.exe.config";
                log.Debug("ApplicationUpdateRestarter(): checking installed version from: " + appConfig);

                XmlDocument doc = new XmlDocument();
                doc.Load(application.AppConfigPath);
                XmlNode node = doc.DocumentElement.SelectSingleNode(
                    "appStart/ClientApplicationInfo/installedVersion");
                if (node != null)
                {
                    runningVersion = node.InnerText;
                }
            }
            catch (Exception e)
            // In this case the config file or the XPath expression wasn't there.
            // In this case, we learn the running version from the EXE file.
            {
                log.Error("ApplicationUpdateRestarter(): Unable to get installed version from config file.  Using EXE version instead", e);

            }

            try
            {
                if (runningVersion == null)
                {
                    // What was running when we started is the default.
                    runningVersion = FileVersionInfo.GetVersionInfo(System.Windows.Forms.Application.StartupPath + @"\impax-client-main.exe").FileVersion;
                }
                updateTimer = new System.Threading.Timer(
               new TimerCallback(UpdaterTimer), null, FiveMinutes, FiveMinutes);
            }
            catch (Exception e)
            {
                log.Error("ApplicationUpdateRestarter(): Unable to get exe version from file", e);
            }
        }
        private void UpdaterTimer(Object stateInfo)
        {
            if (handlingUpdateTimer)
                // already handling an event, avoid reentrancy
                return;
            handlingUpdateTimer = true;

            try
            {
                // Place to copy current contents of the config file.
                string newVersion;

                XmlDocument doc = new XmlDocument();
                doc.Load(application.AppConfigPath);
                XmlNode node = doc.DocumentElement.SelectSingleNode(
                    "appStart/ClientApplicationInfo/installedVersion");
                if (node == null)
                {
                    log.Error("UpdaterTimer(): could not get installed version from xml: "
                        + doc.DocumentElement.InnerXml);
                    return;
                }
                newVersion = node.InnerText;

                if (newVersion == null)
                {
                    log.Error("UpdaterTimer(): could not get installed version from xml: " + doc.DocumentElement.InnerXml);
                    return;
                }
                if (runningVersion == null)
                {
                    log.Error("UpdaterTimer(): could not get running version");
                    return;
                }

                if (newVersion != runningVersion)
                {
                    log.Debug("UpdaterTimer(): we need to update the client");
                    if (application != null && application.ApplicationController != null)
                    {
                        string username = application.ApplicationController.LoggedInUserId;
                        if (username == null || username.Length == 0)
                        {
                            // No one is logged in, so let's re-start.
                            RestartForUpgrade();
                        }
                    }
                    else
                    {
                        log.Error("UpdaterTimer(): could not ask application controller if we're logged in");
                        return;
                    }
                }
                else
                {
                    log.Debug("UpdaterTimer(): versions are the same - no need to update");
                }
            }
            catch (Exception e)
            {
                log.Error("UpdaterTimer(): could not determine if an application restart is required", e);
                handlingUpdateTimer = false;
            }
            finally
            {
                handlingUpdateTimer = false;
            }
        }

        private void RestartForUpgrade()
        {
            if (application.ApplicationController.MainWindow != null)
            {
                if (application.ApplicationController.MainWindow.InvokeRequired)
                {
                    application.ApplicationController.MainWindow.Invoke(
                        new MethodInvoker(application.ApplicationController.MainWindow.Close));
                }
                else
                {
                    application.ApplicationController.MainWindow.Close();
                }
            }
            // Important : Cleanup locks and resources.
            application.ShutDown();

            log.Debug("RestartForUpgrade(): attempting to restart the application");
            Process.Start(System.Windows.Forms.Application.StartupPath + @"\..\appstart.exe", "restart");

            System.Windows.Forms.Application.DoEvents();

            log.Debug("RestartForUpgrade(): Calling Environment.Exit now...");
            Environment.Exit(0);
        }

        public void Dispose()
        {
            if (updateTimer != null)
            {
                updateTimer.Dispose();
                updateTimer = null;
            }
        }
    }
}
