using System;
using System.IO;
using ZenlaDex.PACS.Client.Installer;
using ZenlaDex.PACS.Client.Updater;

namespace ZenlaDex.PACS.Client.Setup.Commands
{
    /// <summary>
    /// Registers a COM DLL server of the version folder with regsvr32, when shouldRegister says
    /// so. regsvr32's failures are logged only.
    /// </summary>
    public class RegisterDllServer : IInstallerAction
    {
        private readonly FileInfo dll;
        private readonly Func<bool> shouldRegister;
        private readonly COMRegistrationHelper helper = new COMRegistrationHelper(new InstallerLogHelper());

        public RegisterDllServer(string versionPath, string fileName, Func<bool> shouldRegister)
        {
            dll = new FileInfo(Path.Combine(versionPath, fileName));
            this.shouldRegister = shouldRegister;
        }

        public string Name
        {
            get
            {
                return "Register " + dll.Name;
            }
        }

        public bool Execute()
        {
            if (shouldRegister())
            {
                helper.RegisterDLLServer(dll);
            }
            return true;
        }
    }
}
