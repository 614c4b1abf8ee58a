/*
 * XML-serialized standard report entry with integer keys for itself, its parent, department, user
 * and language, a group flag, and text stored as raw bytes.
 */
using System.Xml.Serialization;

namespace ZenlaDex.Clinical.Data
{	
    [XmlTypeAttribute(Namespace="http://www.quatenex.com/hc")]
    public class StandardReport
    {
        /// <summary>
        /// Integer fields are value types, so each is always written and defaults to 0 when its
        /// element is missing on read.
        /// </summary>
        [System.Xml.Serialization.XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int Key;

        /// <summary>
        /// XmlSerializer writes the byte array as base64 text inside a single Text element, so
        /// readers get the raw bytes back rather than a string.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Text", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public byte[] Text;

        [System.Xml.Serialization.XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DataType;

        [System.Xml.Serialization.XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Code;

        [System.Xml.Serialization.XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Name;		

        [System.Xml.Serialization.XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int Parent;

        /// <summary>
        /// Likewise always written; it reads as false when absent.
        /// </summary>
        [System.Xml.Serialization.XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool IsGroup;

        [System.Xml.Serialization.XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int DepartmentKey;

        [System.Xml.Serialization.XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int DepartmentKeyParent;

        [System.Xml.Serialization.XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int UserKey;

        [System.Xml.Serialization.XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int LanguageId;

        [System.Xml.Serialization.XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Phonetic;

        [System.Xml.Serialization.XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Spoken;
    }
}
