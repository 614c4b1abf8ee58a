using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    /// <summary>
    /// Shows the original report tab (read-only) while the addendum of a report is viewed.
    /// </summary>
    public class ViewOriginalReportTabState : AbstractViewOriginalReportTabOrPriorState, IReadonlyMode
    {
        public ViewOriginalReportTabState(AbstractContext context) : base(context)
        {
        }
    }
}
