/*
 * Kind of connection a client asks for; HttpMessagingService requests ReceiverConnection.
 */
namespace ZenlaDex.Messaging.Common
{
	public enum ConnectionType
	{
		ReceiverConnection = 0,
		PublisherConnection = 1,
		UnauthenticatedReceiver = 2
	}
}
