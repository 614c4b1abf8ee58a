/*
 * Maps an optional areadef:properties element whose areadef:property children become
 * XmlControlProperty items, with a name-keyed indexer that reads or creates property values. Add,
 * Remove and Clear each call AdaptMappedNodeVisibility afterwards, and HideMappedNode reports the
 * container as hidden while the list is empty, so its visibility follows whether any property
 * exists.
 */
namespace Quatenex.FentaRa.FormGenerator.Xml.AreaDefinition
{
    using System;
    using System.Xml;
    using Quatenex.FentaRa.Services.Xml.Serializer;

    public class XmlControlPropertyCollection : XmlOptionalNodeToCollectionMapper
    {
        internal XmlControlPropertyCollection(XmlNode xmlParentNode, XmlBaseNode previousNode)
            : base(xmlParentNode, "areadef:properties", "areadef:property", previousNode, XmlFormMessageNamespaceManager.Instance)
        {
        }

        public XmlControlProperty this[int index]
        {
            get
            {
                return base[index] as XmlControlProperty;
            }
        }

        /// <summary>Gets the property value</summary>
        public string this[string propertyName]
        {
            get 
            { 
                XmlControlProperty property = this.FindControlProperty(propertyName);
                // A missing property reads as null.
                return property != null ? property.Value : null;
            }
            set // set or create the property value
            {
                // Example: setting this["Width"] = "10" with no Width property creates one named
                // Width, adds it, which also updates visibility, then writes 10; a second set
                // reuses that property.
                XmlControlProperty property = this.FindControlProperty(propertyName);
                if (property == null)
                {
                    property = new XmlControlProperty();
                    property.Name = propertyName;
                    this.Add(property);
                }
                property.Value = value;
            }
        }

        public int Add(XmlControlProperty xmlControlProperty)
        {
            var result = base.Add(xmlControlProperty);
            this.AdaptMappedNodeVisibility();
            return result;
        }

        public void Remove(XmlControlProperty xmlControlProperty)
        {
            base.Remove(xmlControlProperty);
            this.AdaptMappedNodeVisibility();
        }

        public new void Clear()
        {
            base.Clear();
            this.AdaptMappedNodeVisibility();
        }

        protected internal override void RemapChildNodes()
        {
        }

        protected internal override XmlBaseNode CreateChildNode(XmlNode innerNode)
        {
            return new XmlControlProperty(innerNode);
        }

        /// <summary>
        /// Empty means hidden; the first Add changes this because Add calls
        /// AdaptMappedNodeVisibility right after.
        /// </summary>
        protected override bool HideMappedNode()
        {
            return Count == 0;
        }

        /// <summary>
        /// Gives internal callers the base CurrentlyAttachedNode through a hiding member.
        /// </summary>
        internal new XmlNode CurrentlyAttachedNode { get { return base.CurrentlyAttachedNode; }}

        private XmlControlProperty FindControlProperty(string propertyName)
        {
            // Exact, case-sensitive match; the first property in list order with that name wins.
            foreach (XmlControlProperty xmlControlProperty in this.InnerList)
                if (xmlControlProperty.Name.Equals(propertyName))
                    return xmlControlProperty;
            return null;
        }
    }
}
