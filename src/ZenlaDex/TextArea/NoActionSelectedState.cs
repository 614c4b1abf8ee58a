/*
 * Handles dialog events while no action is chosen: OK is only logged, Cancel goes to the
 * controller, and a radio-button selection moves the shared context on. Selecting one of the five
 * report actions leads to the SetAsDefaultAllowedState flyweight, unless the embedded reporting
 * context is in NewInlineAddendumOnOnlineEnabledStationState. Any other selection leads to the
 * ActionSelectedState flyweight.
 */
using System;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;

namespace ZenlaDex.TextArea
{
    class NoActionSelectedState : FinishReportingDialogState
    {
        public NoActionSelectedState(FinishReportingDialogContext context)
            : base(context)
        {
            // Runs each time an instance is constructed, not on Enter.
            Context.FinishReportingDialogController.ManageCheckBoxes(false);
        }

        public override void Enter()
        {
            Context.FinishReportingDialogController.EnterNoActionSelectedState();
        }

        public override void Ok(OkEvent @event)
        {
            // OK does nothing here beyond the log entry, since no action has been chosen yet.
            LogEvent(@event);           
        }

        public override void Select(SelectArgument @event)
        {
            LogEvent(@event);
            SelectedRadioButton radioButton = 
                Context.FinishReportingDialogController.SelectAction(@event.Sender, @event.EventArgs, @event.IsChecked, @event.IsEnabled);

            switch (radioButton)
            {
                    case SelectedRadioButton.radioButtonValidateReport:
                    case SelectedRadioButton.radioButtonPartiallyValidateReport:
                    case SelectedRadioButton.radioButtonFullyValidateReport:
                    case SelectedRadioButton.radioButtonSubmitReport:
                    case SelectedRadioButton.radioButtonSaveReport:
                    // Inside the inline-addendum state the switch breaks out to
                    // ActionSelectedState instead.
                    if(!(EmbeddedReportingContext.Instance.CurrentState is NewInlineAddendumOnOnlineEnabledStationState))
                    {
                        Context.CurrentState = FlyweightStateFactory<SetAsDefaultAllowedState>.GetFlyweight(Context);
                        return;                        
                    }
                    break;
            }

            Context.CurrentState = FlyweightStateFactory<ActionSelectedState>.GetFlyweight(Context);
        }

        public override void Cancel(CancelEvent @event)
        {
            LogEvent(@event);
            Context.FinishReportingDialogController.ButtonCancelOnClick(@event.Sender, @event.EventArgs);
        }
    }
}
