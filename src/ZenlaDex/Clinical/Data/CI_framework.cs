using System;
using System.Collections;
using System.Linq;
using System.Text;

using System.Xml;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.ComponentModel;

using ZenlaDex.Security;
using ZenlaDex.Clinical.Data.Report;
using ZenlaDex.Xml.Serialization;

namespace ZenlaDex.Clinical.Data
{
#region Comment

/// <summary>
/// Class        : Comment
/// Description  : All details related to comment
/// </summary>
[XmlType(Namespace = "http://www.quatenex.com/hc")]
public class Comment : ICloneable
{

	/// <summary>
	/// XmlSerializer needs a public parameterless constructor to rebuild a Comment when reading
	/// XML.
	/// </summary>
	public Comment()
	{
	}

	#region fields

    /// <summary>
    /// Comment ID.
    /// </summary>
    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Id;

    /// <summary>
    /// Free text of the comment.
    /// </summary>
    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Text;

    /// <summary>
    /// Author of the comment (optional)
    /// </summary>
    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Author;

    /// <summary>
    /// Role of the author (optional)
    /// </summary>
    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string AuthorRole;

    /// <summary>
    /// Change date of the comment.
    /// </summary>
    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public DateTime ChangeDate;

    /// <summary>
    /// Change date populated indicator
    /// </summary>
    [XmlIgnore]
    public bool ChangeDateSpecified;


    /// <summary>
    /// Determines if this comment is private for the author
    /// </summary>
    [DefaultValue(false)]
    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public bool IsPrivate;

    /// <summary>
    /// Determines if comment is draft comment.
    /// </summary>
    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [DefaultValue(false)]
    public bool Draft;

    /// <summary>
    /// Format information of the comment. If not specificed in the XML, it will be set
    /// to the CommentFormat.Text as default.
    /// </summary>
    [DefaultValue(CommentFormat.Text)]
    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public CommentFormat Format;

    /// <summary>
    /// SOP instance UID of the attachment if this comment is an attachment
    /// </summary>
    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string SopInstanceUid;

	#endregion

	#region Methods

	/// <summary>
	/// Returns a hash code
	/// </summary>
	/// <returns>Returns a hash code of this object</returns>
	public override int GetHashCode()
	{
		// Each step multiplies the running value by 29 and adds the next field's hash, unchecked
		// so overflow wraps instead of throwing. A null string adds 0, so a Comment with every
		// field null or false starts from 0. Keep the set of fields in step with Equals, or equal
		// comments could hash differently.
		int hashCode = this.Id != null ? this.Id.GetHashCode() : 0;
		hashCode = unchecked(29 * hashCode + (this.Text != null ? this.Text.GetHashCode():0));
		hashCode = unchecked(29 * hashCode + (this.Author != null ? this.Author.GetHashCode():0));
		hashCode = unchecked(29 * hashCode + (this.AuthorRole != null ? this.AuthorRole.GetHashCode():0));
		hashCode = unchecked(29 * hashCode + ChangeDateSpecified.GetHashCode());
		// ChangeDate is hashed only when specified, matching Equals. Two comments whose
		// unspecified ChangeDate values differ still hash alike.
		if (ChangeDateSpecified)
			hashCode = unchecked(29 * hashCode + this.ChangeDate.GetHashCode());
		hashCode = unchecked(29 * hashCode + IsPrivate.GetHashCode());
		hashCode = unchecked(29 * hashCode + this.Format.GetHashCode());
		hashCode = unchecked(29 * hashCode + (this.SopInstanceUid != null ? this.SopInstanceUid.GetHashCode():0));
		hashCode = unchecked(29 * hashCode + this.Draft.GetHashCode());

		return hashCode ;
	}

	/// <summary>
	/// Determines whether the specified <see cref="Comment"/> is equal to this instance.
	/// </summary>
	/// <param name="obj">The <see cref="Object"/> to compare with the current <see cref="Comment"/>.</param>
	/// <returns>True if both the instances are equal</returns>
	public override bool Equals(object obj)
	{
		// The same instance is always equal, so the field checks are skipped.
		if (ReferenceEquals(this, obj))
			return true;

		// Any object that is not a Comment becomes null here and compares unequal.
		var c = obj as Comment;

		if (c == null)
			return false;

		// The static object.Equals treats two nulls as equal and uses the strings' value
		// comparison. Boxed bools, enums and DateTime also compare by value.
		if (!Equals(this.Id, c.Id))
			return false;
		if (!Equals(this.Text, c.Text))
			return false;
		if (!Equals(this.Author, c.Author))
			return false;
		if (!Equals(this.AuthorRole, c.AuthorRole))
			return false;
		// Both flags must agree before ChangeDate is looked at. After this check, testing only
		// this instance's flag below covers both sides.
		if (!Equals(this.ChangeDateSpecified, c.ChangeDateSpecified))
			return false;
		// An unspecified ChangeDate is ignored, because XmlSerializer does not write it and its
		// value carries no meaning.
		if(ChangeDateSpecified && !Equals(this.ChangeDate, c.ChangeDate))
			return false;
		if (!Equals(this.IsPrivate, c.IsPrivate))
			return false;
		if (!Equals(this.Format, c.Format))
			return false;
		if (!Equals(this.SopInstanceUid, c.SopInstanceUid))
			return false;
		if (!Equals(this.Draft, c.Draft))
			return false;

		return true;
	}

