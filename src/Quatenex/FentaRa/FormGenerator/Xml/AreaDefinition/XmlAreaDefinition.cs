namespace Quatenex.FentaRa.FormGenerator.Xml.AreaDefinition
{
    using System.Xml;
    using Quatenex.FentaRa.Services.Xml.Serializer;

    /// <summary>
    /// One "areadef:area-definition" element: a named area and the controls laid out in it.
    /// </summary>
    public class XmlAreaDefinition : XmlNodeToCollectionItemMapper
    {
        private XmlControlCollection _controls;

        public XmlAreaDefinition()
            : base("areadef:area-definition", XmlFormMessageNamespaceManager.Instance)
        {
            Initialize();
        }

        internal XmlAreaDefinition(XmlNode xmlNode)
            : base(xmlNode)
        {
            Initialize();
        }

        protected override void Initialize()
        {
            _controls = new XmlControlCollection(MappedNode, null);
            // The collection looks area definitions up by name, so the name is never null.
            if (Name == null)
            {
                Name = "";
            }
        }

        protected internal override void RemapChildNodes()
        {
            _controls.MapChildNode(MappedNode, null);
        }

        protected override XmlBaseNode Clone(XmlNode importedNode)
        {
            return new XmlAreaDefinition(importedNode);
        }

        public string Name
        {
            get { return GetAttribute("name"); }
            set { SetAttribute("name", value); }
        }

        public XmlControlCollection Controls
        {
            get { return _controls; }
        }
    }
}
