using System;
using ZenlaDex.Messaging.Common;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.MessengerUI
{
    /// <summary>
    /// A study to share with (or shared by) a user, with its teaching file folder when it has one
    /// and a message.
    /// </summary>
    public class SharePatientEventArgs : EventArgs, IConversationEventArgs
    {
        public SharePatientEventArgs(PacsStudy study, GlobalFolderId teachingFileFolder, MessagingUser user, string message)
        {
            Study = study;
            TeachingFileFolder = teachingFileFolder;
            User = user;
            Message = message;
        }

        public PacsStudy Study { get; set; }
        public GlobalFolderId TeachingFileFolder { get; set; }
        public MessagingUser User { get; set; }
        public string Message { get; set; }
    }
}
