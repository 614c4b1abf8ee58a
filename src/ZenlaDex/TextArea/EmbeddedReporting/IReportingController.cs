namespace ZenlaDex.TextArea.EmbeddedReporting
{
    using ZenlaDex.Framework;

    using Clinical.Data;

    /// <summary>
    /// Interface for the reporting controller
    /// </summary>
    public interface IReportingController
    {
        /// <summary>
        /// Must run before any other call on the controller.
        /// </summary>
        void Initialise();

        void ChangedStudyInTextarea();

        void StartDictationFromImageArea();

        /// <summary>
        /// Displays the report and send data to view so it can enable/disable necessary markers and buttons.
        /// </summary>
        /// <param name="report">The report meta data to display.</param>
        /// <param name="dictation">The dictation (meta) data to display.</param>
        /// <param name="reportCycleStatus">The current report cycle status</param>
        /// <param name="viewReportPermitted">Whether viewing the report is permitted</param>
        /// <param name="clearing">Whether text area is clearing</param>
        void DisplayReport(ReportInfo report, DictationInfo dictation, ReportCycleStatus reportCycleStatus, bool viewReportPermitted, bool clearing);

        /// <summary>
        /// Call once at teardown; the controller should not be used afterwards.
        /// </summary>
        void ShutDown();
    }
}
