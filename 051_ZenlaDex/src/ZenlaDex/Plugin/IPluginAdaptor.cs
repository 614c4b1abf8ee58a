namespace ZenlaDex.Plugin
{
	/// <summary>
	/// A plug-in that the plug-in host loads: it gets its entry of the program's plug-in section
	/// (with its own configuration) when loaded.
	/// </summary>
	public interface IPluginAdaptor
	{
		void OnLoad(PluginInfo pluginInfo);

		void OnUnload();

		string Name { get; }

		string Description { get; }
	}
}
