/*
 * Handles user events while an existing offline-dictated addendum is being edited, as one state of
 * the embedded-reporting state machine. Most handlers log the event and hand it to a controller
 * from ControllerRegistry. SubmitForCorrection is the only handler here that changes CurrentState,
 * and only after a successful save.
 */
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.TextArea.EmbeddedReporting;
using ZenlaDex.TextArea.EmbeddedReporting.Addendum;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.Views;

namespace ZenlaDex.TextArea.Addendum
{
	class EditOfflineAddendumDictationState : EmbeddedReporting.Addendum.AbstractEditDigitalOrOfllineAddendumDictationState, IIsDictationVisible
	{
        public EditOfflineAddendumDictationState(AbstractContext context) : base(context)
        {
        }

		public override void Enter()
		{
			ControllerRegistry.Instance.CommonReportAndAddendumController.EnterDigitalOrOfflineEditState();
		}

		public override void CancelReport(CancelReportEvent @event)
		{
			LogEvent(@event);
			// The cancelling flag is raised before the controller cancels the edit, so it is
			// already set while the cancel runs.
			TypedOrOnlineController.IsCancelling = true;
        	ControllerRegistry.Instance.DigitalOrOfflineController.CancelEditDigitalOrOfflineDictation();
		}

		public override void SubmitForCorrection(SubmitForCorrectionEvent @event)
		{
			LogEvent(@event);
			// The save result gates the transition: on false the report stays locked and this
			// state remains current; on true the report and its exams are unlocked, then
			// CurrentState becomes the shared view-state instance for this Context.
			if (ControllerRegistry.Instance.DigitalOrOfflineController.SaveEditedDigitalOrOfflineDictation(true))
			{
				ControllerRegistry.Instance.LockingController.UnlockReportAndAssociatedExamsForAddendum(true);
                CurrentState = FlyweightStateFactory<ViewOfflineAddendumDictationState>.GetFlyweight(Context);
			}
		}

        public override void EndOfLetter(EndOfLetterEvent @event)
        {
            LogEvent(@event);
            TypedOrOnlineController.ShowFinishReportingDialog();
        }

        public override void ViewDictation(ViewDictationEvent @event)
        {
            LogEvent(@event);

            ControllerRegistry.Instance.CommonReportAndAddendumController.ViewDictation(@event, ControllerRegistry.Instance.CommonReportAndAddendumController.IsReportAvailable);
        }

        /// <summary>
        /// Only logs the event; unlike the new online state, this state launches no audio wizard.
        /// </summary>
        public override void LaunchAudioWizard(LaunchAudioWizardEvent ignoreEvent)
		{
            LogEvent(ignoreEvent);
        }

		public override void Exit()
		{
			// View flags are reset before base.Exit runs, and submit-for-correction visibility
			// follows the model's UseInteractive setting.
			ViewRegistry.Instance.EmbeddedReportingView.PriorityInFront = false;
			ViewRegistry.Instance.EmbeddedReportingView.SubmitCorrectionVisible = Context.EmbeddedReportingModel.UseInteractive;
			ViewRegistry.Instance.EmbeddedReportingView.SuspendDictationVisible = false;
			DisableSpeechControl();
			base.Exit();
		}

		public bool IsDictationVisible { get; set; }
	}
}
