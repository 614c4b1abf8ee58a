using System;

namespace Quatenex.Healthcare.Impax.Integrations.PluginFramework
{
	/// <summary>
	/// An extension point and the extensions the loaded bundles declare for it.
	/// </summary>
	public interface IExtensionPoint
	{
		void Add(IExtension extension);

		String ExtensionValue { get; }

		IExtension[] GetExtensions();
	}
}
