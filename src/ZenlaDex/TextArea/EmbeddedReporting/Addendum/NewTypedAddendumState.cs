/*
 * Handles events while a new typed addendum is being written, and serves as the base for the
 * online-dictation variant. Each handler logs the event, then passes it to the addendum,
 * typed-or-online or standard-text controller. No handler here changes CurrentState itself.
 */
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.Services;
using ZenlaDex.TextArea.Views;

namespace ZenlaDex.TextArea.EmbeddedReporting.Addendum
{
	public class NewTypedAddendumState : AddendumBaseState, ISaveable, INewOrEditable
	{
		public NewTypedAddendumState(AbstractContext context): base(context)
		{
		}

		public override void Enter()
		{
			ControllerRegistry.Instance.CommonReportAndAddendumController.EnterTypedNewState();
		}

        public override void SaveReport(SaveReportEvent @event)
        {
            LogEvent(@event);
            // This save method is shared with the online subclass, which reaches it through
            // base.SaveReport.
            AddendumController.SaveTypedOrOnlineAddendum(@event);
        }

		public override void CancelReport(CancelReportEvent @event)
		{
			LogEvent(@event);
			// Cancelling a new addendum goes to a dedicated controller method rather than a
			// generic report cancel.
			AddendumController.CancelNewExtendedAddendum(@event);
		}

		public override void SignReport(SignReportEvent @event)
		{
			LogEvent(@event);
			AddendumController.Sign(@event);
		}

		/// <summary>
		/// Full and partial validation both go to the same Sign call as signing; the event object
		/// passed in is the only thing that tells the three apart.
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

        public override void InsertStandardText(InsertStandardTextEvent @event)
        {
            LogEvent(@event);
            // Predefined standard text is chosen by the event's code, while user-defined text uses
            // the event's key.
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

        public override void ChangeFont(ChangeFontEvent @event)
        {
            LogEvent(@event);
            // The font change carried by the event is passed on unchanged to the shared
            // typed-or-online controller.
            AbstractApplicationState.TypedOrOnlineController.ChangeFont(@event.fontChange);
        }
    }
}
