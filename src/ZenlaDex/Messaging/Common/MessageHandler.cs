/*
 * Callback that receives a single message DTO.
 */
namespace ZenlaDex.Messaging.Common
{
	public delegate void MessageHandler(MessageDTO msg);
}
