/*
 * View state for a suspended online dictation; it adds nothing to
 * AbstractViewOnlineDictationState's behaviour.
 */
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    public class ViewSuspendedOnlineDictationState : AbstractViewOnlineDictationState
    {
        public ViewSuspendedOnlineDictationState(AbstractContext context)
            : base(context)
        {
        }
    }
}
