/*
 * Text message with its sender, written to a MessageDTO as the sender serialized to bytes plus a
 * text string, and read back the same way. Writing and reading both use the formatter given at
 * construction.
 */
namespace ZenlaDex.Messaging.PacsClient
{
	using ZenlaDex.Messaging.Common;

	public class SimpleTextMessage : AbstractMessage
	{
		private readonly MessageFormatter messageFormatter;

		#region Public properties
		public string Message { get; private set; }
		public MessagingUser Sender { get; private set; }
		#endregion

		#region Constructors
		/// <summary>
		/// Used before ReadFrom: the sender and the text stay null until a DTO is read.
		/// </summary>
		public SimpleTextMessage(MessageFormatter messageFormatter)
			: this(messageFormatter, null, null)
		{
		}

		public SimpleTextMessage(MessageFormatter messageFormatter, MessagingUser sender, string message)
		{
			this.messageFormatter = messageFormatter;

			Sender = sender;
			Message = message;
		}
		#endregion

		#region Abstract methods
		public override void WriteTo(MessageDTO msg)
		{
			base.WriteTo(msg);

			msg.SetByteArray("m_sender", messageFormatter.Serialize(Sender));
			msg.SetString("m_message", Message);
		}

		public override void ReadFrom(MessageDTO msg)
		{
			base.ReadFrom(msg);

			// The cast throws if the bytes deserialize to a non-null object that is not a
			// MessagingUser.
			Sender = (MessagingUser) messageFormatter.Deserialize(msg.GetByteArray("m_sender"));
			Message = msg.GetString("m_message");
		}
		#endregion
	}
}
