/*
 * Message that adds no fields of its own beyond MessageId and IsTestMessage from AbstractMessage.
 */
using ZenlaDex.Messaging.Common;

namespace ZenlaDex.Messaging.PacsClient
{
    /// <summary>
    /// Heartbeat message
    /// </summary>
    public class HeartbeatMessage: AbstractMessage
    {
        public HeartbeatMessage()
        {
        }

    }
}
