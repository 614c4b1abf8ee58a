/*
 * Starting state of embedded reporting, which the life-cycle controller's ShutDown also restores.
 * It overrides only StartInitialisation, which logs the event and switches to the shared
 * InitialisingState instance from the flyweight factory.
 */
using ZenlaDex.TextArea.EmbeddedReporting;
using ZenlaDex.TextArea.EmbeddedReporting.Automation;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.Views;
using log4net;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    public class UnInitializedState : AbstractApplicationState, ILogable
    {
        public UnInitializedState(AbstractContext context) : base(context) { }

        public EmbeddedReportingContext Context
        {
            get { return (EmbeddedReportingContext)abstractContext; }
        }

        public override void StartInitialisation(InitialisedStartEvent @event)
        {
            LogEvent(@event);
		    CurrentState = FlyweightStateFactory<InitialisingState>.GetFlyweight(Context);
        }

     }
}
