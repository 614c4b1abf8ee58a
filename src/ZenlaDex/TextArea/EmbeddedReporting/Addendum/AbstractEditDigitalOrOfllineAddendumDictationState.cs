/*
 * Common base for addendum states that edit a digital or offline dictation, adding INewOrEditable
 * to AddendumBaseState.
 */
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;

namespace ZenlaDex.TextArea.EmbeddedReporting.Addendum
{
    public abstract class AbstractEditDigitalOrOfllineAddendumDictationState : AddendumBaseState, INewOrEditable
	{
		protected AbstractEditDigitalOrOfllineAddendumDictationState(AbstractContext context) : base(context)
		{
		}
    }
}
