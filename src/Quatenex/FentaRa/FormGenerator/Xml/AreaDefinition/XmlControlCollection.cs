/*
 * Gives typed access to the "areadef:control" children of an "areadef:controls" element. The base
 * mapper stores the items, and CreateChildNode wraps each found child element as an XmlControl.
 */
namespace Quatenex.FentaRa.FormGenerator.Xml.AreaDefinition
{
    using System.Xml;
    using Quatenex.FentaRa.Services.Xml.Serializer;

    /// <summary>
    /// The "areadef:controls" element of an area or of a control holding other controls.
    /// </summary>
    public class XmlControlCollection : XmlRequiredNodeToCollectionMapper
    {
        internal XmlControlCollection(XmlNode xmlParentNode, XmlBaseNode previousNode)
            : base(xmlParentNode, "areadef:controls", "areadef:control", previousNode, XmlFormMessageNamespaceManager.Instance)
        {
        }

        /// <summary>
        /// Because of the as cast, this returns null when the item at the index is not an
        /// XmlControl.
        /// </summary>
        public new XmlControl this[int index]
        {
            get { return base[index] as XmlControl; }
        }

        public int Add(XmlControl xmlControl)
        {
            return base.Add(xmlControl);
        }

        public void Remove(XmlControl xmlControl)
        {
            base.Remove(xmlControl);
        }

        public new void Clear()
        {
            base.Clear();
        }

        /// <summary>
        /// Left empty: the collection keeps no mapped fields of its own besides its items.
        /// </summary>
        protected internal override void RemapChildNodes()
        {
        }

        protected internal override XmlBaseNode CreateChildNode(XmlNode innerNode)
        {
            return new XmlControl(innerNode);
        }
    }
}
