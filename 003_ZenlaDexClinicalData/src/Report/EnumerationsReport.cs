using System.Xml.Serialization;

namespace ZenlaDex.Clinical.Data.Report
{
    [XmlTypeAttribute(Namespace = "http://www.quatenex.example/hc")]
    public enum ReportBodyFormat
    {
        PlainText,
        RTF,
        Base64EncodedPDF,
        FileReference,
        DOC,
        Base64EncodedDOC
    }

    /// <summary>
    /// XmlSerializer writes these by name, so renaming, not reordering, breaks the XML form.
    /// </summary>
    [XmlTypeAttribute(Namespace = "http://www.quatenex.example/hc")]
    public enum ReportStatusCode
    {
        Preliminary,
        Completed,
        Finalized,
        Addendum,
        Locked,
        PartiallyValidated,
        DictationSaved,
        Started,              //non status in Impax; for one dictation Impax doesn't create a DictationGroup 
        IASuspended,
        AddendumPreliminary,
        AddendumValidated,
        AddendumPartiallyValidated,
        AddendumStarted,
        AddendumDictated
    }

    /// <summary>
    /// The powers of two allow combining, e.g. Report | Addendum = 3. Without a Flags attribute, 3
    /// prints as "3", and XmlSerializer rejects it as an undefined value.
    /// </summary>
    [XmlTypeAttribute(Namespace = "http://www.quatenex.example/hc")]
    public enum TemplateType
    {
        Report = 1,
        Addendum = 2,
        Lab = 4,
    }

    /// <summary>
    /// No XmlType attribute, so this enum has no hc namespace when serialized.
    /// </summary>
    public enum BackgroundReportingProgress
    {
        Requested,
        Locked,
        Pending,
        Executing,
        Completed,
        Failed,
        Deleted,
        Cancelled
    }

    public enum ValidationMode
    {
        None,
        Partial,
        Full,
        Auto,
        Save
    }    

    public enum ValidationRestrictionReason
    {
        NoRestriction,
        RestrictionOnAuthor,
        RestrictionOnPatient,
        RestrictionOnUser,
        RestrictionOnStatus,
        RestrictionOnAdmissionNumber,
        ErrorOccured
    }
}
