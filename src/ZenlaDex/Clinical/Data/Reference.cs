#pragma warning disable 1591
using System;
using System.Xml.Serialization;

namespace ZenlaDex.Clinical.Data
{
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.quatenex.example/hc")]
    public class Attachment {
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Author;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public AttachmentFormat Format;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Label;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.DateTime Timestamp;
        
        /// <summary>
        /// Timestamp is a value type and always holds some value, so this flag decides whether
        /// XmlSerializer writes the element. On reading, the flag is set true only when the element
        /// was present.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TimestampSpecified;
        
        /// <summary>
        /// A choice between two elements. A string is written as Link, and a byte array as Content
        /// in base64. On reading, the element name decides which type Item holds. Any other type in
        /// Item makes serialization fail.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Link", typeof(string), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlElementAttribute("Content", typeof(byte[]), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary")]
        public object Item;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string AttachmentCategory;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string AttachmentType;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.quatenex.example/hc")]
    public class PatientLocation {
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Room;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Bed;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Department;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Hospital;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.quatenex.example/hc")]
    public enum PatientSexCode {
        /// <summary>
        /// Unknown is 0, so an unassigned sex code reads as Unknown.
        /// </summary>
        Unknown,
        
        Male,
        
        Female,
        
        Other,
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.quatenex.example/hc")]
    public enum DictationBodyFormat {
        /// <summary>
        /// WORD through OffLine take 0 to 4, and Rtf = 5 continues from there.
        /// </summary>
        WORD,
        
        SRR,
        
        WAV,
        
        Digital,
        
        OffLine,

        // Formats no member above means
        Rtf = 5,
        Text = 6,
        IADoc = 7,
        OffsetPen = 8,
        StandaloneMP3 = 9
    }

#region Enums

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.quatenex.example/hc")]
    public enum AddendumLockResultCode
    {
        /// <summary>
        /// AddendumAlreadyLocked through ReportWasChanged are 0 to 6, so AddendumAlreadyLocked is
        /// what an unassigned result holds. Value 10 has no name, since LOCK_LOST is 9 and
        /// ReportAlreadyValidated is 11.
        /// </summary>
        AddendumAlreadyLocked,
        RelatedExamsAlreadyLocked,
        ReportAndRelatedExamsLocked,
        LockedFailedUnknownReason,
        ReportAndRelatedExamsUnlocked,
        UnlockedFailedUnknownReason,
        ReportWasChanged,

        // Results no member above means
        AddendumNotSet = 7,
        LOCKED_BY_LOCAL_USER = 8,
        LOCK_LOST = 9,
        ReportAlreadyValidated = 11
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.quatenex.example/hc")]
    public enum ReportEditResultCode
    {
        /// <summary>
        /// The 26 positional members run from 0 to 25, and OK = 26 comes after them. OK is
        /// therefore not 0, and an unassigned result reads as ReportCreatedSuccess. Values 27 to 29
        /// and 37 to 39 have no name.
        /// </summary>
        ReportCreatedSuccess,
        ReportDeletedSuccess,
        ReportEditedSuccess,
        DictationEditedSuccess,
        DictationDeletedSuccess,
        DictationCreatedSuccess,
        DictationEditCancelledSuccess,
        DictationImportPersistSuccess,
        ReportWasChanged,
        DictationWasChanged,
        ExamsAreBusy,
        DictationsExistForExam,
        ReportExistsForExam,
        NoValidTemplate,
        NoValidTemplateType,
        NoValidAuthor,
        NoValidReviewer,
        NoExamsFound,
        ExamsLockedSuccess,
        ExamsUnlockedSuccess,
        TableSpaceFullError,
        ReportNotDeleted,
        TryToDeleteValidatedReport,
        ReportSizeExceededLimitation,
        UnknownError,
        DictationSaveToDiskError,

        // Results no member above means
        OK = 26,
        ReportAvailable = 30,
        ReportLocked = 31,
        Locked = 32,
        ChangedStatus = 33,
        DictationStatusUpdated = 34,
        ExamInUseForReporting = 35,
        ExamsLockedForDictation = 36,
        ReportDeletedOnServer = 40,
        ReportOrDictationDeleted = 41,
        SaveEmptyDictationBodyError = 42,
        SaveLockExpired = 43,
        finalAddendumEdited = 44
    }
#endregion

}
