/*
 * Defines the shared vocabulary of clinical data. It covers status, location, format and list
 * kinds as enums, property selectors passed to the partial-load service methods, and reporting
 * status codes as string constants. Many enums begin with members numbered by position and then go
 * on with explicitly numbered ones. The first explicit number picks up exactly where the
 * positional run ends, so each earlier member's integer is fixed by where it sits. Enums marked
 * with the XML type attribute serialize by member name in a common namespace, so renaming a member
 * changes the XML that is written and read.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZenlaDex.Clinical.Data
{
    #region Public Enumeration

    /// <summary>
    /// DalmeTro through RemoteDalmeTro take 0 to 3 by position, which is why QuadratClinical is 4.
    /// A member inserted above it would make two names share 4.
    /// </summary>
    public enum ApplicationServiceType
    {
        DalmeTro,
        MVF,
        CM,
        RemoteDalmeTro,
        // A study service of the text area (TaskDataStore) that no member above means
        QuadratClinical = 4
    }

    /// <summary>
    /// The first three members are 0 to 2 by position, and DIAGRAD = 3 follows them directly.
    /// </summary>
    public enum ReportType
    {
        IMPAX,
        DICOMSR,
        DICOMPDF,

        // Type no member above means
        DIAGRAD = 3
    }

    /// <summary>
    /// These status codes are compared as plain strings. Because each is const, its value is copied
    /// into calling assemblies at compile time. A changed code takes effect there only after those
    /// assemblies are rebuilt.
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
        /// Joins the New, Modified, Unvalidated and Busy codes with underscores. It equals none of
        /// them, so an equality test against any single code never matches it.
        /// </summary>
        public const string ReportInModification = "NL_ML_IL_LB";
        public const string AddendumStarted = "AS";
        public const string AddendumPreliminary = "AP";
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

    [XmlTypeAttribute(Namespace = "http://www.quatenex.example/hc")]
    public enum DictationMode
    {
        /// <summary>
        /// Because OldDictation is -1, Digital is the zero value, and it is what an unassigned
        /// DictationMode field holds.
        /// </summary>
        OldDictation = -1,

        Digital = 0,

        Online = 1,

        Offline = 2,

        Interactive = 3,

        Typed = 4,

        Undefined = 5,

        // Modes of the text area's reporting settings that no member above means
        None = 6,
        No = 7,
        NoDictation = 8,
        NotApplicable = 9,
        Normal = 10,
        AutomaticallyAccept = 11,
        Cancel = 12,
        /// <summary>
        /// From here the numbering skips 13 to 15, 22, 24, 26, 27, 31, 33 and 37. Those integers
        /// have no name, and Enum.IsDefined returns false for them.
        /// </summary>
        DictateAndTranscribe = 16,
        Dictating = 17,
        DictationPlusReportTypingMode = 18,
        DictationPreview = 19,
        DigitalCentralTypist = 20,
        DigitalDictationWithSR = 21,
        OfflineEdit = 23,
        OfflineProof = 25,
        OnlinePrelimProof = 28,
        OnlineProof = 29,
        POC = 30,
        Philips = 32,
        ReadingMode = 34,
        Recognition = 35,
        Recording = 36,
        SpeechMicrophone = 38,
        Transcribe = 39,
        TranscribeOnly = 40,
        Typing = 41,
        VoiceMSWord = 42,
        VoiceWP = 43
    }

    [XmlTypeAttribute(Namespace = "http://www.quatenex.example/hc")]
    public enum PacsStudyStatus
    {
        /// <summary>
        /// New through Unknown take 0 to 7 by position. None = -1 does not disturb that count, and
        /// INPROCESS resumes at 8. [XmlIgnore] leaves None out of the XML name mapping, so
        /// XmlSerializer throws rather than write a field that holds it.
        /// </summary>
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
        None = -1,
        // States of the dictation and speech-capture code (041) that no member above means
        INPROCESS = 8,
        DictatingSpeechCapture = 9,
        DictatedSpeechCapture = 10,
        ApprovedSpeechCapture = 11,
        Trainee = 12,
        TraineeAndAttending = 13,
        TraineeRead = 14,
        NiceInProgress = 15,
        NiceCompleted = 16,
        // States of the framework (051) that no member above means
        DictationSaved = 17,
        Partial = 18,
        Preliminary = 19,
        DicomReceived = 20,
        NoImages = 21,
        // States of the image area (054) that no member above means
        final = 22,
        Draft = 23,
        Completed = 24,
        Open = 25,
        Correcting = 26,
        ReadyForApproval = 27,
        PRELIM_REPORT = 28,
        RADIOLOGISTREJECTED = 29,
        MONTAGED_STUDY = 30,
        SIGNEDOFF = 31,
        // States of the text area (068) and work list engine (072) that no member above means
        Arrived = 32,
        ArrivedAndComplete = 33,
        PartialReadyForViewing = 34,
        PartialPreliminaryReported = 35,
        PartialFinalReported = 36,
        PreliminaryBefore = 37,
        PreliminaryAfter = 38,
        Revised = 39,
        Prebooked = 41,
        Unchanged = 42,
        InProgress = 45,
        Rejected = 46,
        Reading = 47,
        ReadingAndDictating = 48,
        NotArchived = 52,
        OnCdOnly = 53,
        UNASSIGNED = 54,
        IN_BAY_1 = 55,
        NEEDS_SIGNED_REPORT = 56,
        Unprocessed = 57,
    }

    // applicable to types - PersonNameType, Patient
    public enum PatientProperty
    {
        /// <summary>
        /// Address through Info take 0 to 19 by position, which is why Unknown is 20. Inserting a
        /// member anywhere in this run pushes Info onto 20, and two names then share a value.
        /// IPatientInfoService.GetPatientPartially takes arrays of these values.
        /// </summary>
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
        Info,

        // The text area's placeholder path (view configuration): no member above means it
        Unknown = 20
    }

    // applicable to type - ReportInfo
    public enum ReportInfoProperty
    {
        /// <summary>
        /// Every member is numbered by position from 0. Inserting or reordering a member changes
        /// the integer of every member after it.
        /// </summary>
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
        /// <summary>
        /// AccessionNumber through OrderKey are 0 to 27, so STUDY_SET = 28 and
        /// OrderingPhysicianFamilyName = 29 continue without a gap.
        /// IOrderInfoService.GetOrderForStudyPartially takes arrays of these values.
        /// </summary>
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
        OrderKey,

        // Property no member above means
        STUDY_SET = 28,

        // Property of the text area's web search that no member above means
        OrderingPhysicianFamilyName = 29
    }

    // applicable to types - StudyInfo, Series, Instance
    public enum StudyProperty
    {
        /// <summary>
        /// The 87 positional members run from 0 to 86, so PERFORMED_PROCEDURE_STEP_INFOS = 87
        /// follows directly. A member inserted above it makes the last positional member collide
        /// with 87. The partial-load methods of IStudyInfoService take arrays of these values.
        /// </summary>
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
        InvoicingPhysician,

        // Properties no member above means
        PERFORMED_PROCEDURE_STEP_INFOS = 87,
        IsInTempLocation = 88,
        UpdateStudyKeywords = 89,

        // Properties of the text area (web search keys, marked image key) that no member above means
        MARKED_IMAGE_KEY = 90,
        Accession = 91,
        Modality = 92,
        Region = 93,
        Site = 94,
        StudyDateTimeString = 95,
        UID = 96
    }

    // applicable to types - ReportInfo, ReportBodyItem,
    public enum ReportProperty
    {
        /// <summary>
        /// There are no explicit values, so each integer is the member's position: ReportStatus is
        /// 0 and AbnormalFlagCode is 44.
        /// </summary>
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

    [XmlTypeAttribute(Namespace = "http://www.quatenex.example/hc")]
    public enum MeasurementUnit
    {
        /// <summary>
        /// kg is 0 and so is what an unassigned field holds. The name is what XML carries, so its
        /// lowercase spelling is part of the serialized form.
        /// </summary>
        kg,
        UNKNOWN
    }

    [XmlTypeAttribute(Namespace = "http://www.quatenex.example/hc")]
    public enum PregnancyCode
    {
        /// <summary>
        /// NotPregnant is 0, so an unassigned field reads as not pregnant rather than Unknown.
        /// </summary>
        NotPregnant,
        MaybePregnant,
        Pregnant,
        Unknown
    }

    [XmlTypeAttribute(Namespace = "http://www.quatenex.example/hc")]
    public enum DictationStatus
    {
        /// <summary>
        /// Saved through OutOFSync are 0 to 7, and New = 8 continues from there. Value 19 has no
        /// name.
        /// </summary>
        Saved,
        Locked,
        Editable,
        Finished,
        None,
        Suspend,
        PendingCorrection,
        OutOFSync,

        // States no member above means
        New = 8,
        Open = 9,
        Active = 10,
        InDict = 11,
        InProgress = 12,
        InProgressLocked = 13,
        Interactive = 14,
        Dictated = 15,
        Dictated_Pending = 16,
        Parked = 17,
        Partial = 18,
        PreLoad = 20,
        Recorded = 21,
        Transcribed = 22,
        TYPED = 23,
        ReadyForExternalRecognition = 24,
        LockedForTranscription = 25,
        Rejected = 26,
        Unlocked = 27,
        Uploaded = 28,
        Corrupted = 29
    }

    //new 6.1 WorkListType Enum, overall meaning of each enum
    // can be found in BDS CM6.1 Functionality Spec, "Data Structure of Study List" table.
    public enum WorkListTypes
    {
        /// <summary>
        /// The positional list starts at 1, so 0 belongs only to None, declared further down. An
        /// unassigned WorkListTypes field therefore reads as None. Values 7, 11, 13 to 15 and 17 to
        /// 31 have no name.
        /// </summary>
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
        // List kinds of the metadata reader that no member above means
        WorkListApplicationUser = 41,
        WorkListApplicationScheduledUser = 42,
        WorkListApplicationSignoffScheduled = 43,
        Analysis = 44,
        ExamList = 45,
        CurrentQueuesWorklist = 46,
        MasterWorklist = 47,
        // List kinds of the selector and create-work-list dialog (073, 053) that no member above means
        AdhocList = 48,
        ScheduledSignoffList = 49,
        StudyReminder = 50,
        InformationToReview = 51,
        PrefetchList = 52,
        GroupStandard = 53,
        GroupScheduled = 54,
        GroupUser = 55,
        ImpersonatedScheduled = 56,
        ImpaxList = 57,
        ImpaxSticky = 58,
        Template = 59,
        DictationSchedule = 60,
        CustomView = 61,
        UserCustom = 62,
        UserStandard = 63,
        UserView = 64,
        LocalCacheSearchList = 65,
        EditableView = 66,
        AnyProxyView = 67,
        AdvancedStudySearch = 68,
        SecondaryCaptureSearch = 69,
        HL7 = 70,
        EXAM_SEARCH_RESULTS = 71,
        FAVORITES_SEARCH_RESULTS = 72,
        MANUAL_SEARCH_RESULTS = 73,
        PATIENT_MPPS_ARCHIVE_SEARCH_RESULTS = 74,
        PATIENT_SEARCH_RESULTS = 75,
        // List kinds of the application, advanced search, config, text and image areas that no member above means
        AdHoc = 76,
        CD = 77,
        ImpaxRis = 78,
        ImpaxRisLocalSearch = 79,
        ImpaxRisUserSearch = 80,
        Knowledge = 81,
        Radiology = 82,
        RadiologyStarred = 83,
        StudyManagement = 84,
        BackgroundReport = 85,
        StudyEventHistoryComparison = 86,
        Test = 87,
        // List kinds of the work list engine (072) that no member above means
        Appointment = 88,
        DefaultWorklist = 89,
        Desktop = 90,
        Dialog = 91,
        Encounter = 92,
        Faxes = 93,
        GlobalPacsSearch = 94,
        History = 95,
        Home = 96,
        Inbox = 97,
        IntegratedReports = 98,
        Local = 99,
        LocalHL7 = 100,
        Merge = 101,
        MultiSiteSearch = 102,
        MyStudies = 103,
        MyTemps = 104,
        OthersTemps = 105,
        PEdsWorkList = 106,
        Patient = 107,
        PatientStudyOnly = 108,
        PendingReview = 109,
        PreFetch = 110,
        Prior = 111,
        ProcedureTechnologist = 112,
        QcSearchResults = 113,
        Query = 114,
        QueryNewerStudies = 115,
        QueryOlderStudies = 116,
        QueryReportsNotReviewed = 117,
        QueryReportsReviewed = 118,
        RESULT_WORKLIST = 119,
        ReasonsFilter = 120,
        RecentHistory = 121,
        Redi = 122,
        Remote = 123,
        ReportingQueue = 124,
        RisList = 125,
        Search = 126,
        Static = 127,
        Studies = 128,
        StudyFinder = 129,
        TaskMonitor = 130,
        TaskProgress = 131,
        TimedAssessment = 132,
        ToDictate = 133,
        ToSign = 134,
        Worklist = 135,
        // Names the work list export (051 WorklistImporterExporter) uses
        Completed = 136,
        Unread = 137
    }

    [XmlTypeAttribute(Namespace = "http://www.quatenex.example/hc")]
    public enum StudyLocation
    {
        /// <summary>
        /// UnknownBestLocation through WebAvailableDicomObject take 0 to 29, so Worklist = 30
        /// resumes the count. UnknownBestLocation, being 0, is what an unassigned field holds.
        /// </summary>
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
        // Locations of the framework's study availability rules (051) that no member above means
        Worklist = 30,
        Mitra = 31,
        Mitra4 = 32,
        ThinClient = 33,
        ThinClient2 = 34,
        Pacs = 35,
        PacsRemote = 36,
        StorageCommit = 37,
        Online = 38,
        OnlinePartially = 39,
        RisStudyAvailable = 40,
        Near = 41,
        NearWeb = 42,
        NearInProgress = 43,
        Fragments = 44,
        // The study stored at the server's work list cache, where the display shows it from: the export and print
        // rules (051 LoginSessionManager) count it as fetched, the availability rules (PacsStudy) as available.
        [XmlIgnore]
        Stored = Worklist,
        /// <summary>
        /// Stored has the same value, 30, as Worklist, so the two cannot be told apart at runtime.
        /// A test for either matches both, ToString may print either name, and since Stored is left
        /// out of XML the value is written as Worklist. Value 45 has no name.
        /// </summary>
        StoredHSM = 46,
        WebCache = 47,
        CacheAndRemote = 48,
        // Locations of the image, text and work list areas (054, 068, 072) that no member above means
        Archived = 49,
        CDOnline = 50,
        ARCHIVE_MOVED = 51,
        LOCAL_MOVED = 52,
        REMOTE_MOVED = 53,
        Older = 54,
        HSM1 = 55,
        HSM2 = 56,
        HSM3 = 57,
        HSM4 = 58,
        HSM5 = 59,
        HSM6 = 60,
        HSM7 = 61,
        HSM8 = 62,
        PACS1 = 63,
        PACS2 = 64,
        CICAHSM1 = 65,
        CICAHSM2 = 66,
        OFFLINE1 = 67,
        OFFLINE2 = 68
    }

    [XmlTypeAttribute(Namespace = "http://www.quatenex.example/hc")]
    public enum StudyStatusId
    {
        /// <summary>
        /// Created is 0, Read is 6 and OPEN is 7, all by position, so the order here fixes each
        /// integer.
        /// </summary>
        Created,
        Scheduled,
        Arrived,
        Started,
        Completed,
        Verified,
        Read,
        // The open status the login session's rights check compares with (LoginSessionManager)
        OPEN
    }

    [XmlTypeAttribute(Namespace = "http://www.quatenex.example/hc")]
    public enum UDPDataType
    {
        /// <summary>
        /// Number is 0 and therefore the default for an unassigned field.
        /// </summary>
        Number,
        String,
        DateTime,
        Boolean
    }

    [XmlTypeAttribute(Namespace = "http://www.quatenex.example/hc")]
    public enum AttachmentFormat
    {
        /// <summary>
        /// PDF through Other take 0 to 7, and BINARY = 8 continues. Other is therefore 7, with the
        /// later formats numbered above it.
        /// </summary>
        PDF,
        RTF,
        DOC,
        TXT,
        HTML,
        JPG,
        TIFF,
        Other,

        // Formats no member above means
        BINARY = 8,
        Bmp = 9,
        HL7 = 10,
        Image = 11,
        RawText = 12,
        Vbscript = 13,
        Video = 14,
        Wav = 15,
        Xml = 16
    }


    [XmlTypeAttribute(Namespace = "http://www.quatenex.example/hc")]
    public enum CommentFormat
    {
        /// <summary>
        /// Text is 0, so a comment whose format is never set reads as text.
        /// </summary>
        Text,
        Voice,
    }
    #endregion


}
