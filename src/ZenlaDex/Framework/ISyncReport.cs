using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// Drives a sync report view for one study at a time, identified by its global study id.
    /// </summary>
    public interface ISyncReport
    {
        /// <summary>
        /// Shows the sync report for the study with the specified global study id
        /// </summary>
        /// <param name="globalStudyId">The global study id of the study for which to show the sync state</param>
        void ShowReport(GlobalStudyId globalStudyId);
        
        /// <summary>
        /// Gets the study it is currently showing the report for
        /// </summary>
        GlobalStudyId ShownStudy { get; }
        
        /// <summary>
        /// Sets the UI of the report to show the state that the study is in or out of sync
        /// </summary> 
        /// <param name="inSync">True if the study is in sync, false otherwise</param>
        void StudyInSync(bool inSync);
        
        /// <summary>
        /// Indicates the user interface is ready to take the report, switches off the animation to show a sync report is loading
        /// </summary>
        void FinishedLoading(GlobalStudyId globalStudyId);
    }
}
