/*
 * View state for an existing offline dictation, with behaviour inherited unchanged from
 * AbstractViewDigitalOrOfflineDictationState.
 */
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    public class ViewOfflineDictationState : AbstractViewDigitalOrOfflineDictationState
    {
        public ViewOfflineDictationState(AbstractContext context)
            : base(context)
        {
        }
    }
}
