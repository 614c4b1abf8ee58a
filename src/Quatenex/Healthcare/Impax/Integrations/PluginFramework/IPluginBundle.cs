/*
 * Declares a plug-in bundle's identity, its XML document, a Load, Start and Stop lifecycle that
 * each return a PluginBundleStateEnum, and lookups of bitmaps, resources and object instances by
 * name or type.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Xml.XPath;

namespace Quatenex.Healthcare.Impax.Integrations.PluginFramework
{
	/// <summary>
	/// A plug-in bundle: its XML document, its assemblies and their resources.
	/// </summary>
	public interface IPluginBundle
	{
		string PluginBundleId { get; }

		string Version { get; }

		string Name { get; }

		IXPathNavigable PluginDocument { get; }

		Bitmap GetEmbeddedBitmap(string embeddedBitmapName);

		PluginBundleStateEnum Load();

		PluginBundleStateEnum Start();

		PluginBundleStateEnum Stop();

		object GetClassInstance(string className);

		/// <summary>
		/// Takes an interface type, whereas GetClassInstance takes a class name.
		/// </summary>
		object GetInterfaceInstance(Type interfaceType);

		ResourceManager GetResource(string resourceFileNameWithoutExtension);

		PluginBundleStateEnum State { get; }
	}
}
