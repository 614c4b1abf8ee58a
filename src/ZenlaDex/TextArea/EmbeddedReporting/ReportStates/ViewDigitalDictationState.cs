/*
 * View state for an existing digital dictation, with behaviour inherited unchanged from
 * AbstractViewDigitalOrOfflineDictationState.
 */
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    public class ViewDigitalDictationState : AbstractViewDigitalOrOfflineDictationState
    {
        public ViewDigitalDictationState(AbstractContext context)
            : base(context)
        {
        }
    }
}
