#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

using ZenlaDex.Messaging;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Messaging.Common;
using ZenlaDex.Messaging.PacsClient;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;

#endregion // Using Directives

namespace ZenlaDex.MessengerUI
{
    /// <summary>
    /// The application's Controller. Handles UI logic and orchestrates the Model and the View.
    /// </summary>
    public class SharingController :
        BaseController,
        IHandle<ShowContactListEvent>,
        IHandle<StartChatEvent>
    {
        #region Events
        /// <summary>
        /// Handlers receive the new status before the model is told and before MessengerState is
        /// updated, so inside a handler MessengerState still holds the previous value.
        /// </summary>
        public delegate void MessagingStatusUpdate(MessagingStatus status);
        /// <summary>
        /// Matches the ContactListDialog.OnlineUsersLoaded signature so the user list can be
        /// marshalled onto the dialog's UI thread with BeginInvoke.
        /// </summary>
        public delegate void ChatDialogOnlineUsers(List<MessagingUser> users);

        /// <summary>
        /// Subscribe to this evant to be informed when the user accepts a share request
        /// </summary>
        public event AcceptShareRequest OnAcceptShareRequest = null;

        /// <summary>
        /// Subscribe to this event to be informed about the user state changes
        /// </summary>
        public event MessagingStatusUpdate OnUserStatusChange = null;

        /// <summary>
        /// Subscribe to this event to get informed when a chat dialog gets the focus
        /// in order to enable or disable IMPAX hotkeys
        /// </summary>
        public event ChatDlgGotFocus OnChatDlgGotFocus = null;
        #endregion Events

        #region Properties
        /// <summary>
        /// The user's messaging status
        /// </summary>
        public MessagingStatus MessengerState { get; private set; }

        /// <summary>
        /// Whether the application is currently displaying a modal dialog
        /// </summary>
        public bool ApplicationDisplayingModalDialog
        {
            get
            {
                return applicationDisplayingModalDialog;
            }
            set
            {
                applicationDisplayingModalDialog = value;
                // Every assignment, even one with an unchanged value, re-applies the enabled state
                // to all open chat dialogs.
                OnHandleModalDialogs();
            }
        }

        /// <summary>
        /// The list area window
        /// </summary>
        public Form ApplicationView { get; set; }

        /// <summary>
        /// The image display window
        /// </summary>
        public Form DisplayWindow { get; set; }

        /// <summary>
        /// The study currently selected in the List Area
        /// </summary>
        public PacsStudy StudyInContext
        {
            get
            {
                return studyInContext;
            }
            set
            {
                studyInContext = value;
                // Pushes the new study to every open dialog and refreshes the contact list;
                // assigning null still propagates it.
                StudyInViewChanged();
            }
        }

        /// <summary>
        /// Whether the client is connected to the messaging server
        /// </summary>
        public bool ConnectedToMessaging
        {
            get
            {
                return connectedToMessaging;
            }
            set
            {
                connectedToMessaging = value;
                // The contact list dialog may not exist yet; when it is created later it picks up
                // the stored flag.
                UpdateConnectedToMessaging();
            }
        }
        #endregion Properties

        #region Fields
        private ISharingModel sharingModel;
        private readonly IUserPreferences userPreferences;

        /// <summary>
        /// Holds only open chat dialogs: CreateChatDialog adds them, and the Closed handler removes
        /// them.
        /// </summary>
        private readonly List<ChatDialog> chatDialogs = new List<ChatDialog>();

        private ContactListDialog contactListDialog = null;
        /// <summary>
        /// Filled in lazily by the first user update message, then reused.
        /// </summary>
        private string stationId = null;

        private PacsStudy studyInContext = null;

        private bool connectedToMessaging = false;
        private bool applicationDisplayingModalDialog;
        #endregion Fields

        #region Constructor
        public SharingController(
            MessagingStatus initStatus,
            IEventAggregator eventAggregator,
            ISharingModel model,
            IUserPreferences userPreferences)
            : base(eventAggregator, new IControllerUser[]{model})
        {
            if (userPreferences == null)
            {
                throw new ArgumentNullException("userPreferences");
            }

            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            this.sharingModel = model;
            this.userPreferences = userPreferences;

            // Subscribed once for the controller's lifetime; the handler only forwards when a
            // contact list dialog is open.
            sharingModel.OnMessagingUsersLoaded += sharingModel_OnMessagingUsersLoaded;
            this.MessengerState = initStatus;
            // The model is told the start status directly, so OnUserStatusChange does not fire for
            // the initial state.
            model.ChangeState(initStatus);
        }
        #endregion Constructor

        #region BaseManagerApp overrides
        /// <summary>
        /// Order matters: the status is saved first, then the contact list is closed so its Closed
        /// handler can still store its position, and only then is the model shut down.
        /// </summary>
        public override void ShutDown()
        {
            //Save Sharing Preference Settings
            UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "MessengerState", this.MessengerState.ToString(), false);

            if (contactListDialog != null)
            {
                // Closing raises contactListDialog_Closed, which saves the location and sets the
                // field to null.
                contactListDialog.Close();
            }

            if (sharingModel != null)
            {
                sharingModel.ShutDown();
                sharingModel = null;
            }

            // Works on a copy, because each Close raises chatDialog_Closed, which removes the
            // dialog from chatDialogs during the loop.
            List<ChatDialog> openDialogs = new List<ChatDialog>(chatDialogs);
            for (int i = 0; i < openDialogs.Count; ++i)
            {
                ChatDialog dlg = openDialogs[i];
                dlg.ShutDown();
                dlg.Close();
                dlg.Dispose();
            }

            // Drops outside subscribers so late callbacks do not reach them after shutdown.
            this.OnAcceptShareRequest = null;
            this.OnUserStatusChange = null;
            this.OnChatDlgGotFocus = null;

            base.ShutDown();
        }
        #endregion // BaseManagerApp overrides


