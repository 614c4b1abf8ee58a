/*
 * Relays messages from a PACS message receiver to the client's subscribers through typed events,
 * and runs a heartbeat check that tracks whether the messaging connection works. Initialize wires
 * the receiver's callbacks to private methods and starts the receiver. Each callback filters or
 * dedupes its message, then raises the matching event through the synchronizer, except
 * study-retrieved messages, which are called directly. The health check sends a heartbeat tagged
 * with a fresh GUID and waits up to 60 seconds for a reply with that ID. Each timeout or send
 * failure marks the connection down and retries, and too many retries shut the controller down.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Timers;
using ZenlaDex.Framework;
using ZenlaDex.Messaging.Common;
using ZenlaDex.Messaging.PacsClient;
using ZenlaDex.Messaging.Server.WebServices.Proxy;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.User.Security.Web.Services.Proxy;
using log4net;

namespace ZenlaDex.Pacs.ClientMessaging
{
    public class MessagingController : BaseController
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Pacs.ClientMessaging.MessagingController");

        /// <summary>
        /// Failures allowed before giving up. The first attempt fails with retryCount 0, which
        /// becomes 1, then 2, then 3. When the third retry fails, retryCount is 3, so
        /// RetryHealthcheck shuts down. That is four heartbeats in all.
        /// </summary>
        private const int MAX_RETRIES = 3;
        /// <summary>
        /// A 60,000 ms interval is the time allowed for a heartbeat reply. AutoReset is turned off
        /// in Initialize, so it fires at most once per Start.
        /// </summary>
        private readonly Timer healthcheckCallbackTimer = new Timer(60000);
        /// <summary>
        /// Holds the ID of the heartbeat awaiting a reply. Only a HeartbeatMessage whose MessageId
        /// equals it counts. It is reset to "" between retries so that replies to abandoned
        /// heartbeats are ignored.
        /// </summary>
        private string heartbeatGuid = "";
        /// <summary>
        /// These fields back the events below. Each one is null while it has no subscribers, and
        /// InvokeMessageHandler checks for that.
        /// </summary>
        private NewImageArrivedEventHandler newImageArrivedHandler;
        private StudyStatusChangedEventHandler studyStatusChangedHandler;
        private StudyRetrievedFromArchiveMessageHandler studyRetrievedHandler;
        private ImagesAvailableForWebMessageHandler studyPreparedHandler;
        private StudyBulkUpdateMessageHandler claimOrUnclaimHandler;
        private StudyPriorityChangedMessageHandler priorityChangedHandler;
        private SimpleTextMessageHandler textMessageHandler;
        private SharePatientTextMessageHandler sharePatientHandler;
        private SharePatientDeclinedMessageHandler sharePatientDeclinedHandler;
        private SharePatientAcceptedMessageHandler sharePatientAcceptedHandler;
        private InstantMessagingUserUpdateMessageHandler instantMessagingUserUpdateHandler;
        private MessagingConnectionStatusUpdateHandler connectionStatusHandler;
        /// <summary>
        /// Event raising goes through this object, and nothing is raised while its IsHandleCreated
        /// is false.
        /// </summary>
        private readonly ISynchronizerWithHandle synchronizer;
        private readonly IPacsMessageReceiver messagingClient;
        /// <summary>
        /// Holds the MessageIds already dispatched by HandleInstantMessage. Nothing removes an ID,
        /// so a repeat of the same ID is dropped for the controller's lifetime.
        /// </summary>
        private readonly ISet<string> instantMessagesSeen;
        /// <summary>
        /// Counts consecutive failed heartbeats. Initialize and a matching heartbeat reply set it
        /// back to 0.
        /// </summary>
        private int retryCount;

        public delegate void NewImageArrivedEventHandler(NewImagesArrivedMessage msg);

        /// <summary>
        /// Raised for NewImagesArrivedMessage only when both its image and object counts are
        /// positive. The accessors update the backing field without a lock. Each pass combines the
        /// value last seen with the new handler, and CompareExchange stores the result only if the
        /// field still holds that value. If another thread changed it in between, CompareExchange
        /// returns the newer value and the loop tries again with it, so concurrent adds or removes
        /// are not lost.
        /// </summary>
        public event NewImageArrivedEventHandler NewImageArrivedEvent
        {
            add
            {
                var newDelegate = newImageArrivedHandler;
                NewImageArrivedEventHandler previousDelegate;
                do
                {
                    previousDelegate = newDelegate;
                    var newValue = (NewImageArrivedEventHandler) System.Delegate.Combine(previousDelegate, value);
                    newDelegate = System.Threading.Interlocked.CompareExchange(ref newImageArrivedHandler, newValue, previousDelegate);
                } while (newDelegate != previousDelegate);
            }
            remove
            {
                var newDelegate = newImageArrivedHandler;
                NewImageArrivedEventHandler previousDelegate;
                do
                {
                    previousDelegate = newDelegate;
                    // Delegate.Remove takes off the last occurrence of the handler. Removing a
                    // handler that was never added leaves the field unchanged, and removing the
                    // only handler leaves null.
                    var newValue = (NewImageArrivedEventHandler) System.Delegate.Remove(previousDelegate, value);
                    newDelegate = System.Threading.Interlocked.CompareExchange(ref newImageArrivedHandler, newValue, previousDelegate);
                } while (newDelegate != previousDelegate);
            }
        }

        /// <summary>
        /// The study passed to handlers is built from the message and carries only its StudyUid,
        /// StudyRef and ClusterId.
        /// </summary>
        public delegate void StudyStatusChangedEventHandler(PacsStudy study, ZenlaDex.Clinical.Data.PacsStudyStatus status, string sUser, string sStation);

        /// <summary>
        /// Raised for status changes made by other users or stations, with the message's current
        /// status, initiating user name and host name. It uses the same compare-and-swap accessors
        /// as NewImageArrivedEvent.
        /// </summary>
        public event StudyStatusChangedEventHandler StudyStatusChangedEvent
        {
            add
            {
                var newDelegate = studyStatusChangedHandler;
                StudyStatusChangedEventHandler previousDelegate;
                do
                {
                    previousDelegate = newDelegate;
                    var newValue = (StudyStatusChangedEventHandler) System.Delegate.Combine(previousDelegate, value);
                    newDelegate = System.Threading.Interlocked.CompareExchange(ref studyStatusChangedHandler, newValue, previousDelegate);
                } while (newDelegate != previousDelegate);
            }
            remove
            {
                var newDelegate = studyStatusChangedHandler;
                StudyStatusChangedEventHandler previousDelegate;
                do
                {
                    previousDelegate = newDelegate;
                    var newValue = (StudyStatusChangedEventHandler) System.Delegate.Remove(previousDelegate, value);
                    newDelegate = System.Threading.Interlocked.CompareExchange(ref studyStatusChangedHandler, newValue, previousDelegate);
                } while (newDelegate != previousDelegate);
            }
        }

        /// <summary>
        /// Raised for StudyRetrievedFromArchiveMessage. This is the only event invoked through
        /// CallMessageHandler, so its handlers run on the receiver's calling thread.
        /// </summary>
        public event StudyRetrievedFromArchiveMessageHandler StudyRetrievedMessage
        {
            add
            {
                var newDelegate = studyRetrievedHandler;
                StudyRetrievedFromArchiveMessageHandler previousDelegate;
                do
                {
                    previousDelegate = newDelegate;
                    var newValue = (StudyRetrievedFromArchiveMessageHandler) System.Delegate.Combine(previousDelegate, value);
                    newDelegate = System.Threading.Interlocked.CompareExchange(ref studyRetrievedHandler, newValue, previousDelegate);
                } while (newDelegate != previousDelegate);
            }
            remove
            {
                var newDelegate = studyRetrievedHandler;
                StudyRetrievedFromArchiveMessageHandler previousDelegate;
                do
                {
                    previousDelegate = newDelegate;
                    var newValue = (StudyRetrievedFromArchiveMessageHandler) System.Delegate.Remove(previousDelegate, value);
                    newDelegate = System.Threading.Interlocked.CompareExchange(ref studyRetrievedHandler, newValue, previousDelegate);
                } while (newDelegate != previousDelegate);
            }
        }

        /// <summary>
        /// Raised through the synchronizer for every ImagesAvailableForWebMessage, with no
        /// filtering.
        /// </summary>
        public event ImagesAvailableForWebMessageHandler StudyPreparedMessage
        {
            add
            {
                var newDelegate = studyPreparedHandler;
                ImagesAvailableForWebMessageHandler previousDelegate;
                do
                {
                    previousDelegate = newDelegate;
                    var newValue = (ImagesAvailableForWebMessageHandler) System.Delegate.Combine(previousDelegate, value);
                    newDelegate = System.Threading.Interlocked.CompareExchange(ref studyPreparedHandler, newValue, previousDelegate);
                } while (newDelegate != previousDelegate);
            }
            remove
            {
                var newDelegate = studyPreparedHandler;
                ImagesAvailableForWebMessageHandler previousDelegate;
                do
                {
                    previousDelegate = newDelegate;
                    var newValue = (ImagesAvailableForWebMessageHandler) System.Delegate.Remove(previousDelegate, value);
                    newDelegate = System.Threading.Interlocked.CompareExchange(ref studyPreparedHandler, newValue, previousDelegate);
                } while (newDelegate != previousDelegate);
            }
        }

        /// <summary>
        /// Raised through the synchronizer for every StudyBulkUpdateMessage.
        /// </summary>
        public event StudyBulkUpdateMessageHandler OnClaimOrUnclaimMessage
        {
            add
            {
                var newDelegate = claimOrUnclaimHandler;
                StudyBulkUpdateMessageHandler previousDelegate;
                do
                {
                    previousDelegate = newDelegate;
                    var newValue = (StudyBulkUpdateMessageHandler) System.Delegate.Combine(previousDelegate, value);
                    newDelegate = System.Threading.Interlocked.CompareExchange(ref claimOrUnclaimHandler, newValue, previousDelegate);
                } while (newDelegate != previousDelegate);
            }
            remove
            {
                var newDelegate = claimOrUnclaimHandler;
                StudyBulkUpdateMessageHandler previousDelegate;
                do
                {
                    previousDelegate = newDelegate;
                    var newValue = (StudyBulkUpdateMessageHandler) System.Delegate.Remove(previousDelegate, value);
                    newDelegate = System.Threading.Interlocked.CompareExchange(ref claimOrUnclaimHandler, newValue, previousDelegate);
                } while (newDelegate != previousDelegate);
            }
        }

        /// <summary>
        /// Raised through the synchronizer for every StudyPriorityChangedMessage.
        /// </summary>
        public event StudyPriorityChangedMessageHandler OnPriorityChangedMessage
        {
            add
            {
                var newDelegate = priorityChangedHandler;
                StudyPriorityChangedMessageHandler previousDelegate;
                do
                {
                    previousDelegate = newDelegate;
                    var newValue = (StudyPriorityChangedMessageHandler) System.Delegate.Combine(previousDelegate, value);
                    newDelegate = System.Threading.Interlocked.CompareExchange(ref priorityChangedHandler, newValue, previousDelegate);
                } while (newDelegate != previousDelegate);
            }
            remove
            {
                var newDelegate = priorityChangedHandler;
                StudyPriorityChangedMessageHandler previousDelegate;
                do
                {
                    previousDelegate = newDelegate;
                    var newValue = (StudyPriorityChangedMessageHandler) System.Delegate.Remove(previousDelegate, value);
                    newDelegate = System.Threading.Interlocked.CompareExchange(ref priorityChangedHandler, newValue, previousDelegate);
                } while (newDelegate != previousDelegate);
            }
        }

        /// <summary>
        /// Raised for SimpleTextMessage only the first time its MessageId is seen, through
        /// HandleInstantMessage.
        /// </summary>
        public event SimpleTextMessageHandler OnTextMessageReceived
        {
            add
            {
                var newDelegate = textMessageHandler;
                SimpleTextMessageHandler previousDelegate;
                do
                {
                    previousDelegate = newDelegate;
                    var newValue = (SimpleTextMessageHandler) System.Delegate.Combine(previousDelegate, value);
                    newDelegate = System.Threading.Interlocked.CompareExchange(ref textMessageHandler, newValue, previousDelegate);
                } while (newDelegate != previousDelegate);
            }
            remove
            {
                var newDelegate = textMessageHandler;
                SimpleTextMessageHandler previousDelegate;
                do
                {
                    previousDelegate = newDelegate;
                    var newValue = (SimpleTextMessageHandler) System.Delegate.Remove(previousDelegate, value);
                    newDelegate = System.Threading.Interlocked.CompareExchange(ref textMessageHandler, newValue, previousDelegate);
                } while (newDelegate != previousDelegate);
            }
        }

        /// <summary>
        /// Raised for share-patient text messages, deduplicated by MessageId in the same way as
        /// text messages.
        /// </summary>
        public event SharePatientTextMessageHandler OnSharePatientMessageReceived
        {
            add
            {
                var newDelegate = sharePatientHandler;
                SharePatientTextMessageHandler previousDelegate;
                do
                {
                    previousDelegate = newDelegate;
                    var newValue = (SharePatientTextMessageHandler) System.Delegate.Combine(previousDelegate, value);
                    newDelegate = System.Threading.Interlocked.CompareExchange(ref sharePatientHandler, newValue, previousDelegate);
                } while (newDelegate != previousDelegate);
            }
            remove
            {
                var newDelegate = sharePatientHandler;
                SharePatientTextMessageHandler previousDelegate;
                do
                {
                    previousDelegate = newDelegate;
                    var newValue = (SharePatientTextMessageHandler) System.Delegate.Remove(previousDelegate, value);
                    newDelegate = System.Threading.Interlocked.CompareExchange(ref sharePatientHandler, newValue, previousDelegate);
                } while (newDelegate != previousDelegate);
            }
        }

        /// <summary>
        /// Raised for share-patient-declined messages, deduplicated by MessageId.
        /// </summary>
        public event SharePatientDeclinedMessageHandler OnSharePatientDeclinedMessageReceived
        {
            add
            {
                var newDelegate = sharePatientDeclinedHandler;
                SharePatientDeclinedMessageHandler previousDelegate;
                do
                {
                    previousDelegate = newDelegate;
                    var newValue = (SharePatientDeclinedMessageHandler) System.Delegate.Combine(previousDelegate, value);
                    newDelegate = System.Threading.Interlocked.CompareExchange(ref sharePatientDeclinedHandler, newValue, previousDelegate);
                } while (newDelegate != previousDelegate);
            }
            remove
            {
                var newDelegate = sharePatientDeclinedHandler;
                SharePatientDeclinedMessageHandler previousDelegate;
                do
                {
                    previousDelegate = newDelegate;
                    var newValue = (SharePatientDeclinedMessageHandler) System.Delegate.Remove(previousDelegate, value);
                    newDelegate = System.Threading.Interlocked.CompareExchange(ref sharePatientDeclinedHandler, newValue, previousDelegate);
                } while (newDelegate != previousDelegate);
            }
        }

        /// <summary>
        /// Raised for share-patient-accepted messages, deduplicated by MessageId.
        /// </summary>
        public event SharePatientAcceptedMessageHandler OnSharePatientAcceptedMessageReceived
        {
            add
            {
                var newDelegate = sharePatientAcceptedHandler;
                SharePatientAcceptedMessageHandler previousDelegate;
                do
                {
                    previousDelegate = newDelegate;
                    var newValue = (SharePatientAcceptedMessageHandler) System.Delegate.Combine(previousDelegate, value);
                    newDelegate = System.Threading.Interlocked.CompareExchange(ref sharePatientAcceptedHandler, newValue, previousDelegate);
                } while (newDelegate != previousDelegate);
            }
            remove
            {
                var newDelegate = sharePatientAcceptedHandler;
                SharePatientAcceptedMessageHandler previousDelegate;
                do
                {
                    previousDelegate = newDelegate;
                    var newValue = (SharePatientAcceptedMessageHandler) System.Delegate.Remove(previousDelegate, value);
                    newDelegate = System.Threading.Interlocked.CompareExchange(ref sharePatientAcceptedHandler, newValue, previousDelegate);
                } while (newDelegate != previousDelegate);
            }
        }

        /// <summary>
        /// Raised for instant messaging user updates, deduplicated by MessageId.
        /// </summary>
        public event InstantMessagingUserUpdateMessageHandler OnInstantMessagingUserUpdateMessageReceived
        {
            add
            {
                var newDelegate = instantMessagingUserUpdateHandler;
                InstantMessagingUserUpdateMessageHandler previousDelegate;
                do
                {
                    previousDelegate = newDelegate;
                    var newValue = (InstantMessagingUserUpdateMessageHandler) System.Delegate.Combine(previousDelegate, value);
                    newDelegate = System.Threading.Interlocked.CompareExchange(ref instantMessagingUserUpdateHandler, newValue, previousDelegate);
                } while (newDelegate != previousDelegate);
            }
            remove
            {
                var newDelegate = instantMessagingUserUpdateHandler;
                InstantMessagingUserUpdateMessageHandler previousDelegate;
                do
                {
                    previousDelegate = newDelegate;
                    var newValue =
                        (InstantMessagingUserUpdateMessageHandler) System.Delegate.Remove(previousDelegate, value);
                    newDelegate = System.Threading.Interlocked.CompareExchange(ref instantMessagingUserUpdateHandler, newValue, previousDelegate);
                } while (newDelegate != previousDelegate);
            }
        }

        /// <summary>
        /// The connected flag is true after a matching heartbeat reply and false after a send
        /// failure or a timeout. The sender is always this controller.
        /// </summary>
        public delegate void MessagingConnectionStatusUpdateHandler(object sender, bool connected);

        /// <summary>
        /// Raised from both heartbeat outcomes.
        /// ApplicationConfiguration.Current.ConnectedToMessaging is set to the same value just
        /// before it is raised.
        /// </summary>
        public event MessagingConnectionStatusUpdateHandler OnMessagingConnectionStatusUpdated
        {
            add
            {
                var newDelegate = connectionStatusHandler;
                MessagingConnectionStatusUpdateHandler previousDelegate;
                do
                {
                    previousDelegate = newDelegate;
                    var newValue = (MessagingConnectionStatusUpdateHandler) System.Delegate.Combine(previousDelegate, value);
                    newDelegate = System.Threading.Interlocked.CompareExchange(ref connectionStatusHandler, newValue, previousDelegate);
                } while (newDelegate != previousDelegate);
            }
            remove
            {
                var newDelegate = connectionStatusHandler;
                MessagingConnectionStatusUpdateHandler previousDelegate;
                do
                {
                    previousDelegate = newDelegate;
                    var newValue =
                        (MessagingConnectionStatusUpdateHandler) System.Delegate.Remove(previousDelegate, value);
                    newDelegate = System.Threading.Interlocked.CompareExchange(ref connectionStatusHandler, newValue, previousDelegate);
                } while (newDelegate != previousDelegate);
            }
        }

        /// <summary>
        /// Both arguments are required and are checked by Guard. No subscription or network work
        /// happens here, because that waits for Initialize.
        /// </summary>
        public MessagingController(ISynchronizerWithHandle synchronizer, IPacsMessageReceiver receiver)
        {
            Guard.AgainstNull(synchronizer, "synchronizer");
            Guard.AgainstNull(receiver, "receiver");

            this.synchronizer = synchronizer;
            messagingClient = receiver;
            // A string set whose Add reports whether the ID was new. HandleInstantMessage depends
            // on that result.
            instantMessagesSeen = new SortedSet<string>();
        }

        /// <summary>
        /// Returns the base class result unchanged, whatever the messaging setup does. Calling it
        /// twice would attach every callback again, so each message would be handled twice.
        /// </summary>
        public override bool Initialize()
        {
            var retVal = base.Initialize();

            retryCount = 0;
            // With AutoReset off, each Start gives one timeout check. A new Start comes only from
            // the next heartbeat attempt.
            healthcheckCallbackTimer.AutoReset = false;
            healthcheckCallbackTimer.Elapsed += healthcheckCallbackTimer_Elapsed;
            log.Info("Initialize: Registering for client messages.");

            // Every subscription is made before messagingClient.Start, so no message can arrive
            // before its callback is attached.
            messagingClient.OnNewImagesArrivedMessageReceived += OnNewImagesArrivedMessageReceived;
            messagingClient.OnStudyRetrievedFromArchiveMessageReceived += OnStudyRetrievedFromArchiveMessageReceived;
            messagingClient.OnImagesAvailableForWebMessageReceived += OnImagesAvailableForWebMessageReceived;
            messagingClient.OnStudyStatusChangedMessageReceived += OnStudyStatusChangedMessageReceived;
            messagingClient.OnStudyPriorityChangedMessageReceived += OnStudyPriorityChangedMessageReceived;
            messagingClient.OnStudyBulkUpdateMessageReceived += OnStudyBulkUpdateMessageReceived;
            messagingClient.OnSimpleTextMessageReceived += OnSimpleTextMessageReceived;
            // These lambdas read the handler field when a message arrives, not when they are
            // attached. Subscribers added after Initialize still receive these messages.
            messagingClient.OnSharePatientTextMessageReceived +=
                msg => HandleInstantMessage(msg, sharePatientHandler);
            messagingClient.OnInstantMessagingUserUpdate +=
                msg => HandleInstantMessage(msg, instantMessagingUserUpdateHandler);
            messagingClient.OnSharePatientDeclinedMessageReceived +=
                msg => HandleInstantMessage(msg, sharePatientDeclinedHandler);
            messagingClient.OnSharePatientAcceptedMessageReceived +=
                msg => HandleInstantMessage(msg, sharePatientAcceptedHandler);
            messagingClient.OnHeartbeatMessageReceived += messagingClient_OnHeartbeatMessageReceived;

            // The receiver is started before the first heartbeat is sent, so it can already take
            // the reply.
            messagingClient.Start();

            // The connection check runs only for sessions authorized for instant messaging.
            // Otherwise no heartbeat is sent and ConnectedToMessaging is left as it was.
            if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.MESSAGING.INSTANT_MESSAGING"))
            {
                PerformMessagingHealthCheck();
            }

            return retVal;
        }

        /// <summary>
        /// The timer is stopped first so that a pending timeout cannot start a retry while the
        /// receiver stops. The Elapsed handler is detached so a later Initialize does not attach it
        /// twice.
        /// </summary>
        public override void ShutDown()
        {
            healthcheckCallbackTimer.Stop();
            messagingClient.Stop();
            healthcheckCallbackTimer.Elapsed -= healthcheckCallbackTimer_Elapsed;
            base.ShutDown();
        }

        /// <summary>
        /// Sends one heartbeat and returns. The reply arrives later in
        /// messagingClient_OnHeartbeatMessageReceived, and a missing reply is caught by the timer's
        /// Elapsed handler.
        /// </summary>
        private void PerformMessagingHealthCheck()
        {
            var guid = Guid.NewGuid().ToString();
            try
            {
                // The GUID is stored before sending so that a reply arriving during or right after
                // SendHeartbeat matches.
                heartbeatGuid = guid;
                var instantMessagingService =
                    new InstantMessagingService((ITicketSource) LoginSessionManager.GetDefaultSession())
                        {
                            Url = ApplicationConfiguration.GetServiceUri("InstantMessagingService").ToString()
                        };
                // The timer starts before the send. A fast reply then stops a running timer. If
                // the timer started afterwards, the reply's Stop could come first and a later
                // Start would report a false timeout.
                healthcheckCallbackTimer.Start();
                // Any exception from creating the service, building its URL or sending lands in
                // the catch below.
                instantMessagingService.SendHeartbeat(MachineSidHelper.MachineSid, guid);
            }
            catch
            {
                // The timer is stopped so that a failed send is not also counted as a timeout.
                // That would report the outage twice and retry twice.
                healthcheckCallbackTimer.Stop();
                NotifyApplicationConnectionIsDown();
                RetryHealthcheck();
            }
        }

        /// <summary>
        /// Either gives up or waits and sends a new heartbeat. It calls
        /// PerformMessagingHealthCheck, which can call back into it on failure, so the calls nest
        /// up to MAX_RETRIES deep on the thread that found the failure.
        /// </summary>
        private void RetryHealthcheck()
        {
            // With MAX_RETRIES at 3, this branch is reached when the fourth heartbeat fails.
            // ShutDown stops the timer and the receiver, and no further check runs.
            if (retryCount >= MAX_RETRIES)
            {
                ShutDown();

                log.Error("RetryHealthcheck: Exceeded maximum allowed retries. Messaging connection failed.");

                return;
            }

            retryCount++;

            // Clearing the ID means a late reply to the abandoned heartbeat, arriving during the
            // wait, is ignored and does not reset retryCount.
            heartbeatGuid = "";

            // Blocks the current thread for 5 seconds before the next attempt. After a timeout,
            // that is the timer's Elapsed thread.
            System.Threading.Thread.Sleep(5000);

            log.DebugFormat("{0}Retrying messaging healthcheck. retryCount={1}", "RetryHealthcheck: ", retryCount);

            PerformMessagingHealthCheck();
        }

        /// <summary>
        /// Raises an event through synchronizer.Invoke with the given arguments. The arguments must
        /// match the handler's delegate parameters. Connection status, for example, passes (this,
        /// bool).
        /// </summary>
        private void InvokeMessageHandler(Delegate method, params object[] args)
        {
            try
            {
                // Nothing happens when there are no subscribers or the synchronizer has no handle
                // yet, so messages arriving in those states are dropped.
                if (method != null && synchronizer.IsHandleCreated)
                {
                    synchronizer.Invoke(method, args);
                }
            }
            catch (ObjectDisposedException)
            {
                // PACS client shutdown while messaging client was alive.
            }
        }

        /// <summary>
        /// Calls the handler directly on the calling thread instead of through the synchronizer.
        /// </summary>
        /// <param name="method">a void method</param>
        /// <param name="args">arguments of the void method</param>
        private void CallMessageHandler(Delegate method, params object[] args)
        {
            // DynamicInvoke wraps any exception a handler throws in a TargetInvocationException,
            // which is why that type is caught here.
            try
            {
                if (method != null && synchronizer.IsHandleCreated)
                {
                    method.DynamicInvoke(args);
                }
            }
            catch (TargetInvocationException ex)
            {
                // Only an inner exception of exactly ObjectDisposedException is swallowed, because
                // subclasses fail the GetType test. Anything else is rethrown as the original
                // TargetInvocationException, and argument mismatches from DynamicInvoke are not
                // caught at all.
                if (ex.InnerException == null || ex.InnerException.GetType() != typeof (ObjectDisposedException))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Sets the application-wide flag before notifying subscribers, so handlers that read
        /// ConnectedToMessaging see the new value.
        /// </summary>
        private void NotifyApplicationConnectionIsDown()
        {
            ApplicationConfiguration.Current.ConnectedToMessaging = false;
            InvokeMessageHandler(connectionStatusHandler, this, false);
        }

        private void NotifyApplicationConnectionIsUp()
        {
            ApplicationConfiguration.Current.ConnectedToMessaging = true;
            InvokeMessageHandler(connectionStatusHandler, this, true);
        }

        /// <summary>
        /// Replies whose MessageId differs from heartbeatGuid are ignored, including any arriving
        /// while heartbeatGuid is "". The ID is not cleared on a match, so a duplicate of the same
        /// reply reports the connection up again.
        /// </summary>
        private void messagingClient_OnHeartbeatMessageReceived(HeartbeatMessage msg)
        {
            if (!heartbeatGuid.Equals(msg.MessageId))
            {
                return;
            }

            // Stopping the timer prevents the pending 60-second timeout from marking a working
            // connection as down.
            healthcheckCallbackTimer.Stop();
            retryCount = 0;
            NotifyApplicationConnectionIsUp();
        }

        /// <summary>
        /// Runs when no matching reply came within 60 seconds. It reports the outage, then retries
        /// on this timer thread.
        /// </summary>
        private void healthcheckCallbackTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            NotifyApplicationConnectionIsDown();
            RetryHealthcheck();
        }

        /// <summary>
        /// Text messages are logged before deduplication, so a repeated delivery is still logged
        /// but raises no event.
        /// </summary>
        private void OnSimpleTextMessageReceived(SimpleTextMessage msg)
        {
            LogMessageToError("OnSimpleTextMessageReceived: ", msg);
            HandleInstantMessage(msg, textMessageHandler);
        }

        /// <summary>
        /// Dispatches a message through the synchronizer only on the first arrival of its
        /// MessageId. For example, two deliveries with the same ID raise one event, and the second
        /// Add returns false.
        /// </summary>
        private void HandleInstantMessage(AbstractMessage msg, Delegate handler)
        {
            var addResult = instantMessagesSeen.Add(msg.MessageId);

            // addResult is false when the set already contains the message ID (no duplicates added).
            if (addResult)
            {
                InvokeMessageHandler(handler, msg);
            }
        }

        private void OnStudyStatusChangedMessageReceived(StudyStatusChangedMessage msg)
        {
            LogMessageToError("OnStudyStatusChangedMessageReceived: ", msg);

            // don't fire event if this user/station triggered the status update
            if (Utilities.SameUser(msg))
            {
                log.Debug("OnStudyStatusChangedMessageReceived: this message came from this user on this station");
                return;
            }

            // GlobalStudyId is a nested object initializer with no new. It sets properties on the
            // instance PacsStudy already holds, so that property must be non-null after
            // construction.
            var pacsStudy = new PacsStudy
                {
                    GlobalStudyId =
                        {
                            StudyUid = msg.StudyUid,
                            StudyRef = msg.StudyRef,
                            ClusterId = msg.ClusterId
                        }
                };

            // Arguments follow the StudyStatusChangedEventHandler order: study, status, user,
            // station.
            InvokeMessageHandler(studyStatusChangedHandler, pacsStudy, msg.CurrentStatus, msg.UserNameOfChangeInitiator, msg.HostnameOfChangeInitiator);
        }

        private void OnStudyPriorityChangedMessageReceived(StudyPriorityChangedMessage msg)
        {
            LogMessageToError("OnStudyPriorityChangedMessageReceived: ", msg);
            InvokeMessageHandler(priorityChangedHandler, msg);
        }

        private void OnNewImagesArrivedMessageReceived(NewImagesArrivedMessage msg)
        {
            LogMessageToError("OnNewImagesArrivedMessageReceived: ", msg);
            // Both counts must be positive. A message with 5 images and 0 objects is logged but
            // raises no event.
            if (msg.NumberOfImages > 0 && msg.NumberOfObjects > 0)
            {
                InvokeMessageHandler(newImageArrivedHandler, msg);
            }
        }

        private void OnStudyRetrievedFromArchiveMessageReceived(StudyRetrievedFromArchiveMessage msg)
        {
            LogMessageToError("OnStudyRetrievedFromArchiveMessageReceived: ", msg);
            // Called directly rather than through the synchronizer, so a subscriber that needs a
            // particular thread has to switch to it itself. The synchronizer's handle must still
            // exist, or nothing is called.
            CallMessageHandler(studyRetrievedHandler, msg);
        }

        private void OnImagesAvailableForWebMessageReceived(ImagesAvailableForWebMessage msg)
        {
            LogMessageToError("OnImagesAvailableForWebMessageReceived: ", msg);
            InvokeMessageHandler(studyPreparedHandler, msg);
        }

        private void OnStudyBulkUpdateMessageReceived(StudyBulkUpdateMessage msg)
        {
            LogMessageToError("OnStudyBulkUpdateMessageReceived: ", msg);
            InvokeMessageHandler(claimOrUnclaimHandler, msg);
        }

        /// <summary>
        /// Writes a message at error level, serialized into a MessageDTO and prefixed with fn. It
        /// runs only when LogMessagingAtError is on and debug logging is off, so message traffic
        /// stays visible at the error level.
        /// </summary>
        private static void LogMessageToError(string fn, AbstractMessage msg)
        {
            if (ApplicationConfiguration.Current.LogMessagingAtError && !log.IsDebugEnabled)
            {
                var dto = new MessageDTO();
                // The message fills the DTO, and the DTO's string form is what gets logged.
                msg.WriteTo(dto);
                log.Error(fn + dto);
            }
        }
    }
}
