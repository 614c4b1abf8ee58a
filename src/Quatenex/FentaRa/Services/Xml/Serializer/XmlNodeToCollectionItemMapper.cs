/*
 * Base for collection item nodes. The mapped element itself is what gets inserted, and nothing
 * extra is set up after lookup. Clone deep-copies the element into a new standalone document and
 * lets the subclass wrap the copy.
 */
using System.Xml;

namespace Quatenex.FentaRa.Services.Xml.Serializer
{
	public abstract class XmlNodeToCollectionItemMapper : XmlBaseNode
	{
		/// <summary>
		/// Uses no namespace manager.
		/// </summary>
		protected XmlNodeToCollectionItemMapper(string rootTag) : base(rootTag, null)
		{
		}

		protected XmlNodeToCollectionItemMapper(string rootTag, XmlNamespaceManager xmlNamespaceManager) : base(rootTag, xmlNamespaceManager)
		{
		}

		protected XmlNodeToCollectionItemMapper(XmlNode xmlNode) : base(xmlNode)
		{
		}

		protected XmlNodeToCollectionItemMapper(XmlNode parentNode, string nodeTag, XmlBaseNode previousNode, XmlNamespaceManager xmlNamespaceManager) : base(parentNode, nodeTag, previousNode, xmlNamespaceManager)
		{
		}

		protected XmlNodeToCollectionItemMapper(XmlNode parentNode, string nodeTag, XmlBaseNode previousNode) : this(parentNode, nodeTag, previousNode, null)
		{
		}

		internal override void InitializeAfterMappedNodeCreation(XmlNode parentNode, string nodeTag, XmlNamespaceManager xmlNamespaceManager)
		{
		}

		internal override XmlNode GetNodeToInsert()
		{
			return MappedNode;
		}

		protected abstract XmlBaseNode Clone(XmlNode importedNode);

		public XmlBaseNode Clone()
		{
			XmlDocument newDoc = new XmlDocument();
			// The deep copy belongs to a new document, so later edits to it do not touch the
			// source tree.
			XmlNode newNode = newDoc.ImportNode(MappedNode, true);
			return Clone(newNode);
		}
	}
}
