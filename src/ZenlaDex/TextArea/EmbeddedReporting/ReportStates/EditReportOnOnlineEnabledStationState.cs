/*
 * Edit-report state for a station with speech input. On entry it shows the speech controls and
 * puts recording on standby. On exit it disables speech control and restores the dictation mode
 * saved before an additional voice edit.
 */
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    using Infrastructure;

    public class EditReportOnOnlineEnabledStationState : EditReportState, IDictatable
    {
        public EditReportOnOnlineEnabledStationState(AbstractContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Overrides EditReportState.Enter without calling it, so the base's common edit-state
        /// entry step is not run here. Returning from an original-report or prior view also resets
        /// the display to the report and refreshes auto texts, watermark, panel behaviour, submit
        /// button and study status.
        /// </summary>
        public override void Enter()
        {
            TypedOrOnlineController.ManageButtonsForEditState();
            TypedOrOnlineController.IsSpeechGUIVisible = true;
            TypedOrOnlineController.VolumeIndicatorVisible = true;
            TypedOrOnlineController.RecordStandy();

            if (PreviousState is AbstractViewOriginalReportTabOrPriorState)
            {
                ControllerRegistry.Instance.ReportDisplayController.ReportDisplayMode = ReportDisplayMode.Report;
                TypedOrOnlineController.ReportEditControl.UpdateAutoTexts(ReportingModel.PatientKey, ReportingModel.ReportKey);
                ControllerRegistry.Instance.PreliminaryAndWatermarkController.ManageWatermark();
                ControllerRegistry.Instance.PanelBehaviourController.ManagePanelBehaviour(false, false);
                TypedOrOnlineController.UpdateDescriptionSubmitButton();
                ControllerRegistry.Instance.StudyStatusController.FireStudyStatusChangedEvent();
            }
        }

        public override void LaunchAudioWizard(LaunchAudioWizardEvent ignoreEvent)
        {
            LogEvent(ignoreEvent);
            ControllerRegistry.Instance.AudioWizardController.LaunchAudioWizard();
        }

        public override void Exit()
        {
            // The changed mode is kept when the next state is the pending-while-stopping state or
            // an original-report or prior view, which matches the return path handled in Enter;
            // any other transition resets the flag and the mode.
            if (ReportingModel.DictationModeChangedForAdditionalVoiceEdit
                && !(Context.CurrentState.NextState is EventPendingWhilePhilipsIsStoppingState)
                && !(Context.CurrentState.NextState is AbstractViewOriginalReportTabOrPriorState))
            {
                ReportingModel.DictationModeChangedForAdditionalVoiceEdit = false;
                ReportingModel.CurrentDictationMode = ReportingModel.DictationModeBeforeAdditionalVoiceEdit;
            }
            DisableSpeechControl();
            base.Exit();
        }
    }
}
