using System;
using System.Xml.XPath;

namespace Quatenex.Healthcare.Impax.Integrations.PluginFramework
{
	/// <summary>
	/// The extension points of all loaded plug-in bundles.
	/// </summary>
	public interface IExtensionRegistry
	{
		void RemoveExtensions();

		void AddExtensionsFromXml(String bundleDescriptor, IXPathNavigable pluginDocument);

		IExtensionPoint GetExtensionPoint(String extensionPointName);
	}
}
