using System.Collections;

namespace ZenlaDex.Messaging.PacsClient
{
    /// <summary>
    /// This class contains a list of all defined messages
    /// This class indicates if a message needs authorization
    /// </summary>
    public class ListOfMessageTypes
    {
        /// <summary>
        /// Each entry is a MessageTypeInfo. The class names must match Type.FullName, which is what
        /// AbstractMessage writes as MessageType.
        /// </summary>
        private ArrayList messageTypesList = new ArrayList();

        public ListOfMessageTypes()
        {
            // Studies from workstation
            MessageTypeInfo msg1 = new MessageTypeInfo( "ZenlaDex.Messaging.PacsClient.StudyStatusChangedMessage", true );
            // Status changes need authorization.
            messageTypesList.Add( msg1 );

            // General study events
            MessageTypeInfo msg2 = new MessageTypeInfo( "ZenlaDex.Messaging.PacsClient.StudyRetrievedFromArchiveMessage", false );
            messageTypesList.Add( msg2 );

            // New images from modality
            MessageTypeInfo msg3 = new MessageTypeInfo( "ZenlaDex.Messaging.PacsClient.NewImagesArrivedMessage", true );
            // New image arrival needs authorization.
            messageTypesList.Add( msg3 );

            // Images from Archive are now available for Web, can be access through link by our Hypertext
             MessageTypeInfo msg4 = new MessageTypeInfo( "ZenlaDex.Messaging.PacsClient.ImagesAvailableForWebMessage", false );
            messageTypesList.Add( msg4 );

            // IM user updates
            MessageTypeInfo msg5 = new MessageTypeInfo( "ZenlaDex.Messaging.PacsClient.InstantMessagingUserUpdateMessage", false );
            messageTypesList.Add( msg5 );

            // Heartbeat messages
            MessageTypeInfo msg6 = new MessageTypeInfo( "ZenlaDex.Messaging.PacsClient.HeartbeatMessage", false );
            // Heartbeats pass through without authorization.
            messageTypesList.Add( msg6 );
        }

        /// <summary>
        /// A list of the supported messages
        /// </summary>
        public ArrayList MessageTypesList
        {
            get
            {
                // Returns the live list, so callers can change the registered types.
                return messageTypesList;
            }
        }

    }

    /// <summary>
    /// This class is the definition of a software message type
    /// (e.g. the messages we can pass around the VDM system)
    /// </summary>
    public class MessageTypeInfo
    {
        private string messageClassName;
        private bool needsAuthorization;

        /// <summary>
        /// The class name is stored without checking that such a type exists.
        /// </summary>
        public MessageTypeInfo( string _messageClassName, bool _needsAuthorization )
        {
            messageClassName = _messageClassName;
            needsAuthorization = _needsAuthorization;
        }

        /// <summary>
        /// The class name of the message type that has been defined
        /// </summary>
        public string MessageClassName
        {
            get { return messageClassName; }
        }

        /// <summary>
        /// Indicates if the message is to be authorized - otherwise we just pass it through
        /// </summary>
        public bool NeedsAuthorization
        {
            get { return needsAuthorization; }
        }
    }
}
