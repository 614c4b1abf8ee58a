/*
 * Callback that receives a decoded share-patient-declined message.
 */
namespace ZenlaDex.Messaging.PacsClient
{
	public delegate void SharePatientDeclinedMessageHandler(SharePatientDeclinedMessage msg);
}
