/*
 * Holds one study as an XML-serializable record whose fields become unqualified child elements,
 * with each value field that has a companion Specified flag written only when that flag is true.
 * Besides the data, it offers three computed members. IsInRis looks through Identifiers for one
 * type string. Clone makes a shallow copy. Attachments gathers the text attachments into a
 * label-keyed table, merging entries that share a label by way of FormatAttachment.
 */
using System;
using System.Xml.Serialization;
using System.Text;
using ZenlaDex.Data;
using System.Xml.Schema;
using System.Collections;

namespace ZenlaDex.Clinical.Data
{
	[XmlType(Namespace="http://www.vendor.example/hc")]
	public class StudyInfo : ICloneable
	{
		/// <summary>
		/// Because this uses XmlElement rather than XmlArray, each identifier is written as a
		/// sibling Identifiers element with no wrapper element around them.
		/// </summary>
		[XmlElement("Identifiers", Form=XmlSchemaForm.Unqualified)]
		public InternalIdType[] Identifiers;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public IdType ID;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public GlobalStudyId GlobalStudyId;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public OrderInfo Order;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public string AcquisitionLocation;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public string AETitle;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public string ArchiveFlag;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public object ArchiveMultiFrame;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public string BodyPart;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public string BranchOfService;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public string ConfidentialityCode;
		/// <summary>
		/// For this and every other field paired with a Specified flag, the flag must be set to
		/// true before serializing or the element is left out. After deserializing, the flag tells
		/// whether the element was present.
		/// </summary>
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public int Conflicts;
		[XmlIgnore]
		public bool ConflictsSpecified;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public System.DateTime DateTimeClosed;
		[XmlIgnore]
		public bool DateTimeClosedSpecified;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public System.DateTime DateTimeCreated;
		[XmlIgnore]
		public bool DateTimeCreatedSpecified;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public System.DateTime DateTimeModified;
		[XmlIgnore]
		public bool DateTimeModifiedSpecified;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public System.DateTime DateTimeProtectionExpires;
		[XmlIgnore]
		public bool DateTimeProtectionExpiresSpecified;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public bool DictationAvailable;
		[XmlIgnore]
		public bool DictationAvailableSpecified;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public string ExaminedBodyPart;
		/// <summary>
		/// XmlArray wraps the items in one GenericAttachments element, unlike Identifiers, and
		/// IsNullable=false means null entries are not written as nil elements.
		/// </summary>
		[XmlArray(Form=XmlSchemaForm.Unqualified)]
		[XmlArrayItem(IsNullable=false, Form=XmlSchemaForm.Unqualified)]
		public Attachment[] GenericAttachments;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public string Institution;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public Department InstitutionalDepartment;
		[XmlArray(Form=XmlSchemaForm.Unqualified)]
		[XmlArrayItem("Keyword", IsNullable=false, Form=XmlSchemaForm.Unqualified)]
		public string[] Keywords;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public string ModalityScheduled;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public string ModalityPerformed;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public int NrOfFailedStorageCommits;
		[XmlIgnore]
		public bool NrOfFailedStorageCommitsSpecified;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public int NrOfImages;
		[XmlIgnore] 
		public bool NrOfImagesSpecified;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public int NrOfPendingStorageCommits;
		[XmlIgnore]
		public bool NrOfPendingStorageCommitsSpecified;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public int NrOfSeries;
		[XmlIgnore]
		public bool NrOfSeriesSpecified;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public int NrOfTaggedObjects;
		[XmlIgnore]
		public bool NrOfTaggedObjectsSpecified;
		[XmlArray(Form=XmlSchemaForm.Unqualified)]
		[XmlArrayItem("Operator", IsNullable=false, Form=XmlSchemaForm.Unqualified)]
		public PersonType[] Operators;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public string OperatorName;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public string PatientAge;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public string PatientLocation;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public string PhysicianReadingStudy;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public PersonType PerformingPhysician;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public PersonType InvoicingPhysician;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public string PriorityID;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public string PrivateStudyField1;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public string PrivateStudyField2;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public bool Protected;
		[XmlIgnore]
		public bool ProtectedSpecified;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public string ReasonForStudy;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public string RequestedProcedureCode;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public string RequestedProcedureId;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public string Specialty;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public string StationName;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public PacsStudyStatus PacsStatus;
		[XmlIgnore]
		public bool PacsStatusSpecified;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public string RisStatus;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public string StatusID;
		[XmlArray(Form=XmlSchemaForm.Unqualified)]
		[XmlArrayItem(IsNullable=false, Form=XmlSchemaForm.Unqualified)]
		public Comment[] PacsStudyComments;
		[XmlArray(Form=XmlSchemaForm.Unqualified)]
		[XmlArrayItem(IsNullable=false, Form=XmlSchemaForm.Unqualified)]
		public Comment[] RisStudyComments;
		/// <summary>
		/// DataType date writes only the calendar part of this DateTime. The time of day lives
		/// separately in StudyTime, whose DataType time drops the date part.
		/// </summary>
		[XmlElement(DataType="date", Form=XmlSchemaForm.Unqualified)]
		public DateTime StudyDate;
		[XmlIgnore]
		public bool StudyDateSpecified;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public string StudyDescription;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public StudyLocation StudyLocation;
		[XmlIgnore]
		public bool StudyLocationSpecified;
		[XmlElement(DataType="time", Form=XmlSchemaForm.Unqualified)]
		public DateTime StudyTime;
		[XmlIgnore]
		public bool StudyTimeSpecified;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public bool SummarySeriesAvailable;
		[XmlIgnore]
		public bool SummarySeriesAvailableSpecified;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public StudyLocation SummarySeriesLocation;
		[XmlIgnore]
		public bool SummarySeriesLocationSpecified;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public bool IsSummaryStudy;
		[XmlIgnore]
		public bool IsSummaryStudySpecified;
		[XmlArray(Form=XmlSchemaForm.Unqualified)]
		[XmlArrayItem(IsNullable=false, Form=XmlSchemaForm.Unqualified)]
		public Comment[] TechnologistComments;
		[XmlArray(Form=XmlSchemaForm.Unqualified)]
		[XmlArrayItem("UDP", IsNullable=false, Form=XmlSchemaForm.Unqualified)]
		public UserDefinableProperty[] UDPs;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public bool IsVerified;
		[XmlIgnore]
		public bool IsVerifiedSpecified;
		/// <summary>
		/// Unlike most bool fields here, IsInTempLocation has no Specified flag, so it is always
		/// written and reads as false when the element is absent. The same holds for
		/// IsWordIntegrationActive.
		/// </summary>
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public bool IsInTempLocation;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public string StudyType;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public ProcedureProtocol ProcedureProtocol;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public ProcedureProtocolDefinition ProcedureProtocolDefinition;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public string RequestingServiceLocation;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public string Remark;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public string RISExamPriority;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public string OrderStatusComment;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public string LocalPatientIdentifier;
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public bool IsWordIntegrationActive;

