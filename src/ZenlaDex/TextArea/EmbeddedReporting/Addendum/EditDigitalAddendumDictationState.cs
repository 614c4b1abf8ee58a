/*
 * Handles user events while a digital or offline addendum dictation is being edited, handing each
 * action to controllers from the shared registry. Submitting for correction moves the context to
 * the view-only addendum state, but only after the edited dictation saves. Exit restores the
 * embedded reporting view's button visibility and disables speech control before the base exit
 * runs.
 */
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.Views;

namespace ZenlaDex.TextArea.EmbeddedReporting.Addendum
{
	internal class EditDigitalAddendumDictationState : AbstractEditDigitalOrOfllineAddendumDictationState, IIsDictationVisible
	{
		public EditDigitalAddendumDictationState(AbstractContext context)
			: base(context)
		{
			// Dictation starts visible for every new instance of this state.
			IsDictationVisible = true;
		}

		public bool IsDictationVisible { get; set; }

		public override void Enter()
		{
			ControllerRegistry.Instance.CommonReportAndAddendumController.EnterDigitalOrOfflineEditState();
		}

		public override void CancelReport(CancelReportEvent @event)
		{
			LogEvent(@event);
			// The cancelling flag is set before the cancel call, so it is already true while the
			// edit dictation is being cancelled.
			TypedOrOnlineController.IsCancelling = true;
			ControllerRegistry.Instance.DigitalOrOfflineController.CancelEditDigitalOrOfflineDictation();
		}

		public override void SubmitForCorrection(SubmitForCorrectionEvent @event)
		{
			LogEvent(@event);
			// If the save returns false, nothing is unlocked and the current state stays
			// unchanged.
			if (ControllerRegistry.Instance.DigitalOrOfflineController.SaveEditedDigitalOrOfflineDictation(true))
			{
				ControllerRegistry.Instance.LockingController.UnlockReportAndAssociatedExamsForAddendum(true);
				// The next state comes from the flyweight factory, with this state's context as
				// its only argument.
				EmbeddedReportingContext.Instance.CurrentState = FlyweightStateFactory<ViewDigitalAddendumDictationState>.GetFlyweight(new object[] { Context });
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
		public override void LaunchAudioWizard(LaunchAudioWizardEvent ignoreEvent)
		{
			// The event is only logged; this state opens no wizard.
			LogEvent(ignoreEvent);
		}

		public override void Exit()
		{
			ViewRegistry.Instance.EmbeddedReportingView.PriorityInFront = false;
			// Submit-for-correction visibility follows the model's interactive flag rather than
			// being switched off.
			ViewRegistry.Instance.EmbeddedReportingView.SubmitCorrectionVisible = Context.EmbeddedReportingModel.UseInteractive;
			ViewRegistry.Instance.EmbeddedReportingView.SuspendDictationVisible = false;
			DisableSpeechControl();
			base.Exit();
		}
	}
}
