/*
 * Base state for viewing an existing digital or offline dictation. Entering and leaving are handed
 * to the common report and addendum controller. Edit, delete and attribute-change events are
 * logged first and then passed to either the digital-or-offline controller or the common
 * controller.
 */
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    public abstract class AbstractViewDigitalOrOfflineDictationState : StudyState
    {
        public AbstractViewDigitalOrOfflineDictationState(AbstractContext context)
            : base(context)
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

        public override void DeleteReport(DeleteReportEvent @event)
        {
            LogEvent(@event);
            ControllerRegistry.Instance.CommonReportAndAddendumController.DeleteForDigitalOrOffline(@event);
        }

        public override void ChangeReportAttributes(ReportAttributesEvent @event)
        {
            LogEvent(@event);
            // The event is only logged; the options change takes nothing from it.
            ControllerRegistry.Instance.DigitalOrOfflineController.ChangeDigitalOrOfflineReportOptions();
        }

        public override void Exit()
        {
            ControllerRegistry.Instance.CommonReportAndAddendumController.ExitOfflineExistingState();
        }
    }
}
