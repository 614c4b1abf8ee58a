/*
 * State for editing an addendum on a station where online editing is enabled. Entering hands
 * control to the common report-and-addendum controller's online edit mode. While this state is
 * active, edit-report requests are ignored and the audio wizard can be launched. Leaving may
 * restore a dictation mode that was switched for an additional voice edit, then turns off speech
 * control before the base exit runs.
 */
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.TextArea.Addendum;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.User.Data;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.FormViewer;
using ZenlaDex.Clinical.Data.Report;
using ZenlaDex.Instrumentation;
using ZenlaDex.Framework;
using ZenlaDex.Clinical.Data;
using ZenlaDex.TextArea.EmbeddedReporting;

namespace ZenlaDex.TextArea.EmbeddedReporting.Addendum
{
    internal class EditAddendumOnOnlineEnabledStationState : EditAddendumState, IDictatable
    {
        #region Constructor

        public EditAddendumOnOnlineEnabledStationState(AbstractContext context)
            : base(context)
        {
        }

        #endregion

        #region Public methods

        public override void Enter()
        {
            ControllerRegistry.Instance.CommonReportAndAddendumController.EnterOnlineEditState();
        }

        /// <summary>
        /// Left empty so an edit-report event has no effect while the addendum is already being
        /// edited.
        /// </summary>
        public override void EditReport(EditReportEvent @event)
        {
        }

        public override void LaunchAudioWizard(LaunchAudioWizardEvent ignoreEvent)
        {
            LogEvent(ignoreEvent);
            ControllerRegistry.Instance.AudioWizardController.LaunchAudioWizard();
        }

        public override void Exit()
        {
            // The saved dictation mode is restored only when the next state is neither of the two
            // listed; for those, the flag and the current mode are left as they are.
            if ((Context.EmbeddedReportingModel.DictationModeChangedForAdditionalVoiceEdit &&
                !(Context.CurrentState.NextState is EventPendingWhilePhilipsIsStoppingState)) &&
                !(Context.CurrentState.NextState is AbstractViewOriginalReportTabOrPriorState))
            {
                Context.EmbeddedReportingModel.DictationModeChangedForAdditionalVoiceEdit = false;
                Context.EmbeddedReportingModel.CurrentDictationMode = Context.EmbeddedReportingModel.DictationModeBeforeAdditionalVoiceEdit;
            }
            DisableSpeechControl();
            base.Exit();
        }

        #endregion
    }
}
