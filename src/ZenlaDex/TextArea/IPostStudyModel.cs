using System.Collections.Generic;
using ZenlaDex.Framework;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Ris.Framework;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.Clinical.Data.Report;
using ZenlaDex.Scripting;

namespace ZenlaDex.TextArea
{
    /// <summary>
    /// Delegate type for controller event ShouldNotifyUser
    /// </summary>
    public delegate void ShouldNotifyUserEventHandler(object sender, ShouldNotifyUserEventArgs ea);
    /// <summary>
    /// Determines when/whether to insert a statusline in the reporttext after signing off/validating a report
    /// </summary>
    public enum InsertStatusLine { Never, Always, ValidationChange }
    /// <summary>
    /// Determines when/whether to insert the addendum button and when to insert a statusline in the reporttext after signing off/validating a addendum
    /// </summary>
    public enum InsertStatusLineNeed { Always, ValidationChange, Never, ValidationChangeAndAddendum, AlwaysAndAddendum }
    /// <summary>
    /// Determines when/whether to show the string for done by in the openstudy dialog
    /// </summary>
    public enum SameAuthorDoneBy { DoNotChangeDoneBy, ChangeDoneByWithAuthorAfterConfirmation, AlwaysChangeDoneByWithAuthor, ChangeDoneByWithReviewerAfterConfirmation, AlwaysChangeDoneByWithReviewer };
    /// <summary>
    /// Determines whether to change the person invoicing the study after signing off/validating a report if the reviewer is different from the ?? reviewer
    /// </summary>
    public enum SameReviewerBillingDoc { DoNotChange, OnlyChangeInReportingDialog, UserConfirmation, ChangeWithoutWarning };
    /// <summary>
    /// Interface that provides the capabilities needed by views and controllers
    /// </summary>
    public interface IPostStudyModel
    {
        /// <summary>
        /// Raised when the model wants the view to tell the user something; views subscribe here
        /// instead of the model showing dialogs itself.
        /// </summary>
        event ShouldNotifyUserEventHandler ShouldNotifyUser;
        // for the client we need to be notified by model changes
        event System.EventHandler ModelChanged;
        /// <summary>
        /// False until report data for the shown study has been loaded; report properties read
        /// before that reflect no report.
        /// </summary>
        bool ReportDataLoaded { get; }
        StudyInfo ShownStudyInfo { get; }
        int StudyKey { get; }
        string StudyUID { get; }
        int OrderKey { get; }
        bool SignOffAllowed { get; }
        IWorkListItem WorkListItem { get; }
        List<StudyListItem> ShownCurrentAndPriorStudies { get; }
        string SpeechApplication { get; }
        string SpeechApplicationTag { get; }
        string SpeechDatabaseName { get; }
        string SpeechLoginName { get; }
        int ReportKey { get; }
        bool SpeechInstalled { get; }
        bool QdSpeechIntegrationInstalled { get; }
        bool OMSInstalled { get; }
        AbnormalFlagMode AbnormalFlagMode { get; }
        string UserId { get; }
        Department RequestDepartment { get; }
        bool StorageFormatIsRTF { get; }
        string TempPath { get; }
        SameAuthorDoneBy SameAuthorDoneByParam { get; }
        SameReviewerBillingDoc SameReviewerInvoicingPhys { get; }
        /// <summary>
        /// Held as an int, not as InsertStatusLineNeed, so callers must map the number onto that
        /// enum themselves.
        /// </summary>
        int InsertAddendum { get; }
        string TextDocVal { get; }
        int TextDocFormat { get; }
        string StatuslineAddendumText { get; }
        int DictationPriority { get; }
        /// <summary>
        /// Maps an exam key to its dictation priority; exams with no entry fall back to
        /// DictationPriority.
        /// </summary>
        Dictionary<int, int> ExamToDictationPriorityMapping { get; }
        bool DictationIncludeAllExams { get; }
        /// <summary>
        /// Governs whether a status line is added to the report text after sign-off or validation:
        /// never, always, or only when the validation status changes.
        /// </summary>
        InsertStatusLine StatusLineNeedNeeded { get; }
        string StatusLineText { get; }
        bool AllowExamReselection { get; }
        bool UseAcousticAdaptation { get; }
        bool UseContextAdaptation { get; }
        bool ProtectDocument { get; }
        bool AddendumEnabled { get; }
        bool DeleteReportEnabled { get; }
        bool UnvalidateReportEnabled { get; }
        bool SuspendEnabled { get; }
        bool IASubmitEnabled { get; }
        bool OnlineSpeechEnabled { get; }
        bool DigitalDictationEnabled { get; }
        bool OfflineDictationEnabled { get; }
        bool UseServerMode { get; }
        /// <summary>
        /// The only settable flag here, so the controller can switch a session to the background
        /// reporting service at run time.
        /// </summary>
        bool UseBackgroundReportingService { get; set; }
        bool StudyDataLoaded { get; }
        bool UseOldIntegrationInRegistry { get; }
        bool StudyHasStudyComments { get; }
        TaskData TaskData { get; }
        /// <summary>
        /// Settable because the model and its controller refer to each other and are wired up after
        /// both exist.
        /// </summary>
        IController Controller { get; set; }

