using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.TextArea.EmbeddedReporting.Addendum;

// ReSharper disable once CheckNamespace
namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    /// <summary>
    /// Shared edit state for recorded dictations, digital or offline. It toggles between showing
    /// the dictation and the report, and saves before moving to a view state.
    /// </summary>
    public abstract class AbstractEditDigitalOrOfflineDictationState : StudyState, INewOrEditable, ISuspendable, IDictatable
    {
        /// <summary>
        /// Visibility status of the dictation.
        /// </summary>
        private bool dictationVisible = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="AbstractEditDigitalOrOfflineDictationState"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public AbstractEditDigitalOrOfflineDictationState(Infrastructure.AbstractContext context) : base(context)
        {
            // Constructor empty
        }

        /// <summary>
        /// Enter this instance.
        /// </summary>
        public override void Enter()
        {
            // Button and view setup for this state is done by the common report and addendum
            // controller, not here.
            Controllers.ControllerRegistry.Instance.CommonReportAndAddendumController.EnterDigitalOrOfflineEditState();
        }

        /// <summary>
        /// Determines whether the study context allows suspending.
        /// </summary>
        /// <returns>
        /// <c>true</c> if the study context allows suspending; otherwise, <c>false</c>.
        /// </returns>
        private bool IsAllowedToSuspend()
        {
            // Suspending needs suspend enabled in the post-study model and a report key below 1,
            // so a report that already has a key (1 or more) is never suspended.
            return TypedOrOnlineController.PostStudyModel.SuspendEnabled
                   && ReportingModel.ReportKey < 1;
        }

        /// <summary>
        /// Determines whether a report is available.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if a report is available; otherwise, <c>false</c>.
        /// </returns>
        private bool IsReportAvailable()
        {
            // Both the report and its value must be non-null before the dictation/report toggle
            // acts.
            return (ReportingModel.Report != null) && (ReportingModel.Report.Value != null);
        }

        /// <summary>
        /// Cancels the report.
        /// </summary>
        /// <param name="event">The event.</param>
        public override void CancelReport(CancelReportEvent @event)
        {
            LogEvent(@event);
            // The cancelling flag is set before the cancel call so the controller can see that a
            // cancel is under way.
            TypedOrOnlineController.IsCancelling = true;
            Controllers.ControllerRegistry.Instance.DigitalOrOfflineController.CancelEditDigitalOrOfflineDictation();
        }

        /// <summary>
        /// Submits dictation for correction.
        /// </summary>
        /// <param name="event">The event.</param>
        public override void SubmitForCorrection(SubmitForCorrectionEvent @event)
        {
            LogEvent(@event);

            // The boolean argument is passed as true here, the same value Suspend passes when
            // suspending is not allowed. The state changes only if the save reports success.
            if (Controllers.ControllerRegistry.Instance.DigitalOrOfflineController.SaveEditedDigitalOrOfflineDictation(true))
            {
                // The addendum view state type is listed first, ahead of the plain dictation view
                // state.
                CurrentState = NextStateFactory<AbstractViewDigitalOrOfllineAddendumDictationState,
                    AbstractViewDigitalOrOfflineDictationState>.NewState();
            }
        }

        /// <summary>
        /// Suspends the report.
        /// </summary>
        /// <param name="event">The event.</param>
        public override void Suspend(SuspendEvent @event)
        {
            LogEvent(@event);

            // When suspending is not allowed, this save behaves like a submit for correction. If
            // the save fails, the state stays in edit.
            if (Controllers.ControllerRegistry.Instance.DigitalOrOfflineController.SaveEditedDigitalOrOfflineDictation(!IsAllowedToSuspend()))
            {
                CurrentState = NextStateFactory<AbstractViewDigitalOrOfllineAddendumDictationState,
                    AbstractViewDigitalOrOfflineDictationState>.NewState();
            }
        }

        /// <summary>
        /// Launches the audio wizard.
        /// </summary>
        /// <param name="ignoreEvent">The ignore event.</param>
        public override void LaunchAudioWizard(LaunchAudioWizardEvent ignoreEvent)
        {
            // Only logged. This state starts no audio wizard.
            LogEvent(ignoreEvent);
            // no audio wizard when no speech mike
        }

        /// <summary>
        /// Ends the of letter.
        /// </summary>
        /// <param name="event">The event.</param>
        public override void EndOfLetter(EndOfLetterEvent @event)
        {
            LogEvent(@event);
            TypedOrOnlineController.ShowFinishReportingDialog();
        }

        /// <summary>
        /// Views the dictation.
        /// </summary>
        /// <param name="event">The event.</param>
        public override void ViewDictation(ViewDictationEvent @event)
        {
            LogEvent(@event);
            if (IsReportAvailable())
            {
                // The flag starts as true, so the first toggle switches to the report view. Each
                // later press flips it again.
                dictationVisible = !dictationVisible;
                if (dictationVisible)
                {
                    TypedOrOnlineController.ShowViewReportOrDictation = true;
                    Controllers.ControllerRegistry.Instance.ReportDisplayController.ReportDisplayMode =
                        ReportDisplayMode.Dictation;
                    // In dictation view the protection form is hidden. In report view it is
                    // managed again below.
                    TypedOrOnlineController.HideDictationProtectionForm();
                    TypedOrOnlineController.EditReportText = LR.GetString("LR_EDIT_DICTATION");
                }
                else
                {
                    TypedOrOnlineController.ShowViewReportOrDictation = false;
                    Controllers.ControllerRegistry.Instance.ReportDisplayController.ReportDisplayMode =
                        ReportDisplayMode.Report;
                    TypedOrOnlineController.ManageProtectionForm();
                    TypedOrOnlineController.EditReportText = LR.GetString("LR_EDIT_REPORT");
                }
            }
        }

        /// <summary>
        /// Exit this instance.
        /// </summary>
        public override void Exit()
        {
            // Exit restores the submit and suspend buttons to match interactive mode and stops
            // speech control before the base class cleans up.
            ReportingView.PriorityInFront = false;
            ReportingView.SubmitCorrectionVisible = ReportingModel.UseInteractive;
            ReportingView.SuspendDictationVisible = ReportingModel.UseInteractive;
            DisableSpeechControl();
            base.Exit();
        }
    }
}
