// Stand-in for the application server's instant messaging service (InstantMessagingService.asmx), the
// operations of the client's proxy InstantMessagingService: the contact list is the users connected to
// the messaging server; chat messages, patient shares and their answers are relayed to the recipient's
// receivers, and a heartbeat comes back to the station that sent it, all through the messaging server.
using System.Collections.Generic;
using System.Linq;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Messaging.Common;
using ZenlaDex.Messaging.PacsClient;
using ZenlaDex.Pacs.Data;

namespace AppServer
{
	public class InstantMessagingServiceHandler
	{
		private readonly MessagingServer messaging;
		private readonly MessageFormatter formatter = new MessageFormatter();

		public InstantMessagingServiceHandler(MessagingServer messaging)
		{
			this.messaging = messaging;
		}

		public List<MessagingUser> GetMessagingUsers()
		{
			return messaging.Connections.Select(c => c.User).ToList();
		}

		public void ChangeStatus(string stationIdentifier, MessagingStatus status)
		{
			MessagingUser user = Sender(stationIdentifier, status);
			if (user != null)
				messaging.Publish(new InstantMessagingUserUpdateMessage(formatter, user));
		}

		public void SendSimpleTextMessage(string stationIdentifier, MessagingUser recipient, string message, MessagingStatus senderStatus)
		{
			messaging.SendTo(recipient, new SimpleTextMessage(formatter, Sender(stationIdentifier, senderStatus), message));
		}

		public void SendSharePatientTextMessage(string stationIdentifier, MessagingUser recipient, GlobalStudyId gsid, GlobalFolderId gfid, string snapshot, string message, MessagingStatus senderStatus)
		{
			messaging.SendTo(recipient, new SharePatientTextMessage(formatter, Sender(stationIdentifier, senderStatus), gsid, gfid, snapshot, message));
		}

		public void DeclineShareRequest(string stationIdentifier, MessagingUser recipient, GlobalStudyId gsid, string message)
		{
			messaging.SendTo(recipient, new SharePatientDeclinedMessage(formatter, Sender(stationIdentifier, null), gsid, message));
		}

		public void AcceptShareRequest(string stationIdentifier, MessagingUser recipient, GlobalStudyId gsid, string message)
		{
			messaging.SendTo(recipient, new SharePatientAcceptedMessage(formatter, Sender(stationIdentifier, null), gsid, message));
		}

		/// <summary>
		/// The heartbeat comes back with the id the client sent, to the receivers of its station (all receivers
		/// when the station names none: a client that checks its heartbeat ignores the ids of others). A client sends
		/// it as soon as it starts its receiver, which connects on a thread of its own: the answer waits (up to 5 s)
		/// for a receiver to be there.
		/// </summary>
		public void SendHeartbeat(string stationIdentifier, string messageGuid)
		{
			for (int waited = 0; messaging.Connections.Count == 0 && waited < 5000; waited += 50)
				System.Threading.Thread.Sleep(50);
			var connections = messaging.Connections.Where(c => c.Request.StationIdentifier == stationIdentifier).ToList();
			messaging.Send(connections.Count > 0 ? connections : messaging.Connections, new HeartbeatMessage { MessageId = messageGuid });
		}

		/// <summary>
		/// The connected user of the sending station, with the status it sends; null when it is not connected.
		/// </summary>
		private MessagingUser Sender(string stationIdentifier, MessagingStatus? status)
		{
			MessagingUser user = messaging.Connections.Where(c => c.Request.StationIdentifier == stationIdentifier).Select(c => c.User).FirstOrDefault();
			if (user != null && status.HasValue)
				user.Status = status.Value;
			return user;
		}
	}
}
