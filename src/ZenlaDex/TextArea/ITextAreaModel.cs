using System;

using ZenlaDex.Framework;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Clinical.Data.Report;
using ZenlaDex.Instrumentation;
using ZenlaDex.Ris.Framework;
using ZenlaDex.Client.Core;
using static ZenlaDex.Reporting.BehaviorConfiguration;

namespace ZenlaDex.TextArea
{
    /// <summary>
    /// Enumeration for the TA use contexts
    /// </summary>
    public enum TaUseContexts
    {
        /// <summary>
        /// Planned studies
        /// </summary>
        PlannedStudies,
        /// <summary>
        /// Performed studies
        /// </summary>
        PerformedStudies,
        /// <summary>
        /// Preliminary Reported studies
        /// </summary>
        PreliminaryReportedStudies,
        /// <summary>
        /// Final Reported studies
        /// </summary>
        ReportedStudies,
        /// <summary>
        /// Teaching file
        /// </summary>
        TeachingFile,
        /// <summary>
        /// All
        /// </summary>
        All,
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown,
    }

    /// <summary>
    /// Interface for the textarea model
    /// </summary>
    public interface ITextAreaModel : IModel, IControllerUser
    {
        event System.EventHandler ApplyLayoutSettings;

        /// <summary>
        /// The default settings of the textarea
        /// </summary>
        TextAreaDefaultSettings DefaultSettings { get; }

        /// <summary>
        /// Returns the task data container
        /// </summary>
        TaskData TaskDataContainer { get; }

        /// <summary>
        /// Returns the form definitions
        /// </summary>
        TaFormDefinitions FormDefinitions { get; }

        /// <summary>
        /// Three-state, same as on ITaskDataStore: not known yet, present or absent.
        /// </summary>
        TaskData.PresenceValues QuadratRisIsPresent { get; }

        /// <summary>
        /// Returns whether any data was loaded
        /// </summary>
        bool DataLoaded { get; }

        /// <summary>
        /// Returns whether data was loaded for the shown study
        /// </summary>
        bool StudyDataLoaded { get; }

        /// <summary>
        /// Returns whichever study is currently shown in the textarea
        /// </summary>
        StudyInfo ShownStudyInfo { get; }

        /// <summary>
        /// The current use context
        /// </summary>
        TaUseContexts UseContext { get; }

        /// <summary>
        /// These three option sets control behaviour depending on whether the study has a report,
        /// has none, or is a no-scan or Q&amp;A case.
        /// </summary>
        StudyHasReportOptions StudyHasReport { get; }

        StudyHasNoReportOptions StudyHasNoReport { get; }

        NoScanOrQandAOptions NoScanOrQA { get; }

        bool StudyHasStudyComments { get; }

        /// <summary>
        /// Returns whether the user is allowed to perform the review action which plays parts of the clips
        /// </summary>
        bool AllowReviewClips { get; }

        /// <summary>
        /// The amount of seconds to review the clips
        /// </summary>
        double ReviewClipSeconds { get; }

        /// <summary>
        /// Settable at run time so the viewing speed can be changed while the text area is open.
        /// </summary>
        bool AccelerateViewing { get; set; }

        /// <summary>
        /// renews the TaskData container, and (therefore) notifies any views attached
        /// </summary>
        void UpdateData(TaskData newTaskData);

        /// <summary>
        /// Calls an embedded controller in order to re-arrange divided locations to a layourout that can be stored
        /// </summary>
        void NormalizeLayoutDescrs(TaLayoutDescr currentLayout, TextAreaLayout.TextAreaLayouts selectedLayout);

        /// <summary>
        /// Returns a corresponding layout from the selected context
        /// </summary>
        /// <param name="UseContext">The context from which to fetch the corresponding layout</param>
        /// <param name="layoutDescr">An empty layout description object that will hold the fetched layout</param>
        bool GetLayoutDescr(TaUseContexts UseContext, ref TaLayoutDescr layoutDescr);

        /// <summary>
        /// Stores a new layout in the settings
        /// </summary>
        void StoreLayoutDescr(TaLayoutDescr layoutDescr, TaUseContexts useContext);

        /// <summary>
        /// Updates the panels in the new layout accordingly with the original layout
        /// </summary>
        void UpdateVisiblePanelSettings(TaLayoutDescr layoutDescr, TaUseContexts useContext);

        /// <summary>
        /// whichlayout picks the default layout set to load; this replaces the current layouts.
        /// </summary>
        void LoadDefaultLayouts(TextAreaLayout.TextAreaLayouts whichlayout);

        /// <summary>
        /// Writes the layouts kept in memory to storage; without this call, StoreLayoutDescr
        /// changes are lost when the session ends.
        /// </summary>
        void PersistLayoutDescrs();

        /// <summary>
        /// Passes the formdefinitions to persist to both the model and the store so that subsequent queries will have the new layout information available
        /// </summary>
        void PersistFormDefinitions();

        event System.EventHandler ModelChanged;
    }
}
