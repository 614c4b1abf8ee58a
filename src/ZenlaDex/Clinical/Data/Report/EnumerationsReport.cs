/*
 * Declares the enums for report content and workflow: body formats, report status, template kinds,
 * background reporting progress, validation modes and restriction reasons. Each list begins with
 * positional members. Where it grows, its explicit values resume at the next integer, except
 * TemplateType, which has no positional run and starts at 1.
 */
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
        Base64EncodedDOC,

        // Formats no member above means
        DOCX = 6,
        Base64OfDOCX = 7,
        WordCompressedB64 = 8,
        FT_DOCUMENT = 9,
        FT_OLE = 10,
        FT_OLE_XML = 11,
        IADoc = 12
    }

    [XmlTypeAttribute(Namespace = "http://www.quatenex.example/hc")]
    public enum ReportStatusCode
    {
        /// <summary>
        /// Preliminary through AddendumDictated are 0 to 13, so APPROVED = 14 continues from there.
        /// Value 28 has no name, and Preliminary is what an unassigned status holds.
        /// </summary>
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
        AddendumDictated,
        // Report states of the text area's reporting code (068) that no member above means
        APPROVED = 14,
        DISAPPROVED = 15,
        NotValidated = 16,
        Signed = 17,
        TraineeApproved = 18,
        UnapprovedAddendum = 19,
        Completing = 20,
        CompletingFinal = 21,
        CompletingPrelim = 22,
        PEComplete = 23,
        Corrected = 24,
        Created = 25,
        New = 26,
        NewReportLocked = 27,
        NoReport = 29,
        NoText = 30,
        None = 31,
        OnHold = 32,
        PendingCorrection = 33,
        Printed = 34,
        Reporting = 35,
        InProgress = 36,
        SentToDistributionService = 37,
        Stored = 38,
        Suspended = 39,
        DictationSuspended = 40,
        AV = 41,
        DL = 42,
        NW = 43,
        Dictated = 44,
    }

    [XmlTypeAttribute(Namespace = "http://www.quatenex.example/hc")]
    public enum TemplateType
    {
        /// <summary>
        /// No member is 0, yet 0 is what an unassigned TemplateType holds. That value has no name,
        /// Enum.IsDefined returns false for it, and XmlSerializer cannot write it. Value 3 is
        /// unnamed as well.
        /// </summary>
        Report = 1,
        Addendum = 2,
        Lab = 4,

        // Template no member above means
        extended_dictation = 5
    }

    public enum BackgroundReportingProgress
    {
        Requested,
        Locked,
        Pending,
        Executing,
        Completed,
        Failed,
        Deleted,
        Cancelled,

        // Progress states no member above means
        NotInitiated = 8,
        Unknown = 9,
        UploadAndSign = 10,
        ValidatingReport = 11
    }

    public enum ValidationMode
    {
        /// <summary>
        /// None through Save take 0 to 4, and Default = 5 continues from there. Values 8, 11 and 16
        /// have no name.
        /// </summary>
        None,
        Partial,
        Full,
        Auto,
        Save,

        // Modes no member above means
        Default = 5,
        Manual = 6,
        SemiAutomatic = 7,
        FullAndPartialValidation = 9,
        PreviewFull = 10,
        SignAndVerify = 12,
        Submitted = 13,
        Temporarily = 14,
        UploadOnly = 15,
        ValidateAndVerify = 17,
        ValidateOnly = 18,
        Validation = 19,
        Addendum = 20
    }    

    public enum ValidationRestrictionReason
    {
        /// <summary>
        /// NoRestriction is 0, so an unassigned reason reads as no restriction.
        /// </summary>
        NoRestriction,
        RestrictionOnAuthor,
        RestrictionOnPatient,
        RestrictionOnUser,
        RestrictionOnStatus,
        RestrictionOnAdmissionNumber,
        ErrorOccured
    }
}