        #region Event Handlers/Interaction with Model
        /// <summary>
        /// Contact List dialog opener
        /// </summary>
        public void HandleEvent(ShowContactListEvent e)
        {
            Form owner = this.ApplicationView;
            
            // The display window owns the dialog only when the request came from the display area
            // and a display window exists; otherwise the list area window owns it.
            if (e.IsFromDisplayArea && this.DisplayWindow != null)
            {
                owner = this.DisplayWindow;
            }
            
            // One contact list dialog is shared. Later requests reuse it, so AutoSendShare keeps
            // the value from the first request.
            if (this.contactListDialog == null)
            {
                this.contactListDialog = new ContactListDialog(
                                                       new UserListView(),
                                                       new SearchUserListView(),
                                                       MainEventAggregator.Instance)
                {
                    Name = "contactListDialog",
                    Owner = owner,
                    ApplicationView = ApplicationView,
                    DisplayWindow = DisplayWindow,
                    ConnectedToMessaging = this.connectedToMessaging,
                    AutoSendShare = e.AutoSendShareRequest
                };

                this.contactListDialog.Closed += contactListDialog_Closed;
            }

            // The users come back through sharingModel_OnMessagingUsersLoaded, which marshals them
            // onto the dialog's thread.
            sharingModel.GetOnlineUsers();

            contactListDialog.Study = this.studyInContext;
            contactListDialog.ConnectedToMessaging = connectedToMessaging;

            // Forces layout so Width and Height are final before they are used to centre the
            // dialog.
            contactListDialog.PerformLayout();

            // Set ContactList dialog's location   
            string windowLocation = "";
            // The saved position is chosen by the owner form's Name. Any other name leaves the
            // string empty, and the dialog is centred.
            if(owner.Name == "ApplicationView")
            {
                windowLocation = userPreferences.Get<string>("zenlaDex-PreferencesImpaxListAreaSticky", "ContactListDialog", null, UserPreferenceOptions.StationSpecific);
            }
            else if(owner.Name == "DisplayWindow")
            {
                windowLocation = userPreferences.Get<string>("zenlaDex-PreferencesImpaxDisplaySticky", "ContactListDialog", null, UserPreferenceOptions.StationSpecific);
            }

            Point currentLocation;
            Screen targetScreen;
            // A missing value or "0,0" means no usable saved position. The dialog is centred in
            // the working area of the screen holding the owner's top-left corner.
            if (string.IsNullOrEmpty(windowLocation) || windowLocation == "0,0")
            {
                targetScreen = Screen.FromPoint(owner.Location);
                Rectangle workingArea = targetScreen.WorkingArea;
                // Example: a 1920x1040 working area and a 400x600 dialog give (760, 220) relative
                // to the screen, before the screen offset is added.
                currentLocation = new Point((workingArea.Width - this.contactListDialog.Width) / 2, (targetScreen.WorkingArea.Height - this.contactListDialog.Height) / 2);
                
                // Correct values for the multiple monitors case                
                currentLocation.X += targetScreen.WorkingArea.Left;
                currentLocation.Y += targetScreen.WorkingArea.Top;
            }
            else
            {
                // Saved as "x,y" with invariant digits by contactListDialog_Closed. A value
                // without a comma makes strValues[1] throw.
                string[] strValues = windowLocation.Split(',');
                int x = Convert.ToInt32(strValues[0], NumberFormatInfo.InvariantInfo);
                int y = Convert.ToInt32(strValues[1], NumberFormatInfo.InvariantInfo);

                currentLocation = new Point(x, y);
            }

            // A minimized dialog is restored to Normal before it is moved, so the location applies
            // to the normal window.
            contactListDialog.WindowState = FormWindowState.Normal;
            contactListDialog.Location = currentLocation;

            // The owner is set again because an existing dialog may have been opened before from
            // the other area.
            contactListDialog.Owner = owner;
            contactListDialog.Visible = true;
        }
        #endregion Event Handlers/Interaction with Model

