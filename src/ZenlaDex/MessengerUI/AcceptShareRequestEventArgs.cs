using System;
using ZenlaDex.Messaging.Common;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.MessengerUI
{
    /// <summary>
    /// The user accepts a study another user shared, with a message back.
    /// </summary>
    public class AcceptShareRequestEventArgs : EventArgs, IConversationEventArgs
    {
        public AcceptShareRequestEventArgs(PacsStudy study, MessagingUser user, string message)
        {
            Study = study;
            User = user;
            Message = message;
        }

        public PacsStudy Study { get; set; }
        public MessagingUser User { get; set; }
        public string Message { get; set; }
    }
}
