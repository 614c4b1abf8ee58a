// Stand-in application server: its messaging part, the messaging server (tcp) and the instant messaging
// service on it. The server's other handlers send what their data changes cause through the messaging server
// of their server (for example Messaging.Of(server).Publish(new StudyStatusChangedMessage(...))).
using System.Runtime.CompilerServices;
using ZenlaDex.Messaging.Server.WebServices.Proxy;

namespace AppServer
{
	public static class Messaging
	{
		private static readonly ConditionalWeakTable<SoapServer, MessagingServer> servers = new ConditionalWeakTable<SoapServer, MessagingServer>();

		/// <summary>
		/// Creates the server's messaging server, its connections authenticated by the tickets login hands out,
		/// and answers the instant messaging service with it. It listens once started (MessagingServer.Start).
		/// </summary>
		public static MessagingServer Register(SoapServer server, LoginServiceHandler login)
		{
			var messaging = new MessagingServer { UserOfTicket = login.UserOfTicket };
			servers.Add(server, messaging);
			server.Register("InstantMessagingService", typeof(InstantMessagingService), new InstantMessagingServiceHandler(messaging));
			return messaging;
		}

		/// <summary>
		/// The messaging server of a server that CreateServer made.
		/// </summary>
		public static MessagingServer Of(SoapServer server)
		{
			MessagingServer messaging;
			return servers.TryGetValue(server, out messaging) ? messaging : null;
		}
	}
}
