using System;
using System.IO;
using log4net;
using ZenlaDex.PACS.Client.Updater;

namespace ZenlaDex.PACS.Client.Setup.Commands
{
    /// <summary>
    /// Registers a .NET assembly of the version folder for COM and then its type library; if the
    /// type library fails, the COM registration is undone. A missing file or a failed
    /// registration is logged and does not fail the install.
    /// </summary>
    public class RegisterTypeLib : IInstallerAction
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.PACS.Client.Setup.Commands.RegisterTypeLib");
        private readonly FileInfo assembly;

        public RegisterTypeLib(string versionPath, string fileName)
        {
            assembly = new FileInfo(Path.Combine(versionPath, fileName));
        }

        public string Name
        {
            get
            {
                return "Register " + assembly.Name + " for COM";
            }
        }

        public bool Execute()
        {
            if (!assembly.Exists)
            {
                log.Debug("Execute: " + assembly.FullName + " does not exist, not available for registration");
            }
            else if (!RegisterAssembly())
            {
                log.Debug("Execute: " + assembly.Name + " was not registered (COM registration failure)");
            }
            else if (!TypeLibRegistrationHelper.RegisterTypeLib(assembly))
            {
                COMRegistrationHelper.UnregisterAssembly(assembly);
                log.Debug("Execute: " + assembly.Name + " was not registered (TypeLib registration failure)");
            }
            else
            {
                log.Debug("Execute: Registered " + assembly.Name);
            }
            return true;
        }

        private bool RegisterAssembly()
        {
            try
            {
                return COMRegistrationHelper.RegisterAssembly(assembly);
            }
            catch (Exception ex)
            {
                log.Error("Execute: " + assembly.Name + " could not be registered for COM", ex);
                return false;
            }
        }
    }
}
