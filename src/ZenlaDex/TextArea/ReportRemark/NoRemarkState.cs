/*
 * Remark window state for a report that has no remark yet. Ok, Cancel and ToggleVisible all hide
 * the window without touching the model. The first typing event moves to RemarkInEditState, where
 * the text can be added.
 */
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;

namespace ZenlaDex.TextArea.ReportRemark
{
    internal class NoRemarkState : ViewVisibleState
    {
        public NoRemarkState(ReportRemarkContext context) : base(context)
        {
        }

        /// <summary>
        /// Left empty on purpose: without this override, entry would rerun ViewVisibleState.Enter,
        /// which picks a sub-state and shows the window again.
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

        public override void ToggleVisible(ToggleVisibleArgument @event)
        {
            LogEvent(@event);
            Context.CurrentState = FlyweightStateFactory<ViewInvisibleState>.GetFlyweight(Context);
        }

        public override void NewRemarkChanged(NewRemarkChangedArgument @event)
        {
            LogEvent(@event);
            // From here on, Add and Ok can commit the typed text, and Cancel discards it.
            Context.CurrentState = FlyweightStateFactory<RemarkInEditState>.GetFlyweight(Context);
        }
    }
}
