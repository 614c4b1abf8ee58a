/*
 * Carries user settings from an existing configuration file into a new template. MigrateSettings
 * either installs the template outright or copies the current file and the template to temporary
 * files beside it. It then reads the current values through ImpaxSettings with
 * FetchOldConfigSettings, points ImpaxSettings.PublicConfigFile at the template copy and writes
 * the values with SaveNewConfigSettings. Finally it copies that result over the original and
 * removes the temporaries. The two helpers share state only through the static ImpaxSettings, so
 * values are read before PublicConfigFile is switched and written after.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using log4net;

namespace lanrovel {
    public class ImpaxSettingsMigrator {
        const string oldConfigFileName = @"ImpaxSettings.old";
        const string newConfigFileName = @"ImpaxSettings.new";
        private static readonly ILog log = LogManager.GetLogger(@"Installation");

        public static void MigrateSettings(string newFileTemplate) {
            log.InfoFormat(@"MigrateSettings: Migrating setting from {0} to new file {1}", ImpaxSettings.PublicConfigFile,
                newFileTemplate);
            
            // With no earlier file there is nothing to carry over, so the template becomes the
            // configuration and ImpaxSettings reloads it.
            if(!File.Exists(ImpaxSettings.PublicConfigFile)) {
                log.DebugFormat(@"MigrateSettings: {0} did not exist - just copying the template file there",
                    ImpaxSettings.PublicConfigFile);
                File.Copy(newFileTemplate, ImpaxSettings.PublicConfigFile);
                ImpaxSettings.Load();
            } else {
                var oldSettingsFile = new FileInfo(ImpaxSettings.PublicConfigFile);

                string path = oldSettingsFile.DirectoryName;

                // Both temporary paths are built from this directory, so a file without one cannot
                // be migrated.
                if (string.IsNullOrEmpty(path)) {
                    throw new ApplicationException(@"No directory found for ImpaxSettings.config");
                }

                var oldFileName = Path.Combine(path, oldConfigFileName);
                var newFileName = Path.Combine(path, newConfigFileName);

                // Leftover temporaries are removed first because File.Copy without the overwrite
                // flag throws when the destination already exists.
                if (File.Exists(oldFileName)) {
                    File.Delete(oldFileName);
                }
                if(File.Exists(newFileName)) {
                    File.Delete(newFileName);
                }
                File.Copy(ImpaxSettings.PublicConfigFile, oldFileName);
                File.Copy(newFileTemplate, newFileName);

                log.DebugFormat(@"MigrateSettings: Will copy settings from temp files {0} to {1} then delete these temp files", oldFileName, newFileName);
                // The values are read while PublicConfigFile still names the original file.
                ConfigSettings oldSettings = FetchOldConfigSettings();

                // PublicConfigFile is switched to the template copy for the save below, then
                // restored once that copy has replaced the original.
                ImpaxSettings.PublicConfigFile = newFileName;
                SaveNewConfigSettings(oldSettings);
                log.DebugFormat(@"MigrateSettings: Copying the new Config file ({0}) to {1}", newFileName, oldSettingsFile.FullName);
                // Overwrite is true because the original file is still present at this path.
                File.Copy(newFileName, oldSettingsFile.FullName, true);

                ImpaxSettings.PublicConfigFile = oldSettingsFile.FullName;
                File.Delete(oldFileName);
                File.Delete(newFileName);
            }
        }

        public static ConfigSettings FetchOldConfigSettings() {
            // Each logger element with a non-empty name attribute and a level child carrying a
            // value attribute becomes one entry; for example, a logger named Net whose level value
            // is WARN gives Net → WARN. Appenders are read the same way from their file child. A
            // repeated name makes ToDictionary throw.
            var configSettings = new ConfigSettings {
                CurrentAppServer = ImpaxSettings.CurrentAppServer,
                AppServers = ImpaxSettings.AppServers,
                AuthenticationMethod = ImpaxSettings.AuthenticationMethod,
                UpdaterUrl = ImpaxSettings.UpdaterUrl,
                ClientLogLevel = ImpaxSettings.ClientLogLevel,
                UseNormalFonts = ImpaxSettings.UseNormalFonts,
                LoggerLevels = ImpaxSettings.Log4netElement.Elements(@"logger")
                    .Select(logger => new {logger, name = logger.Attribute(@"name")})
                    .Select(s => new {s, level = s.logger.Element(@"level")})
                    .Select(s => new {s, value = s.level?.Attribute(@"value")})
                    .Where(s => s.s.s.name != null && !string.IsNullOrEmpty(s.s.s.name.Value) && s.s.level != null && s.value != null)
                    .Select(s => new {name = s.s.s.name, value = s.value})
                    .ToDictionary(x => x.name.Value, x => x.value.Value),
                AppenderPaths = ImpaxSettings.Log4netElement.Elements(@"appender")
                    .Select(appender => new {appender, name = appender.Attribute(@"name")})
                    .Select(s=> new {s, file = s.appender.Element(@"file")})
                    .Select(s=>new{s,value=s.file?.Attribute(@"value")})
                    .Where(s => s.s.s.name != null && !string.IsNullOrEmpty(s.s.s.name.Value) && s.s.file != null && s.value != null)
                    .Select(s => new{ name = s.s.s.name, value = s.value})
                    .ToDictionary(x => x.name.Value, x => x.value.Value)
            };
            return configSettings;
        }


        /// <summary>
        /// Writes the fetched values into whatever file ImpaxSettings currently points at. The app
        /// server list is rebuilt from scratch, the scalar settings are assigned, and the log4net
        /// entries are applied before a single Save at the end.
        /// </summary>
        public static void SaveNewConfigSettings(ConfigSettings configSettings) {
            ImpaxSettings.ClearAppServers();
            configSettings.AppServers.ForEach(ImpaxSettings.AddAppServer);
            ImpaxSettings.CurrentAppServer = configSettings.CurrentAppServer;
            ImpaxSettings.AuthenticationMethod = configSettings.AuthenticationMethod;
            ImpaxSettings.UpdaterUrl = configSettings.UpdaterUrl;
            ImpaxSettings.ClientLogLevel = configSettings.ClientLogLevel;
            ImpaxSettings.UseNormalFonts = configSettings.UseNormalFonts;

            // Only loggers already present in the target, with a matching name and a level child,
            // are updated. The first match wins, and a name absent from the template is dropped,
            // not added.
            foreach (var kvp in configSettings.LoggerLevels) {
                string logger = kvp.Key;
                XAttribute loggerLevel = ImpaxSettings.Log4netElement.Elements(@"logger")
                    .Select(s => new {s, name = s.Attribute(@"name")})
                    .Select(s => new {s, level = s.s.Element(@"level")})
                    .Where(s => s.s.name != null && s.s.name.Value == logger && s.level != null)
                    .Select(s => s.level.Attribute(@"value"))
                    .FirstOrDefault();

                // This is also null when the first matching level element has no value attribute,
                // so that logger keeps the template's level.
                if(loggerLevel != null) {
                    loggerLevel.Value = kvp.Value;
                }
            }

            foreach (var kvp in configSettings.AppenderPaths) {
                string appender = kvp.Key;
                XAttribute appenderPath = ImpaxSettings.Log4netElement.Elements(@"appender")
                    .Select(s => new {s, name = s.Attribute(@"name")})
                    .Select(s => new {s, file = s.s.Element(@"file")})
                    .Where(s => s.s.name != null && s.s.name.Value == appender && s.file != null)
                    .Select(s => s.file.Attribute(@"value"))
                    .FirstOrDefault();

                // Appender paths follow the same rule: an unmatched name, or a file child without
                // a value attribute, leaves the template's path unchanged.
                if (appenderPath != null) {
                    appenderPath.Value = kvp.Value;
                }
            }
            ImpaxSettings.Save();
        }
    }
}
