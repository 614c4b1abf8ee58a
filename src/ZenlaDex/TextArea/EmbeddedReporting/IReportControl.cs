/*
 * Declares the display, zoom, colour, font, print and text-retrieval members shared by report
 * controls; IReportEditControl builds its editing members on top of them.
 */
namespace ZenlaDex.TextArea.EmbeddedReporting
{
    using System.Drawing;

    using Microsoft.Office.Interop.Word;
    using Font = System.Drawing.Font;

    using Clinical.Data;
    using Clinical.Data.Report;
    using ZenlaDex.Clinical.Data;

    /// <summary>
    /// Interface for the base report control component (for both reporting and addenda)
    /// </summary>
    public interface IReportControl
    {
        void ShowReport(string report, ReportBodyFormat format, int reportKey, int patientKey, bool forceToRefresh);

        int ZoomLevel { get; set; }

        void ClearContents();

        void HandleError();

        void ChangeTextColor(Color textColor);

        /// <summary>
        /// One Print overload takes a Word interop Document plus report and patient keys; the other
        /// prints plain text in a given format.
        /// </summary>
        bool Print(bool askForPrinter, Document printDoc, int reportKey, int patientKey);

        bool Print(string text, ReportBodyFormat format);

        /// <summary>
        /// Font here is System.Drawing.Font through the alias, because Word interop declares its
        /// own Font type.
        /// </summary>
        void SetFont(Font font);

        string GetText(ReportBodyFormat format);
    }
}
