/*
 * Carries the four flags that StatusTableController.InsertStatusTableForSignReport reads.
 * UnsignDuringSave is checked first, then SignDuringSave with ValidationMode, and NewReport picks
 * between a new and a modified sign. The parameterless constructor leaves every flag false and
 * ValidationMode at its zero value.
 */
using ZenlaDex.Instrumentation;

namespace ZenlaDex.TextArea.EmbeddedReporting.Controllers
{
    public class InsertStatusTableForSignReportParams
    {
        public InsertStatusTableForSignReportParams()
        {

        }
        /// <summary>
        /// Only sets the four properties, in the same order as the parameters.
        /// </summary>
        public InsertStatusTableForSignReportParams(bool newReport, bool signDuringSave, bool unsignDuringSave, ZenlaDex.Clinical.Data.Report.ValidationMode validationMode)
        {
            NewReport = newReport;
            SignDuringSave = signDuringSave;
            UnsignDuringSave = unsignDuringSave;
            ValidationMode = validationMode;
        }

        public bool NewReport { get; set; }
        public bool SignDuringSave { get; set; }
        public bool UnsignDuringSave { get; set; }
        public ZenlaDex.Clinical.Data.Report.ValidationMode ValidationMode { get; set; }

    }
}
