namespace Quatenex.Healthcare.Impax.Integrations.PluginFramework
{
	/// <summary>
	/// Loads the plug-in bundles and gives access to them and their extensions.
	/// </summary>
	public interface IPluginRuntime
	{
		void LoadAllPlugins(string[] xmlFileNames);

		IExtensionRegistry GetExtensionRegistry();

		IPluginBundle GetPluginBundleById(string bundleDescriptor);

		object GetClassInstance(string bundleDescriptor, string className);

		void Shutdown();
	}
}
