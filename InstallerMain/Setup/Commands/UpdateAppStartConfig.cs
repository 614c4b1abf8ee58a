/*
 * Loads AppStart.exe.config from the install folder and overwrites three text nodes under
 * ClientApplicationInfo with the new version and the derived version folder. The file is saved
 * only when all three nodes are found. A missing file or node makes Execute return false, and the
 * installer stops there because this is the first install step.
 */
using System.IO;
using System.Xml;
using log4net;

namespace ZenlaDex.PACS.Client.Setup.Commands
{
    /// <summary>
    /// Writes the installed version into AppStart.exe.config in the install folder: installed and
    /// previously installed version, and the version folder the starter runs the client from.
    /// </summary>
    public class UpdateAppStartConfig : IInstallerAction
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.PACS.Client.Setup.Commands.UpdateAppStartConfig");
        private const string ClientApplicationInfo = "configuration/appStart/ClientApplicationInfo/";
        private readonly string path;
        private readonly string version;

        public UpdateAppStartConfig(string path, string version)
        {
            this.path = path;
            this.version = version;
        }

        public string Name
        {
            get
            {
                return "Update " + Files.AppStartConfigFile;
            }
        }

        public bool Execute()
        {
            string configFile = Path.Combine(path, Files.AppStartConfigFile);
            if (!File.Exists(configFile))
            {
                log.Error("Execute: Unable to find config file " + configFile);
                return false;
            }

            // Unlike the updater config, whitespace is not preserved, so the saved file's layout
            // may differ from the original.
            var config = new XmlDocument { XmlResolver = null };
            config.Load(configFile);

            // Each node must already hold a text value; a missing node fails the step.
            if (!SetValue(config, "installedVersion", version) ||
                !SetValue(config, "previouslyInstalledVersion", version) ||
                !SetValue(config, "appFolderName", Path.Combine(path, version)))
            {
                // The || chain stops at the first missing node, so later nodes are not tried.
                // Returning here skips Save, so the file on disk stays unchanged even though
                // earlier nodes were set in memory.
                return false;
            }

            log.Debug("Execute: Writing " + configFile);
            // Save overwrites the original file in place.
            config.Save(configFile);
            return true;
        }

        private static bool SetValue(XmlDocument config, string node, string value)
        {
            // For node "installedVersion" the path is
            // "configuration/appStart/ClientApplicationInfo/installedVersion"; only the first
            // match is changed.
            XmlNode xmlNode = config.SelectSingleNode(ClientApplicationInfo + node);
            if (xmlNode == null)
            {
                log.Error("Execute: Starter config file did not contain a " + node + " node.");
                return false;
            }
            xmlNode.FirstChild.Value = value;
            return true;
        }
    }
}
