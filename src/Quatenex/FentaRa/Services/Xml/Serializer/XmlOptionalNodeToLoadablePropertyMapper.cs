/*
 * Adds loading to the optional-node property mapper: each Load or LoadXml call fills the shared
 * mapped document from a file, reader or string, then runs Initialize so the mapper can work on
 * the new content. The constructors only pass their arguments on to the base class.
 */
using System.Xml;

namespace Quatenex.FentaRa.Services.Xml.Serializer
{
    public abstract class XmlOptionalNodeToLoadablePropertyMapper : XmlOptionalNodeToPropertyMapper, Interfaces.IXmlLoadable
    {
        protected XmlOptionalNodeToLoadablePropertyMapper(string rootTag) : base(rootTag)
        {
        }

        protected XmlOptionalNodeToLoadablePropertyMapper(string rootTag, XmlNamespaceManager xmlNamespaceManager) : base(rootTag, xmlNamespaceManager)
        {
        }

        protected XmlOptionalNodeToLoadablePropertyMapper(XmlNode parentNode, string nodeTag, XmlBaseNode previousNode, XmlNamespaceManager xmlNamespaceManager) : base(parentNode, nodeTag, previousNode, xmlNamespaceManager)
        {
        }

        protected XmlOptionalNodeToLoadablePropertyMapper(XmlNode parentNode, string nodeTag, XmlBaseNode previousNode) : this(parentNode, nodeTag, previousNode, null)
        {
        }

        public void Load(string fileName)
        {
            // Clearing the resolver before loading keeps the document from fetching external DTDs
            // or entities; the reader overload leaves that to the reader's own settings.
            _xmlMappedDocument.XmlResolver = null;
            _xmlMappedDocument.Load(fileName);
            Initialize();
        }

        public void Load(XmlReader reader)
        {
            _xmlMappedDocument.Load(reader);
            Initialize();
        }

        public void LoadXml(string xmlString)
        {
            _xmlMappedDocument.XmlResolver = null;
            _xmlMappedDocument.LoadXml(xmlString);
            Initialize();
        }
    }
}
