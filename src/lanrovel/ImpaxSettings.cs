/*
 * Keeps, in static state, the settings read from one shared config file in the public folder: a
 * typed appServers section, appSettings values and the raw log4net XML element. The static
 * constructor resolves the folder and assigns PublicConfigFile, and that assignment runs Load.
 * Load opens the file through the configuration API, parses it again as XML to get the log4net
 * element, and resets the cached log levels. Each setter changes either the Configuration object
 * or the in-memory log4net element and then calls Save, which writes both back to disk and
 * reloads. Getters read the fields that Load filled in.
 */
namespace lanrovel
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.IO;
    using System.Linq;
    using System.Reflection;

    using log4net;
    using System.Xml.Linq;


    public static class ImpaxSettings
    {
        public const string DefaultPublicConfigFile = @"Impax\ImpaxSettings.config";

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// GetValidLogLevel upper-cases its input before matching against this list, so "warn" is
        /// accepted and stored as "WARN".
        /// </summary>
        private static readonly string[] validLevels = { "DEBUG", "WARN", "INFO", "ERROR", "FATAL" };


        static ImpaxSettings()
        {
            // GetPublicLocation throws when no folder can be found, and that makes the type
            // initializer fail.
            string publicLocation = GetPublicLocation();

            PublicConfigFile = Path.Combine(publicLocation, DefaultPublicConfigFile);
        }


        private static string GetPublicLocation()
        {
            string publicLocation = ConfigurationManager.AppSettings.Get("PublicLocation");

            // For dev, we've put a path in the config file so we can run without the %PUBLIC% variable.
            // Null is returned if no key exists
            if (publicLocation != null) {
                // A relative path from AppSettings is resolved against the working directory. For
                // example, "..\Public" run from C:\app\bin gives C:\app\bin\..\Public. If the
                // setting is a rooted path, Path.Combine returns it unchanged.
                return Path.Combine(Directory.GetCurrentDirectory(), publicLocation);
            }

            // The process environment is checked first, then the machine-level variable.
            publicLocation = Environment.GetEnvironmentVariable("PUBLIC");
            if (string.IsNullOrEmpty(publicLocation)) {
                publicLocation = Environment.GetEnvironmentVariable("PUBLIC", EnvironmentVariableTarget.Machine);
            }

            if (string.IsNullOrEmpty(publicLocation)) {
                throw new ApplicationException("Could not find %PUBLIC% environment variable.  Could not load ImpaxSettings");
            }

            return publicLocation;
        }


        #region Load/Save

        private static string publicConfigFile;

        public static string PublicConfigFile {
            get {
                return publicConfigFile;
            }

            set {
                publicConfigFile = value;

                // Every assignment reloads at once, so the assignment in the static constructor
                // performs the first load.
                Load();
            }
        }

        static Configuration configuration;
        public static XElement Log4netElement { get; private set; }
        static AppServersSection appServersSection;
        static AppServerElementCollection appServers;

        public static void Load()
        {
            log.Debug("Load: Loading configuration from " + PublicConfigFile);

            // When the file is missing, the fields keep their earlier values, which are null on
            // the first load.
            if (!File.Exists(PublicConfigFile)) {
                log.ErrorFormat("Load: The config file {0} was not found - unable to load config", PublicConfigFile);
                return;
            }

            // The configuration API gets the path with any %VAR% tokens expanded.
            var fileMap = new ExeConfigurationFileMap { ExeConfigFilename = Environment.ExpandEnvironmentVariables(PublicConfigFile) };
            try {
                configuration = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);

                // just load AuthenticationMethod and AppServers separately.  Greatly simplifies this.
                appServersSection = configuration.GetSection("appServers") as AppServersSection;
                if (appServersSection != null) {
                    appServers = appServersSection.AppServers;
                }

                // The log4net element is kept as raw XML so the log-level setters can edit its
                // attributes directly.
                XElement xdoc = XElement.Load(PublicConfigFile);
                Log4netElement = xdoc.Element("log4net");
                
                // clear out currently stored levels because config was just reloaded.
                clientLogLevel = null;
                // Clearing the cached levels makes the getters read them again from the newly
                // loaded element.
                cdBurnLogLevel = null;
            }
            catch (Exception e) {
                // If a step fails partway through, the fields assigned before the failure keep
                // their new values.
                log.Error("Load: Unable to load all configuration from " + PublicConfigFile, e);
            }
        }


        public static void Save()
        {
            log.Debug("Save: Saving Configuration");

            try {
                // Order matters: the typed sections are written first, then the file is reread and
                // its log4net element is replaced with the in-memory copy, so edits on both sides
                // end up in the file.
                // Full: under Mono a plain Save() leaves out the appServer entries when only other settings changed.
                configuration.Save(ConfigurationSaveMode.Full);
                var xdoc = XElement.Load(PublicConfigFile);
                var log4net = xdoc.Element("log4net");
                // If the file has no log4net element, the in-memory copy is not written.
                if (log4net != null)
                    log4net.ReplaceWith(Log4netElement);
                xdoc.Save(PublicConfigFile);
                // Reloading brings the fields back in line with what was written and clears the
                // cached levels.
                Load();
            }
            catch (Exception e) {
                log.Error("Save: Unable to save configuration", e);
            }
        }

        #endregion


        #region Properties

        #region CurrentAppServer, AddAppServer, RemoveAppServer

        public static string CurrentAppServer
        {
            // Returns an empty string instead of null when no entry is flagged.
            get { return appServers.GetCurrent() ?? ""; }
            set {
                // A null value is ignored and nothing is saved. Any other name, even one not yet
                // listed, is added and made current.
                if (value == null) {
                    return;
                }

                appServers.SetCurrent(value);
                Save();
            }
        }


        public static void AddAppServer(String appServer)
        {
            if (appServer == null) {
                return;
            }

            appServers.Add(appServer);
            Save();
        }


        public static void RemoveAppServer(String appServer)
        {
            if (appServer == null) {
                return;
            }

            appServers.Remove(appServer);
            Save();
        }


        public static void ClearAppServers()
        {
            // Enumerates a copy: removing from the collection being enumerated throws.
            foreach (AppServerElement appServer in appServers.Cast<AppServerElement>().ToList()) {
                appServers.Remove(appServer.Name);
            }

            Save();
        }
        #endregion


        public static List<string> AppServers
        {
            get
            {
                var servers = new List<string>();
                // Builds a new list on each call, in collection order. Changing the list does not
                // change the configuration.
                foreach (AppServerElement appServer in appServers) {
                    servers.Add(appServer.Name);
                }

                return servers;
            }
        }


        public static string AuthenticationMethod
        {
            get { return appServersSection.AuthenticationMethod; }
            set
            {
                appServersSection.AuthenticationMethod = value;
                Save();
            }
        }


        public static string UpdaterUrl
        {
            get { return configuration.AppSettings.Settings["UpdaterURL"].Value; }
            set
            {
                var setting = configuration.AppSettings.Settings["UpdaterURL"];
                setting.Value = value;
                Save();
            }
        }


        public static bool UseNormalFonts
        {
            get
            {
                try {
                    // A missing key gives false. A value that Convert.ToBoolean cannot parse, such
                    // as "yes", throws FormatException, which is caught and also gives false.
                    return (configuration.AppSettings.Settings["UseNormalFonts"] != null) &&
                           (Convert.ToBoolean(configuration.AppSettings.Settings["UseNormalFonts"].Value));
                } catch (Exception) {
                    return false;
                }
            }
            set {
                // The key is created empty first because the indexer returns null for a key that
                // is absent.
                if (configuration.AppSettings.Settings["UseNormalFonts"] == null)
                    configuration.AppSettings.Settings.Add("UseNormalFonts", "");
                // Convert.ToString on a bool gives "True" or "False", which the getter parses
                // back.
                configuration.AppSettings.Settings["UseNormalFonts"].Value = Convert.ToString(value);
                Save();
            }
        }


        private static string clientLogLevel;
        public static string ClientLogLevel
        {
            get
            {
                // use the stored value.
                if (!string.IsNullOrEmpty(clientLogLevel)) return clientLogLevel;

                // get the client log level from the xml.
                return FetchClientLogLevel();
            }
            set
            {
                // If the root level attribute is missing, the setter does nothing and does not
                // save.
                XAttribute attribute = GetRootLevelAttribute();
                if (attribute == null) return;

                // save the new client log level.
                clientLogLevel = GetValidLogLevel(value);
                // For example, "debug" is stored as "DEBUG", and "verbose" becomes "INFO" after an
                // error is logged.
                attribute.Value = clientLogLevel;

                Save();
            }
        }


        private static string cdBurnLogLevel;
        public static string CDBurnLogLevel
        {
            get
            {
                // use the stored value.
                if (cdBurnLogLevel != null) return cdBurnLogLevel;

                // get the CD burner log level from the xml.
                var attribute = GetLoggerLevelAttribute("ImpaxCDBurn");
                // Returns null when no logger named ImpaxCDBurn has a level child. That null is
                // not cached, so the XML is searched again on each call.
                return attribute != null ? attribute.Value : null;
            }
            set
            {
                var attribute = GetLoggerLevelAttribute("ImpaxCDBurn");
                if (attribute == null) return;
                
                // save the new CD burner log level.
                cdBurnLogLevel = GetValidLogLevel(value);
                attribute.Value = cdBurnLogLevel;

                Save();
            }
        }

        #endregion 

        private static string FetchClientLogLevel()
        {
            var attribute = GetRootLevelAttribute();
            // Caches the value read, including null when the attribute is absent.
            clientLogLevel = attribute == null ? null : attribute.Value;

            return clientLogLevel;
        }


        private static XAttribute GetLoggerLevelAttribute(string loggerName)
        {
            if (Log4netElement == null) return null;

            // Takes the first logger whose name attribute equals loggerName exactly
            // (case-sensitive) and that has a level child. If that level has no value attribute,
            // the method returns null rather than looking at later loggers.
            return Log4netElement.Elements("logger")
                                 .Select(logger => new { logger, name = logger.Attribute("name") })
                                 .Select(x => new { x, level = x.logger.Element("level") })
                                 .Select(x => new { x, value = x.level == null ? null : x.level.Attribute("value") })
                                 .Where(x => x.x.x.name != null && x.x.x.name.Value == loggerName && x.x.level != null)
                                 .Select(x => x.value).FirstOrDefault();
        }

        
        private static XAttribute GetRootLevelAttribute()
        {
            if (Log4netElement == null) return null;

            var rootElement = Log4netElement.Element("root");
            if (rootElement == null) return null;

            var levelElement = rootElement.Element("level");
            // Matches log4net's layout of a value attribute on the level element under root.
            return levelElement == null ? null : levelElement.Attribute("value");
        }
        
        
        private static string GetValidLogLevel(string level)
        {
            // A null or unrecognised level falls back to INFO.
            if (level == null || !validLevels.Contains(level.ToUpper())) {
                log.ErrorFormat("GetValidLogLevel: Attempted to set log level to invalid level of {0}.  Using default of 'INFO'", level);

                return "INFO";
            }

            return level.ToUpper();
        }
    }
}
