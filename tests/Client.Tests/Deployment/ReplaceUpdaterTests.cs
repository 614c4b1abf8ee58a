/*
 * Runs ReplaceUpdater.exe from a version folder of a temporary install and checks how it swaps the
 * updater service's files and config. Install lays out the old updater and its config with "old"
 * values, and copies the program and its DLLs from the build output. It puts the new files under
 * 6.0/Updater and creates a services folder where a .status file holds the service's state. Run
 * points SERVICE_STANDIN_DIR at that folder, passes the log path as the only argument and returns
 * the log. ServiceCalls reads the calls recorded against the service: stop first, then
 * replacement, then start.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Client.Tests.Deployment
{
    public class ReplaceUpdaterTests
    {
        /// <summary>An install folder: the updater service's config and files, the version folder holding ReplaceUpdater.exe
        /// and the new updater files in Updater/, and the updater service in the given state ("" = not installed).</summary>
        private static TempFolder Install(string serviceStatus)
        {
            var temp = new TempFolder();
            // Every client value starts as "old" so the test can see which ones were rewritten;
            // the server xmlFile URL must survive unchanged.
            File.WriteAllText(temp.Combine("Client", "Quatenex.Client.Updater.Service.exe.config"),
                "<configuration><appUpdater><UpdaterConfiguration><application><client><baseDir>old</baseDir>" +
                "<xmlFile>old</xmlFile><tempDir>old</tempDir></client><server><xmlFile>http://installer.example/ServerManifest.xml</xmlFile>" +
                "<xmlFileDest>old</xmlFileDest></server></application></UpdaterConfiguration></appUpdater></configuration>");
            File.WriteAllText(temp.Combine("Client", "Quatenex.Client.Updater.Service.exe"), "old updater");
            string output = DeploymentProgram.OutputFolder("ReplaceUpdater");
            // The executable and both DLLs go into the version folder so it runs with its
            // dependencies beside it.
            foreach (string file in new[] { "ReplaceUpdater.exe", "log4net.dll", "ServiceControllerStandIn.dll" })
            {
                File.Copy(Path.Combine(output, file), temp.Combine("Client", "6.0", file));
            }
            File.WriteAllText(temp.Combine("Client", "6.0", "Updater", "Quatenex.Client.Updater.Service.exe"), "new updater");
            File.WriteAllText(temp.Combine("Client", "6.0", "Updater", "Quatenex.Client.Updater.dll"), "new library");
            Directory.CreateDirectory(Path.Combine(temp.Path, "services"));
            // An empty status writes no status file, which the summary treats as the service not
            // being installed.
            if (serviceStatus != "")
            {
                File.WriteAllText(Path.Combine(temp.Path, "services", "PACS Client Updater.status"), serviceStatus);
            }
            return temp;
        }

        private static string Run(TempFolder install)
        {
            string version = Path.Combine(install.Path, "Client", "6.0");
            string log = Path.Combine(install.Path, "ReplaceUpdater.log");
            var environment = new Dictionary<string, string> { { "SERVICE_STANDIN_DIR", Path.Combine(install.Path, "services") } };
            // The exit code must be 0 even in the failure tests, since they all go through here;
            // the log path is quoted in case the temp path has spaces.
            Assert.Equal(0, DeploymentProgram.Run(Path.Combine(version, "ReplaceUpdater.exe"), "\"" + log + "\"", version, environment));
            return File.ReadAllText(log);
        }

        private static string ServiceCalls(TempFolder install)
        {
            string calls = Path.Combine(install.Path, "services", "PACS Client Updater.log");
            // Returns "" when no call was recorded, so callers can Split or Contains it without a
            // null check.
            return File.Exists(calls) ? File.ReadAllText(calls) : "";
        }

        [Fact]
        public void StopsTheServiceCopiesTheUpdaterRewritesItsConfigAndStartsItAgain()
        {
            using (TempFolder install = Install("Running"))
            {
                Run(install);

                string client = Path.Combine(install.Path, "Client");
                Assert.Equal("new updater", File.ReadAllText(Path.Combine(client, "Quatenex.Client.Updater.Service.exe")));
                Assert.Equal("new library", File.ReadAllText(Path.Combine(client, "Quatenex.Client.Updater.dll")));
                XElement config = XElement.Load(Path.Combine(client, "Quatenex.Client.Updater.Service.exe.config"));
                // baseDir becomes the client folder, the first xmlFile becomes
                // <client>/AppStart.exe.config, tempDir becomes <client>/newFiles and xmlFileDest
                // becomes <client>/ServerManifest.exe; First and Last work because the client
                // section precedes the server one.
                Assert.Equal(client, config.Descendants("baseDir").Single().Value);
                Assert.Equal(Path.Combine(client, "AppStart.exe.config"), config.Descendants("xmlFile").First().Value);
                Assert.Equal("http://installer.example/ServerManifest.xml", config.Descendants("xmlFile").Last().Value);
                Assert.Equal(Path.Combine(client, "newFiles"), config.Descendants("tempDir").Single().Value);
                Assert.Equal(Path.Combine(client, "ServerManifest.exe"), config.Descendants("xmlFileDest").Single().Value);
                // One call per line: the stop from Running comes first, then the start from
                // Stopped, and the final status is Running.
                string[] calls = ServiceCalls(install).Split('\n');
                Assert.Contains("Stop (was Running)", calls[0]);
                Assert.Contains("Start (was Stopped)", calls[1]);
                Assert.Equal("Running", File.ReadAllText(Path.Combine(install.Path, "services", "PACS Client Updater.status")));
            }
        }

        [Fact]
        public void WithoutTheServiceNothingIsReplaced()
        {
            using (TempFolder install = Install(""))
            {
                string log = Run(install);

                // A failed stop must leave both the executable and the config untouched, so
                // replacement depends on a successful stop.
                Assert.Contains("Unable to stop PACS Client Updater service.  Will not replace updater files", log);
                Assert.Equal("old updater", File.ReadAllText(Path.Combine(install.Path, "Client", "Quatenex.Client.Updater.Service.exe")));
                Assert.Equal("old", XElement.Load(Path.Combine(install.Path, "Client", "Quatenex.Client.Updater.Service.exe.config")).Descendants("baseDir").Single().Value);
            }
        }

        [Fact]
        public void AFileThatCannotBeCopiedIsLoggedAndTheServiceStillStarts()
        {
            using (TempFolder install = Install("Running"))
            {
                // The old updater file is a link into a folder that is not there, so every copy attempt fails.
                string target = Path.Combine(install.Path, "Client", "Quatenex.Client.Updater.Service.exe");
                File.Delete(target);
                // Replaces the old file with a symbolic link into a folder that does not exist.
                using (Process ln = Process.Start("ln", "-s \"" + Path.Combine(install.Path, "missing", "updater.exe") + "\" \"" + target + "\""))
                {
                    ln.WaitForExit();
                }

                string log = Run(install);

                // The log must show a retry after 1 second and then a give-up; the service still
                // restarts and baseDir is still rewritten, so one failed copy does not stop the
                // remaining steps.
                Assert.Contains("ReplaceUpdaterFile: Quatenex.Client.Updater.Service.exe is busy.  Will retry in 1 seconds", log);
                Assert.Contains("ReplaceUpdaterFile: Unable to copy file Quatenex.Client.Updater.Service.exe", log);
                Assert.Contains("Start (was Stopped)", ServiceCalls(install));
                Assert.Equal(Path.Combine(install.Path, "Client"), XElement.Load(Path.Combine(install.Path, "Client", "Quatenex.Client.Updater.Service.exe.config")).Descendants("baseDir").Single().Value);
            }
        }
    }
}
