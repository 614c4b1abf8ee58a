/*
 * Declares the delegate types and the client data-store contract that the text area uses to
 * request patient, order, study and report data, drop cached entries, and create, edit, lock,
 * unlock and delete dictations and reports. Several request members return void, and events of
 * matching kinds carry loaded data. RequestStudyInfoNow and RequestOrderInfoAttachments instead
 * hand results back directly. Many editing members return a ReportEditResult and take a
 * workstation, an application and a last change date-time string beside the key.
 */
using System.Collections.Generic;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.Clinical.Data.Report;

namespace ZenlaDex.TextArea
{
    /// <summary>
    /// Delegate type for event OnPatientKeyMismatch
    /// </summary>
    public delegate void OnPatientKeyMismatch();
    /// <summary>
    /// Delegate type for event RequestingCurrentStudies
    /// </summary>
    public delegate void RequestingCurrentStudiesEventHandler(bool requesting);
    /// <summary>
    /// Delegate type for showing the login sub progress
    /// </summary>
    public delegate void ShowSubProgressLoginProgressHandler();
    /// <summary>
    /// Delegate type for updating the login sub progress message
    /// </summary>
    public delegate void UpdateLoginSubProgressHandler(string message);
    /// <summary>
    /// Delegate type for event RequestCompleted
    /// </summary>
    public delegate void RequestCompletedEventHandler();
    /// <summary>
    /// Delegate type for event OrderLoaded
    /// </summary>
    public delegate void OrderLoadedEventHandler(object obj, OrderLoadedEventArgs args);
    /// <summary>
    /// Delegate type for event PatientLoaded
    /// </summary>
    public delegate void PatientLoadedEventHandler(object obj, PatientLoadedEventArgs args);
    /// <summary>
    /// Delegate type for event StudyInfoLoaded
    /// </summary>
    public delegate void StudyInfoLoadedEventHandler(object obj, StudyInfoLoadedEventArgs args);
    /// <summary>
    /// Delegate type for event StudyInfoLoadFailed
    /// </summary>
    public delegate void StudyInfoLoadFailedEventHandler(object obj, StudyInfoLoadFailedEventArgs args);
    /// <summary>
    /// Delegate type for event StudiesForPatientLoaded
    /// </summary>
    public delegate void StudiesForPatientLoadedEventHandler(object obj, StudiesForPatientLoadedEventArgs args);
    /// <summary>
    /// Delegate type for event ReportInfoLoaded
    /// </summary>
    public delegate void ReportInfoLoadedEventHandler(object obj, ReportInfoLoadedEventArgs args);
    /// <summary>
    /// Delegate type for loading relevant studies
    /// </summary>
    public delegate void RelevantStudiesLoadedEventHandler(object obj, RelevantStudiesLoadedEventArgs args);
    // client datastore

    /// <summary>
    /// Interface for communication with ClientDataStore or ClientInprocDataStore
    /// </summary>
    public interface ITaskDataStore
    {
        /// <summary>
        /// The value is a TaskData.PresenceValues rather than a bool, so callers compare against
        /// that type's members instead of testing true or false.
        /// </summary>
        TaskData.PresenceValues QuadratRisIsPresent { get; }

        /// <summary>
        /// RisParameters and RisServerParameters are get-only here; ClearRisParameterCache is the
        /// member that refers to a cache of RIS parameters.
        /// </summary>
        RisParameters RisParameters { get; }

        RisServerParameters RisServerParameters { get; }



        // event raised when something has changed

        event System.EventHandler StartSearch;

        /// <summary>
        /// StartSearch and StopSearch use the plain EventHandler signature, so they carry nothing
        /// beyond the sender and EventArgs.
        /// </summary>
        event System.EventHandler StopSearch;

        event OrderLoadedEventHandler OrderLoaded;

        event PatientLoadedEventHandler PatientLoaded;

        event StudyInfoLoadedEventHandler StudyInfoLoaded;

        /// <summary>
        /// A failure to load study info has its own event and argument type, apart from
        /// StudyInfoLoaded.
        /// </summary>
        event StudyInfoLoadFailedEventHandler StudyInfoLoadFailed;