	#endregion   // Methods

	#region ICloneable Members

	public object Clone()
	{
		// This is a shallow copy. Every field is a string, bool, enum or DateTime, so the copy
		// shares nothing that can be changed in place.
		return MemberwiseClone();
	}

	#endregion
}

#endregion


#region BackgroundReportingStatus

/// <summary>
/// This is a plain property bag. Its DateTime properties stay at DateTime.MinValue when never set,
/// and there is no flag to tell that apart from a real value.
/// </summary>
[Serializable] 
public class BackgroundReportingStatus
{
    public BackgroundReportingStatus()
    {
    }

    public int Key { get; set; }
    public int ReportKey { get; set; }
    public ValidationMode ValidationMode { get; set; }
    public BackgroundReportingProgress Progress { get; set; }
    public int UserKey { get; set; }
    public string Workstation { get; set; }

    public string PatientName { get; set; }
    public string Reviewer { get; set; }
    public string Author { get; set; }
    public string RISReportStatus { get; set; }

    public DateTime ChangeDate { get; set; }
    public DateTime FailedDate { get; set; }
    public string ExamName { get; set; }
    public string StudyUid { get; set; }
    public string AccessionNumber { get; set; }
    public string ExamType { get; set; }
    public string PatientId { get; set; }
}

#endregion


#region IALanguage

/// <summary>
/// Class       : IALanguage
/// Description : This class stores all the properties required for the management of the
/// HealthCare International Language 
/// </summary>
[XmlType(Namespace = "http://www.quatenex.com/hc")]
public class IALanguage
{

    /// <summary>
    /// Default Constructor
    /// </summary>
    public IALanguage()
    {
    }

    #region fields

    /// <summary>
    /// Gets or sets the Language Id 
    /// </summary>
    /// <value>Language Id</value>
    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public int Id;

    /// <summary>
    /// Gets or sets the Language
    /// </summary>
    /// <value>Language</value>
    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Language;

    #endregion

}

#endregion


#region GlobalStudyId

/// <summary>
/// Identity is the StudyUid alone. StudyRef, ClusterId, Capability and Signature play no part in
/// equality or hashing.
/// </summary>
[Serializable]
public class GlobalStudyId : ISignableCapability
{

    public override string ToString()
    {
        // The string form is the XML produced by SerializationHelper, not a short label.
        return SerializationHelper.ToXml(this);
    }

    public static bool operator == (GlobalStudyId gsid1, GlobalStudyId gsid2)
    {
        // ReferenceEquals is used so the null test does not call this operator again.
        if (ReferenceEquals(null, gsid1))
            return ReferenceEquals(null, gsid2);

        // For a non-null left side, Equals(GlobalStudyId) decides. A null right side gives false
        // there.
        return gsid1.Equals(gsid2);
    }

    public static bool operator !=(GlobalStudyId gsid1, GlobalStudyId gsid2)
    {
        return !(gsid1 == gsid2);
    }

    public override bool Equals(object obj)
    {
        var gsid = obj as GlobalStudyId;
        // A non-GlobalStudyId argument becomes null here, and the typed overload then returns
        // false.
        return Equals(gsid);
    }

    public bool Equals(GlobalStudyId gsid)
    {
        // The null test goes through the overloaded operators. It still ends, because operator ==
        // settles nulls with ReferenceEquals before any further Equals call.
        return gsid != null && StudyUid == gsid.StudyUid;
    }

    public override int GetHashCode()
    {
        // Two ids with a null StudyUid are equal, so both must hash to the same 0.
        if(StudyUid == null)
            return 0;
        return StudyUid.GetHashCode();
    }

    public long StudyRef { get; set; }
    public string StudyUid { get; set; }
    public string ClusterId { get; set; }
    public string Capability { get; set; }

    public string Signature { get; set; }

