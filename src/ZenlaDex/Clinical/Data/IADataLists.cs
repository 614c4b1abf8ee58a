/*
 * XML-serialized holder for two arrays, custom actions and navigation fields, each written as
 * repeated unqualified elements named after its field.
 */
using System.Xml.Serialization;

namespace ZenlaDex.Clinical.Data
{
    [XmlTypeAttribute(Namespace = "http://www.quatenex.com/hc")]
    public class IADataLists
    {
        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IACustomAction[] AllCustomActions;

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IANavigationField[] AllNavigationFields;
    }
}