        event StudiesForPatientLoadedEventHandler StudiesForPatientLoaded;

        event ReportInfoLoadedEventHandler ReportInfoLoaded;

        event RequestingCurrentStudiesEventHandler RequestingCurrentStudies;

        event RequestCompletedEventHandler RequestCompleted;

        /// <summary>
        /// DicomReportLoaded is a System.Action&lt;string&gt;, so handlers receive one string and
        /// no sender, unlike the other loaded events.
        /// </summary>
        event System.Action<string> DicomReportLoaded;

        /// <summary>
        /// The delegate types of this event and of enterpriseSearchStatus, enterpriseStudyCount and
        /// studyCommentsUpdated are nested in the TaskDataStore class, so this interface depends on
        /// that class.
        /// </summary>
        event TaskDataStore.StudyPriorityUpdated studyPriorityUpdated;

        event DataChangedEventHandler DataChanged;

        event TaskDataStore.EnterpriseSearchStatusHandler enterpriseSearchStatus;

        event TaskDataStore.EnterpriseStudyCountHandler enterpriseStudyCount;

        event TaskDataStore.StudyCommentsUpdated studyCommentsUpdated;

        /// <summary>
        /// A settable System.Threading.SynchronizationContext, the standard .NET type for posting
        /// callbacks to a chosen thread such as a UI thread.
        /// </summary>
        System.Threading.SynchronizationContext SynchronizationContext { get; set; }


        /// <summary>
        /// This property is get-only; SetRequestedStudyInfo is the member that accepts a study UID
        /// together with a patient identifier.
        /// </summary>
        string RequestedStudyUID { get; }

        /// <summary>
        /// Cache removal is keyed differently per kind: reports and studies by study UID, patients
        /// by patient id, and orders and their attachments by study UID and order UID together.
        /// </summary>
        void RemoveReportFromCache(string studyUid);
        void RemoveStudyFromCache(string studyUid);
        void RemovePatientFromCache(string patientId);
        void RemoveOrderFromCache(string studyUid, string orderUid);
        void RemoveOrderAttachmentsFromCache(string studyUid, string orderUid);

        /// <summary>
        /// Returns the attachments directly, whereas RequestOrderInfo with the same order and study
        /// UIDs returns nothing.
        /// </summary>
        Attachment[] RequestOrderInfoAttachments(string orderUid, string studyUid);

        /// <summary>
        /// Takes the key as a string, while GetStandardReportByKey takes an int key.
        /// </summary>
        StandardReport GetStandardReport(string StandardReportKey);

        StandardReport GetStandardReportByKey(int key);
        StandardReport GetStandardReportByUserAndCode(string standardtextcode);

        /// <summary>
        /// Lookup by code needs a department code here; GetStandardReportByUserAndCode takes only
        /// the code.
        /// </summary>
        StandardReport GetStandardReportByCode(string code, string departmentCode);

        List<StandardReport> GetStandardReportsForDepartment(string departmentCode);

        List<StandardReport> GetStandardReportsForUser();

        /// <summary>
        /// There are two overloads: one passes a whole StandardReport and the other a list of int
        /// keys. Both report success as a bool.
        /// </summary>
        bool UpdateStandardReportCache(StandardReport standardReport);

        bool UpdateStandardReportCache(List<int> keys);

        SpeechInteractive GetSpeechUserSettings();

        IAGrammar[] GetGrammarFilesForLanguage(string LanguageID);

        IAGrammar[] GetAllGrammarFiles();

        bool GetIADataList(out IADataLists datalist);

        bool GetPrefixSuffixList(out IANavigationCommandList navigationCommandList);

        void SetVorLevel(int vorlevel);

        /// <summary>
        /// These Request members return void, so no data comes back from the call itself;
        /// RequestStudyInfoNow is the variant that returns a StudyInfo.
        /// </summary>
        void RequestOrderInfo(string orderUid, string studyUid);

        void RequestPatientInfo(IdType patientId);

        void CacheRemoteStudyInformation(StudyInfo remoteStudy);

        StudyInfo RequestStudyInfoNow(string studyUid);

