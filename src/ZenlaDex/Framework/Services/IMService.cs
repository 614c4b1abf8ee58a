/*
 * Sets up the instant messaging proxy with the default login session and the configured
 * "InstantMessagingService" URL. It exposes GetMessagingUsers through an explicit
 * IInstantMessagingService implementation.
 */
using System.Collections.Generic;

namespace ZenlaDex.Framework.Services
{
	public class IMService : ZenlaDex.Messaging.Server.WebServices.Proxy.InstantMessagingService, IInstantMessagingService
	{
		public IMService():base(LoginSessionManager.GetDefaultSession())
		{
			this.Url = ZenlaDex.Pacs.Framework.ApplicationConfiguration.GetServiceUri("InstantMessagingService").ToString();
		}

        List<ZenlaDex.Messaging.Common.MessagingUser> IInstantMessagingService.GetMessagingUsers()
        {
            return this.GetMessagingUsers();
        }
	}
}
