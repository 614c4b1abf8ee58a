using System.Xml;

namespace Quatenex.FentaRa.Services.Xml.Serializer
{
    /// <summary>
    /// Abstract base class that is to be used for classes that 
    /// map an execution specific xml node (which is not serializable)
    /// to an xml property of its parent node
    /// For example : xsi:nil for the serializable class MyClass having a property of type integer could be set to true.
    /// Because the type of the property is value type, it can not be set to null.
    /// However by using the xml attribute xsi:nil the (integer) value could be set to null.
    /// </summary>
    public abstract class XmlRequiredNodeToPropertyMapper : XmlBaseNode
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="nodeTag"></param>
        /// <param name="previousNode"></param>
        /// <param name="xmlNamespaceManager"></param>
        protected XmlRequiredNodeToPropertyMapper(XmlNode parentNode, string nodeTag, XmlBaseNode previousNode, XmlNamespaceManager xmlNamespaceManager) : base(parentNode, nodeTag, previousNode, xmlNamespaceManager) { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="nodeTag"></param>
        /// <param name="previousNode"></param>
        protected XmlRequiredNodeToPropertyMapper(XmlNode parentNode, string nodeTag, XmlBaseNode previousNode) : this(parentNode, nodeTag, previousNode, null) { }

        /// <summary>
        /// Constructor which takes the root tag as an argument
        /// </summary>
        /// <param name="rootTag"></param>
        protected XmlRequiredNodeToPropertyMapper(string rootTag) : base(rootTag) { }    

        /// <summary>
        /// Constructor which takes the root tag and an xml namespace manager
        /// </summary>
        /// <param name="rootTag"></param>
        /// <param name="xmlNamespaceManager"></param>
        protected XmlRequiredNodeToPropertyMapper(string rootTag, XmlNamespaceManager xmlNamespaceManager) : base(rootTag, xmlNamespaceManager) { }

        #region XmlBaseNode overrides

        /// <summary>
        /// Overrides the XmlBaseNode initialize function
        /// It is not advisable to initialize xml properties in the constructor
        /// because the client gets to much flexibility to change the structure of
        /// an already serialized class to user defined client-specific classes, which is exactly the purpose of this library
        /// All xml nodes that do not follow up on an initialized node may occur in any random order in the serialized xml string
        /// </summary>
        protected override void Initialize() { }

        /// <summary>
        /// This does nothing, so no per-node setup follows the mapped-node creation; subclasses
        /// rely on the default state of the mapped node.
        /// </summary>
        internal override void InitializeAfterMappedNodeCreation(XmlNode parentNode, string nodeTag, XmlNamespaceManager xmlNamespaceManager) { }

        /// <summary>
        /// The mapped node itself is returned for insertion, so a required node is always placed in
        /// its parent rather than being hidden.
        /// </summary>
        internal override XmlNode GetNodeToInsert()
        {
            return MappedNode;
        }

        #endregion
    }
}
