/*
 * State reached once initialisation completes. On DisplayStudy it logs the event, loads the study
 * data into the model, switches to the shared StudyState, and then shows the report remark if the
 * event's report has one.
 */
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using log4net;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    public class InitializedState : AbstractApplicationState, ILogable
    {
        public InitializedState(AbstractContext context) : base(context) { }

        public EmbeddedReportingContext Context
        {
            get { return (EmbeddedReportingContext)abstractContext; }
        }

        public override void DisplayStudy(DisplayStudyEvent @event)
        {
            LogEvent(@event);
            TypedOrOnlineController.SetStudyDataOnModel(@event);
            CurrentState = FlyweightStateFactory<StudyState>.GetFlyweight(Context);
            TypedOrOnlineController.ShowReportRemarkIfRemarkExists(@event.report);
        }
    }
}
