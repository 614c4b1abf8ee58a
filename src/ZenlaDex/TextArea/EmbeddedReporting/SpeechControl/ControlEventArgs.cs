/*
 * Event data carrying one ControlAction, set once by the constructor and exposed read-only through
 * the Action property.
 */
using System;
using Interactive;

namespace ZenlaDex.TextArea.EmbeddedReporting.SpeechControl
{
    public class ControlEventArgs : EventArgs
    {
        ControlAction myControlAction;
        public ControlEventArgs(ControlAction action)
        {
            this.myControlAction = action;
            
        }
        public ControlAction Action
        {
            get { return myControlAction; }
        }
    }
}
