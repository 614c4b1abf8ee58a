/*
 * Exception for an event the state machine cannot process; Message is overridden to return that
 * fixed text.
 */
using System;
using System.Diagnostics;

namespace ZenlaDex.TextArea.EmbeddedReporting.Infrastructure
{
    [DebuggerStepThrough]
    public class StateCanNotHandleEventException : ApplicationException
    {
        public override string Message
        {
            get
            {
                return "Statemachine can not process this event";
            }
        }
    }
}
