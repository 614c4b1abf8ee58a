/*
 * Maps a property onto an XML node that may be absent. Once the base class has created the mapped
 * node, an XmlOptionalNodeMapper is built over the shared document. That mapper supplies the empty
 * node to insert and later shows or hides the node as the subclass's HideMappedNode answer
 * decides.
 */
using System.Xml;
using Quatenex.FentaRa.Services.Xml.Interfaces;

namespace Quatenex.FentaRa.Services.Xml.Serializer
{
    public abstract class XmlOptionalNodeToPropertyMapper : XmlBaseNode
    {
        private XmlOptionalNodeMapper _xmlOptionalNodeMapper;

        protected abstract bool HideMappedNode();

        protected XmlOptionalNodeToPropertyMapper(XmlNode parentNode, string nodeTag, XmlBaseNode previousNode, XmlNamespaceManager xmlNamespaceManager)
            : base(parentNode, nodeTag, previousNode, xmlNamespaceManager)
        {
        }

        protected XmlOptionalNodeToPropertyMapper(XmlNode parentNode, string nodeTag, XmlBaseNode previousNode)
            : this(parentNode, nodeTag, previousNode, null)
        {
        }

        protected XmlOptionalNodeToPropertyMapper(string rootTag)
            : base(rootTag)
        {
        }

        protected XmlOptionalNodeToPropertyMapper(string rootTag, XmlNamespaceManager xmlNamespaceManager)
            : base(rootTag, xmlNamespaceManager)
        {
        }
        
        internal override void InitializeAfterMappedNodeCreation(XmlNode parentNode, string nodeTag, XmlNamespaceManager xmlNamespaceManager)
        {
            _xmlOptionalNodeMapper = new XmlOptionalNodeMapper(_xmlMappedDocument, parentNode, nodeTag, xmlNamespaceManager);
        }

        internal override XmlNode GetNodeToInsert()
        {
            // Needs InitializeAfterMappedNodeCreation to have run first, since the field is only
            // assigned there.
            return _xmlOptionalNodeMapper.EmptyNode;
        }

        protected void AdaptMappedNodeVisibility()
        {
            // Skipped while no mapper exists yet, so an early call does nothing.
            if (_xmlOptionalNodeMapper != null)
            {
                _xmlOptionalNodeMapper.UpdateVisibilityOfMappedNode(HideMappedNode());
            }
        }
        
        /// <summary>
        /// Empty here, so the loadable subclass's Load methods only reload the document unless a
        /// further subclass overrides this.
        /// </summary>
        protected override void Initialize()
        {
        }
    }
}
