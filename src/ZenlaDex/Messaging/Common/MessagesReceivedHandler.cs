/*
 * Callback that receives a batch of message DTOs in one call.
 */
namespace ZenlaDex.Messaging.Common
{
	public delegate void MessagesReceivedHandler(MessageDTO[] messages);
}
