/*
 * Callback that receives a decoded heartbeat message.
 */
namespace ZenlaDex.Messaging.PacsClient
{
	public delegate void HeartbeatMessageHandler(HeartbeatMessage msg);
}
