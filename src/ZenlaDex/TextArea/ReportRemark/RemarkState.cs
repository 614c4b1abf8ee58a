/*
 * Remark window state for a report that already has a remark and no pending edit. Ok and Cancel
 * hide the window without touching the model. Typing moves to RemarkInEditState. Unlike
 * NoRemarkState, ToggleVisible is not overridden here.
 */
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;

namespace ZenlaDex.TextArea.ReportRemark
{
    internal class RemarkState : ViewVisibleState
    {
        public RemarkState(ReportRemarkContext context) : base(context)
        {
        }

        /// <summary>
        /// Left empty so entering this state does not rerun ViewVisibleState.Enter and its
        /// sub-state selection.
        /// </summary>
        public override void Enter()
        {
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

        public override void NewRemarkChanged(NewRemarkChangedArgument @event)
        {
            LogEvent(@event);
            Context.CurrentState = FlyweightStateFactory<RemarkInEditState>.GetFlyweight(Context);
        }
    }
}
