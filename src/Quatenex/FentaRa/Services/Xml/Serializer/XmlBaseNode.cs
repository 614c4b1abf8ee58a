/*
 * Abstract base for objects mapped to one XML element held in an XmlMappedDocument. Constructors
 * create a fresh root element, wrap a given node, or look up a child by tag under a parent. When
 * that lookup finds nothing, a new element is created in the parent's document and inserted after
 * the previous sibling node. During that child mapping, InitializeAfterMappedNodeCreation runs
 * right after the lookup, and GetNodeToInsert supplies what is attached when a new element is
 * needed. Attribute reads and writes go through XmlManipulationHelper against MappedNode.
 */
using System.Xml;
using Quatenex.FentaRa.Services.Xml.Interfaces;

namespace Quatenex.FentaRa.Services.Xml.Serializer
{
	public abstract class XmlBaseNode : IXmlNode
	{
		internal XmlMappedDocument _xmlMappedDocument;
		internal string _rootTag;
		internal XmlNamespaceManager _xmlNamespaceManager;
		/// <summary>
		/// Exposed through ItemAddedInCollection.
		/// </summary>
		private bool _itemAddedInCollection;

		protected abstract void Initialize();

		protected internal abstract void RemapChildNodes();

		internal abstract System.Xml.XmlNode GetNodeToInsert();

		internal abstract void InitializeAfterMappedNodeCreation(System.Xml.XmlNode parentNode, string nodeTag, System.Xml.XmlNamespaceManager xmlNamespaceManager);

		/// <summary>
		/// Every constructor except the parent-lookup one chains here for a fresh mapped document;
		/// that one gets its document from InternalMapChildNode.
		/// </summary>
		private XmlBaseNode()
		{
			_xmlMappedDocument = new XmlMappedDocument();
		}

		protected XmlBaseNode(string rootTag) : this()
		{
			_rootTag            = rootTag;
            // The root element is created inside this node's own mapped document and becomes
            // MappedNode.
            CreateRootElement(rootTag, null);
		}

		protected XmlBaseNode(string rootTag, System.Xml.XmlNamespaceManager xmlNamespaceManager) : this()
		{
			_rootTag               = rootTag;
            _xmlNamespaceManager   = xmlNamespaceManager;
            CreateRootElement(rootTag, xmlNamespaceManager);
		}

		protected XmlBaseNode(System.Xml.XmlNode xmlNode) : this()
		{
			_xmlMappedDocument.MappedNode = xmlNode;
		}

        internal XmlBaseNode(System.Xml.XmlNode parentNode, string nodeTag, XmlBaseNode previousNode, XmlNamespaceManager xmlNamespaceManager)
        {
			_rootTag = nodeTag;
			_xmlNamespaceManager = xmlNamespaceManager;
			// Runs the abstract hooks from the base constructor, before any derived constructor
			// body; false means RemapChildNodes is not called here.
			InternalMapChildNode(parentNode, previousNode, false);
		}

        public virtual void MapChildNode(System.Xml.XmlNode parentNode, XmlBaseNode previousNode)
        {
			// Re-runs the lookup under a possibly different parent and then remaps child nodes.
			InternalMapChildNode(parentNode, previousNode, true);
		}

		protected string GetAttribute(string attributeName)
		{
			return XmlManipulationHelper.GetAttribute(MappedNode, attributeName);
		}

		protected void SetAttribute(string attributeName, string attributeValue)
		{
			XmlManipulationHelper.SetAttribute(MappedNode, attributeName, attributeValue);
		}

        protected System.Xml.XmlNode CreateElement(System.Xml.XmlDocument xmlDocument, string elementTag, System.Xml.XmlNamespaceManager xmlNamespaceManager)
        {
			return XmlManipulationHelper.CreateElement(xmlDocument, elementTag, xmlNamespaceManager);
		}

		protected System.Xml.XmlNode CreateRootElement(string rootTag, System.Xml.XmlNamespaceManager xmlNamespaceManager)
		{
			XmlNode createdNode = XmlManipulationHelper.CreateElement(_xmlMappedDocument, rootTag, xmlNamespaceManager);
			_xmlMappedDocument.MappedNode = createdNode;
			return createdNode;
		}

		public virtual string Xml
		{
			get
			{
				return MappedNode.OuterXml;
			}
		}

        protected internal System.Xml.XmlNode CurrentlyAttachedNode
        {
			get
			{
				return _xmlMappedDocument.CurrentlyAttachedNode;
			}
		}

        protected internal bool ItemAddedInCollection
        {
			get
			{
				return _itemAddedInCollection;
			}
			set
			{
				_itemAddedInCollection = value;
			}
		}

        protected internal System.Xml.XmlNode MappedNode
        {
			get
			{
				return _xmlMappedDocument.MappedNode;
			}
		}

        internal XmlMappedDocument MappedDocument
        {
			get
			{
				return _xmlMappedDocument;
			}
			set
			{
				_xmlMappedDocument = value;
			}
		}

        private void InternalMapChildNode(System.Xml.XmlNode parentNode, XmlBaseNode previousNode, bool remapChildren)
        {
			// A new mapped document replaces the old one on every mapping.
			_xmlMappedDocument = new XmlMappedDocument();
			// The tag is evaluated as an XPath relative to the parent, using the namespace manager
			// for prefixes.
			_xmlMappedDocument.MappedNode = parentNode.SelectSingleNode(_rootTag, _xmlNamespaceManager);
			InitializeAfterMappedNodeCreation(parentNode, _rootTag, _xmlNamespaceManager);
            
            // If we cannot find the node in the xml mapped document, we create a new xml node and add it to the parent node
			if (MappedNode == null)
			{
                // Created in the parent's owner document so it can be inserted there;
                // GetNodeToInsert may return something other than MappedNode.
                _xmlMappedDocument.MappedNode = XmlManipulationHelper.CreateElement(parentNode.OwnerDocument, _rootTag, _xmlNamespaceManager);
                System.Xml.XmlNode nodeToInsert = GetNodeToInsert();				
				AttachNodeToParent(nodeToInsert, parentNode, _rootTag, previousNode);
			}
			if (remapChildren)
			{
				RemapChildNodes();
			}
		}

        private void AttachNodeToParent(System.Xml.XmlNode nodeToInsert, XmlNode parentNode, string nodeTag, XmlBaseNode previousNode)
        {
			if (previousNode != null) // We need to attach after the previous node if it exists
			{
                System.Xml.XmlNode previousXmlNode;
				// Prefers the previous node's currently attached node, which may differ from its
				// mapped node, so insertion follows what is actually in the tree.
				if (previousNode.CurrentlyAttachedNode != null)
				{
					previousXmlNode = previousNode.CurrentlyAttachedNode;
				}
				else
				{
					previousXmlNode = previousNode.MappedNode;
				}
				parentNode.InsertAfter(nodeToInsert, previousXmlNode);
			}
			else
			{
				// Without a previous node the new node becomes the parent's first child.
				parentNode.PrependChild(nodeToInsert);
			}
		}
	}
}
