/*
 * Drives the toolbar and view while a new offline addendum is being dictated. Enter brings the
 * reporting view's priority forward, switches report display to dictation mode, hides the report
 * views, sets the toolbar flags, then refreshes panels, the submit description and study status.
 * Cancel hands off to DigitalOrOfflineController. Submit for correction saves first and, only when
 * that succeeds, unlocks and moves to ViewOfflineAddendumDictationState. Exit undoes the view
 * changes made in Enter before calling the base Exit.
 */
using System.Text;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.Views;
using ZenlaDex.LanguageResources;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;

namespace ZenlaDex.TextArea.EmbeddedReporting.Addendum
{
	/// <summary>
	/// This state indicates the following conditions: 
	///  - account.CanSupplement is true
	///  - account.StudyStatus  is approved, dictated, reported, traineedictated
	///  - EmbeddedReporting.UseInteractiveReporting is false
	///  - DigitalOrOfflineController.DigitalOrOfflineDictationState is AddendumAvailable
	///  
	///  Initial state if:
	///   - the above conditions are true
	///  
	///  State change if:
	///   - AudioWizard is launched (LaunchAudioWizardEvent)
	///  
	///  Next state is NewAddendumDictation
	/// </summary>
	internal class NewOfflineAddendumDictationState : TextArea.Addendum.AbstractNewDigitalOrOfllineAddendumDictationState
	{
		#region Initialization/Clean up
		public NewOfflineAddendumDictationState(ZenlaDex.TextArea.EmbeddedReporting.Infrastructure.AbstractContext context) :
			base(context)
		{
		}
		#endregion Initialization/Clean up

		/// <summary>
		/// The submit description refresh and the study-status event come last, after every toolbar
		/// flag has been set.
		/// </summary>
		public override void Enter()
		{
			ViewRegistry.Instance.EmbeddedReportingView.PriorityInFront = true;

			ControllerRegistry.Instance.ReportDisplayController.ReportDisplayMode = ReportDisplayMode.Dictation;

			ViewRegistry.Instance.EmbeddedReportingView.ReportViewsVisible = false;

			ToggleButtonsOnAndOff();

			// manage panel behaviour
			ControllerRegistry.Instance.PanelBehaviourController.ManagePanelBehaviour(true, true);

			TypedOrOnlineController.UpdateDescriptionSubmitButton();
            ControllerRegistry.Instance.StudyStatusController.FireStudyStatusChangedEvent();
        }

		/// <summary>
		/// Of the enable flags set here, only end of letter, cancel, priority and submit for
		/// correction are turned on; editing, signing, saving, printing and the rest stay off while
		/// dictating.
		/// </summary>
		protected void ToggleButtonsOnAndOff()
		{
			TypedOrOnlineController.EditReportText = LR.GetString("LR_EDIT_DICTATION");
			TypedOrOnlineController.EditReportEnabled = false;
			TypedOrOnlineController.SignReportEnabled = false;
			TypedOrOnlineController.StandardTextVisible = false;
			TypedOrOnlineController.EOLEnabled = true;
			TypedOrOnlineController.SaveReportEnabled = false;
			TypedOrOnlineController.CancelReportEnabled = true;
			TypedOrOnlineController.ReportRemarkVisible = false;
			TypedOrOnlineController.DeleteReportVisible = TypedOrOnlineController.PostStudyModel.DeleteReportEnabled;

			TypedOrOnlineController.UnvalidateReportVisible = TypedOrOnlineController.PostStudyModel.UnvalidateReportEnabled;

			// Delete and unvalidate may still be shown, since their visibility follows
			// PostStudyModel, but they are disabled in this state.
			TypedOrOnlineController.DeleteReportEnabled = false;
			TypedOrOnlineController.UnvalidateReportEnabled = false;
			TypedOrOnlineController.ReportRemarkEnabled = false;
			TypedOrOnlineController.ReportAttributesEnabled = false;
			TypedOrOnlineController.PriorityVisible = true;
			TypedOrOnlineController.PriorityEnabled = true;
			TypedOrOnlineController.ReportViewsEnabled = false;
			TypedOrOnlineController.FontButtonsVisible = false;
			TypedOrOnlineController.FontButtonsEnabled = false;
			TypedOrOnlineController.HideSignOffButtons();
			TypedOrOnlineController.SendBackButtonVisible = false;
			TypedOrOnlineController.SubmitCorrectionVisible = true;
			TypedOrOnlineController.SubmitCorrectionEnabled = true;
			TypedOrOnlineController.SuspendDictationVisible = false;
			TypedOrOnlineController.SuspendDictationEnabled = false;
			TypedOrOnlineController.VolumeIndicatorVisible = true;
			TypedOrOnlineController.PrintEnabled = false;
			TypedOrOnlineController.PrintVisible = false;
		}


		public override void CancelReport(CancelReportEvent @event)
		{
			LogEvent(@event);

			// Raised before the controller call, so the flag is already set while the dictation is
			// being cancelled.
			TypedOrOnlineController.IsCancelling = true;

			ControllerRegistry.Instance.DigitalOrOfflineController.CancelNewDigitalOrOfflineDictation(true);
		}

		public override void SubmitForCorrection(SubmitForCorrectionEvent @event)
		{
			LogEvent(@event);

			// When the save returns false, nothing is unlocked and the current state stays
			// unchanged.
			if (ControllerRegistry.Instance.DigitalOrOfflineController.SaveDigitalOrOfflineDictation(true, true))
			{
				ControllerRegistry.Instance.LockingController.UnlockReportAndAssociatedExamsForAddendum(true);
				// The next state comes from FlyweightStateFactory for this Context, not from a new
				// instance.
				EmbeddedReportingContext.Instance.CurrentState = FlyweightStateFactory<ViewOfflineAddendumDictationState>.GetFlyweight(Context);
			}
		}

		public override void EndOfLetter(EndOfLetterEvent @event)
		{
			LogEvent(@event);

			// ask if report is finished
			TypedOrOnlineController.ShowFinishReportingDialog();
		}

		/// <summary>
		/// Only logged: the state stays as it is, because a new dictation is already in progress.
		/// </summary>
		public override void LaunchAudioWizard(LaunchAudioWizardEvent ignoreEvent)
		{
			LogEvent(ignoreEvent);
			//already in new dictation, nothing to change!
		}


		public override void Exit()
		{
			ViewRegistry.Instance.EmbeddedReportingView.PriorityInFront = false;
			// make "submit for correction button visible" similar to check list
			ViewRegistry.Instance.EmbeddedReportingView.SubmitCorrectionVisible = Context.EmbeddedReportingModel.UseInteractive;
			ViewRegistry.Instance.EmbeddedReportingView.SuspendDictationVisible = false;			
			DisableSpeechControl();
			// Called after this state's own clean-up, so the base Exit runs last.
			base.Exit();
		}
	}
}
