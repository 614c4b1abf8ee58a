/*
 * Wraps one areadef:property element whose name and value are kept as attributes, read and written
 * through the base mapper's GetAttribute and SetAttribute.
 */
namespace Quatenex.FentaRa.FormGenerator.Xml.AreaDefinition
{
    using System.Xml;
    using Quatenex.FentaRa.Services.Xml.Serializer;

    public class XmlControlProperty : XmlAttributeExtensionElementToValueMapper
    {
        public static string PropertyNodeName
        {
            get { return "areadef:property"; }
        }
        public XmlControlProperty(XmlNode xmlNode) : base(xmlNode)
        {
        }

        public XmlControlProperty(string localName, bool boolMustMapOnInit)
            : base(XmlUtility.CreateNode(localName, XmlFormMessageNamespaceManager.Instance), boolMustMapOnInit)
        {
        }

        /// <summary>
        /// Builds a new areadef:property node in the form-message namespace and has the base map it
        /// at once.
        /// </summary>
        public XmlControlProperty()
            : this("areadef:property", true)
        {
        }

        public override string Name
        {
            get
            {
                return GetAttribute("name");
            }
            set
            {
                SetAttribute("name", value);
            }
        }

        /// <summary>
        /// new hides the base Value, so code holding a base-typed reference reaches the base
        /// member, not the value attribute.
        /// </summary>
        public new string Value
        {
            get
            {
                return GetAttribute("value");
            }
            set
            {
                SetAttribute("value", value);
            }
        }
    }
}
