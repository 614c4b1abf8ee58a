/*
 * Handles a new online dictation, built on the typed-report state but replacing its Enter, submit,
 * suspend, wizard and exit handling. Submitting needs IASubmitEnabled, sync with the interactive
 * side, no empty-report confirmation already on screen, a passing content check and an accepted
 * warning. Only then does it save and move to the pending-correction view. Suspending needs the
 * same sync, confirmation and content checks, then saves and moves to the suspended view. In both,
 * a failed content check clears IgnoreSpeechMike so speech-mike input resumes.
 */
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    public class NewOnlineDictationState : NewTypedReportState, ISuspendable, IDictatable, INewOrEditable
    {
        public NewOnlineDictationState(AbstractContext context) : base(context) {}

        /// <summary>
        /// Does not call base.Enter, so the typed state's redirect to this state is not run again.
        /// </summary>
        public override void Enter()
        {
            ControllerRegistry.Instance.CommonReportAndAddendumController.EnterOnlineNewState();
        }

        public override void SubmitForCorrection(SubmitForCorrectionEvent @event)
        {
            LogEvent(@event);
            if (ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.IASubmitEnabled && !ControllerRegistry.Instance.PhilipsController.IsOutOfSyncWithInteractive(@event))
            {
                //If it is called from onn close the we need to check the content even there is no warning, as in the other cases warning will be shown only when the content is not valide
                bool checkContentDone = false;
                // When the empty-report confirmation is already shown, checkContentDone stays
                // false and the else branch below runs without saving.
                if (!ControllerRegistry.Instance.TypedOrOnlineController.ConfirmationEmptyReportShown)
                {
                    if (ControllerRegistry.Instance.TypedOrOnlineController.CheckContent())
                    {
                        checkContentDone = true;
                    }
                }

                // The short-circuit order matters: CheckAcceptWarning is only asked after the
                // content check passed, so no warning appears for invalid content.
                if (checkContentDone && ControllerRegistry.Instance.TypedOrOnlineController.CheckAcceptWarning())
                {
                    ControllerRegistry.Instance.TypedOrOnlineController.SaveOnlineDictation(true);
                    AbstractApplicationState.CurrentState = FlyweightStateFactory<ViewPendingCorrectionOnlineDictationState>.GetFlyweight(Context);
                }
                else
                {
                    IgnoreSpeechMike = false;
                }
            }
        }

        public override void Suspend(SuspendEvent @event)
        {
            LogEvent(@event);
            if (!ControllerRegistry.Instance.PhilipsController.IsOutOfSyncWithInteractive(@event) && !ControllerRegistry.Instance.TypedOrOnlineController.ConfirmationEmptyReportShown)
            {
                if (ControllerRegistry.Instance.TypedOrOnlineController.CheckContent())
                {
                    ControllerRegistry.Instance.TypedOrOnlineController.SaveOnlineDictation(false);
                    AbstractApplicationState.CurrentState = FlyweightStateFactory<ViewSuspendedOnlineDictationState>.GetFlyweight(Context);
                }
                else
                {
                    IgnoreSpeechMike = false;
                }
            }
        }

        public override void LaunchAudioWizard(LaunchAudioWizardEvent ignoreEvent)
        {
            LogEvent(ignoreEvent);
            ControllerRegistry.Instance.AudioWizardController.LaunchAudioWizard();
            
        }

        public override void Exit()
        {
            DisableSpeechControl();
            base.Exit();
        }
    }
}
