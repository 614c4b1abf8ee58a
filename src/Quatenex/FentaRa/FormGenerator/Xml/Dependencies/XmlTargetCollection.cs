using Quatenex.FentaRa.Services.Xml.Serializer;
using System.Xml;

namespace Quatenex.FentaRa.FormGenerator.Xml.Dependencies
{
    /// <summary>
    /// Mapping between 'targets' elements and internal target collection
    /// </summary>
    public class XmlTargetCollection : XmlRequiredNodeToCollectionMapper
    {
        /// <summary>
        /// A required collection: the "targets" element is kept even when it holds no "target"
        /// children.
        /// </summary>
        internal XmlTargetCollection(XmlNode xmlParentNode, XmlBaseNode previousNode) :
            base(xmlParentNode, "dependencies:targets", "dependencies:target", previousNode, XmlFormMessageNamespaceManager.Instance)
        { }

        #region Collection properties

        /// <summary>
        ///  Retrieve a contained instance of type 'target' by its index
        /// </summary>
        public XmlTarget this[int index]
        {
            get { return base[index] as XmlTarget; }
        }

        #endregion

        #region Collection manipulation

        /// <summary>
        /// adds the target element to the underlying list
        /// and stores it in the xml document maintained by the
        /// XmlBaseNode infrastructure
        /// </summary>
        /// <param name="xmlTarget"></param>
        /// <returns></returns>
        public int Add(XmlTarget xmlTarget)
        {
            return base.Add(xmlTarget);
        }

        /// <summary>
        /// removes all target elements
        /// </summary>
        public new void Clear()
        {
            base.Clear();
        }

        /// <summary>
        /// removes the given xmlTarget from the underlying
        /// list and the xml document
        /// </summary>
        /// <param name="xmlTarget"></param>
        public new void Remove(XmlTarget xmlTarget)
        {
            base.Remove(xmlTarget);
        }

        #endregion

        #region Overridables

        /// <summary>
        /// Remap child nodes of mapped node.
        /// Overriden to do nothing
        /// </summary>
        protected internal override void RemapChildNodes() { /* do nothing */ }

        /// <summary>
        /// Create a child node by its type and wrap
        /// it in an instance
        /// </summary>
        /// <param name="innerNode"></param>
        /// <returns></returns>
        protected internal override XmlBaseNode CreateChildNode(XmlNode innerNode)
        {
            // Every child node is wrapped as XmlTarget.
            return new XmlTarget(innerNode);
        }

        #endregion
    }
}
