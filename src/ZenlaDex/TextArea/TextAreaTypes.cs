using System;

namespace ZenlaDex.TextArea
{
    /// <summary>
    /// Delegate type for a navigation error of the embedded web browser
    /// </summary>
    public delegate void WebBrowserNavigateErrorEventHandler(object sender, WebBrowserNavigateErrorEventArgs e);

    /// <summary>
    /// Actions that can be performed on a study in the post study area
    /// </summary>
    public enum PostStudyAction
    {
        StartDictation,
        EditDictation,
        PauseDictation,
        StartReport,
        EditReport,
        SignOffReport,
        RejectReport,
        DistributeOnDemand,
        DictationSaved,
        DictationCancelled,
        ReportSaved,
        ReportCancelled,
        DictationDeleted,
        ReportDeleted,
        ReportValidated
    }

    /// <summary>
    /// Status of a report with respect to the report cycle list
    /// </summary>
    public enum ReportCycleStatus
    {
        NoReportNoCycleList,
        ReportNoCycleList,
        NoReportCycleList,
        ReportInCycleList,
        ReportNotInCycleList
    }

    /// <summary>
    /// Determines what is displayed in the report area
    /// </summary>
    public enum ReportDisplayMode
    {
        None,
        Report,
        PriorValidated,
        PriorOnlineAndTyped,
        PriorOfflineAndDictationHasReport,
        PriorOfflineAndDictationNoReport,
        PriorCorruptedReport,
        Dictation
    }

    /// <summary>
    /// Radio buttons of the report finishing dialog
    /// </summary>
    internal enum SelectedRadioButton
    {
        radioButtonValidateReport,
        radioButtonSubmitReport,
        radioButtonSaveReport,
        radioButtonSuspendReport,
        radioButtonCancelReport,
        radioButtonPartiallyValidateReport,
        radioButtonFullyValidateReport
    }

    /// <summary>
    /// Determines how often synchronization takes place
    /// </summary>
    public enum SynchronizeOption
    {
        OnceADay,
        EachLogin,
        Never
    }

    /// <summary>
    /// Type of task for which the textarea is used
    /// </summary>
    public enum TaskType
    {
        StudyToRead,
        StudyToReadFromCD,
        ReportToSignOff,
        ViewOnly,
    }

    /// <summary>
    /// Items shown in the textarea
    /// </summary>
    [Flags]
    public enum TextAreaItem
    {
        /// <summary>
        /// Flag values are powers of two so they can be combined; 64 is not used.
        /// </summary>
        None = 0,
        StudyInfo = 1,
        OrderInfo = 2,
        DictationInfo = 4,
        ReportInfo = 8,
        PatientInfo = 16,
        StudyList = 32,
        DicomReport = 128,
        /// <summary>
        /// Same as All but without DictationInfo, which depends on the RIS.
        /// </summary>
        AllWhenNoRisAvailable = StudyInfo | OrderInfo | ReportInfo | PatientInfo | StudyList | DicomReport,
        /// <summary>
        /// Adding a new item means extending All and, where it applies, AllWhenNoRisAvailable.
        /// </summary>
        All = StudyInfo | OrderInfo | DictationInfo | ReportInfo | PatientInfo | StudyList | DicomReport
    }

    /// <summary>
    /// Viewing contexts of the textarea
    /// </summary>
    public enum ViewSchemas
    {
        Empty,
        RegularStudy,
        TeachingFile,
    }
}
