using System;
using ZenlaDex.Messaging.Common;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.MessengerUI
{
    /// <summary>
    /// The user declines a study another user shared (or sharing it failed), with the reason.
    /// </summary>
    public class DeclineShareRequestEventArgs : EventArgs, IConversationEventArgs
    {
        public DeclineShareRequestEventArgs(PacsStudy study, MessagingUser user, string message)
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
