/*
 * Turns each raw MessageDTO handed to HandleMessageReceived into a typed PACS message and raises
 * the event for that type. Connection settings and the test flag go straight to the base receiver;
 * this class adds only the dispatch by type name. Each branch creates an empty message, fills it
 * with ReadFrom, and raises its event if it has subscribers. Text, patient-sharing and user-update
 * messages are built with the receiver's MessageFormatter, which SimpleTextMessage uses to
 * deserialize its sender.
 */
namespace ZenlaDex.Messaging.PacsClient
{
	using System;
	using ZenlaDex.Messaging.Client;
	using ZenlaDex.Messaging.Common;

	public class PacsMessageReceiver : AbstractMessageReceiver, IPacsMessageReceiver, IDisposable
	{
		#region Events
		public event ImagesAvailableForWebMessageHandler OnImagesAvailableForWebMessageReceived;
		public event NewImagesArrivedMessageHandler OnNewImagesArrivedMessageReceived;
		public event StudyRetrievedFromArchiveMessageHandler OnStudyRetrievedFromArchiveMessageReceived;
		public event StudyStatusChangedMessageHandler OnStudyStatusChangedMessageReceived;
		public event StudyPriorityChangedMessageHandler OnStudyPriorityChangedMessageReceived;
		public event StudyBulkUpdateMessageHandler OnStudyBulkUpdateMessageReceived;
		public event SimpleTextMessageHandler OnSimpleTextMessageReceived;
		public event SharePatientTextMessageHandler OnSharePatientTextMessageReceived;
		public event SharePatientDeclinedMessageHandler OnSharePatientDeclinedMessageReceived;
		public event SharePatientAcceptedMessageHandler OnSharePatientAcceptedMessageReceived;
		public event InstantMessagingUserUpdateMessageHandler OnInstantMessagingUserUpdate;
		public event HeartbeatMessageHandler OnHeartbeatMessageReceived;
		#endregion

		#region Message formatter
		/// <summary>
		/// One formatter per receiver, created in the constructor and passed to every message type
		/// that takes one.
		/// </summary>
		private readonly MessageFormatter messageFormatter;
		#endregion

		#region Constructors
		/// <summary>
		/// Constructor for a normal receiver; passes false as isTestReceiver.
		/// </summary>
		public PacsMessageReceiver(Uri serviceUri, string authenticationTicket, string stationIdentifier,
		                                  MessagingStatus messagingStatus)
			: this(serviceUri, authenticationTicket, stationIdentifier, messagingStatus, false)
		{
		}

		public PacsMessageReceiver(Uri serviceUri, string authenticationTicket, string stationIdentifier,
		                                  MessagingStatus messagingStatus, bool isTestReceiver)
			: base(serviceUri, authenticationTicket, stationIdentifier, messagingStatus, isTestReceiver)
		{
			messageFormatter = new MessageFormatter();
		}
		#endregion

