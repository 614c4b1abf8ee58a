using ZenlaDex.Clinical.Data;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.Addendum;

namespace ZenlaDex.TextArea.Addendum
{
    /// <summary>
    /// Addendum dictation state for a typed-only station; all behaviour comes from the base state,
    /// fixed to DictationMode.Typed.
    /// </summary>
    public class EditOnlineAddendumDictationOnTypedOnlyStationState  :  AbstractEditOnlineAddendumDictationState
    {
        public EditOnlineAddendumDictationOnTypedOnlyStationState(AbstractContext context) : base(context, DictationMode.Typed)
        {
        }
    }
}