    /// <summary>
    /// Signature is left out of the content because it is computed over this content. The fields
    /// are joined with ';' in a fixed order. For example, StudyRef 42, StudyUid "1.2.3", ClusterId
    /// "A" and Capability "read" give "42;1.2.3;A;read". Null strings add nothing, so only StudyRef
    /// 42 set gives "42;;;". Changing the order or separator changes the content, so existing
    /// signatures would no longer match it.
    /// </summary>
    public string GetSignableContent()
    {
        return StudyRef + ";" + StudyUid + ";" + ClusterId + ";" + Capability;
    }

    static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(GlobalStudyId));
}

#endregion


#region StudyLocationExtensions

public static class StudyLocationExtensions
{
    /// <summary>
    /// Only the three FullyWeb locations return true. Any other StudyLocation value, including one
    /// added later, counts as not fully web until it is listed here.
    /// </summary>
    public static bool IsFullyWeb(this StudyLocation location)
    {
        switch (location)
        {
            case ZenlaDex.Clinical.Data.StudyLocation.FullyWeb:
            case ZenlaDex.Clinical.Data.StudyLocation.FullyCachedFullyWeb:  
            case ZenlaDex.Clinical.Data.StudyLocation.PartiallyCachedFullyWeb: 
                return true;
            default:
                return false;
        }
    }
}

#endregion

#region Order

/// <summary>
/// Definition of a Quatenex HealthCare common order object.
/// An order is a set of instructions placed by a healthcare professional authorized to do so. 
/// The terms 'order' and 'request' are often used interchangeably, albeit both have subtly 
/// different meanings.
/// The order is usually directed at some other person, typically a person in a service-rendering 
/// role.
/// A casual visit to the family doctor might produce no explicit order; the 
/// information in 
/// the patient Master File changing to indicate that this patient is currently visiting the family doctor. 
/// A request for additional tests or surgery is an order, typically generating cascades of 
/// subordinate orders, 
/// and resulting in work being done and a corresponding bill received by the patient. This has 
/// many similarities
/// to a customer order in a supply chain, as both can be live orders continually being updated, 
/// or can be completed 
/// and fulfilled. Orders may become requests and vice versa.
/// Sources : FHIR specificationfn 
/// (http://hl7.org/implement/standards/fhir/order.html) and Tibco-HL7
/// </summary>
[XmlType(Namespace = "http://www.quatenex.com/hc")]
[XmlRoot(Namespace = "http://www.quatenex.com/hc", IsNullable = false)]
public class OrderInfo
{
    /// <summary>
    /// Default Constructor
    /// </summary>
    public OrderInfo()
    {
    }

    #region Fields

