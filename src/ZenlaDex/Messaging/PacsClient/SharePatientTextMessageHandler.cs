/*
 * Callback that receives a decoded share-patient text message.
 */
namespace ZenlaDex.Messaging.PacsClient
{
	public delegate void SharePatientTextMessageHandler(SharePatientTextMessage msg);
}
