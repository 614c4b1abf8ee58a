using System;
using System.Collections;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using log4net;

namespace ZenlaDex.Plugin
{
	/// <summary>
	/// Loads the plug-ins listed in one section of the program's .config file (a
	/// <see cref="PluginSettings"/> list: Name, Path, Class, Enabled, Configuration) and keeps
	/// them by name.
	/// </summary>
	public class PluginHost
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(PluginHost));

		private readonly string sectionName;
		private readonly Hashtable plugins = new Hashtable();

		public PluginHost(string sectionName)
		{
			this.sectionName = sectionName;
			LoadPlugins();
		}

		/// <summary>
		/// The loaded plug-ins by name; a name that is not loaded gives null.
		/// </summary>
		public Hashtable Plugins
		{
			get { return plugins; }
		}

		private void LoadPlugins()
		{
			PluginSettings settings;
			try
			{
				settings = ReadSettings();
			}
			catch (Exception ex)
			{
				log.Error("LoadPlugins: could not read plug-in section " + sectionName, ex);
				return;
			}
			if (settings == null || settings.Plugins == null)
			{
				log.WarnFormat("LoadPlugins: no plug-ins configured in section {0}", sectionName);
				return;
			}

			foreach (PluginInfo info in settings.Plugins)
			{
				if (info == null || !info.Enabled || string.IsNullOrEmpty(info.Class))
					continue;

				try
				{
					Type type = FindType(info);
					if (type == null)
					{
						log.ErrorFormat("LoadPlugins: class {0} of plug-in {1} not found", info.Class, info.Name);
						continue;
					}

					object plugin = Activator.CreateInstance(type);
					IPluginAdaptor adaptor = plugin as IPluginAdaptor;
					if (adaptor != null)
					{
						adaptor.OnLoad(info);
					}
					plugins[info.Name] = plugin;
					log.DebugFormat("LoadPlugins: loaded plug-in {0} ({1})", info.Name, info.Class);
				}
				catch (Exception ex)
				{
					log.Error("LoadPlugins: could not load plug-in " + info.Name, ex);
				}
			}
		}

		/// <summary>
		/// The section as the configuration system gives it, else read from the .config file.
		/// </summary>
		private PluginSettings ReadSettings()
		{
			object section = ConfigurationManager.GetSection(sectionName);
			PluginSettings settings = section as PluginSettings;
			if (settings != null)
				return settings;

			string configFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
			if (string.IsNullOrEmpty(configFile) || !File.Exists(configFile))
				return null;

			XmlDocument document = new XmlDocument();
			document.Load(configFile);
			XmlNode node = section as XmlNode ?? document.DocumentElement.SelectSingleNode(sectionName);
			if (node == null)
				return null;

			XmlSerializer serializer = new XmlSerializer(typeof(PluginSettings), new XmlRootAttribute(node.Name));
			return (PluginSettings)serializer.Deserialize(new XmlNodeReader(node));
		}

		/// <summary>
		/// The plug-in class: from the assembly at Path when given, else from the loaded assemblies.
		/// </summary>
		private static Type FindType(PluginInfo info)
		{
			if (!string.IsNullOrEmpty(info.Path))
			{
				string path = Path.IsPathRooted(info.Path) ? info.Path : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, info.Path);
				if (File.Exists(path))
				{
					return Assembly.LoadFrom(path).GetType(info.Class, false);
				}
			}

			Type type = Type.GetType(info.Class, false);
			if (type != null)
				return type;

			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				type = assembly.GetType(info.Class, false);
				if (type != null)
					return type;
			}
			return null;
		}
	}
}
