using System.IO;
using System.Reflection;
using log4net;

namespace ZenlaDex.PACS.Client.Setup.Commands
{
    /// <summary>
    /// Copies the setup's helper programs that are shipped beside the installer program into the
    /// version folder: ReplaceUpdater.exe (run later from there, one folder below the install
    /// folder) and SetACL.exe. A helper that is not beside the installer is skipped.
    /// </summary>
    public class ExecutableCopier : IInstallerAction
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.PACS.Client.Setup.Commands.ExecutableCopier");
        private static readonly string[] executables = { Files.ReplaceUpdater, Files.SetAcl };
        private readonly string versionPath;

        public ExecutableCopier(string versionPath)
        {
            this.versionPath = versionPath;
        }

        public string Name
        {
            get
            {
                return "Copy setup executables to " + versionPath;
            }
        }

        public bool Execute()
        {
            string sourceDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            foreach (string executable in executables)
            {
                string source = Path.Combine(sourceDir, executable);
                if (!File.Exists(source))
                {
                    log.Debug("Execute: " + source + " not found, not copied");
                    continue;
                }
                File.Copy(source, Path.Combine(versionPath, executable), true);
                log.Debug("Execute: Copied " + executable + " to " + versionPath);
            }
            return true;
        }
    }
}
