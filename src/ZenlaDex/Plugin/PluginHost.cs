using System;
using System.Collections;
using System.Configuration;
using System.IO;
using System.Reflection;
using log4net;

namespace ZenlaDex.Plugin
{
    /// <summary>
    /// Loads the plug-ins listed in one section of the application's configuration file (a
    /// PluginSettings) and keeps them by their configured names. A plug-in comes from the assembly
    /// file named in Path, or from the loaded assemblies when Path is empty; its class needs a
    /// public parameterless constructor. Disabled entries are skipped, and an entry that fails to
    /// load is logged and left out.
    /// </summary>
    public class PluginHost
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly Hashtable plugins = new Hashtable();

        public PluginHost(string sectionName)
        {
            PluginSettings settings = ZenlaDex.Configuration.ConfigurationController.GetConfig(sectionName) as PluginSettings;
            if (settings == null || settings.Plugins == null)
            {
                log.Warn("No plug-ins configured in section " + sectionName);
                return;
            }
            foreach (PluginInfo info in settings.Plugins)
            {
                if (!info.Enabled)
                    continue;
                try
                {
                    object plugin = Activator.CreateInstance(ResolveType(info));
                    IPluginAdaptor adaptor = plugin as IPluginAdaptor;
                    if (adaptor != null)
                        adaptor.OnLoad(info);
                    plugins[info.Name] = plugin;
                }
                catch (Exception ex)
                {
                    log.Error("Plug-in " + info.Name + " (" + info.Class + ") of section " + sectionName + " could not be loaded", ex);
                }
            }
        }

        /// <summary>
        /// The loaded plug-ins by name; a name that is not loaded gives null.
        /// </summary>
        public Hashtable Plugins
        {
            get { return plugins; }
        }

        private static Type ResolveType(PluginInfo info)
        {
            if (!string.IsNullOrEmpty(info.Path))
            {
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, info.Path);
                return Assembly.LoadFrom(path).GetType(info.Class, true);
            }
            Type type = Type.GetType(info.Class);
            if (type != null)
                return type;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = assembly.GetType(info.Class);
                if (type != null)
                    return type;
            }
            throw new TypeLoadException("Plug-in class " + info.Class + " not found");
        }
    }
}
