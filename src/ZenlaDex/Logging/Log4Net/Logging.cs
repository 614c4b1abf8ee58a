using System;
using System.IO;


using log4net;
using log4net.Util;

namespace ZenlaDex.Logging.Log4Net
{
	/// <summary>
	/// Internal utility class that performs configuration of the log4net logging
	/// functionality. This is still an early-stage skeleton, but can be
	/// extended later.
	/// </summary>
	public class Logging
	{
		/// <summary>
		/// Startup method for configuring log4net with its own config file watcher
		/// </summary>
		public static void Configure()
		{
			// add log4net file watcher that reads the last status from the configuration file periodically(!)
			FileInfo configFile = new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log4net.config"));
			// ConfigureAndWatch reapplies log4net.config whenever the file changes, so logging
			// levels can be adjusted without restarting the application domain.
			log4net.Config.XmlConfigurator.ConfigureAndWatch(configFile);
		}
	}
}