        ObjectLinkCategory[] RequestObjectLinkCategoriesForStudy();

        ObjectLinkCategory[] RequestObjectLinkCategoriesForRequest();

        void RequestStudyInfo(string studyUid);

        /// <summary>
        /// Takes a non-generic ArrayList, so the element type is not checked at compile time.
        /// </summary>
        void RequerySources(System.Collections.ArrayList commandsToRequery);

        void RequestCurrentAndPriorStudies(Patient patient, bool enterpriseEnabled, bool autoSearchEnterprise);

        void RequestReportInfoStart(StudyInfo study, bool flushCache);

        void SetRequestedStudyInfo(Framework.PatientIdentifier patientId, string studyUid);

        /// <summary>
        /// The voice clip members exchange strings, namely SOP instance UIDs and paths, with a
        /// study reference of type long.
        /// </summary>
        string UpdateVoiceClip(string sopInstanceUid);

        string AddVoiceClip(long studyRef, string path);

        string RequestVoiceClip(string sopInstanceUid);

        string RequestTemporaryVoiceClipPath();

        /// <summary>
        /// Protect, Unprotect and Clear act on the voice clip cache as a whole and take no
        /// arguments.
        /// </summary>
        void ProtectVoiceClipCache();
        void UnprotectVoiceClipCache();
        void ClearVoiceClipCache();

        void PersistStudyProperty(StudyInfo studyInfo, string propPath);
        void PersistStudyProperty(StudyInfo studyInfo, string propPath, object context);
        void PersistPatientProperty(Patient patientInfo, string propPath);
        void PersistOrderProperty(OrderInfo orderInfo, string propPath);
        void PersistReportProperty(ReportInfo reportInfo, string propPath);

