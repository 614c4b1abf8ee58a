/*
 * Report state for viewing an existing addendum dictated in digital mode, so the base class
 * receives DictationMode.Digital. Each user event is logged and then handed to the shared
 * controllers in ControllerRegistry. Entering sets up the existing digital-or-offline view, and
 * Exit puts the view's priority flag and dictation buttons back to settings driven by the model.
 */
using ZenlaDex.Clinical.Data;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.Views;

namespace ZenlaDex.TextArea.EmbeddedReporting.Addendum
{
    internal class ViewDigitalAddendumDictationState : AbstractViewDigitalOrOfllineAddendumDictationState
    {
        #region constructors

        public ViewDigitalAddendumDictationState(AbstractContext context) : base(context, DictationMode.Digital)
        {
        }

        #endregion constructors

        #region State methods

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
            // The event argument is only logged, because the options change call takes no
            // parameters.
            ControllerRegistry.Instance.DigitalOrOfflineController.ChangeDigitalOrOfflineReportOptions();
        }

        public override void DeleteReport(DeleteReportEvent @event)
        {
            LogEvent(@event);
            ControllerRegistry.Instance.CommonReportAndAddendumController.DeleteForDigitalOrOffline(@event);
        }

        public override void Exit()
        {
            ViewRegistry.Instance.EmbeddedReportingView.PriorityInFront = false;
            // Submit-correction and suspend-dictation buttons are shown again only when the model
            // uses interactive dictation.
            ViewRegistry.Instance.EmbeddedReportingView.SubmitCorrectionVisible = Context.EmbeddedReportingModel.UseInteractive;
            ViewRegistry.Instance.EmbeddedReportingView.SuspendDictationVisible = Context.EmbeddedReportingModel.UseInteractive;
        }

        #endregion
    }
}
