using ZenlaDex.Clinical.Data;

namespace ZenlaDex.TextArea.EmbeddedReporting
{
    /// <summary>
    /// The RIS report status codes under the names the embedded reporting uses: the codes of
    /// <see cref="ReportingStatusConstant"/>; OUTOFSYNC marks a dictation whose text no longer matches the report.
    /// </summary>
    public static class LiteralRisStatus
    {
        public const string NewReportLiteral = ReportingStatusConstant.New;
        public const string ModifiedReportLiteral = ReportingStatusConstant.Modified;
        public const string InsertLineLiteral = ReportingStatusConstant.Unvalidated;
        public const string PartiallyValidated = ReportingStatusConstant.PartiallyValidated;
        public const string ValidatedLiteral = ReportingStatusConstant.Validated;
        public const string MarkedToBeDeleted = ReportingStatusConstant.Deleted;
        public const string AddendumReportReady = ReportingStatusConstant.AddendumPartiallyValidated;
        public const string AddendumValidatedLiteral = ReportingStatusConstant.AddendumValidated;
        public const string OutOfSync = "OUTOFSYNC";
    }
}
