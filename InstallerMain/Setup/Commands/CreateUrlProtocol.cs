using System.IO;
using log4net;
using Microsoft.Win32;

namespace ZenlaDex.PACS.Client.Setup.Commands
{
    /// <summary>
    /// Registers the "zenladex:" URL protocol under Software\Classes of the given hive, so a link
    /// starts the main client of the version folder with the link as its argument.
    /// </summary>
    public class CreateUrlProtocol : IInstallerAction
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.PACS.Client.Setup.Commands.CreateUrlProtocol");
        internal const string ProtocolHandlerName = "ZenlaDex";
        private readonly RegistryKey root;
        private readonly string versionPath;

        public CreateUrlProtocol(RegistryKey root, string versionPath)
        {
            this.root = root;
            this.versionPath = versionPath;
        }

        public string Name
        {
            get
            {
                return "Create URL protocol " + ProtocolHandlerName;
            }
        }

        public bool Execute()
        {
            // The exe path is quoted so folders with spaces survive; %1 passes the link.
            string command = "\"" + Path.Combine(versionPath, Files.MainClientExeFile) + "\" %1";
            log.Info("Execute: Setting " + root.Name + @"\Software\Classes\" + ProtocolHandlerName + " to " + command);

            // CreateSubKey opens an existing key, so a reinstall overwrites the values.
            using (RegistryKey protocol = root.CreateSubKey(@"Software\Classes\" + ProtocolHandlerName))
            using (RegistryKey commandKey = protocol.CreateSubKey(@"shell\open\command"))
            {
                protocol.SetValue(null, "URL:" + ProtocolHandlerName + " URL Protocol Handler");
                // An empty "URL Protocol" value is what marks the key as a URL protocol.
                protocol.SetValue("URL Protocol", "");
                commandKey.SetValue(null, command);
            }
            return true;
        }
    }
}
