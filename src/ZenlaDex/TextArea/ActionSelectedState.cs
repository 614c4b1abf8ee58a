/*
 * Handles dialog events once an action is chosen, passing OK and Cancel clicks straight to the
 * shared controller and re-evaluating each radio-button selection. Selecting one of the five
 * report actions moves the shared context to the SetAsDefaultAllowedState flyweight, unless the
 * embedded reporting context is in NewInlineAddendumOnOnlineEnabledStationState. Every other
 * outcome keeps the context on the ActionSelectedState flyweight.
 */
using System;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;

namespace ZenlaDex.TextArea
{
    class ActionSelectedState : FinishReportingDialogState
    {
        public ActionSelectedState(FinishReportingDialogContext context)
            : base(context)
        {
        }

        public override void Enter()
        {
            Context.FinishReportingDialogController.EnterActionSelectedState();
        }

        public override void Ok(OkEvent @event)
        {
            LogEvent(@event);
            Context.FinishReportingDialogController.ButtonOkOnClick(@event.Sender, @event.EventArgs);
        }

        public override void Cancel(CancelEvent @event)
        {
            LogEvent(@event);
            Context.FinishReportingDialogController.ButtonCancelOnClick(@event.Sender, @event.EventArgs);
        }

        public override void Select(SelectArgument @event)
        {
            LogEvent(@event);
            // The controller applies the click and reports which radio button ends up selected,
            // and that value alone picks the next state.
            SelectedRadioButton radioButton = 
                Context.FinishReportingDialogController.SelectAction(@event.Sender, @event.EventArgs, @event.IsChecked, @event.IsEnabled);

            switch (radioButton)
            {
                    case SelectedRadioButton.radioButtonValidateReport:
                    case SelectedRadioButton.radioButtonPartiallyValidateReport:
                    case SelectedRadioButton.radioButtonFullyValidateReport:
                    case SelectedRadioButton.radioButtonSubmitReport:
                    case SelectedRadioButton.radioButtonSaveReport:
                    // In the inline-addendum state the break falls through to ActionSelectedState,
                    // so setting a default is not offered there.
                    if(!(EmbeddedReportingContext.Instance.CurrentState is NewInlineAddendumOnOnlineEnabledStationState))
                    {
                        Context.CurrentState = FlyweightStateFactory<SetAsDefaultAllowedState>.GetFlyweight(Context);                        
                        return;
                    }            
                    break;
            }

            Context.CurrentState = FlyweightStateFactory<ActionSelectedState>.GetFlyweight(Context);
        }
    }
}