    //Order Details
    [XmlElement("Identifiers", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public InternalIdType[] Identifiers;

    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public IdType ID;

    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public Patient Patient;

    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string AccessionNumber;

    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string AdditionalPatientHistory;

    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public PatientLocation AdmissionLocation;

    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string AdmissionID;

    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string ClinicalInfo;

    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string FillerOrderNumber;

    [XmlArray(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [XmlArrayItem(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
    public Attachment[] GenericAttachments;

    /// <summary>
    /// OrderPlacedDateTime is written only when OrderPlacedDateTimeSpecified is true. On reading,
    /// the flag is set when the element is present.
    /// </summary>
    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public DateTime OrderPlacedDateTime;

    /// <summary>
    /// OrderExecutionDateTime follows the same rule, using OrderExecutionDateTimeSpecified.
    /// </summary>
    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public DateTime OrderExecutionDateTime;

    [XmlIgnore]
    public bool OrderPlacedDateTimeSpecified;

    [XmlIgnore]
    public bool OrderExecutionDateTimeSpecified;

    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string PatientMobility;

    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string PatientStatus;

    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string PlacerOrderNumber;

    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Priority;

    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public Department RequestingDepartment;
    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public Department RequestingService;

    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public PersonType ReferringPhysician;

    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public PersonType RequestingPhysician;

    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public PersonType ResponsiblePhysician;

    /// <summary>
    /// Get the User Defined Properties (UDPs).
    /// </summary>
    [XmlArrayItem("UDP", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
    [XmlArray(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public UserDefinableProperty[] UDPs;

    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public Hospital RequestingHospital;

    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string ExtraRemark;

    /// <summary>
    /// AppointmentKey and OrderKey have no Specified flag, so they are always written, as 0 when
    /// unset.
    /// </summary>
    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public int AppointmentKey;

    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public int OrderKey;

    #endregion //Fields

    #region Methods

    /// <summary>
    /// This method fetches the attachments which are of the
    /// type Text
    /// </summary>
    /// <returns></returns>
    [XmlIgnore]
    public Hashtable Attachments
    {    
        get
        {
            // A new table is built on every get. Changing it does not change GenericAttachments,
            // and each access repeats the work.
            Hashtable attachments = new Hashtable();
            if (this.GenericAttachments != null)
            {
                string value;
                foreach (Attachment attachment in this.GenericAttachments)
                {
                    // Only TXT attachments are collected; other formats are skipped without
                    // notice.
                    if (attachment.Format.Equals(AttachmentFormat.TXT))
                    {
                        value = FormatAttachment(attachment);
                        // Label is the key, so it must not be null: Hashtable throws
                        // ArgumentNullException for a null key.
                        if (!attachments.Contains(attachment.Label))
                        {
                            attachments.Add(attachment.Label, value);
                        }
                        else
                        {
                            // A repeated label appends to the earlier text instead of replacing
                            // it. Existing text v1 and a new value v2 under label "A" become v1, a
                            // newline, "A:", a newline, then v2.
                            attachments[attachment.Label] = string.Format("{0}{1}{2}:{1}{3}",
                                attachments[attachment.Label], System.Environment.NewLine,
                                attachment.Label, value);
                        }
                    }
                }
            }
            return attachments;
        }
    }

    /// <summary>
    /// This method formats the attachmennt
    /// </summary>
    /// <param name="attachment">Attachment object</param>
    /// <returns></returns>
    private string FormatAttachment(Attachment attachment)
    {            
        // Each entry reads "[short date author]", then a newline, then the body. The date uses the
        // current culture's short date format. A byte[] Item is decoded with Encoding.Default. Any
        // other Item is cast to string, so an Item of another type throws InvalidCastException.
        return string.Format("[{0} {1}]{2}{3}", attachment.Timestamp.ToShortDateString(), attachment.Author, System.Environment.NewLine, 
            attachment.Item is byte[] ? System.Text.Encoding.Default.GetString((byte[])attachment.Item) : (string)attachment.Item);
    }

    #endregion //Methods
}
#endregion //Order

#region UDP

/// <summary>
/// User Definable Properties are extended properties of a Study object. 
/// The Study class has predefined properties like StudyUID, Accession
/// number and study description. but often this properties
/// might not be sufficient for your specific application. e.g. In a radiology department running their
/// own information system (RIS), they might require  additional study level properties
/// like department (radiology/mammography), patient status (in/ambulatory/out), etc. The User Defined
/// Properties mechanism provides flexible way for the client application to store such custom
/// attributes with a study and retrieve them later when searching for a study.
/// A mechanism for creating and associating User Defined Properties with objects. UDPs consist 
/// of a name/value pair. 
/// </summary>
[XmlType(Namespace = "http://www.quatenex.com/hc")]
public class UserDefinableProperty
{
    /// <summary>
    /// Description. Expected usage:
    /// - For string type: the properties maximum length
    /// - For numeric types: Precision
    /// - For enumeration: Description and a list of the predefined values
    /// </summary>
    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string DefinitionCode;

    /// <summary>
    /// Label
    /// </summary>
    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Label;

    /// <summary>
    /// Value
    /// </summary>
    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Value;

    /// <summary>
    /// DataType.
    /// </summary>
    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public UDPDataType Datatype;

    /// <summary>
    /// Unit.
    /// </summary>
    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Unit;

    /// <summary>
    /// TS.
    /// </summary>
    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public DateTime Timestamp;

    /// <summary>
    /// Timestamp populated indicator.
    /// </summary>
    [XmlIgnore]
    public bool TimestampSpecified;

    /// <summary>
    /// Author.
    /// </summary>
    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Author;
}

#endregion //UDP

#region Department

/// <summary>
/// Class        : Department
/// Description  : Class stores all the details related to the department
/// </summary>
[XmlType(Namespace = "http://www.quatenex.com/hc")]
public class Department
{
    #region fields/properties

    /// <summary>
    /// Gets or sets the code of the department.
    /// </summary>
    /// <value>The code.</value>
    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Code;

    /// <summary>
    /// Gets or sets the department name.
    /// </summary>
    /// <value>The name.</value>
    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Name;

    /// <summary>
    /// Gets or sets the key of the department.
    /// This is not to be persisted in cascade.
    /// </summary>
    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public int Key;

    #endregion
}

#endregion

#region Hospital

/// <summary>
/// Class        : Hospital
/// Description  : Class stores all the details related to the hospital
/// </summary>
[XmlType(Namespace = "http://www.quatenex.com/hc")]
public class Hospital
{
    #region fields/properties

    /// <summary>
    /// Gets or sets the hospital identification.
    /// </summary>
    /// <value>The hospital code.</value>
    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Code;

    /// <summary>
    /// Gets or sets the hospital name.
    /// </summary>
    /// <value>The Name.</value>
    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Name;

    #endregion
}

#endregion

}
