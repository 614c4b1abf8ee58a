/*
 * Holds an event that arrived during a stopping phase and replays it when the idle event comes in.
 * On that event it makes PreviousState current again, then looks on that state for a public method
 * taking exactly one parameter of the held event's runtime type and invokes it with the event. If
 * there is no such method the event is dropped, and in both cases it is cleared.
 */
using System;
using System.Linq;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    public class EventPendingWhilePhilipsIsStoppingState : AbstractApplicationState
    {
        // fields:
        private AbstractApplicationEvent pendingEvent;

        // properties:
        [System.Diagnostics.DebuggerHidden]
        public EmbeddedReportingContext Context
        { get { return (EmbeddedReportingContext)this.abstractContext; } }


        // constructors:
        public EventPendingWhilePhilipsIsStoppingState(AbstractApplicationEvent pendingEvent, AbstractContext context)
            : base(context)
        {
            this.pendingEvent = pendingEvent;
        }


        // methods:
        public override void PhilipsIdle(PhilipsIdleEvent @event)
        {
            base.LogEvent(@event);
            AbstractApplicationState.CurrentState = this.PreviousState;
            if (this.pendingEvent != null)
            {
                // A handler whose parameter is a base type does not match; if several methods
                // match, the one invoked is whichever GetMethods lists first.
                var pendingMethods = from methodInfo in AbstractApplicationState.CurrentState.GetType().GetMethods()
                                     where methodInfo.GetParameters().Count() == 1
                                     && methodInfo.GetParameters().First().ParameterType == pendingEvent.GetType()
                                     select methodInfo;

                if (pendingMethods.Count() > 0)
                {
                    pendingMethods.First().Invoke(AbstractApplicationState.CurrentState, new object[] { this.pendingEvent });
                    pendingEvent = null;
                }
                else
                {
                    pendingEvent = null;
                }
            }
        }
    }
}
