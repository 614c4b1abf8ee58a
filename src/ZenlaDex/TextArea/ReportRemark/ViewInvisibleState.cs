/*
 * State with the remark window hidden. Entering restores the new-report control, asks the view to
 * clear its pending text, activates the application form and then hides the remark window. The
 * only transition here is ToggleVisible, which goes to ViewVisibleState. That state's Enter then
 * picks the right visible sub-state.
 */
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.Views;

namespace ZenlaDex.TextArea.ReportRemark
{
    internal class ViewInvisibleState : AbstractApplicationState
    {
        public ViewInvisibleState(ReportRemarkContext context) : base(context)
        {
        }

        public ReportRemarkContext Context
        {
            // The cast holds because the constructor only accepts a ReportRemarkContext.
            get { return (ReportRemarkContext)abstractContext; }
        }

        public override void Enter()
        {
            Context.ReportRemarkView.NewReportEnabled = true;
            Context.ReportRemarkView.ClearNewRemark = true;
            ViewRegistry.Instance.ApplicationForm.Activate();
            Context.ReportRemarkView.Visible = false;
        }

        public override void ToggleVisible(ToggleVisibleArgument @event)
        {
            LogEvent(@event);
            // ViewVisibleState is the entry point. Its Enter decides between the read-only,
            // existing-remark and no-remark states.
            Context.CurrentState = FlyweightStateFactory<ViewVisibleState>.GetFlyweight(Context);
        }
    }
}
