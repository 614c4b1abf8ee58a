/*
 * Callback that receives a decoded images-available-for-web message.
 */
namespace ZenlaDex.Messaging.PacsClient
{
	public delegate void ImagesAvailableForWebMessageHandler(ImagesAvailableForWebMessage msg);
}