		/// <summary>
		/// Compares msg.MessageType with the full type name of each known message class, and the
		/// first match wins. The comparison is exact and case-sensitive. For example, a DTO whose
		/// MessageType is typeof(StudyStatusChangedMessage).FullName becomes a
		/// StudyStatusChangedMessage and goes to OnStudyStatusChangedMessageReceived.
		/// </summary>
		protected override void HandleMessageReceived(MessageDTO msg)
		{
			string messageType = msg.MessageType;
			if (messageType == typeof (NewImagesArrivedMessage).FullName)
			{
				NewImagesArrivedMessage newImagesArrivedMessage = new NewImagesArrivedMessage();
				newImagesArrivedMessage.ReadFrom(msg);
				// Decoding happens before this check, so a malformed DTO throws even when no one
				// has subscribed; the check only skips raising an event that has no handlers.
				if(OnNewImagesArrivedMessageReceived != null)
					OnNewImagesArrivedMessageReceived(newImagesArrivedMessage);
			}
			else if (messageType == typeof(ImagesAvailableForWebMessage).FullName)
			{
				ImagesAvailableForWebMessage imagesAvailableForWebMessage = new ImagesAvailableForWebMessage();
				imagesAvailableForWebMessage.ReadFrom(msg);
				if (OnImagesAvailableForWebMessageReceived != null)
					OnImagesAvailableForWebMessageReceived(imagesAvailableForWebMessage);
			}
			else if (messageType == typeof(StudyRetrievedFromArchiveMessage).FullName)
			{
				StudyRetrievedFromArchiveMessage studyRetrievedFromArchiveMessage = new StudyRetrievedFromArchiveMessage();
				studyRetrievedFromArchiveMessage.ReadFrom(msg);
				if(OnStudyRetrievedFromArchiveMessageReceived != null)
					OnStudyRetrievedFromArchiveMessageReceived(studyRetrievedFromArchiveMessage);
			}
			else if (messageType == typeof(StudyStatusChangedMessage).FullName)
			{
				StudyStatusChangedMessage studyStatusChangedMessage = new StudyStatusChangedMessage();
				studyStatusChangedMessage.ReadFrom(msg);
				if(OnStudyStatusChangedMessageReceived != null)
					OnStudyStatusChangedMessageReceived(studyStatusChangedMessage);
			}
			else if (messageType == typeof(StudyPriorityChangedMessage).FullName)
			{
				StudyPriorityChangedMessage studyPriorityChangedMessage = new StudyPriorityChangedMessage();
				studyPriorityChangedMessage.ReadFrom(msg);
				if(OnStudyPriorityChangedMessageReceived != null)
					OnStudyPriorityChangedMessageReceived(studyPriorityChangedMessage);
			}
			else if (messageType == typeof(StudyBulkUpdateMessage).FullName)
			{
				StudyBulkUpdateMessage studyBulkUpdateMessage = new StudyBulkUpdateMessage();
				studyBulkUpdateMessage.ReadFrom(msg);
				if(OnStudyBulkUpdateMessageReceived != null)
					OnStudyBulkUpdateMessageReceived(studyBulkUpdateMessage);
			}
			else if (messageType == typeof(SimpleTextMessage).FullName)
			{
				// These message types take the formatter in their constructors; SimpleTextMessage
				// needs it in ReadFrom to rebuild the sender from bytes.
				SimpleTextMessage simpleTextMessage = new SimpleTextMessage(messageFormatter);
				simpleTextMessage.ReadFrom(msg);
				if(OnSimpleTextMessageReceived != null)
					OnSimpleTextMessageReceived(simpleTextMessage);
			}
			else if (messageType == typeof(SharePatientTextMessage).FullName)
			{
				SharePatientTextMessage sharePatientTextMessage = new SharePatientTextMessage(messageFormatter);
				sharePatientTextMessage.ReadFrom(msg);
				if(OnSharePatientTextMessageReceived != null)
					OnSharePatientTextMessageReceived(sharePatientTextMessage);
			}
			else if (messageType == typeof(SharePatientAcceptedMessage).FullName)
			{
				SharePatientAcceptedMessage sharePatientAcceptedMessage = new SharePatientAcceptedMessage(messageFormatter);
				sharePatientAcceptedMessage.ReadFrom(msg);
				if(OnSharePatientAcceptedMessageReceived != null)
					OnSharePatientAcceptedMessageReceived(sharePatientAcceptedMessage);
			}
			else if (messageType == typeof(SharePatientDeclinedMessage).FullName)
			{
				SharePatientDeclinedMessage sharePatientDeclinedMessage = new SharePatientDeclinedMessage(messageFormatter);
				sharePatientDeclinedMessage.ReadFrom(msg);
				if(OnSharePatientDeclinedMessageReceived != null)
					OnSharePatientDeclinedMessageReceived(sharePatientDeclinedMessage);
			}
			else if (messageType == typeof(InstantMessagingUserUpdateMessage).FullName)
			{
				InstantMessagingUserUpdateMessage instantMessagingUserUpdateMessage = new InstantMessagingUserUpdateMessage(messageFormatter);
				instantMessagingUserUpdateMessage.ReadFrom(msg);
				if (OnInstantMessagingUserUpdate != null)
					OnInstantMessagingUserUpdate(instantMessagingUserUpdateMessage);
			}
			else if (msg.MessageType == typeof(HeartbeatMessage).FullName)
			{
				// This branch reads msg.MessageType again instead of the local copy; both hold the
				// same value.
				var heartbeatMessage = new HeartbeatMessage();
				heartbeatMessage.ReadFrom(msg);
				if (OnHeartbeatMessageReceived != null)
					OnHeartbeatMessageReceived(heartbeatMessage);
			}
			else
			{
				// Any type name not listed above ends here, and so does a null MessageType,
				// because every comparison with null is false.
				throw new InvalidOperationException("Unknown message type: " + msg.MessageType);
			}
		}
	}
}
