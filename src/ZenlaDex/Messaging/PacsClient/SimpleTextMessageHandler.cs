/*
 * Callback that receives a decoded simple text message.
 */
namespace ZenlaDex.Messaging.PacsClient
{
	public delegate void SimpleTextMessageHandler(SimpleTextMessage msg);
}
