/*
 * Handles user events while an addendum is open read-only, as one state of the reporting state
 * machine. Each event handler first logs its event through LogEvent. It then forwards the event to
 * the shared report-and-addendum controller from ControllerRegistry, to the context's addendum
 * controller, or to TypedOrOnlineController for navigation and display. Entering the state puts
 * the shared controller into view mode and clears IsDictationVisible. Editing is refused while
 * dictation is shown or interactive editing has started, cycling is refused for PacsStudy
 * work-list items, and print events are only logged.
 */
using ZenlaDex.Pacs.Framework;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.EmbeddedReporting.Word;

namespace ZenlaDex.TextArea.EmbeddedReporting.Addendum
{
    public class ViewAddendumState : AddendumBaseState, IReadonlyMode, IIsDictationVisible
    {
        public ViewAddendumState(AbstractContext context) : base(context)
        {
        }

        /// <summary>
        /// Only set here, to false on Enter; EditReport checks the shared controller's own
        /// IsDictationVisible instead of this property.
        /// </summary>
        public bool IsDictationVisible { get; set; }

        /// <summary>
        /// Runs on each switch into this state, so a value left from an earlier visit does not
        /// carry over.
        /// </summary>
        public override void Enter()
        {
            ControllerRegistry.Instance.CommonReportAndAddendumController.EnterViewReportOrAddendumState();
            IsDictationVisible = false;
        }

        /// <summary>
        /// Either condition turns the event into a no-op after logging, so a second tap arriving
        /// before the first edit finishes starting is dropped.
        /// </summary>
        public override void EditReport(EditReportEvent @event)
        {
            LogEvent(@event);
            
            // prevent crash in word if tap too fast
            if (ControllerRegistry.Instance.CommonReportAndAddendumController.IsDictationVisible || Context.EmbeddedReportingModel.IsInteractiveInitialised)
                return;

            ControllerRegistry.Instance.CommonReportAndAddendumController.EditExisting(@event);
        }

        public override void ViewDictation(ViewDictationEvent @event)
        {
            LogEvent(@event);
            // The permission is read at call time, so a change in authorization applies to the
            // next request.
            ControllerRegistry.Instance.CommonReportAndAddendumController.ViewDictation(@event, AuthorizationManager.Instance.IsAllowedToSwitchToDictation);
        }

        public override void SignReport(SignReportEvent @event)
        {
            LogEvent(@event);
            // Signing, full validation and partial validation all reach the same Sign method, with
            // only the event object telling them apart.
            Context.AddendumController.Sign(@event);
        }

        public override void ValidateFully(FullValidationEvent @event)
        {
            LogEvent(@event);
            Context.AddendumController.Sign(@event);
        }

        public override void ValidatePartially(PartialValidationEvent @event)
        {
            LogEvent(@event);
            Context.AddendumController.Sign(@event);
        }

        public override void DeleteReport(DeleteReportEvent @event)
        {
            LogEvent(@event);
            ControllerRegistry.Instance.CommonReportAndAddendumController.Delete(@event);
        }

        public override void SendBackReport(SendBackReportEvent @event)
        {
            LogEvent(@event);
            ControllerRegistry.Instance.CommonReportAndAddendumController.SendBack(@event);
        }

        public override void ToggleReportRemark(ToggleReportRemarkEvent @event)
        {
            LogEvent(@event);
            TypedOrOnlineController.ToggleReportRemark();
        }

        /// <summary>
        /// In this state printing is recorded in the log and nothing else happens.
        /// </summary>
        public override void PrintReport(PrintReportEvent @event)
        {
            LogEvent(@event);
        }

        /// <summary>
        /// Same as PrintReport: the direct print request is only logged.
        /// </summary>
        public override void PrintReportDirect(PrintReportDirectEvent @event)
        {
            LogEvent(@event);
        }

        public override void ChangeReportAttributes(ReportAttributesEvent @event)
        {
            LogEvent(@event);
            ControllerRegistry.Instance.ReportingOptionsController.ChangeReportOptions(true);
        }

        public override void LaunchAudioWizard(LaunchAudioWizardEvent ignoreEvent)
        {
            LogEvent(ignoreEvent);
            ControllerRegistry.Instance.AudioWizardController.LaunchAudioWizard();
        }

        /// <summary>
        /// A PacsStudy item stops here after logging; any other work-list item moves on to its next
        /// report.
        /// </summary>
        public override void CycleNext(CycleNextEvent @event)
        {
            LogEvent(@event);

            // Do not show the next report in the study for a mammo multitab view worklist item
            if (Context.EmbeddedReportingModel.WorkListItem is PacsStudy)
                return;

            TypedOrOnlineController.CallCycleNextReport();
        }

        public override void ViewFullReport(ViewFullReportEvent @event)
        {
            LogEvent(@event);
            TypedOrOnlineController.NavigateToBegin();
        }

        public override void ViewBody(ViewBodyEvent @event)
        {
            LogEvent(@event);
            // Body and conclusion views jump to named bookmarks in the Word report, while
            // ViewFullReport goes to the document start.
            TypedOrOnlineController.NavigateToBookMark(WordReportControl.BODY_BOOKMARK);
        }

        public override void ViewConclusion(ViewConclusionEvent @event)
        {
            LogEvent(@event);
            TypedOrOnlineController.NavigateToBookMark(WordReportControl.CONCLUSION_BOOKMARK);
        }

        public override void ChangeFont(ChangeFontEvent @event)
        {
            LogEvent(@event);
            TypedOrOnlineController.ChangeFont(@event.fontChange);
        }

        public override void UnvalidateReport(UnvalidateReport @event)
        {
            LogEvent(@event);
            ControllerRegistry.Instance.CommonReportAndAddendumController.UnvalidateReportEvent(@event);
        }

        /// <summary>
        /// Mirrors CycleNext, including the early return for PacsStudy items.
        /// </summary>
        public override void CyclePrevious(CyclePreviousEvent @event)
        {
            LogEvent(@event);

            // Do not show the previous report in the study for a mammo multitab view worklist item
            if (Context.EmbeddedReportingModel.WorkListItem is PacsStudy)
                return;

            TypedOrOnlineController.CallCyclePreviousReport();
        }
    }
}
