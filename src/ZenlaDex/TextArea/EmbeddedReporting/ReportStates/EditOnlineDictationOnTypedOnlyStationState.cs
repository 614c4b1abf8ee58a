/*
 * Adds nothing to AbstractEditOnlineDictationState, so editing on a typed-only station keeps all
 * inherited behaviour.
 */
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    public class EditOnlineDictationOnTypedOnlyStationState : AbstractEditOnlineDictationState
    {
        public EditOnlineDictationOnTypedOnlyStationState(AbstractContext context) : base(context) { }  

    }
}
