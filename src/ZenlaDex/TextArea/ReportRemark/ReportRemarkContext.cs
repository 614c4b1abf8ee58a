/*
 * Shared context for the remark state machine, held as a single static instance. The states reach
 * the controller, model and view only through it. All three must be assigned before a state runs,
 * because the states dereference them without null checks.
 */
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;

namespace ZenlaDex.TextArea.ReportRemark
{
    internal class ReportRemarkContext : AbstractContext
    {
        public static readonly ReportRemarkContext Instance = new ReportRemarkContext();

        private ReportRemarkContext()
        {
        }

        public ReportRemarkController ReportRemarkController { get; set; }

        public ReportRemarkModel ReportRemarkModel { get; set; }

        public ReportRemarkView ReportRemarkView { get; set; }
    }
}
