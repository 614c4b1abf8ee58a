/*
 * Remark window state while typed text has not yet been added. Cancel drops the pending text and
 * hides the window. Add commits the text and moves to RemarkChangedState, which persists it on
 * entry. Ok commits, persists and hides in one step. A toggle only focuses the window, and further
 * typing stays in this state.
 */
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;

namespace ZenlaDex.TextArea.ReportRemark
{
    internal class RemarkInEditState : ViewVisibleState
    {
        public RemarkInEditState(ReportRemarkContext context) : base(context)
        {
        }

        public override void Enter()
        {
            Context.ReportRemarkView.EnableAdd = true;
        }

        public override void Cancel(CancelEvent @event)
        {
            LogEvent(@event);
            // Clearing the model's pending text means nothing typed survives a cancel. The view's
            // own text box is cleared by ViewInvisibleState.Enter.
            Context.ReportRemarkModel.NewRemark = null;
            Context.CurrentState = FlyweightStateFactory<ViewInvisibleState>.GetFlyweight(Context);
        }

        public override void ToggleVisible(ToggleVisibleArgument @event)
        {
            LogEvent(@event);
            Context.ReportRemarkView.Focus();
        }

        /// <summary>
        /// More typing (and the box emptied when the text is added) keeps the state.
        /// </summary>
        public override void NewRemarkChanged(NewRemarkChangedArgument @event)
        {
            LogEvent(@event);
        }

        public override void AddRemark(AddRemarkArgument @event)
        {
            LogEvent(@event);
            // The text is read from the view at the moment of the event, so the most recent typing
            // is what gets added.
            Context.ReportRemarkModel.NewRemark = Context.ReportRemarkView.NewRemark;
            Context.ReportRemarkModel.AddNewRemarkToRemark();
            Context.CurrentState = FlyweightStateFactory<RemarkChangedState>.GetFlyweight(Context);
        }

        public override void Ok(OkEvent @event)
        {
            LogEvent(@event);
            Context.ReportRemarkModel.NewRemark = Context.ReportRemarkView.NewRemark;
            Context.ReportRemarkModel.AddNewRemarkToRemark();
            // Ok persists here directly because it goes straight to the invisible state and skips
            // RemarkChangedState, which would otherwise persist on entry.
            Context.ReportRemarkController.PersistRemark();
            Context.CurrentState = FlyweightStateFactory<ViewInvisibleState>.GetFlyweight(Context);
        }
    }
}
