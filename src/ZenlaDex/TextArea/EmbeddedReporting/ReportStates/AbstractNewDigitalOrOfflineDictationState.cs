/*
 * Handles a digital or offline dictation while it is being created, logging each user event before
 * acting on it. Submitting for correction and suspending both save through the digital-or-offline
 * controller. They move to a view state only when that save reports success, so a failed save
 * leaves the user in this state. Cancelling releases the study claim before the cancel runs.
 * Leaving the state restores the submit and suspend buttons and turns speech control off.
 */
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    /// <summary>
    /// Encapsulates the functionalities that are unique for digital dictations
    /// that are beeing created (as opposed to online dictations)
    /// </summary>
    public abstract class AbstractNewDigitalOrOfflineDictationState : StudyState, INewOrEditable, ISuspendable, IDictatable
    {
        public AbstractNewDigitalOrOfflineDictationState(AbstractContext context) : base(context) {}

        public override void Enter()
        {
            ControllerRegistry.Instance.CommonReportAndAddendumController.EnterDigitalNewState();
        }

        public override void CancelReport(CancelReportEvent @event)
        {
            LogEvent(@event);
            ControllerRegistry.Instance.ClaimOrUnclaimStudiesController.UnclaimForReporting();
            // The controller is marked as cancelling before the cancel call, so the flag is
            // already set while CancelNewDigitalOrOfflineDictation runs.
            AbstractApplicationState.TypedOrOnlineController.IsCancelling = true;
            ControllerRegistry.Instance.DigitalOrOfflineController.CancelNewDigitalOrOfflineDictation(false);
        }

        public override void SubmitForCorrection(SubmitForCorrectionEvent @event)
        {
            LogEvent(@event);
            // The first argument (true here, false in Suspend) is the only difference between the
            // two saves; on a false return the state stays unchanged.
            if (ControllerRegistry.Instance.DigitalOrOfflineController.SaveDigitalOrOfflineDictation(true, false))
            {
                AbstractApplicationState.CurrentState = NextStateFactory<ZenlaDex.TextArea.EmbeddedReporting.Addendum.AbstractViewDigitalOrOfllineAddendumDictationState, AbstractViewDigitalOrOfflineDictationState>.NewState();
            }
        }

        public override void Suspend(SuspendEvent @event)
        {
            LogEvent(@event);
                  if (ControllerRegistry.Instance.DigitalOrOfflineController.SaveDigitalOrOfflineDictation(false, false))
            {
                AbstractApplicationState.CurrentState = NextStateFactory<ZenlaDex.TextArea.EmbeddedReporting.Addendum.AbstractViewDigitalOrOfllineAddendumDictationState, AbstractViewDigitalOrOfflineDictationState>.NewState();
            }
        }

        /// <summary>
        /// Only logs: unlike the online states, no audio wizard is opened here.
        /// </summary>
        public override void LaunchAudioWizard(LaunchAudioWizardEvent ignoreEvent)
        {
            LogEvent(ignoreEvent);
        }

        
        public override void EndOfLetter(EndOfLetterEvent @event)
        {
            LogEvent(@event);
            AbstractApplicationState.TypedOrOnlineController.ShowFinishReportingDialog();
        }

        public override void Exit()
        {
            AbstractApplicationState.ReportingView.PriorityInFront = false;
            // Both buttons become visible again only when the model uses interactive mode;
            // base.Exit runs last, after speech control is off.
            AbstractApplicationState.ReportingView.SubmitCorrectionVisible = AbstractApplicationState.ReportingModel.UseInteractive;
            AbstractApplicationState.ReportingView.SuspendDictationVisible = AbstractApplicationState.ReportingModel.UseInteractive;
            DisableSpeechControl();
            base.Exit();
        }
        
    }
}
