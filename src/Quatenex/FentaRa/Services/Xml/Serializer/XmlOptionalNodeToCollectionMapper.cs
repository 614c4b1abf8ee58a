/*
 * Collection mapper whose container element may be shown or hidden. After lookup it builds an
 * XmlOptionalNodeMapper over the shared mapped document. When the container is missing, that
 * mapper's EmptyNode is attached instead of the element. Subclasses decide hiding in
 * HideMappedNode, and AdaptMappedNodeVisibility passes that decision on.
 */
using System.Xml;
using Quatenex.FentaRa.Services.Xml.Interfaces;

namespace Quatenex.FentaRa.Services.Xml.Serializer
{
	public abstract class XmlOptionalNodeToCollectionMapper : XmlRequiredNodeToCollectionMapper
	{
		private XmlOptionalNodeMapper _xmlOptionalNodeMapper;

		protected XmlOptionalNodeToCollectionMapper(System.Xml.XmlNode parentNode, string collectionTag, string childNodesTag, XmlBaseNode previousNode, System.Xml.XmlNamespaceManager xmlNamespaceManager) : base(parentNode, collectionTag, childNodesTag, previousNode, xmlNamespaceManager)
		{	
		}
		
        protected XmlOptionalNodeToCollectionMapper(System.Xml.XmlNode parentNode, string collectionTag, string childNodesTag, XmlBaseNode previousNode) : this(parentNode, collectionTag, childNodesTag, previousNode, null)
		{	
		}

        internal override void InitializeAfterMappedNodeCreation(System.Xml.XmlNode parentNode, string nodeTag, System.Xml.XmlNamespaceManager xmlNamespaceManager)
		{
			// Called from the base constructor's mapping, before this class's constructor body,
			// and on every later remap, each time replacing the optional mapper.
			_xmlOptionalNodeMapper = new XmlOptionalNodeMapper(_xmlMappedDocument, parentNode, nodeTag, xmlNamespaceManager);
		}

		internal override System.Xml.XmlNode GetNodeToInsert()
		{
			// What gets attached to the parent is the optional mapper's EmptyNode, not MappedNode.
			return _xmlOptionalNodeMapper.EmptyNode;
		}

		protected abstract bool HideMappedNode();

		protected void AdaptMappedNodeVisibility()
		{
			// HideMappedNode is evaluated on each call.
			_xmlOptionalNodeMapper.UpdateVisibilityOfMappedNode(HideMappedNode());
		}

		protected override void Initialize()
		{
		}
	}
}
