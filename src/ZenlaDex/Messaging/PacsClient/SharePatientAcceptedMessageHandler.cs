/*
 * Callback that receives a decoded share-patient-accepted message.
 */
namespace ZenlaDex.Messaging.PacsClient
{
	public delegate void SharePatientAcceptedMessageHandler(SharePatientAcceptedMessage msg);
}
