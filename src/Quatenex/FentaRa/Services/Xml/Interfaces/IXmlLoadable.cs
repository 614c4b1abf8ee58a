using System.Xml;

namespace Quatenex.FentaRa.Services.Xml.Interfaces
{
	/// <summary>
	/// Provides the interface that can be used to load an XMLDOM.
	/// </summary>
	public interface IXmlLoadable 
	{
		/// <summary>
		/// Three ways to load: from a file path, from a reader, or from XML text in memory.
		/// </summary>
		void Load (string fileName);
		void Load (XmlReader reader);
		void LoadXml (string xmlString);
	}
}