        #region Public Methods
        /// <summary>
        /// Change the user status
        /// </summary>
        /// <param name="state">the new user status which is to be set</param>
        public void ChangeState(MessagingStatus state)
        {
            //notify all subscribers about the new user status
            if (this.OnUserStatusChange != null)
            {
                this.OnUserStatusChange(state);
            }

            if (sharingModel != null)
            {
                sharingModel.ChangeState(state);
            }

            this.MessengerState = state;
        }

        /// <summary>
        /// Copies the connection flag to every open dialog so their controls match the current
        /// connection.
        /// </summary>
        private void UpdateConnectedToMessaging()
        {
            foreach (ChatDialog dlg in this.chatDialogs)
            {
                dlg.ConnectedToMessaging = this.connectedToMessaging;
            }

            if (contactListDialog != null)
            {
                contactListDialog.ConnectedToMessaging = this.connectedToMessaging;
            }
        }

        /// <summary>
        /// Update UI when selected study in List Area is changed
        /// </summary>
        private void StudyInViewChanged()
        {
            foreach (ChatDialog dlg in this.chatDialogs)
            {
                dlg.Study = this.studyInContext;
            }

            if (contactListDialog != null)
            {
                contactListDialog.Study = this.studyInContext;
                contactListDialog.RefreshContactList(this.studyInContext);
            }
        }

        /// <summary>
        /// Called from ApplicationView each time the user changes the selection
        /// of the current result pane or the display pane
        /// </summary>
        public void OnWhatHasFocusChanged()
        {
            // Update the location of all chat dialogs
            foreach (ChatDialog dlg in this.chatDialogs)
            {
                // Each dialog works out its owner again from its current position.
                dlg.UpdateWhatHasFocus();
            }

            // Update the location of the contact list dialog
            if (contactListDialog != null)
            {
                contactListDialog.UpdateWhatHasFocus();
            }
        }

        /// <summary>
        /// Called when Patient Sharing succeeded
        /// </summary>
        /// <param name="args">the accepted share request</param>
        public void OnSharePatientSucceeded(AcceptShareRequestEventArgs args)
        {
            // Send the message to all chat dialogs..
            foreach (ChatDialog dlg in this.chatDialogs)
            {
                // Every chat dialog with this user is marked authorized, not just the first match.
                if (dlg.User.UserId == args.User.UserId)
                {
                    dlg.AuthorizedForStudy = true;
                }
            }

            // .. and notify the Model
            if (sharingModel != null)
            {
                sharingModel.AcceptRequest(args);
            }
        }

