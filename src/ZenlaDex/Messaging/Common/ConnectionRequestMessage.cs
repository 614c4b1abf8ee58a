/*
 * Holds the values a connection request carries: connection type, authentication ticket, station
 * identifier, messaging status and a test-connection flag, each readable and writable through a
 * property, with serialization allowed by the Serializable attribute.
 */
namespace ZenlaDex.Messaging.Common
{
	using System;

	/// <summary>
	/// First object a client sends on a new connection; the server answers with a
	/// ConnectionResponseMessage.
	/// </summary>
	[Serializable]
	public class ConnectionRequestMessage
	{
		private ConnectionType m_connectionType;
		private string m_authenticationTicket;
		private string m_stationIdentifier;
		/// <summary>
		/// Starts as Available and keeps that value unless the four-argument constructor or the
		/// MessagingStatus setter replaces it.
		/// </summary>
		private MessagingStatus m_messagingStatus = MessagingStatus.Available;
		/// <summary>
		/// No constructor takes this flag, so it stays false unless IsTestConnection is set
		/// afterwards.
		/// </summary>
		private bool m_isTestConnection = false;

		public ConnectionRequestMessage(ConnectionType connectionType, string authenticationTicket, string stationIdentifier)
		{
			m_connectionType = connectionType;
			m_authenticationTicket = authenticationTicket;
			m_stationIdentifier = stationIdentifier;
		}

		/// <summary>
		/// Runs the three-argument constructor first, so the status assigned here overrides the
		/// Available default.
		/// </summary>
		public ConnectionRequestMessage(ConnectionType connectionType, string authenticationTicket, string stationIdentifier, MessagingStatus messagingStatus)
			: this(connectionType, authenticationTicket, stationIdentifier)
		{
			m_messagingStatus = messagingStatus;
		}

		public ConnectionType ConnectionType
		{
			get { return m_connectionType; }
			set { m_connectionType = value; }
		}

		public string AuthenticationTicket
		{
			get { return m_authenticationTicket; }
			set { m_authenticationTicket = value; }
		}

		public string StationIdentifier
		{
			get { return m_stationIdentifier; }
			set { m_stationIdentifier = value; }
		}

		public MessagingStatus MessagingStatus
		{
			get { return m_messagingStatus; }
			set { m_messagingStatus = value; }
		}

		public bool IsTestConnection
		{
			get { return m_isTestConnection; }
			set { m_isTestConnection = value; }
		}
	}
}
