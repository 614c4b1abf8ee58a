/*
 * Carries the study and user of a conversation that ends. Both properties can be set after
 * construction, and the constructor checks neither value for null.
 */
using System;
using ZenlaDex.Messaging.Common;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.MessengerUI
{
    /// <summary>
    /// A conversation with a user ends.
    /// </summary>
    public class EndConversationEventArgs : EventArgs, IConversationEventArgs
    {
        public EndConversationEventArgs(PacsStudy study, MessagingUser user)
        {
            Study = study;
            User = user;
        }

        public PacsStudy Study { get; set; }
        public MessagingUser User { get; set; }
    }
}
