/*
 * Addendum-dictation edit state for stations where online dictation is enabled; it only fixes the
 * base state's dictation mode to Online.
 */
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.Addendum;
using ZenlaDex.Clinical.Data;
namespace ZenlaDex.TextArea.Addendum
{
	public class EditOnlineAddendumDictationOnOnlineEnabledStationState : AbstractEditOnlineAddendumDictationState
	{
        public EditOnlineAddendumDictationOnOnlineEnabledStationState(AbstractContext context) : base(context, DictationMode.Online)
        {
		}
	}
}
