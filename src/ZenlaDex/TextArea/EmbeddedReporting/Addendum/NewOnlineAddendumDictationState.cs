/*
 * Extends the typed new-addendum state for online dictation: entry uses the online setup, and the
 * audio wizard can be launched. Every save, cancel, sign, validation, submit and exit path turns
 * speech control off before its main work runs.
 */
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.Views;

namespace ZenlaDex.TextArea.EmbeddedReporting.Addendum
{
	public class NewOnlineAddendumDictationState : NewTypedAddendumState, IDictatable
	{
		public NewOnlineAddendumDictationState(AbstractContext context) : base(context)
		{
		}

		public override void Enter()
		{
			ControllerRegistry.Instance.CommonReportAndAddendumController.EnterOnlineNewState();
		}

		public override void SubmitForCorrection(SubmitForCorrectionEvent @event)
		{
			LogEvent(@event);
			DisableSpeechControl();
			// Goes straight to the addendum controller, since the typed base state does not handle
			// submit-for-correction itself.
			AddendumController.SubmitForCorrection(@event);
		}

		public override void LaunchAudioWizard(LaunchAudioWizardEvent ignoreEvent)
		{
			LogEvent(ignoreEvent);
			ControllerRegistry.Instance.AudioWizardController.LaunchAudioWizard();
		}
		/// <summary>
		/// These overrides keep the typed behaviour of the base class and only add turning speech
		/// control off first.
		/// </summary>
		public override void SaveReport(SaveReportEvent @event)
		{
			DisableSpeechControl();
			base.SaveReport(@event);
		}

		public override void CancelReport(CancelReportEvent @event)
		{
			DisableSpeechControl();
			base.CancelReport(@event);
		}

		public override void SignReport(SignReportEvent @event)
		{
			DisableSpeechControl();
			base.SignReport(@event);
		}

		public override void ValidateFully(FullValidationEvent @event)
		{
			DisableSpeechControl();
			base.ValidateFully(@event);
		}

		public override void ValidatePartially(PartialValidationEvent @event)
		{
			DisableSpeechControl();
			base.ValidatePartially(@event);
		}

		public override void Exit()
		{
			DisableSpeechControl();
			base.Exit();
		}
    }
}
