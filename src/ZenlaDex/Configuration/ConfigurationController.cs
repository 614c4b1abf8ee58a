using System.Xml.Serialization;
using System.Collections.Specialized;
using System.Configuration;

namespace ZenlaDex.Configuration
{
	/// <summary>
	/// Makes the access
	/// </summary>
	public class ConfigurationController
	{

		private static IConfigurationSource configSource;

		/// <summary>
		/// ConfigurationController class constructor
		/// </summary>
		static ConfigurationController()
		{
			// Runs before first use of any member, so configSource is set before any property
			// reads it.
			LoadSystemConfiguration();
		}

		/// <summary>
		/// ConfigurationController class constructor (private to avoid instatiation)
		/// </summary>
		private ConfigurationController() {}

		public static string ConfigFileName
		{
			get { return configSource.ConfigFileName; }
		}

		public static string ApplicationBase
		{
			get { return configSource.ApplicationBase; }
		}

		/// <summary>
		/// Return current application settings
		/// </summary>
		public static NameValueCollection AppSettings
		{
			get { return configSource.AppSettings; }			
		}

		public static object GetConfig(string sectionName)
		{
			return configSource.GetConfig(sectionName);
		}

		public static void LoadSystemConfiguration()
		{
			configSource = new SystemConfigurationSource();
		}

		public static void LoadCustomConfiguration(string fileName, string applicationBase)
		{
			// Replaces the single static source, so every later call from any caller reads the
			// custom file until LoadSystemConfiguration is called again.
			configSource = new CustomConfigurationSource(fileName, applicationBase);
		}
	}
}
