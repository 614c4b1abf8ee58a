/*
 * Carries a study-sharing request between users as a message: WriteTo puts each property into a
 * MessageDTO under a fixed key, and ReadFrom reads them back by the same keys. The sender, study
 * id and folder id travel as MessageFormatter bytes, while the snapshot and note travel as plain
 * strings, so both ends need the same formatter.
 */
using System;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Messaging.Common;
using ZenlaDex.Pacs.Data;
namespace ZenlaDex.Messaging.PacsClient
{
    /// <summary>
    /// Asks the recipient to look at a study (optionally in a teaching file folder, with a
    /// snapshot) along with a text note; the answer comes back as SharePatientAcceptedMessage or
    /// SharePatientDeclinedMessage.
    /// </summary>
    public class SharePatientTextMessage : AbstractMessage
    {
        private readonly MessageFormatter messageFormatter;

        public MessagingUser Sender { get; private set; }
        public GlobalStudyId GlobalStudyId { get; private set; }
        public GlobalFolderId GlobalFolderId { get; private set; }
        public String Snapshot { get; private set; }
        public String Message { get; private set; }

        /// <summary>
        /// Leaves every property null. This is the constructor for an incoming message, which
        /// ReadFrom then fills.
        /// </summary>
        public SharePatientTextMessage(MessageFormatter messageFormatter)
        {
            this.messageFormatter = messageFormatter;
        }

        public SharePatientTextMessage(MessageFormatter messageFormatter, MessagingUser sender, GlobalStudyId gsid, GlobalFolderId gfid, String snapshot, String message)
        {
            this.messageFormatter = messageFormatter;
            Sender = sender;
            GlobalStudyId = gsid;
            GlobalFolderId = gfid;
            Snapshot = snapshot;
            Message = message;
        }

        /// <summary>
        /// A null folder id is written as a null byte array, because Serialize(object) returns null
        /// for null.
        /// </summary>
        public override void WriteTo(MessageDTO msg)
        {
            base.WriteTo(msg);
            msg.SetByteArray("m_sender", messageFormatter.Serialize(Sender));
            msg.SetByteArray("m_gsid", messageFormatter.Serialize(GlobalStudyId));
            msg.SetByteArray("m_gfid", messageFormatter.Serialize(GlobalFolderId));
            msg.SetString("m_snapshot", Snapshot);
            msg.SetString("m_message", Message);
        }

        /// <summary>
        /// A null byte array gives a null property rather than an error. Bytes that hold another
        /// type make the cast throw InvalidCastException.
        /// </summary>
        public override void ReadFrom(MessageDTO msg)
        {
            base.ReadFrom(msg);
            Sender = (MessagingUser) messageFormatter.Deserialize(msg.GetByteArray("m_sender"));
            GlobalStudyId = (GlobalStudyId) messageFormatter.Deserialize(msg.GetByteArray("m_gsid"));
            GlobalFolderId = (GlobalFolderId) messageFormatter.Deserialize(msg.GetByteArray("m_gfid"));
            Snapshot = msg.GetSafeString("m_snapshot");
            Message = msg.GetString("m_message");
        }
    }
}