        /// <summary>
        /// Called when Patient Sharing for the given study failed
        /// </summary>
        /// <param name="study">the study from the share request</param>
        public void OnSharePatientFailed(PacsStudy study, MessagingUser user, ShareFailureType failureType)
        {
            // The notice is built from the study's patient name and accession number, so study
            // must not be null. No chat text is passed.
            OnSharePatientFailed(study, user, "", LR.GetString("LR_SHARE_PATIENT_NOT_AUTHORIZED", Utilities.FormatName(study.PatientName), study.AccessionNumber), failureType);
        }

        /// <summary>
        /// message is the optional chat text and is skipped when empty; failureNotificationMsg is
        /// always added as a system notice.
        /// </summary>
        public void OnSharePatientFailed(PacsStudy study, MessagingUser user, string message, string failureNotificationMsg, ShareFailureType failureType)
        {
            bool chatDialogFound = false;

            // Send the failure message to all chat dialogs..
            foreach (ChatDialog dlg in this.chatDialogs)
            {
                if (dlg.User.UserId == user.UserId)
                {
                    chatDialogFound = true;
                    if (!String.IsNullOrEmpty(message))
                    {
                        dlg.AddMessage(message, false);
                    }

                    dlg.AddMessage(failureNotificationMsg, true);

                    dlg.AuthorizedForStudy = false;
                }
            }

            // .. and display a chat window for the sender if none exists yet
            if (!chatDialogFound)
            {
                // A new dialog is created for the current list study, not the failed one, and
                // flashed to get attention.
                ChatDialog chatdlg = CreateChatDialog(this.studyInContext, user, null);
                if (!String.IsNullOrEmpty(message))
                {
                    chatdlg.AddMessage(message, false);
                }

                chatdlg.AddMessage(failureNotificationMsg, true);
                chatdlg.Show();

                ZenlaDex.Framework.Win32Window win32Window = new ZenlaDex.Framework.Win32Window(chatdlg.Handle);
                win32Window.FlashWindow();
            }

            // synch failure notification in sender's teaching file adapter for save files case
            if (sharingModel != null)
            {
                string strDeclineReason;
                // Only GeneralFailure maps to the general failure key; every other failure type is
                // reported as not authorized.
                switch (failureType)
                {
                    case ShareFailureType.GeneralFailure:
                        strDeclineReason = "LR_SHARE_STUDY_FAILED_SENDER_MESSAGE";
                        break;
                    default:
                        strDeclineReason = "LR_SHARE_PATIENT_NOT_AUTHORIZED_FOR_USER";
                        break;
                }
                sharingModel.DeclineRequest(new DeclineShareRequestEventArgs(study, user, strDeclineReason));
            }
        }

        /// <summary>
        /// Called when Patient Sharing for the given study failed because of user has actively canceled the accept process
        /// </summary>
        /// <param name="user">the targeted user</param>
        /// <param name="failureNotificationMsg">the failure messag</param>
        public void OnShareAcceptCancelled(MessagingUser user, string failureNotificationMsg)
        {
            // Only updates the UI; unlike OnSharePatientFailed, nothing is sent to the model.
            bool chatDialogFound = false;
            // Send the message to all chat dialogs..
            foreach (ChatDialog dlg in this.chatDialogs)
            {
                if (dlg.User.UserId == user.UserId)
                {
                    chatDialogFound = true;
                    dlg.AddMessage(failureNotificationMsg, true);

                    dlg.AuthorizedForStudy = false;
                }
            }

            // .. and display a chat window for the sender if none exists yet
            if (!chatDialogFound)
            {
                ChatDialog chatdlg = CreateChatDialog(this.studyInContext, user, null);
                chatdlg.AddMessage(failureNotificationMsg, true);
                chatdlg.Show();

                ZenlaDex.Framework.Win32Window win32Window = new ZenlaDex.Framework.Win32Window(chatdlg.Handle);
                win32Window.FlashWindow();
            }
        }

