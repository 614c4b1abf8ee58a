/*
 * Extends ActionSelectedState with the set-as-default button; OK, Cancel and Select behave as in
 * the parent. A set-as-default click is passed to the controller, and then the context returns to
 * the ActionSelectedState flyweight.
 */
using System;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;

namespace ZenlaDex.TextArea
{
    class SetAsDefaultAllowedState : ActionSelectedState
    {
        public SetAsDefaultAllowedState(FinishReportingDialogContext context)
            : base(context)
        {
        }

        public override void Enter()
        {
            Context.FinishReportingDialogController.EnterSetAsDefaultAllowedState();
        }

        public override void SetAsDefault(SetAsDefaultEvent @event)
        {
            LogEvent(@event);
            Context.FinishReportingDialogController.ButtonSetAsDefaultOnClick(@event.Sender, @event.EventArgs);
            Context.CurrentState = FlyweightStateFactory<ActionSelectedState>.GetFlyweight(Context);
        }
    }
}
