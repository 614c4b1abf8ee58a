/*
 * XML root element that links one study to its report and dictation. It carries keys, codes,
 * names, author details, an accession number and physician keys as unqualified child elements.
 */
using System.Xml.Serialization;

namespace ZenlaDex.Clinical.Data
{
    [XmlTypeAttribute(Namespace="http://www.quatenex.com/hc")]
    [XmlRootAttribute(Namespace="http://www.quatenex.com/hc", IsNullable=false)]
    public class StudyReportInfo 
    {
        /// <summary>
        /// Every int and bool field is a value type, so each is always serialized and reads as 0 or
        /// false when its element is absent; a missing key therefore cannot be told apart from key
        /// 0.
        /// </summary>
        [System.Xml.Serialization.XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int StudyKey;

       [System.Xml.Serialization.XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string StudyCode;

        [System.Xml.Serialization.XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string StudyName;
 
        [System.Xml.Serialization.XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int StudyPriority;

        [System.Xml.Serialization.XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int ReportKey;

        /// <summary>
        /// String fields are left out of the output when null, and they read back as null when
        /// their element is missing.
        /// </summary>
        [System.Xml.Serialization.XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ReportAuthorCode;
  
        [System.Xml.Serialization.XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ReportAuthorName;

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ReportAuthorInitials;

        [System.Xml.Serialization.XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int DictationKey;

        [System.Xml.Serialization.XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DictationStatus;

        /// <summary>
        /// Holds the study's UID as text, separate from the integer StudyKey above.
        /// </summary>
        [System.Xml.Serialization.XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string StudyUID;

        [System.Xml.Serialization.XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int ExecutingPhysicianKey;

        [System.Xml.Serialization.XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string AccessionNumber;

        [System.Xml.Serialization.XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int InvoicingPhysicianKey;

        [System.Xml.Serialization.XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool LinkedRequestValidated;
    }
}
