/*
 * Subclasses supply a display name, the folder holding SetACL.exe and a complete argument string.
 * Execute starts SetACL.exe without a window, blocks until it exits, and reports success only for
 * exit code 0. If the program cannot be started, Process.Start throws, and that exception leaves
 * Execute.
 */
using System.Diagnostics;
using System.IO;
using log4net;

namespace ZenlaDex.PACS.Client.Setup.Commands
{
    /// <summary>
    /// Base of the permission actions: runs SetACL.exe from aclLocation with the given arguments
    /// and succeeds when it ends with 0.
    /// </summary>
    public abstract class SetPermissionsBase : IInstallerAction
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.PACS.Client.Setup.Commands.SetPermissionsBase");
        private readonly string name;
        private readonly string aclLocation;
        private readonly string arguments;

        protected SetPermissionsBase(string name, string aclLocation, string arguments)
        {
            this.name = name;
            this.aclLocation = aclLocation;
            this.arguments = arguments;
        }

        public string Name
        {
            get
            {
                return name;
            }
        }

        public bool Execute()
        {
            string setAcl = Path.Combine(aclLocation, Files.SetAcl);
            log.Info("Execute: Running " + setAcl + " " + arguments);
            // UseShellExecute must be false for CreateNoWindow to take effect; the path is started
            // as a program, not through the shell.
            var startInfo = new ProcessStartInfo(setAcl, arguments)
            {
                CreateNoWindow = true,
                UseShellExecute = false
            };
            using (Process process = Process.Start(startInfo))
            {
                // There is no time limit, so the install waits for as long as SetACL runs.
                process.WaitForExit();
                log.Info("Execute: " + Files.SetAcl + " ended with " + process.ExitCode);
                return process.ExitCode == 0;
            }
        }
    }
}
