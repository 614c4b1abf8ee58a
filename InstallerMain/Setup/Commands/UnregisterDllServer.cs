using System;
using System.IO;
using ZenlaDex.PACS.Client.Installer;
using ZenlaDex.PACS.Client.Updater;

namespace ZenlaDex.PACS.Client.Setup.Commands
{
    /// <summary>
    /// Unregisters a COM DLL server of the version folder with regsvr32, when shouldUnregister
    /// says so. regsvr32's failures are logged only.
    /// </summary>
    public class UnregisterDllServer : IInstallerAction
    {
        private readonly FileInfo dll;
        private readonly Func<bool> shouldUnregister;
        private readonly COMRegistrationHelper helper = new COMRegistrationHelper(new InstallerLogHelper());

        public UnregisterDllServer(string versionPath, string fileName, Func<bool> shouldUnregister)
        {
            dll = new FileInfo(Path.Combine(versionPath, fileName));
            this.shouldUnregister = shouldUnregister;
        }

        public string Name
        {
            get
            {
                return "Unregister " + dll.Name;
            }
        }

        public bool Execute()
        {
            if (shouldUnregister())
            {
                helper.UnregisterDLLServer(dll);
            }
            return true;
        }
    }
}
