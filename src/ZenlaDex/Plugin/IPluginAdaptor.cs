namespace ZenlaDex.Plugin
{
    /// <summary>
    /// Implemented by plug-ins that want to know when a PluginHost loads and unloads them.
    /// </summary>
    public interface IPluginAdaptor
    {
        /// <summary>
        /// Called once after the plug-in is created, with its entry of the configuration file.
        /// </summary>
        void OnLoad(PluginInfo pluginInfo);

        void OnUnload();

        /// <summary>
        /// A name that identifies the plug-in uniquely.
        /// </summary>
        string Name { get; }

        string Description { get; }
    }
}
