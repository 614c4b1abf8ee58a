/*
 * Offline dictation creation takes every behaviour unchanged from
 * AbstractNewDigitalOrOfflineDictationState; only the concrete type differs.
 */
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    public class NewOfflineDictationState : AbstractNewDigitalOrOfflineDictationState
    {
        public NewOfflineDictationState(AbstractContext context) : base(context) {}
    }
}
