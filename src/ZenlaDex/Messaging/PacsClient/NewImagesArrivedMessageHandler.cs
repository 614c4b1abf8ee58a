/*
 * Callback that receives a decoded new-images-arrived message.
 */
namespace ZenlaDex.Messaging.PacsClient
{
	public delegate void NewImagesArrivedMessageHandler(NewImagesArrivedMessage msg);
}
