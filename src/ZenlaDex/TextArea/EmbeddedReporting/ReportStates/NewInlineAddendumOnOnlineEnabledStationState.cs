/*
 * Inline-addendum state with speech input. It adds speech controls on entry on top of the base
 * entry steps and turns speech control off on exit.
 */
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    using Infrastructure;

    public class NewInlineAddendumOnOnlineEnabledStationState : AbstractNewInlineAddendumState, IDictatable
    {
        public NewInlineAddendumOnOnlineEnabledStationState(AbstractContext context)
            : base(context)
        {
        }

        public override void Enter()
        {
            // Base entry runs first, and the button toggling and speech GUI follow it, so they are
            // applied after whatever the base set.
            base.Enter();

            ToggleButtonsOnAndOff();

            TypedOrOnlineController.IsSpeechGUIVisible = true;
            TypedOrOnlineController.VolumeIndicatorVisible = true;
            TypedOrOnlineController.RecordStandy();
            ControllerRegistry.Instance.ReportDisplayController.ReportDisplayMode = ReportDisplayMode.Report;

            TypedOrOnlineController.UpdateDescriptionSubmitButton();
            ControllerRegistry.Instance.StudyStatusController.FireStudyStatusChangedEvent();
        }

        public override void LaunchAudioWizard(LaunchAudioWizardEvent ignoreEvent)
        {
            LogEvent(ignoreEvent);
            ControllerRegistry.Instance.AudioWizardController.LaunchAudioWizard();
        }

        /// <summary>
        /// Does not call base.Exit, so only speech control is disabled when leaving this state.
        /// </summary>
        public override void Exit()
        {
            DisableSpeechControl();
        }
    }
}
