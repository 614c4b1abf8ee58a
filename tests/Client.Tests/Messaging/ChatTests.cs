/*
 * Sets up one logged-in client whose main window is connected to messaging, plus a second user,
 * anna, who receives through her own receiver and sends through the instant messaging service
 * proxy. The tests then drive the client's chat window through its controls, and each step waits
 * with DisplayTests.PumpUntil for the window or for anna's received list to show the result.
 * annaGot is written by anna's receiver handlers and read by the test thread, so every access
 * locks it. The constructor has to connect the client before anna, and Dispose closes the window
 * before it releases anna's receiver and the login.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AppServer;
using Client.Tests.ImageArea;
using Client.Tests.ListArea;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.Messaging.Client;
using ZenlaDex.Messaging.Common;
using ZenlaDex.Messaging.Server.WebServices.Proxy;
using ZenlaDex.MessengerUI;
using ZenlaDex.Pacs.Application;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using Xunit;

namespace Client.Tests.Messaging
{
    /// <summary>
    /// Chat and patient sharing in the running client (behind the licence check, with the instant messaging right the
    /// stand-in's data gives) with another user, anna, who sends through the client's own receiver and proxy.
    /// </summary>
    [Collection("Login session")]
    public sealed class ChatTests : IDisposable
    {
        /// <summary>
        /// Strings built by anna's handlers, such as "hello", "share &lt;uid&gt;" or "accepted by
        /// radiologist", which the tests look for with Contains.
        /// </summary>
        private readonly GrantedLogin login = new GrantedLogin();
        private readonly MessagingServer messaging;
        private readonly PersistentMessageReceiver annasReceiver;
        private readonly InstantMessagingService anna;
        private readonly MessagingUser doctor = new MessagingUser { UserId = "radiologist" };
        private readonly List<string> annaGot = new List<string>();
        private readonly ApplicationController controller;

        public ChatTests()
        {
            messaging = login.StartMessaging();
            // Keeps the login's own ticket lookup so that the wrapper below can fall back to it.
            Func<string, string> users = messaging.UserOfTicket;
            // The login's mapping is tried first, and only when it gives null is "ticket-anna"
            // taken as anna. For example, a ticket it knows keeps its user, while any other
            // unknown ticket still maps to null.
            messaging.UserOfTicket = ticket => users(ticket) ?? (ticket == "ticket-anna" ? "anna" : null);
            // The client first: the server sends the client's first heartbeat to whoever is connected.
            ApplicationConfiguration.Current.ConnectedToMessaging = false;
            controller = login.OpenMainWindow();
            // The flag was cleared just above, so this wait passes only after this window's
            // connection sets it again. A flag left over from an earlier test cannot satisfy it.
            DisplayTests.PumpUntil(() => ApplicationConfiguration.Current.ConnectedToMessaging);
            // Anna's station is "ws-anna", and her status callback always reports Available. Her
            // ticket goes through the wrapped lookup above.
            annasReceiver = new PersistentMessageReceiver(new Uri("tcp://127.0.0.1:" + messaging.Port + "/"), new ServerMessagesTests.Ticket("ticket-anna"), "ws-anna", () => MessagingStatus.Available);
            annasReceiver.OnSimpleTextMessageReceived += msg => Got(msg.Message);
            annasReceiver.OnSharePatientTextMessageReceived += msg => Got("share " + msg.GlobalStudyId.StudyUid);
            annasReceiver.OnSharePatientAcceptedMessageReceived += msg => Got("accepted by " + msg.Sender.UserId);
            annasReceiver.Start();
            // Anna must be connected before any test sends, or the client's replies to her could
            // be published before her receiver passes anything on.
            ServerMessagesTests.WaitUntilConnected(messaging, annasReceiver);
            // The proxy sends with anna's ticket to the login's own server prefix, so the client
            // hears her through the same messaging server.
            anna = new InstantMessagingService(new ServerMessagesTests.Ticket("ticket-anna")) { Url = login.Prefix + "AppServer/InstantMessagingService.asmx" };
        }

        public void Dispose()
        {
            // Closes the main window first and disposes the login last, after anna's receiver.
            GrantedLogin.Close(controller);
            annasReceiver.Dispose();
            login.Dispose();
        }

        [Fact]
        public void TwoUsersChatInTheChatWindowAndTheConnectionStaysUp()
        {
            // Captured before the chat starts, so that the final Assert.Same can prove the
            // doctor's connection was never replaced during the exchange.
            MessagingServer.Connection doctorsConnection = messaging.Connections.Single(c => c.User.UserId == "radiologist");

            anna.SendSimpleTextMessage("ws-anna", doctor, "hello", MessagingStatus.Available);
            ChatDialog chat = null;
            // chat is assigned inside the condition, so it holds the window once the pump loop
            // sees it open.
            Assert.True(DisplayTests.PumpUntil(() => (chat = Chat()) != null));
            // Controls.Find searches all child controls, and [0] throws if the window has no
            // control of that name.
            chat.Controls.Find("messageText", true)[0].Text = "hi anna";
            ((Button)chat.Controls.Find("sendButton", true)[0]).PerformClick();
            // Anna's handlers run on her receiver's thread, so the read locks the same list that
            // Got locks.
            Assert.True(DisplayTests.PumpUntil(() => { lock (annaGot) return annaGot.Contains("hi anna"); }));
            anna.SendSimpleTextMessage("ws-anna", doctor, "thanks", MessagingStatus.Available);
            // The doctor's own window has to show anna's reply in its conversation, not just in
            // anna's list.
            Assert.True(DisplayTests.PumpUntil(() => chat.ConversationXml.Contains("thanks")));

            // The page the window's browser shows (Mono has no browser engine to show it here).
            string page = Page(chat);
            // Checks the order on the rendered page, not just that each text is present.
            int hello = page.IndexOf("hello"), hi = page.IndexOf("hi anna"), thanks = page.IndexOf("thanks");
            // If any text is missing, its index is -1 and the chain fails. For example, hello = 10
            // and hi = -1 makes hello < hi false. The page is the failure message.
            Assert.True(0 <= hello && hello < hi && hi < thanks, page);
            Assert.Same(doctorsConnection, messaging.Connections.Single(c => c.User.UserId == "radiologist"));
        }

        [Fact]
        public void AChatStartedFromTheContactListIsAWindowOfTheMainThreadAndSends()
        {
            // The display's contact button, then LR_CHAT (or a double click) on anna: the list publishes the chat.
            MainEventAggregator.Instance.Publish(new ShowContactListEvent());
            IUserListView contacts = null;
            // Waits until the contact list exists and lists anna among its online users, because
            // ContactList stays null until some user is listed.
            Assert.True(DisplayTests.PumpUntil(() => (contacts = HeartbeatTests.ContactList(controller)) != null && contacts.OnlineUsers.Any(u => u.UserId == "anna")));
            // Publishes the chat start the list itself would publish for anna.
            MainEventAggregator.Instance.Publish(new StartChatEvent(null, contacts.OnlineUsers.Single(u => u.UserId == "anna"), false));

            ChatDialog chat = null;
            Assert.True(DisplayTests.PumpUntil(() => (chat = Chat()) != null));
            // Only the main window's thread draws it and gives it keys.
            Assert.False(chat.InvokeRequired);
            chat.Controls.Find("messageText", true)[0].Text = "hi from the list";
            ((Button)chat.Controls.Find("sendButton", true)[0]).PerformClick();
            Assert.True(DisplayTests.PumpUntil(() => { lock (annaGot) return annaGot.Contains("hi from the list"); }));
        }

        [Fact]
        public void ASharedPatientAcceptedOpensInTheDisplayAndTheSenderIsTold()
        {
            const string uid = "1.2.826.0.1.3680043.2.1.4";
            // Anna shares a study with an empty folder id and a null argument. Only the study uid
            // and the text "look" matter to the checks below.
            anna.SendSharePatientTextMessage("ws-anna", doctor, new GlobalStudyId { StudyUid = uid }, new GlobalFolderId(), null, "look", MessagingStatus.Available);
            ChatDialog chat = null;
            Assert.True(DisplayTests.PumpUntil(() => (chat = Chat()) != null && chat.ConversationXml.Contains(uid)));
            // The transformed page must carry an Accept link that calls back with this uid.
            Assert.Contains("OnAcceptLinkClicked('" + uid + "')", Page(chat));

            // The page's Accept link.
            chat.OnAcceptLinkClicked(uid);

            var display = DisplayTests.Display(controller);
            // Waits until accepting has loaded a patient into the display.
            Assert.True(DisplayTests.PumpUntil(() => display.CurrentPatient != null));
            Assert.Equal("P003", display.CurrentPatient.ThisPatient.PatientId.PatientId);
            // Accepting also sends anna a confirmation, which her handler records as "accepted by
            // radiologist".
            Assert.True(DisplayTests.PumpUntil(() => { lock (annaGot) return annaGot.Contains("accepted by radiologist"); }));
            Assert.Contains("LR_SHARE_REQUEST_ACCEPTED_CONFIRMATION", chat.ConversationXml);

            // The doctor shares it back from the chat window; anna accepts and the doctor's window says so.
            ((Button)chat.Controls.Find("shareStudyButton", true)[0]).PerformClick();
            // The share button sends the displayed study back to anna, who records it as "share
            // <uid>".
            Assert.True(DisplayTests.PumpUntil(() => { lock (annaGot) return annaGot.Contains("share " + uid); }));
            anna.AcceptShareRequest("ws-anna", doctor, new GlobalStudyId { StudyUid = uid }, "got it");
            // Anna's acceptance text has to appear in the doctor's conversation.
            Assert.True(DisplayTests.PumpUntil(() => chat.ConversationXml.Contains("got it")));
        }

        [Fact]
        public void EveryWebAddressInTheConversationBecomesALink()
        {
            anna.SendSimpleTextMessage("ws-anna", doctor, "the prior is at http://pacs.example/prior", MessagingStatus.Available);
            ChatDialog chat = null;
            // Waits for the first message to be in the conversation before sending the second, so
            // both are present as separate messages.
            Assert.True(DisplayTests.PumpUntil(() => (chat = Chat()) != null && chat.ConversationXml.Contains("pacs.example/prior")));
            anna.SendSimpleTextMessage("ws-anna", doctor, "and the report at http://ris.example/report", MessagingStatus.Available);
            Assert.True(DisplayTests.PumpUntil(() => chat.ConversationXml.Contains("ris.example/report")));

            // The page with its links, as the window gives it its browser.
            string page = (string)typeof(ChatDialog).GetMethod("ProcessLinks", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(chat, new object[] { Page(chat) });
            // Both addresses are checked, so the rewrite has to turn every address into a link,
            // not only the first.
            Assert.Contains("OnUrlLinkClicked('http://pacs.example/prior')", page);
            Assert.Contains("OnUrlLinkClicked('http://ris.example/report')", page);
        }

        /// <summary>The chat window of this main window (one of an earlier test may have left its own).</summary>
        private ChatDialog Chat()
        {
            // Matching on ApplicationView ignores chat windows left open by other main windows.
            // FirstOrDefault gives null until this one opens.
            return Application.OpenForms.OfType<ChatDialog>().FirstOrDefault(d => d.ApplicationView == controller.MainWindow);
        }

        private void Got(string message)
        {
            // Runs on anna's receiver threads while the test thread reads the list.
            lock (annaGot)
                annaGot.Add(message);
        }

        /// <summary>The chat window's conversation as the page it gives its browser.</summary>
        private static string Page(ChatDialog chat)
        {
            // Reads the window's private stylesheet field by reflection. If that field were
            // renamed, GetField would return null and this line would throw.
            string stylesheet = (string)typeof(ChatDialog).GetField("conversationXsl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(chat);
            // Calls the private transform with that stylesheet and the current conversation XML,
            // giving the same string the window hands its browser.
            return (string)typeof(ChatDialog).GetMethod("TransformInMemory", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(chat, new object[] { stylesheet, chat.ConversationXml });
        }
    }
}