        // data retrieval
        object RetrieveReportProperty(ReportInfoProperty property);
        /// <summary>
        /// Returns object rather than a typed value, so callers must cast the result and handle
        /// null.
        /// </summary>
        object RetrieveReportOriginalReportUid();
        object RetrieveReportInfo();
        void PersistReportProperty(ReportInfoProperty prop);
        bool IsReportLocked(Report reportWorkListItem);
        bool IsRisStudy();
        StandardReport getStandardReport(int standardReportKey);
        StandardReport getStandardReportByCode(string code);
        StandardReport getStandardReportUserByKey(int key);
        StandardReport getStandardReportByUserAndCode(string standardtextcode);
        int getPatientRISKey();
        void retrieveTaskData();
        SpeechInteractive getSpeechUserSettings();
        IAGrammar[] getGrammarFilesForLanguage(string LanguageID);
        IAGrammar[] GetAllGrammarFiles();
        /// <summary>
        /// Returns false when the lists could not be fetched; the out value should not be used in
        /// that case.
        /// </summary>
        bool GetIADataList(out IADataLists dataList);
        bool GetPrefixSuffixList(out IANavigationCommandList iaNavigationCommandList);
        TaskData GetTaskData();
        /// <summary>
        /// The three dictionaries are keyed by template or type key; Links maps a key to an int
        /// array of linked keys.
        /// </summary>
        bool GetTemplatesAndTypes(TemplateType templateType, out Dictionary<long, ReportTemplate> Templates, out Dictionary<long, ReportTemplateType> TemplateTypes, out Dictionary<long, int[]> Links);
        bool GetReviewers(out PersonInfoType[] Reviewers);
        bool GetAbnormalFlags(out List<AbnormalFlag> abnormalFlags);
        bool GetProceduresForServiceRequest(out StudyReportInfo[] Procedures);
        string GetStatusName(string code, string type);

        // some wrappers around external services
        string RetrieveVoiceClip(string sopInstanceUid);
        string RetrieveTemporaryVoiceClipPath();
        string AddVoiceClip(long studyRef, string path);
        string UpdateVoiceClip(string sopInstanceUid);

        // functions to send a report to a different destination
        void SendOnDemand(string reportUID, string carrier, string address);

        // manipulate studylist
        void ForceRefreshOfShownReportInfo();

        // handle the voiceClip cache
        void ProtectVoiceClipCache();
        void UnprotectVoiceClipCache();
        void UpdateVoiceClipCache();

        // controller/model interface
        void UpdateData(TaskData newTaskData, bool clearing);
        /// <summary>
        /// Reads a single property by name from one of the task data's source objects; an unknown
        /// name cannot be caught at compile time.
        /// </summary>
        object RetrieveValue(TaskData.SourceObjects sourceObject, string propertyName);
        TaskType GetTaskType();
    }

    /// <summary>
    /// The post study worklist is a read-only view onto a data model.
    /// </summary>
    public interface IStudyListView : IView, IControllerUser
    {
        ExamListControl ExamListControl { get; set; }

        /// <summary>
        /// Write-only; the view switches its tabs to match the given schema.
        /// </summary>
        ViewSchemas ActiveTab { set; }

        bool IsVisible { get; set; }

        void UpdateExams();

        void ClearViewMarkers();

        /// <summary>
        /// inView and viewable are separate marks: an item can be viewable without being shown
        /// right now.
        /// </summary>
        void MarkItemInView(IWorkListItem item, bool inView);

        void MarkItemViewable(IWorkListItem item, bool viewable);

        /// <summary>
        /// errorsOccurred reports whether any of the enterprise commands failed while searching.
        /// </summary>
        void EnterpriseSearchStatus(System.Collections.ArrayList enterpriseCommands, bool errorsOccurred);

        void EnterpriseStudyCount(int enterpriseStudies);

        List<StudyListItem> GetAllItems();

        void SetSelection();

        void UpdateRowStyles();

        void SelectedStudiesInViewChanged(SelectedStudiesInViewChangedEvent e);

        event StudyListView.RequerySourcesHandler requerySources;
        event StudyListView.RefreshEnterpriseStudyListHandler refreshEnterpriseStudyList;
    }
}
