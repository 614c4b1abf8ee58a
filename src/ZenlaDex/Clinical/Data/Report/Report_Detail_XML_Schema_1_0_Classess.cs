/*
 * The object model of a diagnostic radiology report, read and written by XmlSerializer.
 * DiagnosticRadiologyReport is the root. It holds patient details, repeated order details (each
 * with repeated study details), one report details block and associated object identifiers.
 * ReportDetailsContainer carries status, people, the body text, dictation details and
 * interpretation dates and times. Companion Specified flags decide whether those dates and times
 * appear. ExtendedAddendumInfo extends the container with a nested copy of the report it refers
 * to. Smaller types describe templates, template types, reporting status and abnormal flags.
 */
namespace ZenlaDex.Clinical.Data.Report {
    using System.Xml.Serialization;
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.radiology-vendor.example/hc", IsNullable=false)]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.radiology-vendor.example/hc", TypeName="DiagnosticRadiologyReport")]
    public class DiagnosticRadiologyReport {
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PatientInfoType PatientDetails;
        
        /// <summary>
        /// No wrapper element: each order is a repeated OrderDetails element under the root, and
        /// AssociatedObjects works the same way for strings.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("OrderDetails", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public OrderDetailsContainer[] OrderDetails;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ReportDetailsContainer ReportDetails;
        
        [System.Xml.Serialization.XmlElementAttribute("AssociatedObjects", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string[] AssociatedObjects;

        /// <summary>
        /// Prefixes held here are declared on the root element when the report is serialized. While
        /// it is null, the serializer chooses its own prefixes.
        /// </summary>
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces ns;

        /// <summary>
        /// Written as the schemaLocation attribute in the XML Schema instance namespace on the root
        /// element; a null value leaves it out.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("schemaLocation", Namespace="http://www.w3.org/2001/XMLSchema-instance")]
        public string schemaLocation;
        
        /// <summary>
        /// Static fields are not serialized; these schema file names are not part of the XML.
        /// </summary>
        public static string SchemaFileName = "Report_Detail_XML_Schema.xsd";
        public static string MetadataSchemaFileName = "Report_Metadata_XML_Schema.xsd";
        
        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create the root object when
        /// reading.
        /// </summary>
        public DiagnosticRadiologyReport() {
        }

        /// <summary>
        /// Lets a caller fix the namespace prefixes at construction instead of assigning ns
        /// afterwards.
        /// </summary>
        public DiagnosticRadiologyReport(XmlSerializerNamespaces ns) {
            this.ns = ns;
        }

    }
    /// <summary>
    /// Serialized as an element whose format attribute holds the body format and whose text content
    /// is Value.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.radiology-vendor.example/hc")]
    public class ReportDetailsContainerReportBody {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ReportBodyFormat format;
        
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value;

        /// <summary>
        /// Two bodies are equal when both the text (ordinal string comparison) and the format
        /// match. A null Value equals only another null Value.
        /// </summary>
        public override bool Equals(object obj) {
            if (null == obj) {
                return false;
            }
            if (!(obj is ReportDetailsContainerReportBody)) {
                return false;
            }

            ReportDetailsContainerReportBody rdc = obj as ReportDetailsContainerReportBody;
            return (rdc.Value == Value && rdc.format == format);
        }

        /// <summary>
        /// The format name's hash XOR the text's hash. A null Value adds nothing, which matches
        /// Equals treating two nulls as equal. String hashes can vary between process runs, so the
        /// number should not be persisted.
        /// </summary>
        public override int GetHashCode() {
            int hash = format.ToString().GetHashCode();
            if (null != Value) {
                hash = hash ^ Value.GetHashCode();
            }
            return hash;
        }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.radiology-vendor.example/hc")]
    public class ReportDetailsContainer {
        
        /// <summary>
        /// The status enum has no Specified flag, so it is always written, with its default value
        /// when unset.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ReportStatusCode ReportStatus;
        
        /// <summary>
        /// This array and the other PersonInfoType arrays below have no wrapper. Each person is a
        /// repeated sibling element named after the field, and a null array writes nothing.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ReportAuthor", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PersonInfoType[] ReportAuthor;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ReportDetailsContainerReportBody ReportBody;
        
        /// <summary>
        /// Each conclusion becomes its own Conclusions element, in array order.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Conclusions", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string[] Conclusions;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ReportUID;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PersonInfoType Transcriber;
        
        [System.Xml.Serialization.XmlElementAttribute("Addressee", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PersonInfoType[] Addressee;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DiagnosticCode;
        
        /// <summary>
        /// DataType date keeps only the calendar day and DataType time keeps only the time of day.
        /// Each full moment is therefore split across a Date and Time pair of fields.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
        public System.DateTime InterpretationTranscribedDate;
        
        /// <summary>
        /// Follows the XmlSerializer Specified convention: while false, the element before it is
        /// not written, and reading sets it true only when that element was present. Assigning a
        /// date without setting this flag writes nothing.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool InterpretationTranscribedDateSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="time")]
        public System.DateTime InterpretationTranscribedTime;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool InterpretationTranscribedTimeSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PersonNameType InterpretationRecorder;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
        public System.DateTime InterpretationRecordDate;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool InterpretationRecordDateSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="time")]
        public System.DateTime InterpretationRecordTime;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool InterpretationRecordTimeSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PersonNameType InterpretationApprover;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
        public System.DateTime InterpretationApprovedDate;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool InterpretationApprovedDateSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="time")]
        public System.DateTime InterpretationApprovedTime;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool InterpretationApprovedTimeSpecified;
        
        /// <summary>
        /// ReportRef and ParentReportRef are 64-bit integers.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long ReportRef;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long ParentReportRef;

        /// <summary>
        /// This flag governs only ReportRef. ParentReportRef has no flag and is always written, as
        /// 0 when unset.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReportRefSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ReportTemplate Template;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ReportTemplateType TemplateType;
        
        [System.Xml.Serialization.XmlElementAttribute("ReportResponsible", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PersonInfoType[] ReportResponsible;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Comment;
        
        /// <summary>
        /// Booleans such as AuthorIsResident and IsPreliminary are always written, as false when
        /// unset.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool AuthorIsResident;
        
        /// <summary>
        /// Kept as text; nothing here parses it or ties it to the typed date fields.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string LastChangeDateTime;
        
        /// <summary>
        /// Nests a full DictationInfo element, with all the members that class writes.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DictationInfo DictationDetails;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PatientStatus;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string RequestingDepartment;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ExamType;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool IsPreliminary;
        
        /// <summary>
        /// The enum is always written, with its default value when unset.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DictationMode DictationMode;
        
        [System.Xml.Serialization.XmlElementAttribute("LastReportStatusDoneBy", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PersonInfoType[] LastReportStatusDoneBy;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string LastReportingWorkstation;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string LastChangedBy;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DictationRisStatus;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ReportingStatusInfo ReportingStatusInfo;
        
        /// <summary>
        /// Only the flag's code string is stored here, not an AbnormalFlag object.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string AbnormalFlagCode;
    }

    /// <summary>
    /// Inherits every element of ReportDetailsContainer, which XmlSerializer writes before
    /// OriginalReport. It then nests a second container for the report it refers back to.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.radiology-vendor.example/hc")]
    public class ExtendedAddendumInfo : ReportDetailsContainer {
        
        /// <summary>
        /// The element is mapped explicitly to the ReportDetailsContainer type, so it is written
        /// with the base container's members.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(typeof(ReportDetailsContainer), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ReportDetailsContainer OriginalReport;
        
    }

    /// <summary>
    /// One study within an order. Its date and time are split across two typed fields, each gated
    /// by a Specified flag. A null Department, Status or other string is left out.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.radiology-vendor.example/hc")]
    public class StudyDetailsContainer {
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ReasonForStudy;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string StudyDescription;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string StudyInstanceUID;
        
        /// <summary>
        /// StudyDate keeps only the day and StudyTime only the time of day; each is written only
        /// while its flag is true.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
        public System.DateTime StudyDate;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StudyDateSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="time")]
        public System.DateTime StudyTime;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StudyTimeSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PersonInfoType ResponsiblePhysician;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Department;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long StudyRef;
        
        /// <summary>
        /// While false, StudyRef is not written, and a read sets it true only if the element was
        /// present.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StudyRefSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Status;
    }
    
    /// <summary>
    /// One order: its accession number, referring physician, repeated StudyDetails elements with no
    /// wrapper, and optional template data.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.radiology-vendor.example/hc")]
    public class OrderDetailsContainer {
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string AccessionNumber;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PersonInfoType ReferringPhysician;
        
        [System.Xml.Serialization.XmlElementAttribute("StudyDetails", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public StudyDetailsContainer[] StudyDetails;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long OrderRef;
        
        /// <summary>
        /// Gates OrderRef the same way the other Specified flags gate their fields.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OrderRefSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute("ReportResponsible", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PersonInfoType[] ReportResponsible;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ReportTemplate Template;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ReportTemplateType TemplateType;
    }
    
    /// <summary>
    /// A template type reference. ReportTemplateTypeRef has no Specified flag, so it is always
    /// written, as 0 when unset.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.radiology-vendor.example/hc")]
    public class ReportTemplateType {
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long ReportTemplateTypeRef;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Code;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Description;
    }
    
    /// <summary>
    /// A report template. ReportTemplateRef and Default have no Specified flags, so both are always
    /// written, as 0 and false when unset.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.radiology-vendor.example/hc")]
    public class ReportTemplate {
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long ReportTemplateRef;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Code;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Description;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool Default;
    }



    /// <summary>
    /// Members are auto-properties rather than fields. XmlSerializer handles them the same way
    /// because each has a public getter and setter. Date has no DataType, so it round-trips as a
    /// full date and time.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.radiology-vendor.example/hc")]
    public class ReportingStatusInfo {
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Code { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Owner { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool IsOwnerPhysician { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.DateTime Date { get; set; }

        /// <summary>
        /// The enum is always written, with its default value when unset.
        /// </summary>
        [System.Xml.Serialization.XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] 
        public ValidationMode BackgroundReportingAction { get; set; }
    }
    /// <summary>
    /// A key, code and description for an abnormal flag, written as three unqualified elements.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.radiology-vendor.example/hc")]
    public class AbnormalFlag {
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int Key { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Code { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Description { get; set; }
    }
}
