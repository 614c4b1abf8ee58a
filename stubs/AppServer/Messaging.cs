// Stand-in application server: its messaging part, the messaging server (tcp) and the instant messaging
// service on it. The server's other handlers send what their data changes cause through Messaging.Server
// (for example Messaging.Server.Publish(new StudyStatusChangedMessage(...))).
using System.Net;
using ZenlaDex.Messaging.Server.WebServices.Proxy;

namespace AppServer
{
	public static class Messaging
	{
		/// <summary>
		/// The messaging server of the last server created; it listens once started.
		/// </summary>
		public static MessagingServer Server { get; private set; }

		/// <summary>
		/// Creates the messaging server, its connections authenticated by the tickets login hands out, and
		/// answers the instant messaging service with it.
		/// </summary>
		public static void Register(SoapServer server, LoginServiceHandler login)
		{
			Server = new MessagingServer { UserOfTicket = login.UserOfTicket };
			server.Register("InstantMessagingService", typeof(InstantMessagingService), new InstantMessagingServiceHandler(Server));
		}

		public static void Start(IPAddress address, int port)
		{
			Server.Start(address, port);
		}
	}
}
