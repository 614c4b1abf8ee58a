/*
 * Contract for a disposable receiver of PACS messages: it can be started and stopped, reports a
 * lost connection, and raises one typed event per kind of message it decodes. PacsMessageReceiver
 * implements it by turning each incoming MessageDTO into the matching typed message before raising
 * the event.
 */
namespace ZenlaDex.Messaging.PacsClient
{
	using System;
	using ZenlaDex.Messaging.Client;

	public interface IPacsMessageReceiver : IDisposable
	{
		void Start();
		void Stop();
		
		/// <summary>
		/// Uses the Client delegate, whose argument is the receiver itself rather than an
		/// IMessagingService.
		/// </summary>
		event MessagingExceptionHandler OnConnectionLost;
		
		event ImagesAvailableForWebMessageHandler OnImagesAvailableForWebMessageReceived;
		event NewImagesArrivedMessageHandler OnNewImagesArrivedMessageReceived;
		event StudyRetrievedFromArchiveMessageHandler OnStudyRetrievedFromArchiveMessageReceived;
		event StudyStatusChangedMessageHandler OnStudyStatusChangedMessageReceived;
		event StudyPriorityChangedMessageHandler OnStudyPriorityChangedMessageReceived;
		event StudyBulkUpdateMessageHandler OnStudyBulkUpdateMessageReceived;
		event SimpleTextMessageHandler OnSimpleTextMessageReceived;
		event SharePatientTextMessageHandler OnSharePatientTextMessageReceived;
		event SharePatientDeclinedMessageHandler OnSharePatientDeclinedMessageReceived;
		event SharePatientAcceptedMessageHandler OnSharePatientAcceptedMessageReceived;
		event InstantMessagingUserUpdateMessageHandler OnInstantMessagingUserUpdate;
		event HeartbeatMessageHandler OnHeartbeatMessageReceived;
	}
}
