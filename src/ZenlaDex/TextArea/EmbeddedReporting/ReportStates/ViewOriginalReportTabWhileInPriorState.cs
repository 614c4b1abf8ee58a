using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    /// <summary>
    /// Shows the original report tab of a prior; showing the addendum tab again returns to the prior
    /// (ViewPriorState).
    /// </summary>
    public class ViewOriginalReportTabWhileInPriorState : AbstractViewOriginalReportTabOrPriorState, IReadonlyMode
    {
        public ViewOriginalReportTabWhileInPriorState(AbstractContext context) : base(context)
        {
        }
    }
}
