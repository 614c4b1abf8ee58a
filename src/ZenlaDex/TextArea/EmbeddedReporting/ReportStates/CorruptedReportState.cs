/*
 * A locked state for a report treated as corrupted. On entry it applies the locked-state buttons,
 * then turns off printing, font buttons and report views, and hides the report remark and the
 * view-dictation control. Audio wizard, view, cycle and font events are only logged, so in this
 * state they change nothing on screen.
 */
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    public class CorruptedReportState : LockedState
    {
        public CorruptedReportState(AbstractContext context)
            : base(context)
        {
        }

        public override void Enter()
        {
            // The settings below run after the locked-state button setup, so theirs are the final
            // values for these five properties.
            ManageButtonsForLockedState();

            var typedOrOnlineController = ControllerRegistry.Instance.TypedOrOnlineController;
            typedOrOnlineController.PrintEnabled = false;
            typedOrOnlineController.FontButtonsEnabled = false;
            typedOrOnlineController.ReportViewsEnabled = false;
            typedOrOnlineController.ReportRemarkVisible = false;
            typedOrOnlineController.ViewDictationVisible = false;
        }

        public override void LaunchAudioWizard(LaunchAudioWizardEvent ignoreEvent)
        {
            LogEvent(ignoreEvent);
        }
        public override void ViewFullReport(ViewFullReportEvent @event)
        {
            LogEvent(@event);
        }
        public override void ViewBody(ViewBodyEvent @event)
        {
            LogEvent(@event);
        }
        public override void ViewConclusion(ViewConclusionEvent @event)
        {
            LogEvent(@event);
        }
        public override void CycleNext(CycleNextEvent @event)
        {
            LogEvent(@event);
        }
        public override void ChangeFont(ChangeFontEvent @event)
        {
            LogEvent(@event);
        }
    }
}
