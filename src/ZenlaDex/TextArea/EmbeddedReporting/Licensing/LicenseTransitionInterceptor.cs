/*
 * Starts or stops license heartbeats after each state transition, depending on whether the new
 * state is new-or-editable and whether dictation is active.
 */
using ZenlaDex.Clinical.Data;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;

namespace ZenlaDex.TextArea.EmbeddedReporting.Licensing
{
    internal class LicenseTransitionInterceptor : TransitionInterceptor
    {
        public void OnBeforeStateTransition(AbstractApplicationState currentState, AbstractApplicationState nextState)
        {
        }

        public void OnAfterStateTransition(AbstractApplicationState nextState)
        {
			if (nextState is INewOrEditable)
			{
				// An editable state with no dictation neither starts nor stops heartbeats, so they
				// stay as they were.
				if (EmbeddedReportingContext.Instance.EmbeddedReportingModel.CurrentDictationMode != DictationMode.NoDictation)
				{
					LicenseManager.Instance.EnsureLicenseHeartbeats();
				}
			}
			else
			{
				LicenseManager.Instance.StopLicenseHeartbeats();
			}
        }
    }
}
