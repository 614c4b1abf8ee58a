using System.Xml;
using Quatenex.FentaRa.Services.Xml.Interfaces;

namespace Quatenex.FentaRa.Services.Xml.Serializer
{
	/// <summary>
	/// Base class for serialization / deserialization of XML
	/// </summary>
	/// <remarks>
	/// See abstract class <see cref="XmlRequiredNodeToPropertyMapper"/> for more information.
	/// </remarks>
	public abstract class XmlRequiredNodeToLoadablePropertyMapper : XmlRequiredNodeToPropertyMapper, IXmlLoadable
	{
		/// <summary>
		/// Constructor
		/// </summary>
		protected XmlRequiredNodeToLoadablePropertyMapper(string rootTag)
			: base(rootTag)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		protected XmlRequiredNodeToLoadablePropertyMapper(string rootTag, XmlNamespaceManager xmlNamespaceManager)
			: base(rootTag, xmlNamespaceManager)
		{

		}

		#region IXmlLoadable Members

		/// <summary>
		/// Load XML from file
		/// </summary>
		public void Load(string fileName)
		{
			// Clearing the resolver stops the document from fetching external DTDs or entities
			// that the file refers to.
			_xmlMappedDocument.XmlResolver = null;
			_xmlMappedDocument.Load(fileName);
			// Initialize runs only after the load succeeds. If parsing throws, it is skipped and
			// the mapping is not rebuilt.
			Initialize();
		}

		/// <summary>
		/// Load XML from XmlReader
		/// </summary>
		public void Load(XmlReader reader)
		{
			_xmlMappedDocument.Load(reader);
			Initialize();
		}

		/// <summary>
		/// Load XML from String
		/// </summary>
		public void LoadXml(string xmlString)
		{
			_xmlMappedDocument.XmlResolver = null;
			_xmlMappedDocument.LoadXml(xmlString);
			Initialize();
		}

		#endregion
	}
}
