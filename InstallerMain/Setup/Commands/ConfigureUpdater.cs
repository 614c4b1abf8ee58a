/*
 * Loads the updater service's XML config from the install folder, rewrites its folder entries in
 * place, saves it, and then starts the updater service. Execute returns false, leaving the file
 * unchanged, when the file or either required node is missing. A malformed file makes Load throw
 * out of Execute. A failed service start is only logged, so the step still succeeds once the
 * config is saved.
 */
using System;
using System.IO;
using System.ServiceProcess;
using System.Xml;
using log4net;

namespace ZenlaDex.PACS.Client.Setup.Commands
{
    /// <summary>
    /// Points the updater service's config at the install folder (manifest destination, client
    /// base folder, AppStart config, temp folder) and then starts the service if it is stopped,
    /// so updates work even before a reboot.
    /// </summary>
    public class ConfigureUpdater : IInstallerAction
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.PACS.Client.Setup.Commands.ConfigureUpdater");
        private const string UpdaterServiceName = "PACS Client Updater";
        /// <summary>
        /// WaitForStatus throws a TimeoutException when the service is not running after this many
        /// seconds. The catch in StartUpdaterService logs that like any other start failure.
        /// </summary>
        private const int UpdaterServiceControlTimeout = 20; // seconds
        /// <summary>
        /// The trailing slash lets node names be appended. For example, ApplicationXPath + "client"
        /// gives "configuration/appUpdater/UpdaterConfiguration/application/client".
        /// </summary>
        private const string ApplicationXPath = "configuration/appUpdater/UpdaterConfiguration/application/";
        private readonly string path;

        public ConfigureUpdater(string path)
        {
            this.path = path;
        }

        public string Name
        {
            get
            {
                return "Configure " + Files.UpdaterConfigFile;
            }
        }

        public bool Execute()
        {
            string configFile = Path.Combine(path, Files.UpdaterConfigFile);
            if (!File.Exists(configFile))
            {
                log.Error("Execute: The Updater config file " + configFile + " is missing.");
                return false;
            }

            // PreserveWhitespace keeps the file's own layout when it is saved back. A null
            // XmlResolver means no external resources referenced by the file are fetched while
            // loading.
            var config = new XmlDocument { PreserveWhitespace = true, XmlResolver = null };
            config.Load(configFile);

            XmlNode xmlFileDest = config.SelectSingleNode(ApplicationXPath + "server/xmlFileDest");
            XmlNode client = config.SelectSingleNode(ApplicationXPath + "client");
            if (xmlFileDest == null || client == null)
            {
                log.Error("Execute: Updater config file did not contain the server xmlFileDest and client nodes.");
                return false;
            }
            // Relative values are rooted at the install folder.
            xmlFileDest.FirstChild.Value = Path.Combine(path, xmlFileDest.FirstChild.Value);
            // Only the three listed child names are changed; any other child of client is written
            // back as it was.
            foreach (XmlNode node in client)
            {
                switch (node.Name)
                {
                    case "baseDir":
                        // baseDir is replaced outright rather than combined, so any earlier value
                        // is lost.
                        node.FirstChild.Value = path;
                        break;
                    case "xmlFile":
                    case "tempDir":
                        // With path C:\Client and a value of "temp", this gives C:\Client\temp. If
                        // the value is already rooted, as after an earlier run, Path.Combine
                        // returns it unchanged.
                        node.FirstChild.Value = Path.Combine(path, node.FirstChild.Value);
                        break;
                }
            }
            config.Save(configFile);

            // The service is started only after the rewritten config is on disk, so it reads the
            // new folders.
            StartUpdaterService();
            return true;
        }

        /// <summary>
        /// A missing service or a failed start is logged and does not fail the install.
        /// </summary>
        private static void StartUpdaterService()
        {
            using (var serviceController = new ServiceController { ServiceName = UpdaterServiceName })
            {
                try
                {
                    // Reading Status throws InvalidOperationException when no service of that name
                    // exists, which is caught below. Running and pending states are left alone.
                    if (serviceController.Status == ServiceControllerStatus.Stopped)
                    {
                        serviceController.Start();
                        serviceController.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(UpdaterServiceControlTimeout));
                        log.Debug("StartUpdaterService: The updater service has been successfully started");
                    }
                }
                catch (Exception e)
                {
                    log.Error("StartUpdaterService: Could not start the updater service '" + UpdaterServiceName + "'", e);
                }
            }
        }
    }
}
