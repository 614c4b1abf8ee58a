using ZenlaDex.Clinical.Data;

namespace ZenlaDex.TextArea.EmbeddedReporting
{
    /// <summary>
    /// The RIS status of a report as the background reporting service reports it back (ExecutionResult's
    /// RisStudyStatus): verified is the validated code, to be verified the partially validated one.
    /// </summary>
    public static class ReportStatus
    {
        public const string ReportVerified = ReportingStatusConstant.Validated;
        public const string ReportToBeVerified = ReportingStatusConstant.PartiallyValidated;
        public const string ReportToBeVerifiedOnLine = ReportingStatusConstant.AddendumPartiallyValidated;
        public const string ReportCorrectionRequested = ReportingStatusConstant.LetterRejected;
        public const string ReportOnLine = ReportingStatusConstant.LetterStarted;
        public const string ReportSignedNotSend = ReportingStatusConstant.Printed;
    }
}
