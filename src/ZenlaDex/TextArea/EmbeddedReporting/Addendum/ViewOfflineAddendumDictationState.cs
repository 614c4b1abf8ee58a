/*
 * Reporting state for viewing an existing offline addendum dictation. Enter and Exit call the
 * common report-and-addendum controller's offline-existing entry and exit, both taken from
 * ControllerRegistry. Every other handler logs its event first. Edits and option changes go to the
 * digital-or-offline controller, and deletion goes to the common controller. The base class
 * receives DictationMode.Offline.
 */
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.Clinical.Data;
namespace ZenlaDex.TextArea.EmbeddedReporting.Addendum
{
	public class ViewOfflineAddendumDictationState : AbstractViewDigitalOrOfllineAddendumDictationState
	{
        public ViewOfflineAddendumDictationState(AbstractContext context) : base(context, DictationMode.Offline)
        {
        }

		public override void Enter()
		{
            ControllerRegistry.Instance.CommonReportAndAddendumController.EnterDigitalOrOfflineExistingState();
		}

		public override void EditReport(EditReportEvent @event)
		{
		    LogEvent(@event);
            ControllerRegistry.Instance.DigitalOrOfflineController.EditOfflineOrDigitalExisting(@event);
		}

        public override void ChangeReportAttributes(ReportAttributesEvent @event)
        {
            LogEvent(@event);
            // The event is only logged here, because the options-change call takes no arguments.
            ControllerRegistry.Instance.DigitalOrOfflineController.ChangeDigitalOrOfflineReportOptions();
        }

        public override void DeleteReport(DeleteReportEvent @event)
        {
            LogEvent(@event);
            ControllerRegistry.Instance.CommonReportAndAddendumController.DeleteForDigitalOrOffline(@event);
        }

        public override void Exit()
        {
            ControllerRegistry.Instance.CommonReportAndAddendumController.ExitOfflineExistingState();
		}
	}
}