        /// <summary>
        /// Opens a messaging chat for the selected user
        /// </summary>
        /// <param name="e"></param>
        public void HandleEvent(StartChatEvent e)
        {
            ChatDialog existChatDialog = null;
            foreach (ChatDialog chatDialog in chatDialogs)
            {
                // User ids are compared, so one dialog stands for one user. The first match is
                // reused and brought to attention.
                if (chatDialog.User.UserId == e.User.UserId)
                {
                    // Temporarily assign the last Study to avoid not displaying the study specific controls
                    chatDialog.Study = this.studyInContext;

                    // And flash the window to show the user the double-clicked
                    ZenlaDex.Framework.Win32Window win32Window = new ZenlaDex.Framework.Win32Window(chatDialog.Handle);
                    win32Window.FlashWindow();

                    existChatDialog = chatDialog;

                    break;
                }
            }

            // No chat dialog exists for this user. Create a new one.
            if (existChatDialog == null)
            {
                existChatDialog = CreateChatDialog(this.studyInContext, e.User, null);
                existChatDialog.Show();
            }

            // Applies to a reused dialog as well as a new one.
            if (e.AutoSendShare)
            {
                existChatDialog.AutoSendShare();
            }
        }
        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// CloseChatDialog handler
        /// </summary>
        public void EndConversation(object sender, EndConversationEventArgs args)
        {
            ChatDialog existChatDialog = null;
            foreach (ChatDialog chatDialog in chatDialogs)
            {
                if (chatDialog.User.UserId == args.User.UserId)
                {
                    existChatDialog = chatDialog;
                    break;
                }
            }

            // close the chat dialog window
            if (existChatDialog != null)
            {
                // Close raises chatDialog_Closed, which takes the dialog out of the list.
                existChatDialog.Close();
            }
        }

        /// <summary>
        /// Chat dialog Close handler
        /// </summary>
        private void chatDialog_Closed(object sender, EventArgs e)
        {
            ChatDialog dlg = sender as ChatDialog;
            if (dlg != null)
            {
                // Removing an entry that is not in the list is a no-op.
                chatDialogs.Remove(dlg);
            }
        }

        /// <summary>
        /// Chat dialog SendMessage handler
        /// </summary>
        private void chatDialog_OnSendMessage(object sender, SendMessageEventArgs args)
        {
            if (sharingModel != null && args != null)
            {
                // Sends the sender's current status along with the message.
                sharingModel.SendMessage(args.User, args.Message, MessengerState);
            }
        }

        /// <summary>
        /// Chat dialog SharePatient handler
        /// </summary>
        private void chatDialog_OnSharePatient(object sender, SharePatientEventArgs args)
        {
            if (sharingModel != null && args != null)
            {
                sharingModel.SharePatient(args.User, args.Study, args.TeachingFileFolder, args.Message, MessengerState);
            }
        }

        /// <summary>
        /// Chat Dialog OnAcceptShareRequest handler
        /// </summary>
        private void chatDialog_OnAcceptShareRequest(object sender, AcceptShareRequestEventArgs args)
        {
            if (this.OnAcceptShareRequest != null)
            {
                this.OnAcceptShareRequest(this, args);
            }
        }

        /// <summary>
        /// contact List Dialog Close handler
        /// </summary>
        private void contactListDialog_Closed(object sender, EventArgs e)
        {
            // Save Messenger dialog location 
            if (this.contactListDialog.Owner != null && this.contactListDialog.WindowState != FormWindowState.Minimized)
            {
                // Written with the current culture's integer format and read back with invariant
                // parsing; for plain Int32 values the two match.
                string windowLocation = this.contactListDialog.Location.X.ToString() + "," + this.contactListDialog.Location.Y.ToString();

                if (this.contactListDialog.Owner.Name == "ApplicationView")
                {
                    userPreferences.Set<string>("zenlaDex-PreferencesImpaxListAreaSticky", "ContactListDialog", windowLocation, UserPreferenceOptions.StationSpecific);
                }
                else if (this.contactListDialog.Owner.Name == "DisplayWindow")
                {
                    userPreferences.Set<string>("zenlaDex-PreferencesImpaxDisplaySticky", "ContactListDialog", windowLocation, UserPreferenceOptions.StationSpecific);
                }
            }

            // The field is cleared so the next ShowContactListEvent builds a new dialog.
            contactListDialog.Dispose();
            contactListDialog = null;
        }

