using System;
using ZenlaDex.Messaging.Common;

namespace ZenlaDex.MessengerUI
{
    /// <summary>
    /// A text message to send to (or received from) a user.
    /// </summary>
    public class SendMessageEventArgs : EventArgs
    {
        public SendMessageEventArgs(MessagingUser user, string message)
        {
            User = user;
            Message = message;
        }

        public MessagingUser User { get; set; }
        public string Message { get; set; }
    }
}
