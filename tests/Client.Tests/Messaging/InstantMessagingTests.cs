/*
 * Starts a SOAP application server on a free port, with its data folder, and the messaging server
 * it contains. Then two users, each with a receiver, a messaging controller and an instant
 * messaging proxy, exchange chats, share requests and heartbeats through them. Each test gets a
 * fresh server pair from the constructor. Every receiver a test creates is recorded so that
 * Dispose can close it before stopping messaging and then the SOAP server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using AppServer;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Messaging.Client;
using ZenlaDex.Messaging.Common;
using ZenlaDex.Messaging.PacsClient;
using ZenlaDex.Messaging.Server.WebServices.Proxy;
using ZenlaDex.Pacs.ClientMessaging;
using ZenlaDex.Pacs.Data;
using Xunit;

namespace Client.Tests.Messaging
{
    /// <summary>
    /// Two clients, each with its messaging controller on its receiver and the instant messaging service proxy,
    /// against the stand-in server: contact list, chat and patient sharing.
    /// </summary>
    public class InstantMessagingTests : IDisposable
    {
        private readonly SoapServer soap;
        private readonly MessagingServer messaging;
        private readonly string url;
        /// <summary>
        /// Filled by Client and by the heartbeat test; emptied by no code, only disposed in
        /// Dispose.
        /// </summary>
        private readonly List<IDisposable> receivers = new List<IDisposable>();

        public InstantMessagingTests()
        {
            int port = FreePort.Get();
            soap = AppServer.Program.CreateServer("http://127.0.0.1:" + port + "/", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"));
            soap.Start();
            url = "http://127.0.0.1:" + port + "/AppServer/InstantMessagingService.asmx";
            messaging = AppServer.Messaging.Of(soap);
            // The tickets here are the user ids (no login in these tests).
            messaging.UserOfTicket = ticket => ticket;
            // Port 0 lets the system choose the port, which the receivers read back from
            // messaging.Port.
            messaging.Start(IPAddress.Loopback, 0);
        }

        public void Dispose()
        {
            foreach (IDisposable receiver in receivers)
                receiver.Dispose();
            messaging.Stop();
            soap.Stop();
        }

        [Fact]
        public void AChatMessageGoesFromOneClientToAnotherThroughTheContactList()
        {
            MessagingController anna = Client("anna", "ws1");
            // Bob only needs to be connected so that he appears as a contact, so his controller is
            // not kept.
            Client("bob", "ws2");
            var chats = new List<SimpleTextMessage>();
            anna.OnTextMessageReceived += msg => { lock (chats) chats.Add(msg); };

            List<MessagingUser> contacts = Service("bob").GetMessagingUsers();
            // The contact list's order is not relied on, so the ids are sorted before comparing.
            Assert.Equal(new[] { "anna", "bob" }, contacts.Select(u => u.UserId).OrderBy(u => u).ToArray());
            // Sends to the MessagingUser the service returned for anna, from bob's station ws2.
            Service("bob").SendSimpleTextMessage("ws2", contacts.Single(u => u.UserId == "anna"), "hello", MessagingStatus.Available);

            // Anna's controller raises the event on the receiver's thread, so the count is read
            // under the same lock the handler takes.
            ServerMessagesTests.WaitFor(() => { lock (chats) return chats.Count == 1; });
            Assert.Equal("hello", chats[0].Message);
            Assert.Equal("bob", chats[0].Sender.UserId);
        }

        [Fact]
        public void APatientShareIsOfferedAcceptedAndDeclined()
        {
            MessagingController anna = Client("anna", "ws1");
            MessagingController bob = Client("bob", "ws2");
            var offers = new List<SharePatientTextMessage>();
            var answers = new List<string>();
            anna.OnSharePatientMessageReceived += msg => { lock (offers) offers.Add(msg); };
            bob.OnSharePatientAcceptedMessageReceived += msg => { lock (answers) answers.Add("accepted " + msg.Sender.UserId); };
            bob.OnSharePatientDeclinedMessageReceived += msg => { lock (answers) answers.Add("declined " + msg.Sender.UserId); };
            var study = new GlobalStudyId { StudyUid = "1.2.3", ClusterId = "C1" };

            Service("bob").SendSharePatientTextMessage("ws2", new MessagingUser { UserId = "anna" }, study, new GlobalFolderId(), null, "look", MessagingStatus.Available);
            ServerMessagesTests.WaitFor(() => { lock (offers) return offers.Count == 1; });
            Assert.Equal("look", offers[0].Message);
            Service("anna").AcceptShareRequest("ws1", offers[0].Sender, study, "ok");
            // Waiting for the acceptance before declining fixes the order that the final assertion
            // checks.
            ServerMessagesTests.WaitFor(() => { lock (answers) return answers.Count == 1; });
            Service("anna").DeclineShareRequest("ws1", offers[0].Sender, study, "busy");

            ServerMessagesTests.WaitFor(() => { lock (answers) return answers.Count == 2; });
            // Both answers are sent by anna, so the sender in each is anna.
            Assert.Equal(new[] { "accepted anna", "declined anna" }, answers.ToArray());
        }

        [Fact]
        public void AHeartbeatComesBackToTheStationThatSentIt()
        {
            var receiver = new PersistentMessageReceiver(new Uri("tcp://127.0.0.1:" + messaging.Port + "/"), new ServerMessagesTests.Ticket("anna"), "ws1", () => MessagingStatus.Available);
            receivers.Add(receiver);
            var heartbeats = new List<string>();
            receiver.Start();
            ServerMessagesTests.WaitUntilConnected(messaging, receiver);
            // The handler is attached only after the connection check, and it checks for "guid-1"
            // by id, so heartbeats from that check do not count.
            receiver.OnHeartbeatMessageReceived += msg => { lock (heartbeats) heartbeats.Add(msg.MessageId); };

            // The heartbeat is sent by the service for station ws1, and it must come back to the
            // receiver registered under that station.
            Service("anna").SendHeartbeat("ws1", "guid-1");

            ServerMessagesTests.WaitFor(() => { lock (heartbeats) return heartbeats.Contains("guid-1"); });
        }

        /// <summary>
        /// Builds a connected client for one user and station. Its receiver is recorded so that
        /// Dispose closes it.
        /// </summary>
        private MessagingController Client(string user, string station)
        {
            var receiver = new PersistentMessageReceiver(new Uri("tcp://127.0.0.1:" + messaging.Port + "/"), new ServerMessagesTests.Ticket(user), station, () => MessagingStatus.Available);
            receivers.Add(receiver);
            // DirectSynchronizer makes the controller raise its events straight on the receiver's
            // thread.
            var controller = new MessagingController(new ServerMessagesTests.DirectSynchronizer(), receiver);
            controller.Initialize();
            // Returns only once the server's messages reach this receiver, so the caller's sends
            // cannot be lost.
            ServerMessagesTests.WaitUntilConnected(messaging, receiver);
            return controller;
        }

        private InstantMessagingService Service(string user)
        {
            // Creates a new proxy on each call. The ticket is the user id, which the server maps
            // back to the same user.
            return new InstantMessagingService(new ServerMessagesTests.Ticket(user)) { Url = url };
        }
    }
}
