/*
 * Hosts two injected user-list views in panels that share the same bounds: one shows every online
 * user and one shows search results, and searching or clearing decides which panel is visible. The
 * dialog keeps its own list of online users, filled by OnlineUsersLoaded and UpdateUser. That list
 * reaches the main view only while ConnectedToMessaging is true. Double-clicking a user, or using
 * the chat menu item, in either view publishes a StartChatEvent through the event aggregator with
 * the current study and closes the dialog. The search box and search button are enabled or
 * disabled both by the connection state and by the main view's availability notifications, and the
 * last of these calls decides the state.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;
using ZenlaDex.Messaging.Common;
using ZenlaDex.Pacs.Framework;

#endregion

namespace ZenlaDex.MessengerUI
{
    public class ContactListDialog : BaseChatDialog
    {
        readonly Panel userPanel;
        readonly Panel searchPanel;
        readonly QuietTextBox searchText;
        readonly Button searchButton;
        readonly Button clearSearchButton;
        readonly Panel searchResultsPanel;
        readonly IUserListView userList;
        readonly IUserListView searchUserList;
        PacsStudy study;
        readonly IEventAggregator eventAggregator;
        /// <summary>
        /// OnlineUsersLoaded stores the caller's list instance here rather than a copy, so later
        /// UpdateUser edits change that same list.
        /// </summary>
        List<MessagingUser> onlineUsers = new List<MessagingUser>();
        /// <summary>
        /// Starts as true, so users loaded before ConnectedToMessaging is ever set are pushed to
        /// the view at once.
        /// </summary>
        bool connectedToMessaging = true;

        /// <summary>
        /// The setter forwards the study to both views; the same field is what
        /// FireStartChatEventWithUser sends in each StartChatEvent.
        /// </summary>
        public PacsStudy Study
        {
            get { return study; }
            set
            {
                study = value;
                if (userList != null)
                {
                    userList.Study = study;
                }
                if (searchUserList != null)
                {
                    searchUserList.Study = study;
                }
            }
        }

        /// <summary>
        /// The setter always reruns UpdateConnectedToMessaging, even when the value does not
        /// change.
        /// </summary>
        public bool ConnectedToMessaging
        {
            get { return connectedToMessaging; }
            set
            {
                connectedToMessaging = value;
                UpdateConnectedToMessaging();
            }
        }

        public bool AutoSendShare { get; set; }

        /// <summary>
        /// Both views are cast to UserControl here, so a view that is not a UserControl makes the
        /// constructor throw InvalidCastException.
        /// </summary>
        public ContactListDialog(IUserListView userList, IUserListView searchUserList, IEventAggregator eventAggregator)
        {
            Name = "ContactListDialog";
            Text = LR.GetString("LR_INSTANT_MESSAGING_CONTACT_LIST");
            Icon = ImpaxGraphics.GetIcon("Users.ico");
            Font = GuiFonts.NormalRegular(this);
            ClientSize = new Size(750, 500);
            BackColor = GuiColors.TextareaBackground;
            MaximizeBox = false;
            MinimizeBox = true;
            // With a manual start position, the window opens wherever the caller sets Location.
            StartPosition = FormStartPosition.Manual;
            // The form sees key presses before the focused child control does, which lets the
            // Escape handler work whatever has focus.
            KeyPreview = true;
            this.KeyPress += ContactListDialog_KeyPress;
            BackColor = GuiColors.TextareaBackground;
            ForeColor = GuiColors.TextareaText;

            this.userList = userList;
            ((UserControl)userList).Name = "userList";
            ((UserControl)userList).Dock = DockStyle.Fill;
            ((UserControl)userList).TabIndex = 0;
            // Availability updates from the main view feed EnableSearchFunctions, the same method
            // the connection state uses.
            userList.OnAvailableUsersUpdated += userList_OnAvailableUsersUpdated;
            userList.OnUserListMouseDoubleClicked += userList_OnUserListMouseDoubleClicked;
            userList.OnUserListChatMenuItemClicked += userList_OnUserListChatMenuItemClicked;

            userPanel = new Panel
                {
                    Name = "userPanel"
                };
            userPanel.Controls.Add((UserControl)userList);

            searchText = new QuietTextBox
                {
                    Name = "searchText",
                    BackColor = GuiColors.TextareaBackground,
                    ForeColor = GuiColors.TextareaText,
                    TabIndex = 1
                };
            searchText.OnQuietEnterKeyPressed += searchText_OnQuietEnterKeyPressed;

            searchButton = new Button
                {
                    Name = "searchButton",
                    TabIndex = 2
                };
            searchButton.Click += searchButton_Click;
            searchButton.Text = LR.GetString("LR_SEARCH");
            searchButton.BackColor = GuiColors.ButtonBackColor;
            searchButton.ForeColor = GuiColors.ButtonForeColor;
            GuiUtilities.SizeButton(this, searchButton);

            clearSearchButton = new Button
                {
                    Name = "clearSearchButton",
                    TabIndex = 3
                };
            clearSearchButton.Click += clearSearchButton_Click;
            clearSearchButton.Text = LR.GetString("LR_CLEAR_RESULTS");
            clearSearchButton.BackColor = GuiColors.ButtonBackColor;
            clearSearchButton.ForeColor = GuiColors.ButtonForeColor;
            // Stays disabled until a search with non-blank text shows the results panel.
            clearSearchButton.Enabled = false;
            GuiUtilities.SizeButton(this, clearSearchButton);

            searchPanel = new Panel
                {
                    Name = "searchPanel"
                };
            searchPanel.Controls.Add(searchText);
            searchPanel.Controls.Add(searchButton);
            searchPanel.Controls.Add(clearSearchButton);

            // Hidden at first; the Layout handler gives it the user panel's bounds so the two
            // panels overlay each other.
            searchResultsPanel = new Panel
                {
                    Name = "searchResultsPanel",
                    Visible = false
                };

            this.eventAggregator = eventAggregator;
            eventAggregator.Subscribe(this);

            this.searchUserList = searchUserList;
            ((UserControl)searchUserList).Name = "searchUserList";
            ((UserControl)searchUserList).Dock = DockStyle.Fill;
            ((UserControl)searchUserList).TabIndex = 1;
            searchUserList.OnUserListMouseDoubleClicked += searchUserList_OnUserListMouseDoubleClicked;
            searchUserList.OnUserListChatMenuItemClicked += searchUserList_OnUserListChatMenuItemClicked;
            searchResultsPanel.Controls.Add((UserControl)searchUserList);

            Controls.Add(userPanel);
            Controls.Add(searchPanel);
            Controls.Add(searchResultsPanel);

            Layout += ContactListDialog_Layout;
        }

        /// <summary>
        /// On reconnect the cached list is pushed to the view again. On disconnect only the failure
        /// message is shown, and the list already in the view is not cleared here.
        /// </summary>
        void UpdateConnectedToMessaging()
        {
            string message = "";

            if (connectedToMessaging)
            {
                OnlineUsersLoaded(onlineUsers);
            }
            else
            {
                message = LR.GetString("LR_MESSAGING_CONNECTION_FAILED");
            }

            EnableSearchFunctions(connectedToMessaging, message);
        }

        /// <summary>
        /// When no users are available, search is disabled and the main view shows a "no users"
        /// message.
        /// </summary>
        void userList_OnAvailableUsersUpdated(object sender, bool usersAvailable)
        {
            string message = "";
            
            if (!usersAvailable)
            {
                message = LR.GetString("LR_NO_USERS_AVAILABLE");
            }

            EnableSearchFunctions(usersAvailable, message);
        }

        void EnableSearchFunctions(bool enabled, string reasonMessage)
        {
            searchButton.Enabled = enabled;
            searchText.Enabled = enabled;
            // An empty message shows nothing and does not remove any earlier system message.
            if (!string.IsNullOrEmpty(reasonMessage))
            {
                userList.ShowSystemMessage(reasonMessage);
            }
        }

        public void OnlineUsersLoaded(List<MessagingUser> users)
        {
            // A null list is ignored and the previous list is kept.
            if (users != null)
            {
                onlineUsers = users;
                // While disconnected the list is only stored; UpdateConnectedToMessaging pushes it
                // once the connection is back.
                if (userList != null && connectedToMessaging)
                {
                    userList.OnlineUsers = onlineUsers;
                }
            }
        }

        /// <summary>
        /// Enter in the search box takes the same path as clicking the search button.
        /// </summary>
        void searchText_OnQuietEnterKeyPressed()
        {
            searchButton.PerformClick();
        }

        void userList_OnUserListMouseDoubleClicked(object sender, EventArgs e)
        {
            FireStartChatEventWithUser(userList.SelectedUser);
        }

        void searchUserList_OnUserListMouseDoubleClicked(object sender, EventArgs e)
        {
            FireStartChatEventWithUser(searchUserList.SelectedUser);
        }

        void userList_OnUserListChatMenuItemClicked(object sender, EventArgs e)
        {
            FireStartChatEventWithUser(userList.SelectedUser);
        }

        void searchUserList_OnUserListChatMenuItemClicked(object sender, EventArgs e)
        {
            FireStartChatEventWithUser(searchUserList.SelectedUser);
        }

        void FireStartChatEventWithUser(MessagingUser selectedUser)
        {
            // A missing selection, or a user not available for chat, is ignored and the dialog
            // stays open.
            if (selectedUser == null || !selectedUser.IsAvailableForChat())
            {
                return;
            }
            
            eventAggregator.Publish(new StartChatEvent(study, selectedUser, false));
            // Closes only after the event has been published.
            Close();
        }

        void ContactListDialog_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)27) // Escape
            {
                Close();
            }
        }

        /// <summary>
        /// Runs on every Layout event and positions all children by hand, since only the two user
        /// views are docked.
        /// </summary>
        void ContactListDialog_Layout(object sender, LayoutEventArgs e)
        {
            SuspendLayout();

            searchPanel.Size = new Size(ClientSize.Width, searchButton.Height);
            searchPanel.Location = new Point(0, 5);

            // The 30 pixels cover the 5-pixel left margin, the two 10-pixel gaps and 5 pixels on
            // the right. At width 750 with buttons 75 and 100 wide, the text box gets 545, and the
            // clear button ends at 745.
            searchText.Width = searchPanel.Width - searchButton.Width - clearSearchButton.Width - 30;

            // Centres the shorter control vertically against the taller one. With a 23-pixel
            // button and a 20-pixel text box, the integer division gives padding 1.
            if (searchText.Height < searchButton.Height)
            {
                int padding = Convert.ToInt32((searchButton.Height - searchText.Height)/2);
                searchText.Location = new Point(5, padding);
                searchButton.Location = new Point(searchText.Right + 10, 0);
            }
            else
            {
                int padding = Convert.ToInt32((searchText.Height - searchButton.Height)/2);
                searchText.Location = new Point(5, 0);
                searchButton.Location = new Point(searchText.Right + 10, padding);
            }

            clearSearchButton.Location = new Point(searchButton.Right + 10, searchButton.Top);

            userPanel.Location = new Point(0, searchPanel.Bottom + 5);
            // The panel starts 5 pixels below the search panel. Its height leaves 10 pixels for
            // the two gaps, so it ends exactly at the bottom of the client area.
            userPanel.Size = new Size(ClientSize.Width, ClientSize.Height - searchPanel.Height - 10);

            searchResultsPanel.Location = userPanel.Location;
            searchResultsPanel.Size = userPanel.Size;

            ResumeLayout();
        }

        void searchButton_Click(object sender, EventArgs e)
        {
            // A blank or whitespace-only search goes to the else branch and restores the full
            // list.
            string searchString = searchText.Text.Trim();

            if (searchString.Length > 0)
            {
                // This is done here instead of userList, since I want to inject the Empty message
                List<MessagingUser> matchingUsers = new List<MessagingUser>();
                foreach (MessagingUser user in onlineUsers)
                {
                    // Matches a case-insensitive substring of the name using the current culture.
                    // Entries whose UserId equals the current login session's ProfileDn are
                    // skipped.
                    if (user.Name.IndexOf(searchString, StringComparison.CurrentCultureIgnoreCase) >= 0 
                        && (user.UserId != LoginSessionManager.GetDefaultSession().LoginResult.ProfileDn))
                    {
                        matchingUsers.Add(user);
                    }
                }

                // When nothing matches, a placeholder user carrying only the "no match" text is
                // shown, so the results list never appears empty.
                if (matchingUsers.Count == 0)
                {
                    matchingUsers.Add(new MessagingUser
                        {
                            Name = LR.GetString("LR_NO_ITEMS_MATCH_CRITERIA")
                        });
                }
                
                searchUserList.OnlineUsers = matchingUsers;
                searchResultsPanel.Visible = true;
                clearSearchButton.Enabled = true;
                userPanel.Visible = false;
            }
            else
            {
                // clear the results and show the list of available users..
                searchUserList.OnlineUsers = new List<MessagingUser>();
                searchResultsPanel.Visible = false;
                clearSearchButton.Enabled = false;
                userPanel.Visible = true;
            }
        }

        void clearSearchButton_Click(object sender, EventArgs e)
        {
            // Clearing only the text and the panels leaves the old results in the hidden view
            // until the next search.
            searchText.Clear();
            searchResultsPanel.Visible = false;
            clearSearchButton.Enabled = false;
            userPanel.Visible = true;
        }

        /// <summary>
        /// A user is matched on the UserId and StationId pair. A match replaces the stored entry
        /// and anything else is appended. The whole list is then pushed to the view again when connected.
        /// </summary>
        public void UpdateUser(MessagingUser messagingUser)
        {
            bool replaced = false;
            // Only the first matching entry is replaced; null entries are skipped and any later
            // duplicates stay as they are.
            for (int i = 0; i < onlineUsers.Count; i++)
            {
                if (onlineUsers[i] != null && onlineUsers[i].UserId == messagingUser.UserId && onlineUsers[i].StationId == messagingUser.StationId)
                {
                    replaced = true;
                    onlineUsers[i] = messagingUser;
                    break;
                }
            }

            if (!replaced)
            {
                onlineUsers.Add(messagingUser);
            }

            // The same list instance is assigned again so the view receives the change; when
            // disconnected the update is only cached.
            if (userList != null && connectedToMessaging)
            {
                userList.OnlineUsers = onlineUsers;
            }
        }

        /// <summary>
        /// Sets the study on the main view only; the Study field and the search view keep their
        /// previous study, so chat events still use the field.
        /// </summary>
        public void RefreshContactList(PacsStudy studyInView)
        {
            userList.Study = studyInView;
            userList.RefreshList();
        }
    }
}