		/// <summary>
		/// Get-only and computed from Identifiers on every read, so it cannot be assigned.
		/// </summary>
		[XmlElement(Form=XmlSchemaForm.Unqualified)]
		public bool IsInRis
		{
			get
			{
				// Array.Exists throws on a null array, so a study with no identifiers is reported
				// as not in the RIS instead.
				if (Identifiers == null)
					return false;
				
				return Array.Exists(Identifiers, delegate(InternalIdType ident)
				{
				  // Uses ordinal, case-sensitive string equality, so only this exact spelling of
				  // the type counts.
				  return ident.Type == "QuadratRIS_Key";
				});
			}
		}

		/// <summary>
		/// MemberwiseClone copies field values only, so arrays such as Identifiers and reference
		/// members such as Order are shared with the original. Changing an element through the copy
		/// also changes it in the source.
		/// </summary>
		public object Clone()
		{
			return MemberwiseClone();
		}
		
		/// <summary>
		/// Excluded from XML and rebuilt on every read, so changes to the returned table are not
		/// kept. Only attachments whose Format is TXT are included, and all others are skipped.
		/// </summary>
		[XmlIgnore]
		public Hashtable Attachments
		{
			get
			{	
				// An empty table, not null, is returned when there are no attachments.
				Hashtable result = new Hashtable();

				if(this.GenericAttachments != null)
				{
					string temp;
				
					foreach(Attachment attachment in this.GenericAttachments)
					{
						if (attachment.Format == AttachmentFormat.TXT)
						{
							temp = this.FormatAttachment(attachment);
						
							// The first attachment with a given label is stored as its formatted
							// text. Each later one with the same label is appended to that entry.
							if (!result.Contains(attachment.Label))
							{
								result.Add(attachment.Label, temp);	
							}
							else
							{
								// Joins the existing text, a newline, the label and a colon,
								// another newline, then the new text. For example, two attachments
								// labelled Note give "[date author]", newline, "first text",
								// newline, "Note:", newline, "[date author]", newline, "second
								// text".
								result[attachment.Label] = string.Format("{0}{1}{2}:{1}{3}", result[attachment.Label], Environment.NewLine, attachment.Label, temp);
							}
						}
					}
				}

				return result;
			}
		}

		private string FormatAttachment(Attachment attachment)
		{
			// Builds a header of the timestamp's short date in the current culture and the author
			// in brackets, then a newline and the body. A byte[] body is decoded with
			// Encoding.Default, which depends on the platform. Any other body is formatted by
			// string.Format, so a null body yields an empty string.
			return string.Format("[{0} {1}]{2}{3}", attachment.Timestamp.ToShortDateString(), attachment.Author, Environment.NewLine, attachment.Item is byte[] ? Encoding.Default.GetString((byte[])attachment.Item) : attachment.Item);
		}
	}
}
