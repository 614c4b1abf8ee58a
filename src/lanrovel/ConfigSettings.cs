/*
 * A plain holder for the values that ImpaxSettingsMigrator reads from the old configuration and
 * writes into the new one, including log4net logger levels and appender paths.
 */
using System.Collections.Generic;

namespace lanrovel {
    public class ConfigSettings {
        public string CurrentAppServer { get; set; }
        public List<string> AppServers { get; set; }
        public string AuthenticationMethod { get; set; }
        public string UpdaterUrl { get; set; }
        public string ClientLogLevel { get; set; }
        public bool UseNormalFonts { get; set; }
        public Dictionary<string, string> LoggerLevels { get; set; }
        public Dictionary<string, string> AppenderPaths { get; set; }
    }
}
