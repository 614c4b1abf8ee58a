/*
 * Carries one messaging user between objects and a message object: the injected formatter turns
 * the user into bytes stored under "m_user", and reading reverses this.
 */
using ZenlaDex.Messaging.Common;

namespace ZenlaDex.Messaging.PacsClient {
	public class InstantMessagingUserUpdateMessage : AbstractMessage {
		private readonly MessageFormatter messageFormatter;

		public MessagingUser User { get; private set; }

		/// <summary>
		/// User stays null until ReadFrom fills it.
		/// </summary>
		public InstantMessagingUserUpdateMessage (MessageFormatter messageFormatter) : this(messageFormatter, null) {
		}

		public InstantMessagingUserUpdateMessage (MessageFormatter messageFormatter, MessagingUser user) {
			this.messageFormatter = messageFormatter;
			this.User = user;
		}

		public override void WriteTo (MessageDTO msg) {
			base.WriteTo (msg);
			msg.SetByteArray ("m_user", messageFormatter.Serialize (User));
		}

		public override void ReadFrom (MessageDTO msg) {
			base.ReadFrom (msg);
			// The cast throws InvalidCastException when the deserialized object is not a
			// MessagingUser.
			User = (MessagingUser)messageFormatter.Deserialize (msg.GetByteArray ("m_user"));
		}
	}
}
