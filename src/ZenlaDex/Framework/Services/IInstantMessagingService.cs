/*
 * Returns the users available for instant messaging as a list.
 */
using System.Collections.Generic;
using ZenlaDex.Messaging.Common;

namespace ZenlaDex.Framework.Services
{
    public interface IInstantMessagingService
    {
        List<MessagingUser> GetMessagingUsers();
    }

}
