/*
 * Shared enums and delegate types for the messenger UI. Nearly every handler takes a sender plus
 * an event-args type for one messenger action: state change, conversation start, users loaded,
 * message sent, patient shared, or share request accepted or declined.
 */
using ZenlaDex.Messaging.Common;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.MessengerUI
{
    public enum ContactListLocation { ListArea, ImageArea };
    public enum ShareFailureType { GeneralFailure = 0, PermissionFailure = 1 };

    public delegate void MessengerStateChangedHandler(object sender, MessengerStateChangedArgs args);
    public delegate void StartConversationHandler(object sender, StartConversationEventArgs args);
    public delegate void MessagingUsersLoadedHandler(object sender, MessagingUsersLoadedEventArgs args);
    public delegate void SendMessageHandler(object sender, SendMessageEventArgs args);
    public delegate void SharePatientHandler(object sender, SharePatientEventArgs args);
    public delegate void AcceptShareRequest(object sender, AcceptShareRequestEventArgs args);
    public delegate void DeclineShareRequest(object sender, DeclineShareRequestEventArgs args);
    /// <summary>
    /// Unlike the other delegates, this one takes only the sender and no event args.
    /// </summary>
    public delegate void ChatDlgGotFocus(object sender);
    public delegate void AvailableUsersUpdatedHandler(object sender, bool usersAvailable);

    /// <summary>
    /// Declared without an access modifier, so it is internal to this assembly; it pairs a study
    /// with a user.
    /// </summary>
    interface IConversationEventArgs
    {
        PacsStudy Study { get; set; }
        MessagingUser User { get; set; }
    }
}
