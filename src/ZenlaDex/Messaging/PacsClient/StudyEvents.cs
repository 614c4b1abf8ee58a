/*
 * Declares four callback delegate types, one for each kind of study message, each receiving that
 * message and returning nothing.
 */
namespace ZenlaDex.Messaging.PacsClient
{
    public delegate void StudyBulkUpdateMessageHandler(StudyBulkUpdateMessage msg);

    public delegate void StudyPriorityChangedMessageHandler(StudyPriorityChangedMessage msg);

    public delegate void StudyRetrievedFromArchiveMessageHandler(StudyRetrievedFromArchiveMessage msg);

    public delegate void StudyStatusChangedMessageHandler(StudyStatusChangedMessage msg);
}
