/*
 * Read-only state for the remark window. Entering disables the new-report control. Ok, Cancel and
 * ToggleVisible each just hide the window. Because typing and adding are not overridden here, the
 * edit paths of the other states are not reached from this one.
 */
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;

namespace ZenlaDex.TextArea.ReportRemark
{
    internal class ValidatedReportRemarkState : ViewVisibleState
    {
        public ValidatedReportRemarkState(ReportRemarkContext context) : base(context)
        {
        }

        public override void Enter()
        {
            // The invisible state sets this back to true when the window is hidden.
            Context.ReportRemarkView.NewReportEnabled = false;
        }

        public override void Ok(OkEvent @event)
        {
            LogEvent(@event);
            Context.CurrentState = FlyweightStateFactory<ViewInvisibleState>.GetFlyweight(Context);
        }

        public override void Cancel(CancelEvent @event)
        {
            LogEvent(@event);
            Context.CurrentState = FlyweightStateFactory<ViewInvisibleState>.GetFlyweight(Context);
        }

        public override void ToggleVisible(ToggleVisibleArgument @event)
        {
            LogEvent(@event);
            Context.CurrentState = FlyweightStateFactory<ViewInvisibleState>.GetFlyweight(Context);
        }
    }
}
