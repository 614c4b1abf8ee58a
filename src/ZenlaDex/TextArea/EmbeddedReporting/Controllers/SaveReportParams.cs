using System.Linq;
using ZenlaDex.Clinical.Data.Report;

namespace ZenlaDex.TextArea.EmbeddedReporting.Controllers
{
    /// <summary>
    /// Describes the parameters and settings of the to-be-saved report. These parameters are passed on to the common report saving function.
    /// </summary>
    public class SaveReportParams
    {
        /// <summary>
        /// These defaults apply only to this constructor: direct validation, and reloading from the
        /// database after the save.
        /// </summary>
        public SaveReportParams()
        {
            ValidationMode = ValidationMode.Full;
            IsAddendum = false;
            ReloadReportFromDatabase = true;
        }

        /// <summary>
        /// This constructor leaves ReloadReportFromDatabase false, unlike the parameterless one.
        /// </summary>
        public SaveReportParams(bool newReport, bool signDuringSave, bool unsignDuringSave, ValidationMode validationMode, bool isAddendum)
        {
            NewReport = newReport;
            SignDuringSave = signDuringSave;
            UnsignDuringSave = unsignDuringSave;
            ValidationMode = validationMode;
            IsAddendum = isAddendum;
        }

        /// <summary>
        /// Determines if this is a new report or not.
        /// </summary>
        public bool NewReport { get; set; }

        /// <summary>
        /// Determines if the report is to be signed on save.
        /// </summary>
        public bool SignDuringSave { get; set; }

        /// <summary>
        /// Determines if the report is to be unsigned on save.
        /// </summary>
        public bool UnsignDuringSave { get; set; }

        /// <summary>
        /// Determines with which mode the report is to be saved.
        /// </summary>
        public ValidationMode ValidationMode { get; set; }

        /// <summary>
        /// The container object that carries all necessary data that is to be passed on for the report saving.
        /// </summary>
        public ReportDetailsContainer ReportDetailsContainer { get; set; }

        /// <summary>
        /// Determines if this is an addendum or not.
        /// </summary>
        public bool IsAddendum { get; set; }

        /// <summary>
        /// Determines if the report is to be reloaded from the database after the report is saved.
        /// This is useful for the cases when the report database is accessed many times
        /// since the report parts in the database can be reloaded on demand only.
        /// </summary>
        public bool ReloadReportFromDatabase { get; set; }

        /// <summary>
        /// The report status to which is the new status to change.
        /// </summary>
        public string NewReportStatus { get; set; }

        /// <summary>
        /// True if its merging with universal merge.
        /// </summary>
        public bool IsAddendumMerging { get; set; }

        /// <summary>
        /// The new abnormal flag code corresponding to the abnormal flag check box in the finish reporting dialog.
        /// </summary>
        public string AbnormalFlagCode { get; set; }
    }
}
