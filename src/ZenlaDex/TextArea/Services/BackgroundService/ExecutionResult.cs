/*
 * Result of one background report job: the progress it reached and the RIS study status it
 * produced.
 */
using ZenlaDex.Clinical.Data.Report;

namespace ZenlaDex.TextArea.Services.BackgroundService
{
    public class ExecutionResult
    {
        public BackgroundReportingProgress ExecutionStatus { get; set; }
        public string RisStudyStatus { get; set; }
    }
}
