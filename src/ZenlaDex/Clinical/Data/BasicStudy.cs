/*
 * XML-serialized study reference that pairs a list of internal identifiers with one ID, both
 * written as unqualified child elements.
 */
using System.Xml.Serialization;

namespace ZenlaDex.Clinical.Data
{
    [XmlTypeAttribute(Namespace = "http://www.quatenex.com/hc")]
    public class BasicStudy
    {
        [XmlElement("Identifiers", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public InternalIdType[] Identifiers;

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IdType ID;
    }
}
