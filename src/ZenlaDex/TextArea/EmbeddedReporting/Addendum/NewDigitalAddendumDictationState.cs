/*
 * State for a new digital addendum dictation. Enter switches the shared report-and-addendum
 * controller into its digital new mode, and each user event is logged before it is handled.
 * Cancelling raises the cancelling flag and then cancels the dictation. Submitting for correction
 * saves, unlocks and moves to the view-addendum state, and Exit restores the headline bar before
 * the base exit runs.
 */
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.Views;
using ZenlaDex.TextArea.Addendum;

namespace ZenlaDex.TextArea.EmbeddedReporting.Addendum
{
    class NewDigitalAddendumDictationState : AbstractNewDigitalOrOfllineAddendumDictationState
    {
        public NewDigitalAddendumDictationState(AbstractContext context)
            : base(context)
        {
            
        }

        public override void Enter()
        {
            ControllerRegistry.Instance.CommonReportAndAddendumController.EnterDigitalNewState();
        }

        public override void CancelReport(CancelReportEvent @event)
        {
            LogEvent(@event);
            // The flag is set before the cancel call, so it is already true while that call runs.
            TypedOrOnlineController.IsCancelling = true;
            ControllerRegistry.Instance.DigitalOrOfflineController.CancelNewDigitalOrOfflineDictation(true);
        }

        public override void SubmitForCorrection(SubmitForCorrectionEvent @event)
        {
            LogEvent(@event);
            // Unlocking and the state change happen only when the save reports success; a failed
            // save leaves this state current.
            if (ControllerRegistry.Instance.DigitalOrOfflineController.SaveDigitalOrOfflineDictation(true, true))
            {
                ControllerRegistry.Instance.LockingController.UnlockReportAndAssociatedExamsForAddendum(true);
                // The factory hands back the view state for this context, so the state machine
                // moves on without building a new state here.
                Context.CurrentState = FlyweightStateFactory<ViewDigitalAddendumDictationState>.GetFlyweight(Context);
            }
        }

        public override void EndOfLetter(EndOfLetterEvent @event)
        {
            LogEvent(@event);
            TypedOrOnlineController.ShowFinishReportingDialog();
        }

        public override void LaunchAudioWizard(LaunchAudioWizardEvent ignoreEvent)
        {
            // Only logged; nothing is launched from this state.
            LogEvent(ignoreEvent);
        }

        public override void Exit()
        {
            // Make sure the headline bar button disabled appearances are restored
            ViewRegistry.Instance.EmbeddedReportingView.PriorityInFront = false;

            // The submit-for-correction button stays visible only when the model's UseInteractive
            // flag is true.
            ViewRegistry.Instance.EmbeddedReportingView.SubmitCorrectionVisible = Context.EmbeddedReportingModel.UseInteractive;
            ViewRegistry.Instance.EmbeddedReportingView.SuspendDictationVisible = false;

            DisableSpeechControl();

            // The base exit runs last, after this state's view changes.
            base.Exit();
        }
    }
}
