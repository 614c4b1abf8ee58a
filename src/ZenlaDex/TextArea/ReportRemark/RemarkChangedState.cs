/*
 * Remark window state after text has been added to the remark. Entering disables the add button
 * and asks the controller to persist the remark at once. Ok persists again and hides the window.
 * CancelReport restores the previous remark before hiding. Further typing moves to
 * InEditRemarkChangedState, which inherits this Ok behaviour.
 */
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;

namespace ZenlaDex.TextArea.ReportRemark
{
    internal class RemarkChangedState : ViewVisibleState
    {
        public RemarkChangedState(ReportRemarkContext context) : base(context)
        {
        }

        public override void Enter()
        {
            Context.ReportRemarkView.EnableAdd = false;
            Context.ReportRemarkController.PersistRemark();
        }

        public override void Ok(OkEvent @event)
        {
            LogEvent(@event);
            // This persists a second time even though Enter already did so, which also covers the
            // subclass after it adds text in its own Ok.
            Context.ReportRemarkController.PersistRemark();
            Context.CurrentState = FlyweightStateFactory<ViewInvisibleState>.GetFlyweight(Context);
        }

        public override void CancelReport(CancelReportEvent @event)
        {
            LogEvent(@event);
            // CancelReport rolls back the added text, unlike Cancel, which this class does not
            // override.
            Context.ReportRemarkModel.RestorePreviousRemark();
            Context.CurrentState = FlyweightStateFactory<ViewInvisibleState>.GetFlyweight(Context);
        }

        public override void ToggleVisible(ToggleVisibleArgument @event)
        {
            LogEvent(@event);
            // When the window is already visible, a toggle brings it to the front instead of
            // hiding it.
            Context.ReportRemarkView.Focus();
        }

        public override void NewRemarkChanged(NewRemarkChangedArgument @event)
        {
            LogEvent(@event);
            Context.CurrentState = FlyweightStateFactory<InEditRemarkChangedState>.GetFlyweight(Context);
        }
    }
}
