/*
 * Shows the application as locked while a report is with the background reporting service.
 * Entering hides the report remark popup and shows the service message; leaving hides that message
 * and usually clears the report editor. While in this state the user can still move through the
 * displayed report and change its font, but audio wizard and cycling requests are ignored.
 */
using ZenlaDex.Pacs.Framework;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Word;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.Views;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    /// <summary>
    /// This class is derived from <see cref="LockedState"/>. It is however treated as 
    /// a different state. Once the embedded reporting application is initialzed, regardless of the state its in, it can be transitioned 
    /// to this state. 
    /// </summary>
    public class SentForBackgroundReportingServiceState : LockedState
    {
        /// <summary>
        /// constructor
        /// </summary>
        public SentForBackgroundReportingServiceState(AbstractContext context) : base(context)
        { }

        /// <summary>
        /// The remark popup is always hidden, but the service message is shown only when a
        /// reporting model exists.
        /// </summary>
        public override void Enter()
        {           
            ControllerRegistry.Instance.ReportRemarkController.HideReportRemarkPopup();

            if (ReportingModel != null)
            {
                BackgroundReportingServiceClientController.ShowBRSMessage();  
            }
        }

        public override void Exit()
        {
            ViewRegistry.Instance.PostStudyView.SentForBRSMessageVisible = false;
            // NextState on the current state names the state being moved to. The editor keeps its
            // contents when going to the original report tab or back to the uninitialized state.
            // Both the controller and its edit control must exist before they are cleared.
            if (!((Context.CurrentState.NextState is ViewOriginalReportTabState) ||
                (Context.CurrentState.NextState is UnInitializedState)) && (ControllerRegistry.Instance.TypedOrOnlineController != null)
                && ControllerRegistry.Instance.TypedOrOnlineController.ReportEditControl != null)
            {
                ControllerRegistry.Instance.TypedOrOnlineController.ReportEditControl.ClearContents();
                ControllerRegistry.Instance.TypedOrOnlineController.ReportEditControl.ClearActiveReportedDocument();
            }
            // The inherited exit runs last, after the editor has been cleared.
            base.Exit();
        }

        /// <summary>
        /// Empty override, so the audio wizard cannot be launched from this state.
        /// </summary>
        public override void LaunchAudioWizard(LaunchAudioWizardEvent ignoreEvent)
        {
            // We do nothing here
        }

        /// <summary>
        /// These handlers log the event and then only move within the document already shown, to
        /// its start or to a named bookmark.
        /// </summary>
        public override void ViewFullReport(ViewFullReportEvent @event)
        {
            LogEvent(@event);            
            TypedOrOnlineController.NavigateToBegin();
        }

        public override void ViewBody(ViewBodyEvent @event)
        {
            LogEvent(@event);            
            TypedOrOnlineController.NavigateToBookMark(WordReportControl.BODY_BOOKMARK);
        }

        public override void ViewConclusion(ViewConclusionEvent @event)
        {
            LogEvent(@event);
            TypedOrOnlineController.NavigateToBookMark(WordReportControl.CONCLUSION_BOOKMARK);
        }

        /// <summary>
        /// Cycling to the next or previous report is ignored here, and unlike the handlers around
        /// it the event is not logged.
        /// </summary>
        public override void CycleNext(CycleNextEvent @event)
        {
        }        

        public override void CyclePrevious(CyclePreviousEvent @event)
        {
        }

        public override void ChangeFont(ChangeFontEvent @event)
        {
            LogEvent(@event);
            TypedOrOnlineController.ChangeFont(@event.fontChange);
        }

        public override void ShowOriginalReportTab(ShowOriginalReportTabEvent @event)
        {
            LogEvent(@event);
            // Without original report details on the model, the request is logged but nothing is
            // shown.
            if(Context.EmbeddedReportingModel.OriginalReportInfo != null)
                ControllerRegistry.Instance.OriginalReportTabController.ShowOriginalReportTab();
        }
    }
}
