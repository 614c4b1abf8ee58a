/*
 * Prepares the client process before any configuration is loaded. It makes sure the public
 * settings file exists, copying it from a template next to the executing assembly when it is
 * absent. It then sets up log4net from that file if the log repository is not configured yet, and
 * passes control to ConfigurationController for either the system or a custom configuration. Both
 * entry points call EnsureSettingsFileExists first, because log4net reads the same file. The
 * system path also puts the performance Access database on disk when its appender is present.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using ZenlaDex.GraphicsResources.impax_client_framework;
using lanrovel;
using log4net;
using log4net.Config;
using log4net.Appender;
using System.Windows.Forms;

namespace ZenlaDex.Configuration.Manager
{
	/// <summary>
	/// Client specific configuration manager for determining the app.config/web.config files for the client included dlls
	/// </summary>
	public class ClientConfigurationManager
	{
		/// <summary>
		/// The constructor is private so the class is only used through its static members.
		/// </summary>
		private ClientConfigurationManager()
		{
		}

		#region ImpaxClient Configuration

		/// <summary>
		/// Configures the system level configuration process
		/// </summary>
		public static void ConfigureSystem()
		{
			//Make sure this runs first
            EnsureSettingsFileExists();
            if (!LogManager.GetRepository().Configured)
            {
                XmlConfigurator.ConfigureAndWatch(new FileInfo(ImpaxSettings.PublicConfigFile));
            }

            // The database is written only when exactly one appender has this name. Zero or
            // several such appenders skip it.
            var accessAppender = LogManager.GetRepository().GetAppenders()
                .Where(appender => appender.Name == "PerformanceLoggerAccessAppender").Count() == 1;
            if (accessAppender)
            {
                PerformanceDatabaseResourceManager.EnsureAccessDbOnDisk();
            }

			ConfigurationController.LoadSystemConfiguration();
		}

		public static void ConfigureCustom(string configFileName, string applicationBase)
		{
			//Make sure this runs first
			EnsureSettingsFileExists();
			if (!LogManager.GetRepository().Configured)
			{
			    XmlConfigurator.ConfigureAndWatch(new FileInfo(ImpaxSettings.PublicConfigFile));
			}

			ConfigurationController.LoadCustomConfiguration(configFileName, applicationBase);
		}
		#endregion

        /// <summary>
        /// Does nothing when the settings file exists. Otherwise it creates the file from the
        /// template or throws, so startup stops without a settings file.
        /// </summary>
        private static void EnsureSettingsFileExists()
        {
            try
            {
                if (!File.Exists(ImpaxSettings.PublicConfigFile))
                {
                    // CodeBase is a file URI. UriBuilder plus UnescapeDataString turn it into a
                    // plain path (for example "%20" becomes a space) so the directory can be taken
                    // from it.
                    string sourceFile = Assembly.GetExecutingAssembly().CodeBase;
                    var uri = new UriBuilder(sourceFile);
                    string path = Uri.UnescapeDataString(uri.Path);
                    string executingDir = Path.GetDirectoryName(path);

                    string templateFile = Path.Combine(executingDir, "ImpaxSettings.template");

                    if (File.Exists(templateFile))
                    {
                        File.Copy(templateFile, ImpaxSettings.PublicConfigFile);
                        // Loads the settings again so they come from the freshly copied file.
                        ImpaxSettings.Load();
                    }
                    else
                    {
                        throw new ApplicationException("Unable to start application.  ImpaxSettings.template file does not exist in the application directory");
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure in the try is wrapped here, including the missing-template
                // exception thrown above, so callers see this message with the first error as the
                // inner exception.
                throw new ApplicationException("Unable to start application. ImpaxSettings.config file does not exist and can't be created", ex);
            }
        }
	}
}
