/*
 * Base and dispatcher for every visible remark window state. Its Enter disables adding and selects
 * a concrete sub-state from the model. It then shows the window owned by the application form.
 * Each sub-state shown overrides Enter, so the selection and showing run only when this class
 * itself is entered. Sub-states use the typed Context to reach the view, model and controller.
 */
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.Views;

namespace ZenlaDex.TextArea.ReportRemark
{
    internal class ViewVisibleState : AbstractApplicationState
    {
        public ViewVisibleState(ReportRemarkContext context) : base(context)
        {
        }

        public ReportRemarkContext Context
        {
            get { return (ReportRemarkContext)abstractContext; }
        }

        public override void Enter()
        {
            Context.ReportRemarkView.EnableAdd = false;
            // The checks are ordered. A read-only model wins even if it has a remark, so a
            // validated report with a remark goes to ValidatedReportRemarkState, not RemarkState.
            if (Context.ReportRemarkModel.ReadOnly)
            {
                Context.CurrentState = FlyweightStateFactory<ValidatedReportRemarkState>.GetFlyweight(Context);
            }
            else if (Context.ReportRemarkModel.HasRemark())
            {
                Context.CurrentState = FlyweightStateFactory<RemarkState>.GetFlyweight(Context);
            }
            else
            {
                Context.CurrentState = FlyweightStateFactory<NoRemarkState>.GetFlyweight(Context);
            }

            //Form is parent form, remark window child form

            if (!Context.ReportRemarkView.AlreadyShown)
            {
                // The flag is set before Show, so the first showing takes this branch only once.
                Context.ReportRemarkView.AlreadyShown = true;
                Context.ReportRemarkView.Show(ViewRegistry.Instance.ApplicationForm);
            }
            else
            {
                // On later entries the window is shown again only if it is not currently displayed
                // modally.
                if (!Context.ReportRemarkView.IsShownModal)
                {
                    Context.ReportRemarkView.Show(ViewRegistry.Instance.ApplicationForm);
                }
            }
        }
    }
}
