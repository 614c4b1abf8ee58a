/*
 * Reverses RegisterTypeLib in the opposite order: the type library is removed before the COM
 * registration. Both removals are attempted whenever the file exists, whatever the first one
 * returns. Each result only chooses the wording of a log line.
 */
using System.IO;
using log4net;
using ZenlaDex.PACS.Client.Updater;

namespace ZenlaDex.PACS.Client.Setup.Commands
{
    /// <summary>
    /// Undoes RegisterTypeLib: the type library first, then the COM registration. Failures are
    /// logged only.
    /// </summary>
    public class UnregisterTypeLib : IInstallerAction
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.PACS.Client.Setup.Commands.UnregisterTypeLib");
        private readonly FileInfo assembly;

        public UnregisterTypeLib(string versionPath, string fileName)
        {
            assembly = new FileInfo(Path.Combine(versionPath, fileName));
        }

        public string Name
        {
            get
            {
                return "Unregister " + assembly.Name + " for COM";
            }
        }

        public bool Execute()
        {
            if (!assembly.Exists)
            {
                log.Debug("Execute: " + assembly.FullName + " does not exist, not available for unregistration");
                // A missing file counts as success, so uninstall continues.
                return true;
            }
            log.Debug("Execute: TypeLib of " + assembly.Name + (TypeLibRegistrationHelper.UnRegisterTypeLib(assembly) ? " unregistered" : " was not unregistered"));
            // Runs even when the type library could not be unregistered.
            log.Debug("Execute: " + assembly.Name + (COMRegistrationHelper.UnregisterAssembly(assembly) ? " unregistered" : " was not unregistered"));
            return true;
        }
    }
}
