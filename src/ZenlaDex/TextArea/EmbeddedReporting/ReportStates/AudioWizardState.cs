/*
 * Application state that runs the audio wizard and then chooses the state that follows. Entering
 * starts the wizard; if it cannot run, the previous state is restored at once. On completion, a
 * failure transitions back. A success restores the previous state, unless the wizard was not
 * started by the user; in that case the previous state decides whether to start a new report,
 * create an addendum or reopen a report for editing.
 */
using ZenlaDex.Framework;
using ZenlaDex.Instrumentation;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.EmbeddedReporting.Addendum;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
	public class AudioWizardState : AbstractApplicationState, ILogable
	{
        #region Members

        /// <summary>
        /// True when the user opened the wizard. Only a wizard started some other way leads to the
        /// follow-up actions after success.
        /// </summary>
        private readonly bool isAudioWizardInvokedByUser;

        #endregion

        #region Constructor

        public AudioWizardState(AbstractContext context, bool isAudioWizardInvokedByUser)
            :base(context)
        {
            this.isAudioWizardInvokedByUser = isAudioWizardInvokedByUser;
        }

        #endregion

        public override void Enter()
        {
            if (!ControllerRegistry.Instance.AudioWizardController.RunAudioWizard(isAudioWizardInvokedByUser))
            {
                AbstractApplicationState.CurrentState = AbstractApplicationState.CurrentState.PreviousState;
            }
        }

        public override void AudioWizardCompleted(AudioWizardCompletedEvent @event)
        {
            LogEvent(@event);
            if (!@event.Success)
            {
                AbstractApplicationState.CurrentState.TransitionBackToPreviousState();
                return;
            }

            TransitionOnSuccess();
        }

        private void TransitionOnSuccess()
        {
            // Captured first, because the branches below replace the current state.
            AbstractApplicationState wizardPreviousState = AbstractApplicationState.CurrentState.PreviousState;

            if (!isAudioWizardInvokedByUser)
            {
                if (wizardPreviousState is NoReportState)
                {
                    // From NoReportState, a new report is initialized. Typed, InterActive, Digital
                    // and Offline results claim the studies for reporting and then switch to the
                    // matching flyweight new-report state. NoLicense returns with the wizard state
                    // still current. Any other result clears the edit study report infos and falls
                    // through to restore the previous state.
                    InitializeReportResult initializationResult = AbstractApplicationState.TypedOrOnlineController.InitializeNewReport();
                    EmbeddedReportingContext rc = EmbeddedReportingContext.Instance;
                    switch(initializationResult)
                    {
                        case InitializeReportResult.NoLicense:
                            return;
                        case InitializeReportResult.Typed:
                        case InitializeReportResult.InterActive:
                            ControllerRegistry.Instance.ClaimOrUnclaimStudiesController.ClaimForReporting();
                            AbstractApplicationState.CurrentState = FlyweightStateFactory<NewTypedReportState>.GetFlyweight(rc);
                            return;
                        case InitializeReportResult.Digital:
                            ControllerRegistry.Instance.ClaimOrUnclaimStudiesController.ClaimForReporting();
                            AbstractApplicationState.CurrentState = FlyweightStateFactory<NewDigitalDictationState>.GetFlyweight(rc);
                            return;
                        case InitializeReportResult.Offline:
                            ControllerRegistry.Instance.ClaimOrUnclaimStudiesController.ClaimForReporting();
                            AbstractApplicationState.CurrentState = FlyweightStateFactory<NewOfflineDictationState>.GetFlyweight(rc);
                            return;
                        default:
                            break;
                    }
                    ReportingModel.ClearEditStudyReportInfos();
                }
                else if (wizardPreviousState is ViewValidatedReportState)
                {
                    // The validated-report state is made current before CreateAddendum is called,
                    // so the addendum starts from that state.
                    AbstractApplicationState.CurrentState = wizardPreviousState;
                    AbstractApplicationState.TypedOrOnlineController.CreateAddendum(new EditReportEvent(null, null));  
                    return;
                }
                else if ((wizardPreviousState is ViewReportState || wizardPreviousState is ViewAddendumState)
                    && !(wizardPreviousState as IIsDictationVisible).IsDictationVisible
                    && EmbeddedReportingContext.Instance.EmbeddedReportingModel.OriginalDictationMode != Clinical.Data.DictationMode.No)
                {
                    // Reached when a view-report or view-addendum state hides its dictation and
                    // the original dictation mode is not No. Reopens the report for editing in the
                    // current dictation mode; this method does not set the current state itself.
                    ControllerRegistry.Instance.CommonReportAndAddendumController.EditExistingReport(ControllerRegistry.Instance.CommonReportAndAddendumController.Model.CurrentDictationMode);   
                    return;
                }
            }
            
            // User-started wizards, and automatic ones whose previous state matched no branch,
            // return to the previous state.
            AbstractApplicationState.CurrentState = wizardPreviousState;
        }
	}
}
