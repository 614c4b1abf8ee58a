using System;

using System.Xml.Serialization;

namespace ZenlaDex.Clinical.Data
{
    ///<remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.imaging.example/ns")]
    public class IACustomAction
    {
        ///<remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int Key;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Name;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Type;
    }
}
