using Quatenex.FentaRa.FormGenerator.Xml;
using Quatenex.FentaRa.Services.Xml.Serializer;
using System.Collections;
using System.Xml;

namespace Quatenex.FentaRa.FormGenerator.Xml.MetaData
{
    /// <summary>
    /// Custom list items node to extend the XmlNodeToCollectionItemMapper implementation
    /// </summary>
    public class XmlListItems : XmlNodeToCollectionItemMapper, IEnumerable
    {
        private XmlListItemCollection _innerList;

        /// <summary>
        /// Constructor creating a new xml list items node and 
        /// initializing all owned properties and collections. Use this constructor to create and
        /// store a serializable class on the disk of your local machine
        /// </summary>
        public XmlListItems() : base("metadata:list-items", XmlFormMessageNamespaceManager.Instance) { Initialize(); }

        /// <summary>
        /// Wraps an existing node; Initialize then builds the item list from its current children.
        /// </summary>
        internal XmlListItems(XmlNode xmlNode) : base(xmlNode) { Initialize(); }

        #region Overridables

        /// <summary>
        /// Initialize all properties and collections 
        /// owned by this XmlBaseNode subclass.
        ///
        /// It is not advisable to initiliaze xml attributes in the constructor,
        /// because by using XmlAttributeOverrides the client can configure the serialization
        /// of a class to map xml attributes to strongly typed properties.
        /// Be aware that initializing xml attributes in the constructor makes an XmlBaseNode
        /// class unfit for such an XmlAttributeOverrides configuration.
        /// </summary>
        protected override void Initialize()
        { 
            // The inner collection is bound to the mapped node, so Add and Clear act on the XML
            // directly.
            _innerList = new XmlListItemCollection(MappedNode, null);
            // Guarantees a name attribute is always present, writing an empty one when it is
            // missing.
            if (Name == null) Name = "";
        }

        /// <summary>
        /// Remaps the order of appearance in the xml
        /// document
        /// </summary>
        protected internal override void RemapChildNodes()
        {
            // Re-binds the items to the mapped node so the list order follows the document after a
            // remap.
            _innerList.MapChildNode(MappedNode, null);
        }

        /// <summary>
        /// Implements the abstract clone function
        /// </summary>
        /// <param name="importedNode"></param>
        /// <returns></returns>
        protected override Quatenex.FentaRa.Services.Xml.Serializer.XmlBaseNode Clone(System.Xml.XmlNode importedNode)
        {
            // Used by the base cloning to wrap the imported node in the same concrete type.
            return new XmlListItems(importedNode);
        }

        #endregion

        /// <summary>
        /// Retrieve the list items of a list by index
        /// </summary>
        public XmlListItem this[int index]
        {
            get { return _innerList[index]; }
        }

        /// <summary>
        /// Amount of list items in the list
        /// </summary>
        public int Count
        {
            get { return _innerList.Count; }
        }

        /// <summary>
        /// attribute 'name': the name of the list
        /// </summary>
        public string Name
        {
            get { return this.GetAttribute("name"); }
            set { this.SetAttribute("name", value); }
        }

        /// <summary>
        /// Add a list item to the list
        /// </summary>
        /// <param name="xmlListItem"></param>
        /// <returns></returns>
        public int Add(XmlListItem xmlListItem)
        {
            return _innerList.Add(xmlListItem);
        }

        /// <summary>
        /// Clear the list
        /// </summary>
        public void Clear()
        {
            _innerList.Clear();
        }

        #region IEnumerable Members

        /// <summary>
        /// Enumerator
        /// </summary>
        /// <returns></returns>
        public IEnumerator GetEnumerator()
        {
            return _innerList.GetEnumerator();
        }

        #endregion
    }
}
