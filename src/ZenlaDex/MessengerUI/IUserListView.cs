/*
 * View of the messaging user list. It exposes the selected user and the online users, and raises
 * events for a selection change, a double-click and a chat menu click. OnAvailableUsersUpdated
 * carries a bool telling whether any users are available.
 */
using System;
using System.Collections.Generic;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Messaging.Common;

namespace ZenlaDex.MessengerUI
{
    public interface IUserListView
    {
        MessagingUser SelectedUser { get; }
        List<MessagingUser> OnlineUsers { get; set; }

        event AvailableUsersUpdatedHandler OnAvailableUsersUpdated;
        event EventHandler OnUserListSelectionChanged;
        event EventHandler OnUserListMouseDoubleClicked;
        event EventHandler OnUserListChatMenuItemClicked;

        void ShowSystemMessage(string message);
        PacsStudy Study { get; set; }
        bool ShowAllUsers { get; set; }
        void RefreshList();
    }
}
