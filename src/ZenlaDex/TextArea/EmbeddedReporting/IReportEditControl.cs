/*
 * Extends the report display contract with editing: a new report from a template name, a new
 * addendum, editing, stopping, visibility, emptiness and watermark choice.
 */
namespace ZenlaDex.TextArea.EmbeddedReporting
{
    using Clinical.Data;
    using Clinical.Data.Report;
    using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;

    /// <summary>
    /// Interface for the report edit component (report as well as for addendum)
    /// </summary>
    public interface IReportEditControl : IReportControl
    {
        bool InitializeNewReport(string templateName, int patientKey, int reportKey);

        void EditReport();

        /// <summary>
        /// Both stop members return the resulting body directly rather than through ref arguments.
        /// </summary>
        ReportDetailsContainerReportBody StopReport(bool getReport, bool forBackgroundReporting);

        void InitializeNewAddendum();

        ReportDetailsContainerReportBody StopAddendum(bool forPrint, bool forBackgroundReporting);

        bool IsVisible { get; set; }

        bool ReportEmpty { get; }

        void ChangeWatermark(int watermarkIndex);
    }
}
