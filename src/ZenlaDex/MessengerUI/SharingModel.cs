using System;

using ZenlaDex.Framework;
using ZenlaDex.Messaging.Common;
using ZenlaDex.Messaging.Server.WebServices.Proxy;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.MessengerUI
{
    /// <summary>
    /// The model of the sharing controller: the server's instant messaging service (contact list, chat, patient
    /// sharing, the user's status), called for this station (the station the messaging receiver connects as) with the
    /// ticket of the default session.
    /// </summary>
    public class SharingModel : ISharingModel
    {
        private readonly string stationIdentifier = Environment.MachineName;

        public event MessagingUsersLoadedHandler OnMessagingUsersLoaded;

        public IController Controller { get; set; }

        public void ChangeState(MessagingStatus state)
        {
            Service().ChangeStatus(stationIdentifier, state);
        }

        public void AcceptRequest(AcceptShareRequestEventArgs args)
        {
            Service().AcceptShareRequest(stationIdentifier, args.User, args.Study.GlobalStudyId, args.Message);
        }

        public void DeclineRequest(DeclineShareRequestEventArgs args)
        {
            Service().DeclineShareRequest(stationIdentifier, args.User, args.Study.GlobalStudyId, args.Message);
        }

        /// <summary>
        /// Asks the server for the connected users; they come back through OnMessagingUsersLoaded, on the caller's
        /// thread once it is free again (the proxy's asynchronous call).
        /// </summary>
        public void GetOnlineUsers()
        {
            InstantMessagingService service = Service();
            service.GetMessagingUsersCompleted += (sender, e) =>
            {
                MessagingUsersLoadedHandler handler = OnMessagingUsersLoaded;
                if (handler != null && e.Error == null)
                {
                    handler(this, new MessagingUsersLoadedEventArgs(e.Result));
                }
            };
            service.GetMessagingUsersAsync();
        }

        public void SendMessage(MessagingUser user, string message, MessagingStatus senderStatus)
        {
            Service().SendSimpleTextMessage(stationIdentifier, user, message, senderStatus);
        }

        public void SharePatient(MessagingUser user, PacsStudy study, GlobalFolderId teachingFileFolderId, string message, MessagingStatus senderStatus)
        {
            Service().SendSharePatientTextMessage(stationIdentifier, user, study.GlobalStudyId, teachingFileFolderId, null, message, senderStatus);
        }

        public void ShutDown()
        {
        }

        private static InstantMessagingService Service()
        {
            return new InstantMessagingService((ZenlaDex.User.Security.Web.Services.Proxy.ITicketSource)LoginSessionManager.GetDefaultSession())
            {
                Url = ApplicationConfiguration.GetServiceUri("InstantMessagingService").ToString()
            };
        }
    }
}
