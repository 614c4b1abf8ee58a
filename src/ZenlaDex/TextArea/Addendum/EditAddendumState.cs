/*
 * Handles user commands while an addendum is open for editing, with each handler logging its event
 * before acting. Saving, signing and both validation commands go to the addendum controller.
 * Cancelling, send-back, remarks, end-of-letter and font changes go to the typed/online
 * controller. When editing ends through send-back, or when report info loads, the context's
 * current state is switched to the shared ViewAddendumState instance for that context.
 */
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Addendum;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;

namespace ZenlaDex.TextArea.Addendum
{
	public class EditAddendumState : AddendumBaseState, ISaveable, INewOrEditable
	{
		public EditAddendumState( AbstractContext context) : base(context) { }
		
		public override void Enter()
		{
			// Entering this state puts the common report/addendum controller into edit mode.
			ControllerRegistry.Instance.CommonReportAndAddendumController.EnterReportEditState();
		}

		/// <summary>
		/// Switches the state first, then detaches this handler from ReportInfoLoaded, so later
		/// loads do not trigger the switch again.
		/// </summary>
		public void ReportInfoLoadedEventHandler(object anObject, ReportInfoLoadedEventArgs args)
		{
			Context.CurrentState = ZenlaDex.TextArea.EmbeddedReporting.Infrastructure.FlyweightStateFactory<ViewAddendumState>.GetFlyweight(Context);
			TaskData.Instance.TaskDataStore.ReportInfoLoaded -= new ReportInfoLoadedEventHandler(ReportInfoLoadedEventHandler);
		}

		/// <summary>
		/// Save is routed to the typed-or-online addendum save path.
		/// </summary>
		public override void SaveReport(SaveReportEvent @event)
		{
			LogEvent(@event);
			AddendumController.SaveTypedOrOnlineAddendum(@event);
		}
		
		public override void CancelReport(CancelReportEvent @event)
		{
			LogEvent(@event);
			// Cancelling is skipped entirely when the dictation device is reported out of sync
			// with the interactive session. In that case only the log entry is made.
			if ( !ControllerRegistry.Instance.PhilipsController.IsOutOfSyncWithInteractive(@event) )
			{
				// These flags are set before CancelEditingReport runs, so they are already in
				// effect while the cancel is processed.
				IgnoreSpeechMike = true;
				TypedOrOnlineController.IsCancelling = true;
				Context.EmbeddedReportingModel.SignOffDictationPutToOutOfSync = false;
				TypedOrOnlineController.CancelEditingReport();
			}
		}
		
		public override void SignReport(SignReportEvent @event)
		{
            LogEvent(@event);
			AddendumController.Sign(@event);
		}
		
		/// <summary>
		/// Full validation, partial validation and signing all call the same Sign method, passing
		/// their own event.
		/// </summary>
		public override void ValidateFully(FullValidationEvent @event)
		{
			LogEvent(@event);
			AddendumController.Sign(@event);
		}
		
		public override void ValidatePartially(PartialValidationEvent @event)
		{
			LogEvent(@event);
			AddendumController.Sign(@event);
		}
		
		public override void SendBackReport(SendBackReportEvent @event)
		{
			LogEvent(@event);
			// Without send-back permission the command is only logged and the state does not
			// change.
			if (AuthorizationManager.Instance.IsAllowedToSendBack())
			{
				TypedOrOnlineController.SendReportBackWhileEdit();
				// After the report is sent back, the addendum is no longer editable here, so the
				// state moves to viewing.
				Context.CurrentState = ZenlaDex.TextArea.EmbeddedReporting.Infrastructure.FlyweightStateFactory<ViewAddendumState>.GetFlyweight(Context);
			}
		}

		public override void InsertStandardText(InsertStandardTextEvent @event)
		{
			LogEvent(@event);
			// The standard text is looked up by the event's code, whereas the user variant below
			// uses the event's key.
			ControllerRegistry.Instance.StandardTextController.InsertStandartText(@event.code);
		}

		public override void InsertStandardTextUser(InsertStandardTextUserEvent @event)
		{
			LogEvent(@event);
			ControllerRegistry.Instance.StandardTextController.InsertStandartTextUser(@event.key);
		}

		public override void ToggleReportRemark(ToggleReportRemarkEvent @event)
		{
			LogEvent(@event);
			TypedOrOnlineController.ToggleReportRemark();
		}

		public override void EndOfLetter(EndOfLetterEvent @event)
		{
			LogEvent(@event);
			TypedOrOnlineController.ShowFinishReportingDialog();
		}

		public override void ChangeFont( ChangeFontEvent @event)
		{
			LogEvent(@event);
			TypedOrOnlineController.ChangeFont(@event.fontChange);
		}
	}
}
