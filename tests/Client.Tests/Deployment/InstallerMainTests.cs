/*
 * Runs InstallerMain.exe against a machine laid out in a temp folder and checks what it leaves
 * behind: files, registry values under mono, service status and log. InstallerFolder copies the
 * program's build output once for the whole class through xUnit's class fixture, so its
 * registration log collects entries from every test. Each test therefore asserts on paths under
 * its own Machine, whose random folder differs per test. Machine lays out the client folder, its
 * configs and the settings template. Its Run points the public folder, home, machine registry and
 * service status files into that temp folder through environment variables.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Xml.Linq;
using Xunit;

namespace Client.Tests.Deployment
{
    /// <summary>InstallerMain.exe with its output folder (regsvr32 stand-in, ReplaceUpdater.exe) copied to a temp folder.</summary>
    public sealed class InstallerFolder : IDisposable
    {
        public readonly TempFolder Folder = new TempFolder();

        public InstallerFolder()
        {
            string output = DeploymentProgram.OutputFolder("InstallerMain");
            // Only the files directly in the output folder are copied, not its subfolders.
            foreach (string file in Directory.GetFiles(output))
            {
                File.Copy(file, Path.Combine(Folder.Path, Path.GetFileName(file)));
            }
        }

        public string Exe
        {
            get { return Path.Combine(Folder.Path, "InstallerMain.exe"); }
        }

        public void Dispose()
        {
            Folder.Dispose();
        }
    }

    /// <summary>
    /// xUnit creates one InstallerFolder for all tests here and disposes it after the last one.
    /// </summary>
    public class InstallerMainTests : IClassFixture<InstallerFolder>
    {
        private readonly InstallerFolder installer;

        public InstallerMainTests(InstallerFolder installer)
        {
            this.installer = installer;
        }

        /// <summary>A machine in a temp folder: the install folder with its configs and the version's settings template,
        /// %PUBLIC%, a home for Mono's registry and the stopped updater service.</summary>
        private sealed class Machine : IDisposable
        {
            public readonly TempFolder Temp = new TempFolder();
            public readonly string Client;

            /// <summary>
            /// clientFolder lets a test use a name with a space. The settings template goes under
            /// version folder 6.0, the version every test passes with -v.
            /// </summary>
            public Machine(string installer, string clientFolder = "Client")
            {
                Client = Path.Combine(Temp.Path, clientFolder);
                File.Copy(Path.Combine(installer, "ImpaxSettings.template"), Temp.Combine(clientFolder, "6.0", "ImpaxSettings.Template"));
                // The starting configs record version 5.0 and a relative baseDir and tempDir. This
                // lets the install test see each value rewritten for 6.0 and as absolute paths.
                File.WriteAllText(Temp.Combine(clientFolder, "AppStart.exe.config"),
                    "<configuration><appStart><ClientApplicationInfo><appFolderName>5.0</appFolderName>" +
                    "<installedVersion>5.0</installedVersion><previouslyInstalledVersion>4.0</previouslyInstalledVersion>" +
                    "</ClientApplicationInfo></appStart></configuration>");
                File.WriteAllText(Temp.Combine(clientFolder, "Quatenex.Client.Updater.Service.exe.config"),
                    "<configuration><appUpdater><UpdaterConfiguration><application><client><baseDir>.</baseDir>" +
                    "<xmlFile>AppStart.exe.config</xmlFile><tempDir>newFiles</tempDir></client>" +
                    "<server><xmlFileDest>ServerManifest.xml</xmlFileDest></server></application></UpdaterConfiguration></appUpdater></configuration>");
                // The updater service starts as Stopped in a status file, and the install test
                // expects Running afterwards.
                File.WriteAllText(Temp.Combine("services", "PACS Client Updater.status"), "Stopped");
            }

            public string SettingsFile
            {
                get { return Path.Combine(Temp.Path, "public", "Impax", "ImpaxSettings.config"); }
            }

            public string Log
            {
                get { return File.ReadAllText(Path.Combine(Temp.Path, "public", "Impax", "Logs", "Installation.log")); }
            }

            /// <summary>A value (default: the default value) of a key in Mono's registry (the key's values.xml), or null.</summary>
            public string RegistryValue(string key, string name = "", bool localMachine = false)
            {
                // The machine store sits under the folder Run passes as MONO_REGISTRY_PATH, and
                // the current user's under HOME/.mono/registry. The key is lowercased to match the
                // folder names.
                string hive = localMachine ? Path.Combine(Temp.Path, "machine-registry", "LocalMachine") : Path.Combine(Temp.Path, "home", ".mono", "registry", "CurrentUser");
                string values = Path.Combine(hive, key.ToLowerInvariant(), "values.xml");
                // Returns null when the key has no values.xml, otherwise the first value with that
                // name, or null if there is none. The empty name selects the default value.
                return File.Exists(values)
                    ? XDocument.Load(values).Root.Elements("value").Where(v => (string)v.Attribute("name") == name).Select(v => v.Value).FirstOrDefault()
                    : null;
            }

            /// <summary>Writes the default value of a key of HKEY_CLASSES_ROOT into Mono's registry (the machine store).</summary>
            public void SetClassesRootValue(string key, string value)
            {
                // Writes a values.xml holding a single default string value under the machine
                // store's ClassesRoot folder, replacing any existing one.
                new XDocument(new XElement("values", new XElement("value", new XAttribute("name", ""), new XAttribute("type", "string"), value)))
                    .Save(Temp.Combine("machine-registry", "ClassesRoot", key.ToLowerInvariant(), "values.xml"));
            }

            public int Run(string installer, string arguments)
            {
                // Each variable points into this machine's temp folder, so the public folder,
                // home, registry and service status files the installer uses belong to this
                // machine.
                var environment = new Dictionary<string, string>
                {
                    { "PUBLIC", Path.Combine(Temp.Path, "public") },
                    { "HOME", Path.Combine(Temp.Path, "home") },
                    { "MONO_REGISTRY_PATH", Path.Combine(Temp.Path, "machine-registry") },
                    { "SERVICE_STANDIN_DIR", Path.Combine(Temp.Path, "services") }
                };
                // The installer runs with its own folder as working directory. Its output is
                // discarded and only the exit code returned.
                return DeploymentProgram.Run(Path.Combine(installer, "InstallerMain.exe"), arguments, installer, environment);
            }

            public void Dispose()
            {
                Temp.Dispose();
            }
        }

        private static string Text(string xmlFile, string element)
        {
            // Single fails unless the file has exactly one such element anywhere in its tree.
            return XDocument.Load(xmlFile).Descendants(element).Single().Value;
        }

        [Fact]
        public void InstallConfiguresTheClientForTheAppServerAndRegistersIt()
        {
            string folder = installer.Folder.Path;
            using (var machine = new Machine(folder, "Client Programs"))
            {
                // -d is quoted because the client folder name has a space, and -auth 3 is expected
                // to give Windows authentication.
                Assert.Equal(0, machine.Run(folder, "-install -d \"" + machine.Client + "\" -v 6.0 -as pacs.example:8080 -auth 3"));

                string version = Path.Combine(machine.Client, "6.0");
                XElement appServers = XDocument.Load(machine.SettingsFile).Root.Element("appServers");
                Assert.Equal("Windows", (string)appServers.Attribute("authenticationMethod"));
                // Exactly one server must be marked current, compared case-insensitively, and it
                // must be the one passed with -as.
                Assert.Equal("pacs.example:8080", appServers.Elements("appServer").Single(s => ((string)s.Attribute("current")).ToLower() == "true").Attribute("name").Value);
                Assert.Contains("http://pacs.example:8080/ClientInstaller", File.ReadAllText(machine.SettingsFile));

                Assert.Equal("6.0", Text(Path.Combine(machine.Client, "AppStart.exe.config"), "installedVersion"));
                // appFolderName changes from the bare version 5.0 to the full path of the 6.0
                // version folder.
                Assert.Equal(version, Text(Path.Combine(machine.Client, "AppStart.exe.config"), "appFolderName"));
                string updaterConfig = Path.Combine(machine.Client, "Quatenex.Client.Updater.Service.exe.config");
                Assert.Equal(machine.Client, Text(updaterConfig, "baseDir"));
                Assert.Equal(Path.Combine(machine.Client, "newFiles"), Text(updaterConfig, "tempDir"));
                Assert.Equal("Running", File.ReadAllText(Path.Combine(machine.Temp.Path, "services", "PACS Client Updater.status")));

                // The protocol handler command quotes the exe path in the version folder and
                // passes the URL as %1. The empty URL Protocol value below marks the key as a
                // protocol.
                Assert.Equal("\"" + Path.Combine(version, "impax-client-main.exe") + "\" %1", machine.RegistryValue(@"software/classes/ZenlaDex/shell/open/command"));
                Assert.Equal("", machine.RegistryValue(@"software/classes/ZenlaDex", "URL Protocol"));
                // The class fixture shares this log, so the checks match paths under this
                // machine's own folder.
                string registrations = File.ReadAllText(Path.Combine(folder, "regsvr32-standin.log"));
                Assert.Contains("register " + Path.Combine(version, "QuadratMSDocConverter.dll"), registrations);
                Assert.Contains("register " + Path.Combine(version, "htmlcontextserverwrap.dll"), registrations);
                Assert.True(File.Exists(Path.Combine(version, "ReplaceUpdater.exe")));
            }
        }

        [Fact]
        public void AViewerControlThatCannotBeRegisteredForComDoesNotFailTheInstall()
        {
            string folder = installer.Folder.Path;
            using (var machine = new Machine(folder))
            {
                // The version folder holds the built viewer control, as an install does (Mono has no COM to register it in).
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "impax-client-integrated-viewer.dll"), Path.Combine(machine.Client, "6.0", "impax-client-integrated-viewer.dll"));

                Assert.Equal(0, machine.Run(folder, "-install -d " + machine.Client + " -v 6.0 -as pacs.example"));

                // The failed registration is only logged: the run still exits 0 and goes on to
                // copy ReplaceUpdater.exe.
                Assert.Contains("impax-client-integrated-viewer.dll was not registered", machine.Log);
                Assert.True(File.Exists(Path.Combine(machine.Client, "6.0", "ReplaceUpdater.exe")));
            }
        }

        [Fact]
        public void UninstallRemovesTheUrlProtocolAndUnregistersTheServers()
        {
            string folder = installer.Folder.Path;
            using (var machine = new Machine(folder))
            {
                Assert.Equal(0, machine.Run(folder, "-install -d " + machine.Client + " -v 6.0 -as pacs.example"));
                // Confirms the install created the key, so its absence afterwards is the
                // uninstall's doing.
                Assert.NotNull(machine.RegistryValue(@"software/classes/ZenlaDex"));

                Assert.Equal(0, machine.Run(folder, "-uninstall -d " + machine.Client + " -v 6.0"));

                Assert.Null(machine.RegistryValue(@"software/classes/ZenlaDex"));
                string registrations = File.ReadAllText(Path.Combine(folder, "regsvr32-standin.log"));
                Assert.Contains("unregister " + Path.Combine(machine.Client, "6.0", "QuadratMSDocConverter.dll"), registrations);
                Assert.Contains("unregister " + Path.Combine(machine.Client, "6.0", "htmlcontextserverwrap.dll"), registrations);
            }
        }

        [Fact]
        public void TheDocConverterTheAppServerRegisteredIsLeftAlone()
        {
            string folder = installer.Folder.Path;
            using (var machine = new Machine(folder))
            {
                // Points the doc converter's ProgID at a CLSID whose server path lies outside the
                // client folder.
                machine.SetClassesRootValue("QuadratMSDocConverter.MSDocConverter/CLSID", "{0F0E0D0C-0000-0000-0000-000000000001}");
                machine.SetClassesRootValue("CLSID/{0F0E0D0C-0000-0000-0000-000000000001}/InprocServer32", @"C:\AppServer\Web.Services\bin\QuadratMSDocConverter.dll");

                Assert.Equal(0, machine.Run(folder, "-install -d " + machine.Client + " -v 6.0 -as pacs.example"));
                Assert.Equal(0, machine.Run(folder, "-uninstall -d " + machine.Client + " -v 6.0"));

                string registrations = File.ReadAllText(Path.Combine(folder, "regsvr32-standin.log"));
                Assert.Contains("unregister " + Path.Combine(machine.Client, "6.0", "htmlcontextserverwrap.dll"), registrations);
                // Neither install nor uninstall may touch the client's own converter copy, so its
                // path must not appear in the log at all. The other DLL is still unregistered.
                Assert.DoesNotContain(Path.Combine(machine.Client, "6.0", "QuadratMSDocConverter.dll"), registrations);
                Assert.Contains("The QuadratMSDocConverter DLL appears to be registered from an App Server install", machine.Log);
            }
        }

        [Fact]
        public void ForAllUsersAnAdministratorRegistersTheUrlProtocolForTheMachine()
        {
            string folder = installer.Folder.Path;
            using (var machine = new Machine(folder))
            {
                Assert.Equal(0, machine.Run(folder, "-install -d " + machine.Client + " -v 6.0 -as pacs.example -a 1"));

                // With -a 1, an administrator's install writes the machine store and anyone else's
                // writes the current user's. The expectations follow the account running the test,
                // and exactly one store holds the key.
                bool administrator = new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
                Assert.Equal(administrator, machine.RegistryValue(@"software/classes/ZenlaDex", localMachine: true) != null);
                Assert.Equal(!administrator, machine.RegistryValue(@"software/classes/ZenlaDex") != null);
            }
        }

        /// <summary>
        /// Only code 3 gives Windows; codes 1 and 2, and no -auth argument at all, give Basic.
        /// </summary>
        [Theory]
        [InlineData("-auth 2", "Basic")]
        [InlineData("-auth 3", "Windows")]
        [InlineData("-auth 1", "Basic")]
        [InlineData("", "Basic")]
        public void TheAuthenticationCodeNamesTheLoginPlugin(string auth, string method)
        {
            string folder = installer.Folder.Path;
            using (var machine = new Machine(folder))
            {
                Assert.Equal(0, machine.Run(folder, "-install -d " + machine.Client + " -v 6.0 -as pacs.example " + auth));

                Assert.Equal(method, (string)XDocument.Load(machine.SettingsFile).Root.Element("appServers").Attribute("authenticationMethod"));
            }
        }

        [Fact]
        public void AnExistingSettingsFileIsMigratedKeepingItsServersAndLogLevels()
        {
            string folder = installer.Folder.Path;
            using (var machine = new Machine(folder))
            {
                // Builds an older settings file from the template with a renamed server and one
                // changed logger level, saved where the install writes its settings.
                XDocument old = XDocument.Load(Path.Combine(folder, "ImpaxSettings.template"));
                old.Root.Element("appServers").Element("appServer").SetAttributeValue("name", "old-pacs.example");
                old.Root.Descendants("logger").Single(l => (string)l.Attribute("name") == "ImpaxCDBurn").Element("level").SetAttributeValue("value", "DEBUG");
                Directory.CreateDirectory(Path.GetDirectoryName(machine.SettingsFile));
                old.Save(machine.SettingsFile);

                Assert.Equal(0, machine.Run(folder, "-install -d " + machine.Client + " -v 6.0 -as pacs.example -auth 3"));

                XDocument settings = XDocument.Load(machine.SettingsFile);
                XElement[] servers = settings.Root.Element("appServers").Elements("appServer").ToArray();
                // The old server stays first, the new one is appended and made current, and the
                // changed logger level survives.
                Assert.Equal(new[] { "old-pacs.example", "pacs.example" }, servers.Select(s => (string)s.Attribute("name")));
                Assert.Equal("true", ((string)servers[1].Attribute("current")).ToLower());
                Assert.Equal("DEBUG", (string)settings.Root.Descendants("logger").Single(l => (string)l.Attribute("name") == "ImpaxCDBurn").Element("level").Attribute("value"));
            }
        }

        [Theory]
        [InlineData("-v 6.0 -as pacs.example", "Must provide one of these arguments: -install, -uninstall")]
        [InlineData("-install -uninstall -d {0} -v 6.0 -as pacs.example", "We can't both install and uninstall")]
        [InlineData("-install -v 6.0 -as pacs.example", "Required install directory argument (-d) was not passed in")]
        [InlineData("-install -d {0} -as pacs.example", "Required version argument (-v) was not passed in")]
        [InlineData("-install -d {0} -v 6.0", "Required App Server argument (-as) was not passed in")]
        [InlineData("-uninstall -d {0}", "Required version argument (-v) was not passed in")]
        public void AMissingArgumentEndsTheRunWithItsOwnMessage(string arguments, string message)
        {
            string folder = installer.Folder.Path;
            using (var machine = new Machine(folder))
            {
                // {0} becomes this machine's client folder, and string.Format leaves rows without
                // it unchanged. Each row must exit with 255 and log its own message.
                Assert.Equal(255, machine.Run(folder, string.Format(arguments, machine.Client)));

                Assert.Contains("ContainsRequiredArguments: " + message, machine.Log);
                // The absence of a "Performing action" line shows that the argument check ends the
                // run before any action.
                Assert.DoesNotContain("Performing action", machine.Log);
            }
        }

        [Fact]
        public void AnInstallStopsAtTheFirstFailedAction()
        {
            string folder = installer.Folder.Path;
            using (var machine = new Machine(folder))
            {
                // Without AppStart.exe.config, the action that updates it cannot succeed.
                File.Delete(Path.Combine(machine.Client, "AppStart.exe.config"));

                Assert.Equal(255, machine.Run(folder, "-install -d " + machine.Client + " -v 6.0 -as pacs.example"));

                Assert.Contains("Failed to perform custom action: Update AppStart.exe.config", machine.Log);
                // The settings file was never written, so the run did not continue to that step
                // after the failure.
                Assert.False(File.Exists(machine.SettingsFile));
            }
        }
    }
}
