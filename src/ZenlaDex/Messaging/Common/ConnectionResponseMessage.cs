/*
 * Reply to a connection request: a success flag and a text, both settable after construction.
 */
namespace ZenlaDex.Messaging.Common
{
	using System;

	[Serializable]
	public class ConnectionResponseMessage
	{
		/// <summary>
		/// Defaults of false and an empty text mean a response built with the parameterless
		/// constructor reads as a refused connection.
		/// </summary>
		private bool m_connectedSuccessfully = false;
		private string m_message = string.Empty;

		public ConnectionResponseMessage()
		{
		}

		public ConnectionResponseMessage(bool connectedSuccessfully, string message)
		{
			m_connectedSuccessfully = connectedSuccessfully;
			m_message = message;
		}

		public bool ConnectedSuccessfully
		{
			get { return m_connectedSuccessfully; }
			set { m_connectedSuccessfully = value; }
		}

		public string Message
		{
			get { return m_message; }
			set { m_message = value; }
		}
	}

}
