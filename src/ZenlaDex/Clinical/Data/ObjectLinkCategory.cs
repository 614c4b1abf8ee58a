/*
 * An object link category as an XML-serializable record and possible document root. It holds a
 * code, an integer key, three name fields, a localized name and an integer system value, each
 * written as an unqualified child element.
 */
namespace ZenlaDex.Clinical.Data {
    using System.Xml.Serialization;


    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.radiology-vendor.example/hc")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.radiology-vendor.example/hc", IsNullable=false)]
    public class ObjectLinkCategory {
        
        /// <summary>
        /// Unset string fields are null and are left out of the XML. Key and SystemInfo are always
        /// written, as 0 when unset.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Code;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int Key;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Name1;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Name2;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Name3;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int SystemInfo;

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string LocalizedName;
    }
}
