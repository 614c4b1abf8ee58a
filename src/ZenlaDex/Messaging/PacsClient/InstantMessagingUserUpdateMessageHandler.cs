/*
 * Callback that receives a decoded instant messaging user update message.
 */
namespace ZenlaDex.Messaging.PacsClient
{
	public delegate void InstantMessagingUserUpdateMessageHandler(InstantMessagingUserUpdateMessage msg);
}
