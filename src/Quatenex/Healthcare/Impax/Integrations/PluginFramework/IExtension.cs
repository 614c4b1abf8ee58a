using System;

namespace Quatenex.Healthcare.Impax.Integrations.PluginFramework
{
	/// <summary>
	/// An extension a plug-in bundle declares for an extension point.
	/// </summary>
	public interface IExtension
	{
		void SetRootElement(IConfigurationElement element);

		IConfigurationElement[] GetChildren();

		IConfigurationElement[] GetChildren(String configurationName);

		String ExtensionValue { get; }

		String PluginBundleId { get; }
	}
}
