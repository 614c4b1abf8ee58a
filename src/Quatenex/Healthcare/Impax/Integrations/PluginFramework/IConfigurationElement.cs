using System;

namespace Quatenex.Healthcare.Impax.Integrations.PluginFramework
{
	/// <summary>
	/// One element of an extension's configuration in a plug-in XML, with its attributes and nested elements.
	/// </summary>
	public interface IConfigurationElement
	{
		String Name { get; }

		String Value { get; }

		String GetAttribute(String attribute_name);

		String GetAttribute(String attribute_name, String defaultResult);

		void Add(String name, String val);

		void Add(IConfigurationElement element);

		IConfigurationElement[] GetChildren();

		IConfigurationElement[] GetChildren(string configurationName);

		IExtension DeclaringExtension { get; }
	}
}
