using System;
using System.Windows.Forms;

namespace ZenlaDex.TextArea.EmbeddedReporting
{
    /// <summary>
    /// The embedded reporting panel of the text area: the report (or dictation) editor with the buttons
    /// and fields around it that the reporting controllers switch on and off.
    /// </summary>
    public partial class EmbeddedReportingView : UserControl
    {
        private readonly bool enableTwoValidationButtons;
        private readonly bool enablePreliminary;
        private readonly Action refreshShownReportInfo;

        public EmbeddedReportingView(bool enableTwoValidationButtons, bool enablePreliminary, Action refreshShownReportInfo)
        {
            this.enableTwoValidationButtons = enableTwoValidationButtons;
            this.enablePreliminary = enablePreliminary;
            this.refreshShownReportInfo = refreshShownReportInfo;
        }
    }
}
