/*
 * These tests check that ImpaxSettings writes values to its config file and that PluginHost builds
 * plugins from that file. Each test copies a template into a fresh temporary folder, so no two
 * tests share a file. Before asserting, the tests set PublicConfigFile again to the same path, so
 * the assertions see what is read back from the file rather than values kept in memory.
 */
using System.IO;
using lanrovel;
using ZenlaDex.Authentication;
using ZenlaDex.Plugin;
using Xunit;

namespace Client.Tests.Framework
{
    [Collection("Login session")]
    public class SettingsAndPluginTests
    {
        /// <summary>
        /// A random folder name gives each call its own folder. File.Copy needs this, because it
        /// throws if the target file already exists. The template is resolved from the working
        /// directory.
        /// </summary>
        private static string FreshSettingsFile()
        {
            string folder = Path.Combine(Path.GetTempPath(), "impax-settings-" + Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "ImpaxSettings.config");
            File.Copy("ImpaxSettings.template", file);
            return file;
        }

        [Fact]
        public void SettingsWrittenThroughImpaxSettingsReadBackFromTheFile()
        {
            string file = FreshSettingsFile();
            ImpaxSettings.PublicConfigFile = file;
            // The template's starting server; later assertions expect it to remain first in the
            // list.
            Assert.Equal("127.0.0.1:18080", ImpaxSettings.CurrentAppServer);

            ImpaxSettings.AddAppServer("pacs-b.example:8080");
            ImpaxSettings.CurrentAppServer = "pacs-b.example:8080";
            ImpaxSettings.AuthenticationMethod = "Windows";
            ImpaxSettings.PublicConfigFile = file;

            Assert.Equal("pacs-b.example:8080", ImpaxSettings.CurrentAppServer);
            Assert.Equal("Windows", ImpaxSettings.AuthenticationMethod);
            // Order matters: servers read back in the order they were added, after the template's
            // own entry.
            Assert.Equal(new[] { "127.0.0.1:18080", "pacs-b.example:8080" }, ImpaxSettings.AppServers.ToArray());
        }

        [Fact]
        public void ClearingTheServersOfAnExistingFileLeavesOnlyTheOnesAddedAfter()
        {
            string file = FreshSettingsFile();
            ImpaxSettings.PublicConfigFile = file;
            ImpaxSettings.AddAppServer("pacs-b.example:8080");

            // Clearing removes both the template's server and the one added just before, so only
            // pacs-c is left.
            ImpaxSettings.ClearAppServers();
            ImpaxSettings.AddAppServer("pacs-c.example:8080");
            ImpaxSettings.PublicConfigFile = file;

            Assert.Equal(new[] { "pacs-c.example:8080" }, ImpaxSettings.AppServers.ToArray());
        }

        [Fact]
        public void UseNormalFontsIsSavedToAFileThatHadNoSuchSetting()
        {
            string file = FreshSettingsFile();
            // The UseNormalFonts entry is removed, so the setter below has to add a key that is
            // not yet there.
            File.WriteAllText(file, File.ReadAllText(file).Replace("<add key=\"UseNormalFonts\" value=\"false\" />", ""));
            ImpaxSettings.PublicConfigFile = file;

            ImpaxSettings.UseNormalFonts = true;
            ImpaxSettings.PublicConfigFile = file;

            Assert.True(ImpaxSettings.UseNormalFonts);
        }

        [Fact]
        public void PluginHostLoadsTheEnabledPluginsOfItsSectionWithTheirSettings()
        {
            ImpaxSettings.PublicConfigFile = FreshSettingsFile();

            var host = new PluginHost("ZenlaDex.Authentication");

            var basic = Assert.IsType<AuthenticationController>(host.Plugins["Basic"]);
            Assert.Equal("http://127.0.0.1:18080/AppServer/LoginService.asmx", basic.Settings.LoginServiceUrl);
            // For names that have no loaded plugin ("Windows", "Missing") the indexer returns null
            // instead of throwing. The count of 2 confirms that only Basic and Ixlelia were
            // created.
            Assert.Null(host.Plugins["Windows"]);
            Assert.Null(host.Plugins["Missing"]);
            Assert.IsType<ZenlaDex.Authentication.Ixlelia.IxleliaLoginModule>(host.Plugins["Ixlelia"]);
            Assert.Equal(2, host.Plugins.Count);
        }
    }
}
