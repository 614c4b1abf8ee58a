using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZenlaDex.Clinical.Data
{
    #region Public Enumeration

    public enum ApplicationServiceType
    {
        DalmeTro,
        MVF,
        CM,
        RemoteDalmeTro
    }

    public enum ReportType
    {
        IMPAX,
        DICOMSR,
        DICOMPDF
    }

    /// <summary>
    /// Report status codes compared as strings; most are two letters.
    /// </summary>
    public static class ReportingStatusConstant
    {
        public const string New = "NL";
        public const string Validated = "VL";
        public const string PartiallyValidated = "PV";
        public const string AddendumPartiallyValidated = "AR";
        public const string Modified = "ML";
        public const string Busy = "LB";
        public const string Unvalidated = "IL";
        public const string AddendumValidated = "AV";
        public const string Deleted = "DL";
        public const string AddendumDictated = "AD";
        public const string LetterStarted = "LS";
        public const string LetterResumed = "LR";
        /// <summary>
        /// Not a single status: the value joins the New, Modified, Unvalidated and Busy codes with
        /// underscores.
        /// </summary>
        public const string ReportInModification = "NL_ML_IL_LB";
        public const string AddendumStarted = "AS";
        public const string AddendumPreliminary = "AP";
        /// <summary>
        /// Longer than the two-letter codes; the value combines an addendum prefix with the Busy
        /// code.
        /// </summary>
        public const string AddendumInModification = "ADD_LB";
        public const string AddendumDictationInModification = "ADD_DICT_IN_MOD";
        public const string AddendumModified = "ADD_ML";
        public const string LetterRejected = "LX";
        public const string AddendumLetter = "AL";
        public const string DalmetroLocked = "CL";
        public const string Faxed = "FL";
        public const string Printed = "PL";
        public const string Emailed = "EL";
        public const string Unlocked = "UL";
    }
    #endregion

    #region Internal Enumeration

    /// <summary>
    /// Values are explicit, with OldDictation below zero. XML uses the names, but any integer form
    /// of these values must keep these numbers.
    /// </summary>
    [XmlTypeAttribute(Namespace = "http://www.quatenex.example/hc")]
    public enum DictationMode
    {
        OldDictation = -1,

        Digital = 0,

        Online = 1,

        Offline = 2,

        Interactive = 3,

        Typed = 4,

        Undefined = 5
    }

    /// <summary>
    /// Members have implicit values 0 to 7. Inserting one shifts the numbers of all later members
    /// for any code that casts to int.
    /// </summary>
    [XmlTypeAttribute(Namespace = "http://www.quatenex.example/hc")]
    public enum PacsStudyStatus
    {
        New,
        TraineeDictationStarted,
        TraineeDictated,
        DictationStarted,
        Dictated,
        Reported,
        Approved,
        Unknown,
        /// <summary>
        /// No status: what PacsStudyStatusLibrary returns for a string it does not know. Not sent.
        /// </summary>
        [XmlIgnore]
        None = -1
    }

    // applicable to types - PersonNameType, Patient
    public enum PatientProperty
    {
        Address,
        BirthDate,
        BirthDateSpecified,
        Comment,
        ConfidentialityCode,
        CurrentLocation,
        Id,
        Identifiers,
        MilitaryRank,
        Name,
        OtherIds,
        OtherNames,
        PatientRef,
        PatientRefSpecified,
        PhoneNumbers,
        Physician,
        Sex,
        SexSpecified,
        FilterPriorStudies,
        Info
    }

    // applicable to type - ReportInfo
    public enum ReportInfoProperty
    {
        Addressee,
        AuthorIsResident,
        Conclusions,
        DiagnosticCode,
        InterpretationApprovedDate, 
        InterpretationApprovedDateSpecified,
        InterpretationApprovedTime,
        InterpretationApprovedTimeSpecified, 
        InterpretationApprover, 
        InterpretationRecordDate, 
        InterpretationRecordDateSpecified,
        InterpretationRecorder, 
        InterpretationRecordTime,
        InterpretationRecordTimeSpecified, 
        InterpretationTranscribedDate, 
        InterpretationTranscribedDateSpecified,
        InterpretationTranscribedTime,
        InterpretationTranscribedTimeSpecified,
        ReportAuthor,
        ReportResponsible,
        ReportBody,
        ReportRef,
        ReportRefSpecified, 
        ReportStatus, 
        ReportUID, 
        Transcriber
    }

    // applicable to type - OrderInfo
    public enum OrderProperty
    {
        AccessionNumber,
        AdditionalPatientHistory,
        AdmissionID,
        AdmissionLocation,
        ClinicalInfo,
        FillerOrderNumber,
        GenericAttachments,
        ID,
        Identifiers,
        OrderPlacedDateTime,
        OrderPlacedDateTimeSpecified,
        Patient,
        PatientMobility,
        PatientStatus,
        PlacerOrderNumber,
        Priority,
        ReferringPhysician,
        RequestingDepartment,
        RequestingPhysician,
        RequestingService,
        ResponsiblePhysician,
        UDPs,
        RequestingHospital,
        ExtraRemark,
        OrderExecutionDateTime,
        OrderExecutionDateTimeSpecified,
        AppointmentKey,
        OrderKey
    }

    // applicable to types - StudyInfo, Series, Instance
    public enum StudyProperty
    {
        AcquisitionLocation,
        AETitle,
        ArchiveFlag,
        ArchiveMultiFrame,
        BodyPart,
        BranchOfService,
        ConfidentialityCode,
        Conflicts,
        ConflictsSpecified,
        CurrentPatientLocation,
        DateTimeClosed,
        DateTimeClosedSpecified,
        DateTimeCreated,
        DateTimeCreatedSpecified,
        DateTimeModified,
        DateTimeModifiedSpecified,
        DateTimeProtectionExpires,
        DateTimeProtectionExpiresSpecified,
        DictationAvailable,
        DictationAvailableSpecified,
        ExaminedBodyPart,
        GenericAttachments,
        GlobalStudyId,
        ID,
        Identifiers,
        Institution,
        InstitutionalDepartment,
        IsSummaryStudy,
        IsSummaryStudySpecified,
        IsVerified,
        IsVerifiedSpecified,
        Keywords,
        ModalityPerformed,
        ModalityScheduled,
        NrOfFailedStorageCommits,
        NrOfFailedStorageCommitsSpecified,
        NrOfImages,
        NrOfImagesSpecified,
        NrOfPendingStorageCommits,
        NrOfPendingStorageCommitsSpecified,
        NrOfSeries,
        NrOfSeriesSpecified,
        NrOfTaggedObjects,
        NrOfTaggedObjectsSpecified,
        OperatorName,
        Operators,
        Order,
        PatientAge,
        PatientLocation,
        PerformingPhysician,
        PriorityID,
        PrivateStudyField1,
        PrivateStudyField2,
        ProcedureProtocol,
        Protected,
        ProtectedSpecified,
        ReasonForStudy,
        RequestedProcedureCode,
        RequestedProcedureId,
        Specialty,
        StationName,
        PacsStatus,
        PacsStatusSpecified,
        PhysicianReadingStudy,
        RisStatus,
        StatusID,
        PacsStudyComments,
        RisStudyComments,
        StudyDate,
        StudyDateSpecified,
        StudyDescription,
        StudyLocation,
        StudyLocationSpecified,
        StudyTime,
        StudyTimeSpecified,
        StudyType,
        SummarySeriesAvailable,
        SummarySeriesAvailableSpecified,
        SummarySeriesLocation,
        SummarySeriesLocationSpecified,
        TechnologistComments,
        UDPs,
        Remark,
        RISExamPriority,
        OrderStatusComment,
        LocalPatientIdentifier,
        InvoicingPhysician
    }

    // applicable to types - ReportInfo, ReportBodyItem,
    public enum ReportProperty
    {
        ReportStatus,
        ReportAuthor, 
        ReportBody,
        Comment,
        Conclusions,
        ReportUID,                  //ReportInfo.ID.data (ReportContents) 
        ReportRef,                  //ReportInfo.ID.data (ReportReferences)
        Transcriber, 
        Addressee, 
        InterpretationTranscribedDate,
        InterpretationTranscribedTime,
        InterpretationApprovedDate,
        InterpretationApprovedTime, 
        Template,
        TemplateType,
        ReportResponsible,
        PatientRef, 
        PatientBirthDate, 
        PatientSex, 
        PatientOtherNames,
        PatientName, 
        PatientID, 
        OrderAccessionNumber,
        OrderRef,
        OrderReferringPhysician,
        ReasonForStudy, 
        StudyDescription, 
        StudyInstanceUID,
        StudyDate,
        StudyTime, 
        StudyRef,
        ResponsiblePhysician, 
        Department, 
        LastChangeDateTime, 
        PatientStatus,
        RequestingDepartment, 
        ExamType,
        IsPreliminary, 
        DictationMode, 
        LastReportStatusDoneBy, 
        LastReportingWorkstation, 
        LastChangedBy,
        DictationRisStatus,
        ReportingStatusInfo,
        AbnormalFlagCode
    }

    /// <summary>
    /// The lowercase member name kg is written as-is in XML.
    /// </summary>
    [XmlTypeAttribute(Namespace = "http://www.quatenex.example/hc")]
    public enum MeasurementUnit
    {
        kg,
        UNKNOWN
    }

    [XmlTypeAttribute(Namespace = "http://www.quatenex.example/hc")]
    public enum PregnancyCode
    {
        NotPregnant,
        MaybePregnant,
        Pregnant,
        Unknown
    }

    [XmlTypeAttribute(Namespace = "http://www.quatenex.example/hc")]
    public enum DictationStatus
    {
        Saved,
        Locked,
        Editable,
        Finished,
        None,
        Suspend,
        PendingCorrection,
        /// <summary>
        /// The capitalisation of OutOFSync is the serialized name, so correcting it would change
        /// the wire format.
        /// </summary>
        OutOFSync
    }

    //new 6.1 WorkListType Enum, overall meaning of each enum
    // can be found in BDS CM6.1 Functionality Spec, "Data Structure of Study List" table.
    public enum WorkListTypes
    {
        StandardInterpretation = 1,
        Scheduled = 2,
        Order = 3,
        User = 4,
        StandardSignature = 5,  //Shall be always overridden by client side
        BrowserWindow = 6,      //No constraints
        TeachingFile = 8,
        StudyList = 9,
        QC = 10,
        ConfigurableSimpleSearch = 12,
        StudyAccessRuleFilter = 16,
        PersonalCycle = 32,
        LocalCache = 33,
        RisStandardInterpretation = 34,
        RisScheduled = 35,
        RisUser = 36,
        // Kinds the client names that the server's list did not have.
        None = 0,
        Report = 37,
        Study = 38,
        Imported = 39,
        STORED_WORKLIST = 40,
        ScheduledProcedureSteps = Scheduled
    }

    /// <summary>
    /// Location pairs in Partially/Fully form share one scale. The last three members combine two
    /// locations or name a single object kind.
    /// </summary>
    [XmlTypeAttribute(Namespace = "http://www.quatenex.example/hc")]
    public enum StudyLocation
    {
        UnknownBestLocation,
        PartiallyLocal,
        FullyLocal,
        PartiallyCached,
        FullyCached,
        PartiallyMod,
        FullyMod,
        PartiallyTape,
        FullyTape,
        PartiallyHsm,
        FullyHsm,
        PartiallyPacs,
        FullyPacs,
        PartiallyOffline,
        FullyOffline,
        PartiallyCd,
        FullyCd,
        PartiallyWeb,
        FullyWeb,
        PartiallyExternal,
        FullyExternal,
        PartiallyCdr,
        FullyCdr,
        PartiallyDvd,
        FullyDvd,
        PartiallyRis,
        FullyRis, 
        FullyCachedFullyWeb,
        PartiallyCachedFullyWeb,
        WebAvailableDicomObject,
        // The names the messaging and application code use for the unknown location.
        [XmlIgnore]
        Unknown = UnknownBestLocation,
        [XmlIgnore]
        Site = UnknownBestLocation
    }

    [XmlTypeAttribute(Namespace = "http://www.quatenex.example/hc")]
    public enum StudyStatusId
    {
        Created,
        Scheduled,
        Arrived,
        Started,
        Completed,
        Verified,
        Read
    }

    /// <summary>
    /// The declared type of a UDP value, which is otherwise held as text elsewhere.
    /// </summary>
    [XmlTypeAttribute(Namespace = "http://www.quatenex.example/hc")]
    public enum UDPDataType
    {
        Number,
        String,
        DateTime,
        Boolean
    }

    [XmlTypeAttribute(Namespace = "http://www.quatenex.example/hc")]
    public enum AttachmentFormat
    {
        PDF,
        RTF,
        DOC,
        TXT,
        HTML,
        JPG,
        TIFF,
        Other
    }


    [XmlTypeAttribute(Namespace = "http://www.quatenex.example/hc")]
    public enum CommentFormat
    {
        Text,
        Voice
    }
    #endregion


}
