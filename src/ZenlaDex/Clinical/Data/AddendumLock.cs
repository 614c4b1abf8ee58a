using System.Xml.Serialization;

namespace ZenlaDex.Clinical.Data
{
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.imaging.example/ns")]
    public class AddendumLock
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int key;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public AddendumLockResultCode resultCode;
    }
}