        /// <summary>
        /// Called from message pump when a SharePatient message has been received
        /// </summary>
        public void OnSharePatientMessageReceived(SharePatientEventArgs args)
        {
            // Get the corresponding Study including Image and Series
            PacsStudy study = PacsStudyCache.GetInstance().GetPacsStudy(args.Study.GlobalStudyId, PacsStudy.StudyQueryAttributes);

            bool chatDialogFound = false;

            // Create/Update directly chat dialog
            foreach (ChatDialog dlg in this.chatDialogs)
            {
                if (dlg.User.UserId == args.User.UserId)
                {
                    dlg.StudyFromShareRequest = study;
                    if (!String.IsNullOrEmpty(args.Message))
                    {
                        dlg.AddMessage(args.Message, false);
                    }
                    dlg.UpdatePatient();
                    chatDialogFound = true;
                    break;
                }
            }

            // .. and display a chat window for the sender if none exists yet
            if (!chatDialogFound)
            {
                ChatDialog chatdlg = CreateChatDialog(this.studyInContext, args.User, args.Message);

                // Updates
                chatdlg.StudyFromShareRequest = study;
                chatdlg.UpdatePatient();

                chatdlg.Show();

                ZenlaDex.Framework.Win32Window win32Window = new ZenlaDex.Framework.Win32Window(chatdlg.Handle);
                win32Window.FlashWindow();
            }
        }

        /// <summary>
        /// Called from message pump when a SharePatientAccepted has been received
        /// </summary>
        public void OnSharePatientAcceptedMessageReceived(SharePatientAcceptedMessage msg)
        {
            PacsStudy study = PacsStudyCache.GetInstance().GetPacsStudy(msg.GlobalStudyId, PacsStudy.StudyQueryAttributes);

            bool chatDialogFound = false;

            foreach (ChatDialog dlg in this.chatDialogs)
            {
                if (dlg.User.UserId == msg.Sender.UserId)
                {
                    dlg.StudyFromShareRequest = study;
                    dlg.ShowAcceptedMessage(msg);
                    chatDialogFound = true;
                    break;
                }
            }

            // .. and display a chat window for the sender if none exists yet
            if (!chatDialogFound)
            {
                ChatDialog chatdlg = CreateChatDialog(this.studyInContext, msg.Sender, null);
                // Updates
                chatdlg.StudyFromShareRequest = study;
                chatdlg.ShowAcceptedMessage(msg);

                chatdlg.Show();

                ZenlaDex.Framework.Win32Window win32Window = new ZenlaDex.Framework.Win32Window(chatdlg.Handle);
                win32Window.FlashWindow();
            }
        }

        /// <summary>
        /// Called from message pump when a SharePatientDeclined has been received
        /// </summary>
        public void OnSharePatientDeclinedMessageReceived(SharePatientDeclinedMessage msg)
        {

            PacsStudy study = PacsStudyCache.GetInstance().GetPacsStudy(msg.GlobalStudyId, PacsStudy.StudyQueryAttributes);

            bool chatDialogFound = false;
           
            foreach (ChatDialog dlg in this.chatDialogs)
            {
                
                if(dlg.User.UserId == msg.Sender.UserId)
                {
                    dlg.StudyFromShareRequest = study;
                    dlg.ShowDeclinedMessage(msg);
                    chatDialogFound = true;
                    break;
                }
            }

            // .. and display a chat window for the sender if none exists yet
            if (!chatDialogFound)
            {
                ChatDialog chatdlg = CreateChatDialog(this.studyInContext, msg.Sender, null);
                // Updates
                chatdlg.StudyFromShareRequest = study;
                chatdlg.ShowDeclinedMessage(msg);

                chatdlg.Show();

                ZenlaDex.Framework.Win32Window win32Window = new ZenlaDex.Framework.Win32Window(chatdlg.Handle);
                win32Window.FlashWindow();
            }
        }

