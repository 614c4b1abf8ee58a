using System;
using System.Collections.Generic;
using ZenlaDex.Messaging.Common;

namespace ZenlaDex.MessengerUI
{
    /// <summary>
    /// The users that are online for messaging have been loaded.
    /// </summary>
    public class MessagingUsersLoadedEventArgs : EventArgs
    {
        public MessagingUsersLoadedEventArgs(List<MessagingUser> users)
        {
            Users = users;
        }

        public List<MessagingUser> Users { get; private set; }
    }
}
