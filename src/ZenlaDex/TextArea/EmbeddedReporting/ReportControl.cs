using System;
using System.Drawing;
using System.Windows.Forms;

using ReportBodyFormat = ZenlaDex.Clinical.Data.Report.ReportBodyFormat;

namespace ZenlaDex.TextArea.EmbeddedReporting
{
    /// <summary>
    /// Base of the controls that show a report's text read-only (such as the rich text report viewer): show,
    /// clear, colour, font, print and read back the text.
    /// </summary>
    public abstract class ReportControl : UserControl
    {
        public abstract void ShowReport(string report, ReportBodyFormat format, int reportKey, int patientKey, Boolean forceToRefresh);

        public abstract void ClearContents();

        /// <summary>Shows that the report could not be shown.</summary>
        public abstract void HandleError();

        public abstract void ChangeTextColor(Color textColor);

        public abstract Boolean Print(string text, ReportBodyFormat format);

        public abstract void SetFont(Font newFont);

        public abstract string GetText(ReportBodyFormat format);
    }
}
