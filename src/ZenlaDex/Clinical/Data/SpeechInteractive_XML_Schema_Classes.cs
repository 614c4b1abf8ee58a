/*
 * Two XML-serializable records. SpeechInteractive holds per-user speech and dictation settings,
 * including a repeated list of transcriptionists. ReportEditResult holds the outcome of a report
 * edit: the key is a child element, while the result code and last change time are attributes on
 * the element.
 */
namespace ZenlaDex.Clinical.Data {
    using System.Xml.Serialization;

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.radiology-vendor.example/hc")]
    public class SpeechInteractive {
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SmUserName;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SmContext;
        
        /// <summary>
        /// The integer and boolean settings have no Specified flags, so each is always written, as
        /// 0 or false when unset.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int SmResolution;

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int SmVoiceOperatedRecording;

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool Recognition;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool UseSpeechMagic;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool SmMonkeyChatter;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int SmAutobackspace;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int SmWindingSpeed;

        /// <summary>
        /// No wrapper element: each transcriptionist is written as its own Transcriptionists
        /// element, and a null array writes none.
        /// </summary>
        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Transcriptionist[] Transcriptionists;
    }
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.radiology-vendor.example/hc")]
    public class ReportEditResult {
        /// <summary>
        /// The lowercase field name is the element name as written, so renaming the field changes
        /// the XML.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int key;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ReportEditResultCode resultCode;

        /// <summary>
        /// Kept as text, so its format is whatever the producer wrote; nothing here parses it.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LastChangeDateTime;
    }
}