        /// <summary>
        /// Called from message pump when a ordinary SharingMessage has been received
        /// </summary>
        public void OnSharingMessageReceived(SendMessageEventArgs args)
        {
            bool chatDialogFound = false;

            // Create/Update directly chat dialog
            foreach (ChatDialog dlg in this.chatDialogs)
            {
                if (dlg.User.UserId == args.User.UserId)
                {
                    //add message to dlg
                    dlg.AddMessage(args.Message, false);
                    chatDialogFound = true;
                    break;
                }
            }

            // .. and display a chat window for the sender if none exists yet
            if (!chatDialogFound)
            {
                ChatDialog chatdlg = CreateChatDialog(this.studyInContext, args.User, args.Message);

                chatdlg.Show();

                ZenlaDex.Framework.Win32Window win32Window = new ZenlaDex.Framework.Win32Window(chatdlg.Handle);
                win32Window.FlashWindow();
            }
        }

        /// <summary>
        /// Called from message pump when a InstantMessagingUserUpdate has been received
        /// </summary>
        public void OnInstantMessagingUserUpdate(InstantMessagingUserUpdateMessage msg)
        {
            string ownProfileDn = LoginSessionManager.GetDefaultSession().LoginResult.ProfileDn;

            // The machine SID is read once and then kept for later comparisons.
            if (stationId == null)
                stationId = MachineSidHelper.MachineSid;

            MessagingUser updatedUser = msg.User;
            if (updatedUser == null || updatedUser.StationId == null)
            {
                return;
            }

            MessagingStatus msgState = updatedUser.Status;

            string userStationId = null;
            // The first three characters of the station id are dropped. Ids of length three give
            // an empty string, which StartsWith accepts as a match.
            if (updatedUser.StationId.Length > 2)
            {
                userStationId = updatedUser.StationId.Remove(0,3);
            }

            if (userStationId != null)
            {
                // Do not update status for own user's other session
                if (userStationId.StartsWith(stationId))
                {
                    return;
                }

                // An offline or locked report for our own profile from another station sets this
                // client back to Online. OnUserStatusChange fires twice here: once inside
                // ChangeState and once below.
                if (updatedUser.UserId == ownProfileDn)
                {
                    // If we are not logged in or are locking the user can not appear as "online"
                    if (msgState == MessagingStatus.Offline || msgState == MessagingStatus.Locked)
                    {
                        msgState = MessagingStatus.Available;
                        ChangeState(MessagingStatus.Available);

                        // Notify registered views about the user state change
                        if (OnUserStatusChange != null)
                        {
                            OnUserStatusChange(msgState);
                        }
                    }
                }
            }

            // Reached for updates about other users and, after the checks above, for our own
            // profile from another station.
            UpdateStateInDialogs(msg);
        }

        /// <summary>
        /// Updates the messaging user state in all open dialogs
        /// </summary>
        /// <param name="msg">the message holding the modified User</param>
        private void UpdateStateInDialogs(InstantMessagingUserUpdateMessage msg)
        {
            // Check ContactList Dialog
            if (contactListDialog != null)
            {
                contactListDialog.UpdateUser(msg.User);
            }

            // Check all open chatdialogs
            foreach (ChatDialog chatDialog in chatDialogs)
            {
                // Only the dialogs for the updated user change; the contact list receives every
                // update.
                if (chatDialog.User.UserId == msg.User.UserId)
                {
                    chatDialog.UpdateUser(msg.User);
                }
            }
        }

        /// <summary>
        /// Disables controls in the chat dialogs when the application is displaying modal dialogs
        /// </summary>
        public void OnHandleModalDialogs()
        {
            foreach (ChatDialog chatDialog in chatDialogs)
            {
                chatDialog.EnableControls(!applicationDisplayingModalDialog);
            }
        }

