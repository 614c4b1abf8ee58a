using log4net;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    public class ViewPriorState : AbstractViewOriginalReportTabOrPriorState, ISuspendable, IDictatable, INewOrEditable
    {
        public ViewPriorState(AbstractContext context) : base(context) { }


        /// <summary>
        /// Records where to return to, but only when arriving from outside the original-report or
        /// prior views.
        /// </summary>
        public override void Enter()
        {
            //this state is only re-used when the use selected a drop down box from document list when
            //viewing orig/prior, otherwise "EmbeddedReportingController.DisplayPrior" will 
            //always create a new state
            if (!(PreviousState is AbstractViewOriginalReportTabOrPriorState))
            {
                // Switching between original and prior views keeps the first outer state, so
                // leaving these views goes back there and not to another prior.
                DeepHistoryState = PreviousState;
            }

            base.Enter();
        }

        /// <summary>Another study of the patient shown while dictating: its report (or dictation) shown as a prior.</summary>
        public override void DisplayStudy(DisplayStudyEvent @event)
        {
            LogEvent(@event);
            TypedOrOnlineController.SetPriorStudyDataOnModel(@event);
            if (ReportingModel.PriorReport != null)
                Controllers.ControllerRegistry.Instance.ReportDisplayController.DisplayPriorReportFromModel(false);
            else if (ReportingModel.PriorDictation != null)
                Controllers.ControllerRegistry.Instance.ReportDisplayController.DisplayPriorDictationFromModel();
        }

    }
}
