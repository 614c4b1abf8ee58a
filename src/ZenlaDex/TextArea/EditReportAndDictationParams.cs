/*
 * Bundles everything needed to change a report and its dictation in one step: the report and
 * reviewer keys, new statuses, body, dictation info, caller identity, a last-change value and
 * several flags. The shorter constructors chain to the full one, filling Workstation with the
 * local machine name and Application with "TEXTAREA". Every property stays settable after
 * construction.
 */
namespace ZenlaDex.TextArea
{
    using ZenlaDex.Clinical.Data;
    using ZenlaDex.Clinical.Data.Report;
    using System;

    public class EditReportAndDictationParams
    {
        /// <summary>
        /// Leaves ints at 0, bools false and references null, so callers must set the properties
        /// they need afterwards, for example with an object initializer.
        /// </summary>
        public EditReportAndDictationParams()
        {
        }

        /// <summary>
        /// Passes isCancelExtendedAddendum as false and abnormalFlagCode as null; for example, a
        /// call with isPreliminary true yields Workstation = Environment.MachineName, Application =
        /// "TEXTAREA", IsCancelExtendedAddendum false and AbnormalFlagCode null.
        /// </summary>
        public EditReportAndDictationParams(int reportKey, string newReportStatus, int reviewerKey, ReportDetailsContainerReportBody reportBody, DictationInfo dictationInfo, string newDictationStatus, string LastChangeDateTime, bool isPreliminary, bool signOffDictationPutToOutOfSync)
            : this(reportKey, newReportStatus, reviewerKey, reportBody, dictationInfo, newDictationStatus, Environment.MachineName, "TEXTAREA", LastChangeDateTime, isPreliminary, signOffDictationPutToOutOfSync, false, null)
        {
        }

        /// <summary>
        /// Differs from the previous overload only by forwarding isCancelExtendedAddendum instead
        /// of fixing it to false; AbnormalFlagCode is still null.
        /// </summary>
        public EditReportAndDictationParams(int reportKey, string newReportStatus, int reviewerKey, ReportDetailsContainerReportBody reportBody, DictationInfo dictationInfo, string newDictationStatus, string LastChangeDateTime, bool isPreliminary, bool signOffDictationPutToOutOfSync, bool isCancelExtendedAddendum)
            : this(reportKey, newReportStatus, reviewerKey, reportBody, dictationInfo, newDictationStatus, Environment.MachineName, "TEXTAREA", LastChangeDateTime, isPreliminary, signOffDictationPutToOutOfSync, isCancelExtendedAddendum, null)
        {
        }

        /// <summary>
        /// The other constructors delegate to this one, so any new property must be assigned here
        /// for them to set it too.
        /// </summary>
        public EditReportAndDictationParams(int reportKey, string newReportStatus, int reviewerKey, ReportDetailsContainerReportBody reportBody, DictationInfo dictationInfo, string newDictationStatus, string workstation, string application, string lastChangeDateTime, bool isPreliminary, bool signOffDictationPutToOutOfSync, bool isCancelExtendedAddendum, string abnormalFlagCode) 
        {
            this.ReportKey = reportKey;
            this.NewReportStatus = newReportStatus;
            this.ReviewerKey = reviewerKey;
            this.ReportBody = reportBody;
            this.DictationInfo = dictationInfo;
            this.NewDictationStatus = newDictationStatus;
            this.Workstation = workstation;
            this.Application = application;
            this.LastChangeDateTime = lastChangeDateTime;
            this.IsPreliminary = isPreliminary;
            this.SignOffDictationPutToOutOfSync = signOffDictationPutToOutOfSync;
            this.IsCancelExtendedAddendum = isCancelExtendedAddendum;
            this.AbnormalFlagCode = abnormalFlagCode;
        }

        public int ReportKey { get; set; }

        public string NewReportStatus { get; set; }

        public int ReviewerKey { get; set; }

        public ReportDetailsContainerReportBody ReportBody { get; set; }

        public DictationInfo DictationInfo { get; set; }

        public string NewDictationStatus { get; set; }

        public string Workstation { get; set; }

        public string Application { get; set; }

        /// <summary>
        /// Kept as the string the caller supplied; nothing here parses or checks it.
        /// </summary>
        public string LastChangeDateTime { get; set; }

        public bool IsPreliminary { get; set; }

        public bool SignOffDictationPutToOutOfSync { get; set; }

        public bool IsCancelExtendedAddendum { get; set; }

        public string AbnormalFlagCode { get; set; }
    }
}