        /// <summary>
        /// QueryStarted takes one IQueryCommand, QueryComplete takes an array of them, and
        /// StudiesArrived takes an untyped object.
        /// </summary>
        void QueryStarted(ZenlaDex.Enterprise.IQueryCommand command);
        void StudiesArrived(object command);
        void QueryComplete(ZenlaDex.Enterprise.IQueryCommand[] commands);
        /// <summary>
        /// Dispose is declared here without ITaskDataStore extending IDisposable, so a using
        /// statement cannot take a variable typed as ITaskDataStore.
        /// </summary>
        void Dispose();
        ReportEditResult SaveNewDictation(int[] examKeys, DictationInfo dictationInfo, string newStatus, int authorKey, int templateKey, bool isPreliminary, int reviewerKey, string abnormalFlagCode);
        /// <summary>
        /// Takes the dictation fields one by one, including bodies, mode, recognition date and wave
        /// length, rather than a DictationInfo.
        /// </summary>
        ReportEditResult EditDictation(int dictationKey, string newStatus, int priority, int typist, DictationBody[] dictationBodies, bool isPreliminary, string workstation, int reviewerKey, DictationMode dictMode, System.DateTime recogDate, int waveLength);
        ReportEditResult CancelEditDictation(int DictationKey);
        /// <summary>
        /// Returns a ReportEditResultCode, not the ReportEditResult returned by the neighbouring
        /// dictation members.
        /// </summary>
        ReportEditResultCode MarkDictationImportedForRecognition(int DictationKey);
        ReportEditResult MakeNewReport(int[] examKeys, ReportDetailsContainer reportDetails, string workstation, string application);
        bool ReportWasChanged(int reportKey, string workstation, string lastChangeDateTime);
        ReportEditResult EditReportAndDictation(EditReportAndDictationParams editReportAndDictationParams);
        ReportEditResult ChangeReportReviewer(int reportKey, int reviewerKey, string workstation, string lastChangeDateTime);
        ReportEditResult EditDictationProperties(int dictationKey, int[] examKeys, DictationInfo dictationInfo, string workstation, string application, string LastChangeDateTime);
        ReportEditResult EditReportProperties(int reportKey, int[] examKeys, ReportDetailsContainer reportDetails, string workstation, string application, string LastChangeDateTime);
        /// <summary>
        /// The lock members return a ReportEditResult, while UnLockDictationAndExams and
        /// UnLockReportAndExams return void. The dictation unlock takes a previous status, and the
        /// report unlock takes an array of report UIDs rather than a key.
        /// </summary>
        ReportEditResult LockDictationAndExams(int dictationKey, string workstation, string application, string LastChangeDateTime);
        ReportEditResult LockReportAndExams(int reportKey, string workstation, string application, string LastChangeDateTime);
        void UnLockDictationAndExams(int dictationKey, string previousStatus);
        void UnLockReportAndExams(string[] reportUids);
        /// <summary>
        /// The background reporting lock adds a validation mode, a study UID and an exam key to the
        /// usual lock arguments, and its unlock also takes report UIDs.
        /// </summary>
        ReportEditResult LockBackgroundReportingServiceReportAndExams(int reportKey, string workstation, string application, string LastChangeDateTime, ValidationMode validationMode, string studyUid, int examKey);
        void UnlockBackgroundReportingServiceReportsAndExams(string[] reportUids);
        /// <summary>
        /// Unlock a report
        /// </summary>
        /// <param name="reportKey">report key of the report</param>
        /// <returns>Returns false when an error arises</returns>
        bool UnlockReport(int reportKey);
        /// <summary>
        /// Checks whether a dictation or report is locked
        /// </summary>
        /// <param name="dictationKey">dictation key</param>
        /// <param name="reportKey">report key</param>
        /// <returns>Returns locked state</returns>
        bool IsDictationOrReportLocked(int dictationKey, int reportKey);
        ReportEditResult DeleteDictation(int dictationKey);
        /// <summary>
        /// DeleteReport carries a CheckOnReportAndDictation flag that DeleteDictation lacks.
        /// </summary>
        ReportEditResult DeleteReport(int reportKey, string workstation, string application, bool CheckOnReportAndDictation);
        /// <summary>
        /// Saves a given report comment
        /// </summary>
        /// <returns>Returns true when report comment could be saved correctly, otherwise false</returns>
        bool SaveReportComment(int reportKey, string reportComment, string studyID);
        /// <summary>
        /// allLinks is a three-level jagged int array; IPostStudyModel.GetTemplatesAndTypes instead
        /// exposes links as a Dictionary&lt;long, int[]&gt; and takes no department code.
        /// </summary>
        bool GetTemplatesAndTypes(TemplateType templateType, string departmentCode, out ReportTemplate[] templates, out ReportTemplateType[] templateTypes, out int[][][] allLinks);
        /// <summary>
        /// Besides the bool result, it returns four outputs: the author, a resident flag,
        /// department codes and a proxy list.
        /// </summary>
        bool GetUserAsAuthor(out PersonInfoType author, out bool isResident, out string[] departmentCodes, out int[] proxyFromList);
        bool GetReviewers(string DepartmentCode, out PersonInfoType[] Reviewers);
        bool GetAbnormalFlags(out List<AbnormalFlag> abnormalFlags);
        bool IsUserActiveInHospital();
        bool GetProceduresForServiceRequest(int RequestKey, out StudyReportInfo[] Procedures);
        ReportEditResult LockExamsForDictation(int[] examKeys);
        ReportEditResult UnlockExamsForDictation(int[] examKeys);
        /// <summary>
        /// Both directions of the addendum lock return an AddendumLock and take a DictationMode;
        /// only the lock takes a last change date-time.
        /// </summary>
        AddendumLock LockReportAndAssociatedExamsForAddendum(int reportKey, string workstation, string application, string lastChangeDateTime, DictationMode dictationMode);
        AddendumLock UnlockReportAndAssociatedExamsForAddendum(int reportKey, string workstation, string application, DictationMode dictationMode);
        void UpdateStudiesPartially(StudyInfo[] studies, StudyProperty[] UpdatedProperties);
        string TranslateCode(string code, string searchType);
        void ClearRisParameterCache();
        string GetStatusName(string status, string type);
        string GetAutoTexts(int patientKey, int reportKey, string extraParameters, string fields);
        string GetAtextgenPkvVersion();
        bool CheckLicense();
        ReportEditResult ChangeReportAbnormalFlag(int reportKey, string abnormalFlagCode, string workstation, string lastChangeDateTime);
    }
}
