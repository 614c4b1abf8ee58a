/*
 * Runs the client's messaging receiver and controller against a messaging server started on a
 * loopback port chosen by the system. Each test publishes messages and collects what the receiver
 * or controller passes on into a list. Tests then poll with WaitFor until the expected count or
 * item arrives. WaitUntilConnected must come before any publish the test checks, since the
 * receiver passes messages on only once it is connected. The nested helpers supply a fixed ticket,
 * a synchronizer that runs calls on the calling thread, and a worker with no work.
 * WaitUntilConnected, WaitFor, Ticket and DirectSynchronizer are shared with the other messaging
 * tests.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Threading;
using AppServer;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Messaging.Client;
using ZenlaDex.Messaging.Common;
using ZenlaDex.Messaging.PacsClient;
using ZenlaDex.Pacs.ClientMessaging;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.User.Security.Web.Services.Proxy;
using Xunit;

namespace Client.Tests.Messaging
{
    /// <summary>
    /// The client's messaging receiver and controller, as the main controller joins them, against the stand-in
    /// server's messaging server.
    /// </summary>
    public class ServerMessagesTests : IDisposable
    {
        /// <summary>
        /// Only "ticket-anna" is known, as user anna. Every other ticket maps to null, which the
        /// refusal test relies on.
        /// </summary>
        private readonly MessagingServer server = new MessagingServer { UserOfTicket = ticket => ticket == "ticket-anna" ? "anna" : null };
        private readonly List<IDisposable> receivers = new List<IDisposable>();

        public ServerMessagesTests()
        {
            server.Start(IPAddress.Loopback, 0);
        }

        public void Dispose()
        {
            foreach (IDisposable receiver in receivers)
                receiver.Dispose();
            server.Stop();
        }

        [Fact]
        public void AClientReceivesStatusChangesNewImagesPrioritiesAndClaimsFromTheServer()
        {
            var receiver = Receiver("ticket-anna", "ws1");
            var controller = new MessagingController(new DirectSynchronizer(), receiver);
            var received = new List<string>();
            controller.StudyStatusChangedEvent += (study, status, user, station) => Add(received, study.GlobalStudyId.StudyUid + " " + status);
            controller.NewImageArrivedEvent += msg => Add(received, msg.StudyUid + " images " + msg.NumberOfImages);
            controller.OnPriorityChangedMessage += msg => Add(received, string.Join(",", msg.StudyUids) + " " + msg.StudyPriority);
            controller.OnClaimOrUnclaimMessage += msg => Add(received, "claimed by " + msg.RadName);
            // Initialize returns whether it set up; the test requires true.
            Assert.True(controller.Initialize());
            WaitUntilConnected(server, receiver);

            server.Publish(new StudyStatusChangedMessage(1, "1.2.3", "C1", PacsStudyStatus.Dictated, "bob", "ws2"));
            server.Publish(new NewImagesArrivedMessage(1, "1.2.3", "C1", 1, 5, 5, StudyLocation.FullyLocal));
            server.Publish(new StudyPriorityChangedMessage(new[] { "1.2.3" }, "STAT", "bob"));
            server.Publish(new StudyBulkUpdateMessage("bob", "bob", "ws2", new[] { "1.2.3" }));

            WaitFor(() => { lock (received) return received.Count == 4; });
            // Expects the four messages in the order published. The bulk update arrives as a claim
            // naming its first argument.
            Assert.Equal(new[] { "1.2.3 Dictated", "1.2.3 images 5", "1.2.3 STAT", "claimed by bob" }, received.ToArray());
            controller.ShutDown();
        }

        [Fact]
        public void ADroppedConnectionReconnectsAndMessagesFlowAgain()
        {
            var receiver = Receiver("ticket-anna", "ws1");
            var statuses = new List<PacsStudyStatus>();
            receiver.OnStudyStatusChangedMessageReceived += msg => Add(statuses, msg.CurrentStatus);
            receiver.Start();
            WaitUntilConnected(server, receiver);

            // After the drop, the second wait succeeds only once the receiver has reconnected,
            // because heartbeats are passed on only while it is connected.
            server.DropConnections();
            WaitUntilConnected(server, receiver);
            server.Publish(new StudyStatusChangedMessage(1, "1.2.3", "C1", PacsStudyStatus.Reported, "bob", "ws2"));

            WaitFor(() => { lock (statuses) return statuses.Count == 1; });
            Assert.Equal(PacsStudyStatus.Reported, statuses[0]);
        }

        [Fact]
        public void ArrivalsWithoutImagesAndRepeatedInstantMessagesAreNotPassedOn()
        {
            var receiver = Receiver("ticket-anna", "ws1");
            var controller = new MessagingController(new DirectSynchronizer(), receiver);
            var received = new List<string>();
            controller.NewImageArrivedEvent += msg => Add(received, "images " + msg.NumberOfImages);
            controller.OnTextMessageReceived += msg => Add(received, msg.Message);
            controller.Initialize();
            WaitUntilConnected(server, receiver);

            // An arrival of zero images, which the controller must not pass on.
            server.Publish(new NewImagesArrivedMessage(1, "1.2.3", "C1", 1, 0, 0, StudyLocation.FullyLocal));
            var chat = new SimpleTextMessage(new MessageFormatter(), new MessagingUser { UserId = "bob" }, "hello");
            server.Publish(chat);
            // The same message object is published twice, and only one "hello" may come through.
            server.Publish(chat);
            server.Publish(new NewImagesArrivedMessage(1, "1.2.3", "C1", 1, 2, 2, StudyLocation.FullyLocal));

            // Waits for the last message published, then checks that exactly "hello" and "images
            // 2" came through in that order.
            WaitFor(() => { lock (received) return received.Contains("images 2"); });
            Assert.Equal(new[] { "hello", "images 2" }, received.ToArray());
            controller.ShutDown();
        }

        [Fact]
        public void TheServerRefusesAConnectionWithAnUnknownTicket()
        {
            // "no-ticket" maps to null in the server's lookup, so the receiver's constructor
            // itself throws.
            var error = Assert.Throws<ConnectionFailedException>(() =>
                new PacsMessageReceiver(new Uri("tcp://127.0.0.1:" + server.Port + "/"), "no-ticket", "ws1", MessagingStatus.Available));
            // The refusal is reported as a SecurityException wrapped in the connection failure.
            Assert.IsType<System.Security.SecurityException>(error.InnerException);
        }

        [Fact]
        public void EveryHandlerOfAWorkerHearsThatItStartedAndStopped()
        {
            var worker = new IdleWorker();
            int started = 0, stopped = 0;
            worker.StartRequested += w => Interlocked.Increment(ref started);
            worker.StartRequested += w => Interlocked.Increment(ref started);
            worker.Stopped += w => Interlocked.Increment(ref stopped);
            worker.Stopped += w => Interlocked.Increment(ref stopped);

            // DoRun returns at once, so one Start should both start and stop the worker.
            worker.Start();

            // With two handlers on each event, both counters must reach 2. A count of 1 would mean
            // only one handler was called.
            WaitFor(() => started == 2 && stopped == 2);
        }

        private PersistentMessageReceiver Receiver(string ticket, string station)
        {
            // Each receiver reports Available and is recorded for Dispose.
            var receiver = new PersistentMessageReceiver(new Uri("tcp://127.0.0.1:" + server.Port + "/"), new Ticket(ticket), station, () => MessagingStatus.Available);
            receivers.Add(receiver);
            return receiver;
        }

        private static void Add<T>(List<T> list, T item)
        {
            // Handlers run on receiver threads while the test reads, so every write locks the list
            // itself.
            lock (list)
                list.Add(item);
        }

        /// <summary>
        /// Until the receiver passes on what the server sends (it hands messages on only once it is connected).
        /// </summary>
        internal static void WaitUntilConnected(MessagingServer server, PersistentMessageReceiver receiver)
        {
            bool received = false;
            // Any heartbeat reaching the receiver proves it is connected and passing messages on.
            HeartbeatMessageHandler heartbeat = msg => received = true;
            receiver.OnHeartbeatMessageReceived += heartbeat;
            WaitFor(() =>
            {
                // A new heartbeat is published on each poll, about every 50 ms, so one sent before
                // the connection was up does not leave the wait hanging.
                server.Publish(new HeartbeatMessage());
                return received;
            });
            // Removed so that later heartbeats do not keep setting this local.
            receiver.OnHeartbeatMessageReceived -= heartbeat;
        }

        /// <summary>
        /// Polls condition until it returns true, and fails the test with "timed out" once the
        /// deadline passes, 30 seconds by default.
        /// </summary>
        internal static void WaitFor(Func<bool> condition, int seconds = 30)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            // The condition is checked before any sleep, so one that already holds returns at
            // once.
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// DoRun does nothing, so the worker ends as soon as it starts.
        /// </summary>
        private class IdleWorker : ZenlaDex.Messaging.Common.Utils.AbstractWorker
        {
            protected override void DoRun()
            {
            }
        }

        /// <summary>
        /// Always returns the string it was built with.
        /// </summary>
        internal class Ticket : ITicketSource
        {
            private readonly string ticket;

            public Ticket(string ticket)
            {
                this.ticket = ticket;
            }

            public string GetAuthenticationTicket()
            {
                return ticket;
            }
        }

        /// <summary>
        /// Runs what the controller hands to the window's thread on the calling thread.
        /// </summary>
        internal class DirectSynchronizer : ISynchronizerWithHandle
        {
            /// <summary>
            /// Always reports a created handle, so callers go ahead and use Invoke.
            /// </summary>
            public bool IsHandleCreated { get { return true; } }

            /// <summary>
            /// False tells callers they may call directly; any call that does go through Invoke
            /// still runs on the calling thread.
            /// </summary>
            public bool InvokeRequired { get { return false; } }

            public IAsyncResult BeginInvoke(Delegate method, object[] args)
            {
                // Asynchronous hand-offs are not supported, so any use of them fails the test.
                throw new NotSupportedException();
            }

            public object EndInvoke(IAsyncResult result)
            {
                throw new NotSupportedException();
            }

            public object Invoke(Delegate method, object[] args)
            {
                // Runs the delegate at once on the calling thread, typically the receiver's, and
                // returns its result.
                return method.DynamicInvoke(args);
            }
        }
    }
}
