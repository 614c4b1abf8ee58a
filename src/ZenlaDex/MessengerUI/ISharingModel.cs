/*
 * Messaging model behind the sharing UI. It changes the user's status, accepts or declines share
 * requests, sends messages, and shares a study with a user. GetOnlineUsers returns nothing; the
 * interface's only way out for a user list is OnMessagingUsersLoaded.
 */
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Messaging.Common;
using ZenlaDex.Pacs.Data;

namespace ZenlaDex.MessengerUI
{
    public interface ISharingModel : IModel, IControllerUser
    {
        void ChangeState(MessagingStatus state);

        void AcceptRequest(AcceptShareRequestEventArgs args);
        void DeclineRequest(DeclineShareRequestEventArgs args);
        void GetOnlineUsers();

        event MessagingUsersLoadedHandler OnMessagingUsersLoaded;
        void SendMessage(MessagingUser user, string message, MessagingStatus senderStatus);
        void SharePatient(MessagingUser user, PacsStudy study, GlobalFolderId teachingFileFolderId, string message, MessagingStatus senderStatus);
    }
}
