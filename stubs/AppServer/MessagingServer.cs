// Stand-in for the application server's messaging server: the tcp service the client's messaging receiver
// (PacsMessageReceiver, tcp://host:port) connects to. It speaks the client's own protocol with the
// client's own classes: a ConnectionRequestMessage comes in and a ConnectionResponseMessage goes back, both
// written with MessageFormatter; then the server writes MessageDTOs (what its data changes cause, the heartbeat,
// relayed instant messages) to every receiver, and relays what publisher connections write.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ZenlaDex.Messaging.Common;
using ZenlaDex.Messaging.PacsClient;

namespace AppServer
{
	public class MessagingServer
	{
		/// <summary>
		/// One client connection after its handshake.
		/// </summary>
		public class Connection
		{
			public TcpClient Client;
			public MessagingStream Stream;
			public ConnectionRequestMessage Request;
			public MessagingUser User;
		}

		private TcpListener listener;
		private readonly List<Connection> connections = new List<Connection>();
		private readonly MessageFormatter formatter = new MessageFormatter();
		private Timer heartbeat;

		/// <summary>
		/// The user id of an authentication ticket, or null when no session has it (the connection is refused).
		/// </summary>
		public Func<string, string> UserOfTicket { get; set; }

		/// <summary>
		/// Time between two heartbeats sent to every receiver, so that a quiet link stays alive.
		/// </summary>
		public TimeSpan HeartbeatInterval { get; set; }

		public MessagingServer()
		{
			HeartbeatInterval = TimeSpan.FromMinutes(1);
		}

		public int Port
		{
			get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
		}

		/// <summary>
		/// Listens on the address and port (0: a free port, see Port) and starts the heartbeat.
		/// </summary>
		public void Start(IPAddress address, int port)
		{
			listener = new TcpListener(address, port);
			listener.Start();
			new Thread(Listen) { IsBackground = true, Name = "MessagingServer" }.Start();
			heartbeat = new Timer(state => Publish(new HeartbeatMessage()), null, HeartbeatInterval, HeartbeatInterval);
		}

		public void Stop()
		{
			heartbeat.Dispose();
			listener.Stop();
			DropConnections();
		}

		/// <summary>
		/// Closes every client connection (the clients see a dropped connection).
		/// </summary>
		public void DropConnections()
		{
			foreach (Connection connection in Connections)
				Close(connection);
		}

		/// <summary>
		/// The receiver connections open now.
		/// </summary>
		public List<Connection> Connections
		{
			get
			{
				lock (connections)
					return connections.ToList();
			}
		}

		/// <summary>
		/// Sends the message to every receiver.
		/// </summary>
		public void Publish(AbstractMessage message)
		{
			Send(Connections, message);
		}

		/// <summary>
		/// Sends the message to the receivers of a user (by user id) or of a station.
		/// </summary>
		public void SendTo(MessagingUser recipient, AbstractMessage message)
		{
			Send(Connections.Where(c => (recipient.StationId != null && c.Request.StationIdentifier == recipient.StationId) ||
				(recipient.StationId == null && string.Equals(c.User.UserId, recipient.UserId, StringComparison.OrdinalIgnoreCase))), message);
		}

		public void Send(IEnumerable<Connection> receivers, AbstractMessage message)
		{
			var dto = new MessageDTO();
			message.WriteTo(dto);
			foreach (Connection connection in receivers)
				Write(connection, dto);
		}

		private void Listen()
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = listener.AcceptTcpClient();
				}
				catch (Exception)
				{
					// Stopped.
					return;
				}
				new Thread(() => Serve(client)) { IsBackground = true, Name = "MessagingConnection" }.Start();
			}
		}

		private void Serve(TcpClient client)
		{
			var connection = new Connection { Client = client, Stream = new MessagingStream(client.GetStream(), formatter) };
			try
			{
				connection.Request = (ConnectionRequestMessage)connection.Stream.Deserialize();
				string userId = UserOfTicket != null ? UserOfTicket(connection.Request.AuthenticationTicket) : connection.Request.AuthenticationTicket;
				bool accepted = userId != null || connection.Request.ConnectionType == ConnectionType.UnauthenticatedReceiver;
				connection.Stream.Serialize(new ConnectionResponseMessage(accepted, accepted ? "Connected" : "Unknown ticket"));
				if (!accepted)
				{
					client.Close();
					return;
				}
				connection.User = new MessagingUser
				{
					UserId = userId,
					Name = userId,
					StationId = connection.Request.StationIdentifier,
					WorkstationName = connection.Request.StationIdentifier,
					Status = connection.Request.MessagingStatus,
					MessagingSessionId = Guid.NewGuid().ToString("N")
				};
				Console.WriteLine("{0:HH:mm:ss} Messaging: {1} {2} on {3}", DateTime.Now, connection.Request.ConnectionType, userId, connection.Request.StationIdentifier);
				if (connection.Request.ConnectionType == ConnectionType.PublisherConnection)
				{
					// A publisher's messages go to the receivers they name, else to all.
					while (true)
					{
						var dto = (MessageDTO)connection.Stream.Deserialize();
						foreach (Connection receiver in Connections.Where(c => (dto.Recipient == null || string.Equals(c.User.UserId, dto.Recipient, StringComparison.OrdinalIgnoreCase)) &&
							(dto.Station == null || c.Request.StationIdentifier == dto.Station)))
							Write(receiver, dto);
					}
				}
				lock (connections)
					connections.Add(connection);
				// A receiver writes nothing more; a read that ends means it went away.
				while (client.GetStream().Read(new byte[1], 0, 1) > 0)
				{
				}
			}
			catch (Exception)
			{
				// The client went away.
			}
			Close(connection);
		}

		private void Write(Connection connection, MessageDTO dto)
		{
			try
			{
				lock (connection)
					connection.Stream.Serialize(dto);
			}
			catch (Exception)
			{
				Close(connection);
			}
		}

		private void Close(Connection connection)
		{
			lock (connections)
				connections.Remove(connection);
			connection.Client.Close();
		}
	}
}
