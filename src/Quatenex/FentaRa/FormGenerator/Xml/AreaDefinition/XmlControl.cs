/*
 * Maps one control element of an area definition onto objects: its type and id attributes, a
 * property collection and a nested control collection, so controls can hold controls to any depth.
 * Initialize builds both collections on the mapped node, and RemapChildNodes binds them to it
 * again.
 */
namespace Quatenex.FentaRa.FormGenerator.Xml.AreaDefinition
{
    using System.Xml;
    using Quatenex.FentaRa.Services.Xml.Serializer;

    /// <summary>
    /// One "areadef:control" element: the control's type and id, its properties and the controls
    /// it holds.
    /// </summary>
    public class XmlControl : XmlNodeToCollectionItemMapper
    {
        private XmlControlPropertyCollection _properties;
        private XmlControlCollection _childControls;

        public XmlControl()
            : base("areadef:control", XmlFormMessageNamespaceManager.Instance)
        {
            Initialize();
        }

        internal XmlControl(XmlNode xmlNode)
            : base(xmlNode)
        {
            Initialize();
        }

        protected override void Initialize()
        {
            _properties = new XmlControlPropertyCollection(MappedNode, null);
            // The properties collection is passed as the previous node of the child controls, and
            // RemapChildNodes keeps that same pairing.
            _childControls = new XmlControlCollection(MappedNode, _properties);
        }

        protected internal override void RemapChildNodes()
        {
            // Properties are remapped first, because the child controls are remapped with them as
            // their previous node.
            _properties.MapChildNode(MappedNode, null);
            _childControls.MapChildNode(MappedNode, _properties);
        }

        protected override XmlBaseNode Clone(XmlNode importedNode)
        {
            return new XmlControl(importedNode);
        }

        public string Type
        {
            get { return GetAttribute("type"); }
            set { SetAttribute("type", value); }
        }

        public string Id
        {
            get { return GetAttribute("id"); }
            set { SetAttribute("id", value); }
        }

        public XmlControlPropertyCollection Properties
        {
            get { return _properties; }
        }

        public XmlControlCollection ChildControls
        {
            get { return _childControls; }
        }
    }
}
