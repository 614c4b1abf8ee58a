/*
 * Sets up the client's settings from the installer's options: it migrates the settings template
 * kept under path\version, then writes the app server, the authentication method and the updater
 * URL into the static ImpaxSettings. Execute runs these four steps in a fixed order and shares no
 * state between them beyond the constructor's fields and ImpaxSettings. Migration runs before any
 * value is written. The last three steps write only into ImpaxSettings.
 */
using System.IO;
using lanrovel;
using log4net;

namespace ZenlaDex.PACS.Client.Setup.Commands
{
    public class ConfigureImpaxSettings : IInstallerAction
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.PACS.Client.Setup.Commands.ConfigureImpaxSettings");
        private readonly string path;
        private readonly string version;
        private readonly string appServer;
        private readonly AuthenticationType authenticationType;

        public ConfigureImpaxSettings(string path, string version, string appServer, AuthenticationType authenticationType)
        {
            this.path = path;
            this.version = version;
            this.appServer = appServer;
            this.authenticationType = authenticationType;
        }

        public string Name
        {
            get
            {
                return "Configure ImpaxSettings.config";
            }
        }

        public bool Execute()
        {
            // Execute returns true unconditionally, so a failing step is reported only by an
            // exception it throws.
            MigrateSetings();
            SetAppServer();
            SetAuthenticationMethod();
            SetUpdaterUrl();

            return true;
        }

        private void MigrateSetings()
        {
            // For example, path "C:\Client" and version "5.0" give
            // "C:\Client\5.0\ImpaxSettings.Template".
            var settings = Path.Combine(Path.Combine(path, version), Files.ImpaxSettingsTemplate);

            ImpaxSettingsMigrator.MigrateSettings(settings);
        }

        private void SetAppServer()
        {
            // A null or empty app server leaves the current value as it was, and SetUpdaterUrl
            // makes the same check.
            if (!string.IsNullOrEmpty(appServer))
            {
                log.Info(string.Concat("Execute: Setting App Server to ", appServer));
                ImpaxSettings.CurrentAppServer = appServer;
            }
        }

        private void SetAuthenticationMethod()
        {
            log.Info(string.Concat("Execute: Setting authentication to ", authenticationType));
            switch (authenticationType)
            {
                case AuthenticationType.Windows:
                    ImpaxSettings.AuthenticationMethod = "Windows";
                    break;
                case AuthenticationType.SmartCard:
                    // SmartCard is stored under the name "Ixlelia", not "SmartCard".
                    ImpaxSettings.AuthenticationMethod = "Ixlelia";
                    break;
                // This covers Impax and Unknown, which are both stored as "Basic".
                default:
                    ImpaxSettings.AuthenticationMethod = "Basic";
                    break;
            }
        }

        private void SetUpdaterUrl()
        {
            if (!string.IsNullOrEmpty(appServer))
            {
                string updaterUrl = string.Format("http://{0}/ClientInstaller", appServer);
                log.Info(string.Concat("Execute: Setting Updater URL to ", updaterUrl));
                ImpaxSettings.UpdaterUrl = updaterUrl;
            }
        }
    }
}
