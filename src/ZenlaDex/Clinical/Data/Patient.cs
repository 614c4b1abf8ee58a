/*
 * Root XML element for a patient. It adds identification, contact, care and prior-study data to
 * the fields inherited from PatientInfoType, and each added member is written as an unqualified
 * child element.
 */
using System.Xml.Serialization;

namespace ZenlaDex.Clinical.Data
{
    [XmlRootAttribute(Namespace = "http://www.quatenex.com/hc", IsNullable = false)]
    [XmlTypeAttribute(Namespace = "http://www.quatenex.com/hc")]
    public class Patient : PatientInfoType
    {
        [System.Xml.Serialization.XmlElement("Identifiers", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public InternalIdType[] Identifiers;

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CurrentLocation;

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public AddressType Address;

        /// <summary>
        /// Each phone number is written as its own repeated PhoneNumbers element, with no wrapping
        /// element.
        /// </summary>
        [System.Xml.Serialization.XmlElement("PhoneNumbers", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string[] PhoneNumbers;

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MilitaryRank;

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PersonType Physician;

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ConfidentialityCode;

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Comment;

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Info;

        /// <summary>
        /// This is a value type, so it is always written and reads as false when its element is
        /// absent.
        /// </summary>
        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool FilterPriorStudies;

        /// <summary>
        /// Unlike the flat arrays above, prior studies sit inside a single PriorStudies wrapper
        /// element, with one Study child for each BasicStudy.
        /// </summary>
        [System.Xml.Serialization.XmlArray(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItem("Study", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        public BasicStudy[] PriorStudies;
    }
}
