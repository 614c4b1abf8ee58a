/*
 * Handles edits typed after the remark has already changed in this session. Entering re-enables
 * the add button. Adding folds the typed text into the remark and returns to RemarkChangedState.
 * Ok also folds it in, then defers to the parent class to persist and hide the window.
 */
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;

namespace ZenlaDex.TextArea.ReportRemark
{
    internal class InEditRemarkChangedState : RemarkChangedState
    {
        public InEditRemarkChangedState(ReportRemarkContext context) : base(context)
        {
        }

        /// <summary>
        /// Overrides the parent's Enter, so entering this state neither disables the add button nor
        /// persists the remark.
        /// </summary>
        public override void Enter()
        {
            Context.ReportRemarkView.EnableAdd = true;
        }

        public override void Ok(OkEvent @event)
        {
            LogEvent(@event);
            Context.ReportRemarkModel.NewRemark = Context.ReportRemarkView.NewRemark;
            Context.ReportRemarkModel.AddNewRemarkToRemark();
            // The parent's Ok persists the remark that now includes the new text, then switches to
            // the invisible state.
            base.Ok(@event);
        }

        public override void AddRemark(AddRemarkArgument @event)
        {
            LogEvent(@event);
            Context.ReportRemarkModel.NewRemark = Context.ReportRemarkView.NewRemark;
            Context.ReportRemarkModel.AddNewRemarkToRemark();
            Context.CurrentState = FlyweightStateFactory<RemarkChangedState>.GetFlyweight(Context);
        }
    }
}
