using System;
using ZenlaDex.Messaging.Common;

namespace ZenlaDex.MessengerUI
{
    /// <summary>
    /// The user changed his messaging state (online, busy, offline...).
    /// </summary>
    public class MessengerStateChangedArgs : EventArgs
    {
        public MessengerStateChangedArgs(MessagingStatus state)
        {
            State = state;
        }

        public MessagingStatus State { get; private set; }
    }
}
