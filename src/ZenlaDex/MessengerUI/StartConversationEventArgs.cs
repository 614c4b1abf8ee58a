using System;
using ZenlaDex.Messaging.Common;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.MessengerUI
{
    /// <summary>
    /// A conversation with a user starts (about a study, when one is in context).
    /// </summary>
    public class StartConversationEventArgs : EventArgs, IConversationEventArgs
    {
        public StartConversationEventArgs(PacsStudy study, MessagingUser user)
        {
            Study = study;
            User = user;
        }

        public PacsStudy Study { get; set; }
        public MessagingUser User { get; set; }
    }
}