        /// <summary>
        /// Creates a new Chat dialog and connects it to all necessary event handlers
        /// </summary>
        /// <param name="study">The actual study</param>
        /// <param name="user">The messaging user</param>
        /// <param name="message">Initial message</param>
        /// <returns>The created dialog reference</returns>
        private ChatDialog CreateChatDialog(PacsStudy study, MessagingUser user, string message)
        {
            // The wait cursor covers building the dialog and wiring its events.
            Cursor.Current = Cursors.WaitCursor;
            ChatDialog chatDialog = new ChatDialog(study, user, this.userPreferences)
            {
                ApplicationView = this.ApplicationView,
                DisplayWindow = this.DisplayWindow
            };

            if (!String.IsNullOrEmpty(message))
            {
                chatDialog.AddMessage(message, false);
            }

            chatDialog.OnSharePatient += chatDialog_OnSharePatient;
            chatDialog.OnSendMessage += chatDialog_OnSendMessage;
            chatDialog.Closed += chatDialog_Closed;
            chatDialog.OnAcceptShareRequest += chatDialog_OnAcceptShareRequest;
            chatDialog.OnDeclineShareRequest += chatDialog_OnDeclineShareRequest;
            chatDialog.OnChatDlgGotFocus += chatDialog_OnChatDlgGotFocus;
            chatDialog.ConnectedToMessaging = this.connectedToMessaging;
            Cursor.Current = Cursors.Default;

            // The screen index comes from configuration and must be in range for
            // Screen.AllScreens, or this throws.
            Screen screen = Screen.AllScreens[ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen];

            // Defaults centre the dialog within the list screen's size, without adding the
            // screen's offset.
            int xPos = userPreferences.Get<int>("zenlaDex-PreferencesImpaxListAreaSticky", "ChatWindowPositionX", (screen.Bounds.Width - chatDialog.Width) / 2, UserPreferenceOptions.StationSpecific);
            int yPos = userPreferences.Get<int>("zenlaDex-PreferencesImpaxListAreaSticky", "ChatWindowPositionY", (screen.Bounds.Height - chatDialog.Height) / 2, UserPreferenceOptions.StationSpecific);
            Point newLocation = new Point(xPos, yPos);

            // The screen is taken from the chosen point, which may differ from the list screen
            // above.
            Rectangle r = Screen.FromPoint(newLocation).Bounds;

            // Make the new window appear below another chat window
            foreach (ChatDialog existingDlg in this.chatDialogs)
            {
                // A single pass: each exact match moves the point 20 pixels right and down. A
                // dialog sitting at the new point but already passed in the loop is not checked
                // again.
                if (existingDlg.Location == newLocation)
                {
                    // Offset the location to open the next chat dialog somewhere else
                    newLocation.Offset(20, 20);

                    // and make sure the dialog doesn't get cut off on the screen borders
                    if (newLocation.X + chatDialog.Width > r.Right || newLocation.Y + chatDialog.Height > r.Bottom)
                    {
                        newLocation = new Point(r.Left + 20, r.Top + 20);
                    }
                }
            }

            chatDialog.Location = newLocation;

            // Added after placement so the new dialog does not collide with itself in the loop.
            this.chatDialogs.Add(chatDialog);

            // A modal dialog that is already open disables the new chat dialog as well.
            OnHandleModalDialogs();

            return chatDialog;
        }

        /// <summary>
        /// Chat dialog's decline share request event handler
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="args">Event arguments</param>
        private void chatDialog_OnDeclineShareRequest(object sender, DeclineShareRequestEventArgs args)
        {
            if (sharingModel != null)
            {
                sharingModel.DeclineRequest(args);
            }
        }

        /// <summary>
        /// Chat dialog's got focus event handler
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        private void chatDialog_OnChatDlgGotFocus(object sender)
        {
            if (this.OnChatDlgGotFocus != null)
            {
                OnChatDlgGotFocus(sender);
            }
        }

        /// <summary>
        /// OnMessagingUsersLoaded event handler. Invoked by the SharingModel's GetOnlineUsers call.
        /// </summary>
        /// <param name="args">Messaging User collection</param>
        private void sharingModel_OnMessagingUsersLoaded(object sender, MessagingUsersLoadedEventArgs args)
        {
            // Update activeUsers
            if (contactListDialog != null)
            {
                // BeginInvoke runs OnlineUsersLoaded on the dialog's UI thread, because the model
                // may raise this event from another thread.
                contactListDialog.BeginInvoke(new ChatDialogOnlineUsers(contactListDialog.OnlineUsersLoaded), args.Users);
            }
        }

        #endregion Private Methods


    }
}
