/*
 * Drives editing of an existing online dictation on a station that allows online work. Submit and
 * suspend both first require the dictation to be in sync with the interactive side. Submit also
 * needs IASubmitEnabled and an accepted warning, then saves and switches to the pending-correction
 * view. Suspend saves and switches to the suspended view. Unlike the new online state, neither
 * path runs a content check.
 */
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;


namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    public class EditOnlineDictationOnOnlineEnabledStationState : AbstractEditOnlineDictationState, ISuspendable, IDictatable, INewOrEditable
    {
        public EditOnlineDictationOnOnlineEnabledStationState(AbstractContext context) : base(context) { }

        public override void Enter()
        {
            ControllerRegistry.Instance.CommonReportAndAddendumController.EnterOnlineEditState();
        }

        public override void SubmitForCorrection(SubmitForCorrectionEvent @event)
        {
            LogEvent(@event);
            if (AbstractApplicationState.TypedOrOnlineController.PostStudyModel.IASubmitEnabled && !ControllerRegistry.Instance.PhilipsController.IsOutOfSyncWithInteractive(@event))
            {
                if (ControllerRegistry.Instance.TypedOrOnlineController.CheckAcceptWarning())
                {
                    AbstractApplicationState.TypedOrOnlineController.SaveOnlineDictation(true);
                    AbstractApplicationState.CurrentState = FlyweightStateFactory<ViewPendingCorrectionOnlineDictationState>.GetFlyweight(Context);
                }
                else
                {
                    // A declined warning keeps the current state and clears IgnoreSpeechMike so
                    // speech-mike input is handled again.
                    IgnoreSpeechMike = false;
                } 
            }
        }

        public override void Suspend(SuspendEvent @event)
        {
            LogEvent(@event);
            if (!ControllerRegistry.Instance.PhilipsController.IsOutOfSyncWithInteractive(@event))
            {
                AbstractApplicationState.TypedOrOnlineController.SaveOnlineDictation(false);
                AbstractApplicationState.CurrentState = FlyweightStateFactory<ViewSuspendedOnlineDictationState>.GetFlyweight(Context);
            }
        }

        public override void LaunchAudioWizard(LaunchAudioWizardEvent ignoreEvent)
        {
            LogEvent(ignoreEvent);
            // Unlike the digital and offline states, this one actually opens the audio wizard
            // after logging.
            ControllerRegistry.Instance.AudioWizardController.LaunchAudioWizard();

        }

        public override void Exit()
        {
            DisableSpeechControl();
            base.Exit();
        }
    }
}
