/*
 * View state for an online dictation pending correction; it adds nothing to
 * AbstractViewOnlineDictationState's behaviour.
 */
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    public class ViewPendingCorrectionOnlineDictationState : AbstractViewOnlineDictationState
    {
        public ViewPendingCorrectionOnlineDictationState(AbstractContext context)
            : base(context)
        {
        }
    }
}
