using System;

namespace ZenlaDex.Messaging.Common
{
    /// <summary>
    /// Base for every message sent over the messaging layer. Subclasses extend WriteTo and ReadFrom
    /// and must call the base first so the type name and common fields go in and come out in the
    /// same order.
    /// </summary>
    public abstract class AbstractMessage
    {
        private string messageId;

        /// <summary>
        /// Copy all fields from the message to the DTO
        /// </summary>
        /// <param name="msg"></param>
        public virtual void WriteTo( MessageDTO msg )
        {
            // Message type must be set first
            msg.MessageType = GetType().FullName;

            msg.SetString( "MessageId", MessageId );
            msg.SetBoolean( "IsTestMessage", IsTestMessage );
        }

        /// <summary>
        /// Copy all fields from the DTO to the message
        /// </summary>
        /// <param name="msg"></param>
        public virtual void ReadFrom( MessageDTO msg )
        {
            // The DTO must carry this exact runtime type name; reading a DTO written by another
            // message class throws instead of filling fields from the wrong layout.
            if ( msg.MessageType != GetType().FullName )
            {
                string error = string.Format( "Unexpected type information in message: {0}", msg );
                throw new FormatException( error );
            }

            // Reading an empty or missing id leaves the backing field empty, so the getter will
            // make a fresh one on the next access.
            MessageId = msg.GetSafeString( "MessageId" );
            IsTestMessage = msg.GetSafeBoolean( "IsTestMessage" );
        }

        /// <summary>
        /// Returns the string representation of this message
        /// by creating a DTO and calling its ToString() method.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Serializes through a throwaway DTO, so the text shows exactly the fields WriteTo
            // sends.
            MessageDTO dto = new MessageDTO();
            WriteTo( dto );

            return dto.ToString();
        }

        /// <summary>
        /// The message's unique identifier
        /// </summary>
        public string MessageId
        {
            get
            {
                // The id is made lazily on first read and then kept; a null or empty value that is
                // set is replaced by a new 32-character hex GUID on the next get.
                if ( string.IsNullOrEmpty( messageId ) )
                    messageId = Guid.NewGuid().ToString( "N" );
                return messageId;
            }
            set { messageId = value; }
        }

        /// <summary>
        /// Indicates if this message is just a test
        /// </summary>
        public bool IsTestMessage { get; set; }
    }
}
