/*
 * Declares two contracts: one is notified before and after a switch between application states,
 * and one exposes a settable untyped Value.
 */
using System; 

namespace ZenlaDex.TextArea.EmbeddedReporting.Infrastructure
{
    public interface TransitionInterceptor
    {
        void OnBeforeStateTransition(ReportStates.AbstractApplicationState currentState, ReportStates.AbstractApplicationState nextState);        
        void OnAfterStateTransition(ReportStates.AbstractApplicationState nextState);
    }

    internal interface LazyInitialisable
    {
        Object Value { get; set; }
    }
}
