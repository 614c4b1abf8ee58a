/*
 * Carries a reply to a patient-sharing request, with its sender, a global study id and a text,
 * into and out of a MessageDTO. Sender and study id pass through the injected MessageFormatter as
 * byte arrays, the text as a string, and WriteTo and ReadFrom use matching keys.
 */
using System;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Messaging.Common;
namespace ZenlaDex.Messaging.PacsClient
{
    public class SharePatientDeclinedMessage : AbstractMessage
    {
        private readonly MessageFormatter messageFormatter;

        public MessagingUser Sender { get; private set; }
        public GlobalStudyId GlobalStudyId { get; private set; }
        /// <summary>
        /// Declared with new, so code holding an AbstractMessage reference sees the base member,
        /// not this text.
        /// </summary>
        public new String Message { get; private set; }

        /// <summary>
        /// Leaves Sender, GlobalStudyId and Message null until ReadFrom fills them.
        /// </summary>
        public SharePatientDeclinedMessage(MessageFormatter messageFormatter)
        {
            this.messageFormatter = messageFormatter;
        }

        public SharePatientDeclinedMessage(MessageFormatter messageFormatter, MessagingUser sender, GlobalStudyId gsid, String message)
        {
            this.messageFormatter = messageFormatter;
            Sender = sender;
            GlobalStudyId = gsid;
            Message = message;
        }

        public override void WriteTo(MessageDTO msg)
        {
            base.WriteTo(msg);
            msg.SetByteArray("m_sender", messageFormatter.Serialize(Sender));
            msg.SetByteArray("m_gsid", messageFormatter.Serialize(GlobalStudyId));
            msg.SetString("m_message", Message);
        }

        public override void ReadFrom(MessageDTO msg)
        {
            base.ReadFrom(msg);
            // The casts throw InvalidCastException if the bytes deserialize to another type.
            Sender = (MessagingUser) messageFormatter.Deserialize(msg.GetByteArray("m_sender"));
            GlobalStudyId = (GlobalStudyId) messageFormatter.Deserialize(msg.GetByteArray("m_gsid"));
            Message = msg.GetString("m_message");
        }
    }

    /// <summary>
    /// Adds no state or serialization, so accepted and declined replies differ only by their type.
    /// </summary>
    public class SharePatientAcceptedMessage : SharePatientDeclinedMessage
    {
        public SharePatientAcceptedMessage(MessageFormatter messageFormatter) : base(messageFormatter)
        {
        }

        public SharePatientAcceptedMessage(MessageFormatter messageFormatter, MessagingUser sender, GlobalStudyId gsid, String message) : base(messageFormatter, sender, gsid, message)
        {
        }
    }
}
