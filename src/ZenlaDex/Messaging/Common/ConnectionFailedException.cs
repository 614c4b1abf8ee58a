using System;

namespace ZenlaDex.Messaging.Common {
	/// <summary>
	/// Thrown when a messaging service cannot connect to, or is refused by, the remote messaging
	/// service; the cause is kept as the inner exception.
	/// </summary>
	public class ConnectionFailedException : Exception {
		public ConnectionFailedException (string message, Exception cause) : base (message, cause) {
		}
	}
}
