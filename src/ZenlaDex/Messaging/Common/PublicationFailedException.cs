/*
 * Signals a failed publication; constructors take nothing, a message, or a message plus its
 * underlying cause.
 */
using System;

namespace ZenlaDex.Messaging.Common {
	public class PublicationFailedException : Exception {
		public PublicationFailedException () {
		}

		public PublicationFailedException (string message) : base (message) {
		}

		public PublicationFailedException (string message, Exception cause) : base (message, cause) {
		}
	}
}
