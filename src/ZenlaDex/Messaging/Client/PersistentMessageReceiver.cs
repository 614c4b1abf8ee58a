/*
 * Keeps one underlying PACS message receiver connected and republishes its messages through this
 * object's own events, so subscribers don't have to deal with reconnects. Start launches two
 * background threads: a connect thread that builds and starts the inner receiver under a retry
 * schedule, and a watchdog thread that restarts messaging when no message has arrived for too
 * long. Each inner event handler records the arrival time before forwarding, and that timestamp is
 * what the watchdog reads. A lost connection or a watchdog timeout both go through
 * RestartMessaging, which disposes the inner receiver and starts a new connect thread. Stop ends
 * both threads and swaps every subscriber for a no-op.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ZenlaDex.Messaging.Common;
using ZenlaDex.Messaging.PacsClient;
using ZenlaDex.User.Security.Web.Services.Proxy;
using log4net;

namespace ZenlaDex.Messaging.Client
{
    public class PersistentMessageReceiver : IPacsMessageReceiver, IDisposable
    {
        /// <summary>
        /// Guards creation, start and disposal of messageReceiver, so that Connect and
        /// CleanUpMessageReceiver never work on the same instance at once.
        /// </summary>
        private readonly object messageReceiverLock = new object();
        private readonly Uri messagingService;
        private readonly ITicketSource ticketSource;
        private readonly string machineId;
        private readonly Func<MessagingStatus> instantMessagingStatusFetcher;
        private readonly bool isTestReceiver;
        /// <summary>
        /// Silence limit for the watchdog. Any message, including a heartbeat, resets the clock.
        /// </summary>
        private readonly TimeSpan allowedTimeBeforeRestart = TimeSpan.FromMinutes(5);
        /// <summary>
        /// How often the watchdog wakes. A restart therefore begins between 300 and about 315
        /// seconds after the last message.
        /// </summary>
        private readonly TimeSpan timeBetweenRetryChecks = TimeSpan.FromSeconds(15);

        public event MessagingExceptionHandler OnConnectionLost;
        public event ImagesAvailableForWebMessageHandler OnImagesAvailableForWebMessageReceived;
        public event NewImagesArrivedMessageHandler OnNewImagesArrivedMessageReceived;
        public event StudyRetrievedFromArchiveMessageHandler OnStudyRetrievedFromArchiveMessageReceived;
        public event StudyStatusChangedMessageHandler OnStudyStatusChangedMessageReceived;
        public event StudyPriorityChangedMessageHandler OnStudyPriorityChangedMessageReceived;
        public event StudyBulkUpdateMessageHandler OnStudyBulkUpdateMessageReceived;
        public event SimpleTextMessageHandler OnSimpleTextMessageReceived;
        public event SharePatientTextMessageHandler OnSharePatientTextMessageReceived;
        public event SharePatientAcceptedMessageHandler OnSharePatientAcceptedMessageReceived;
        public event SharePatientDeclinedMessageHandler OnSharePatientDeclinedMessageReceived;
        public event InstantMessagingUserUpdateMessageHandler OnInstantMessagingUserUpdate;
        public event HeartbeatMessageHandler OnHeartbeatMessageReceived;

        /// <summary>
        /// Replaces each event's subscriber list with a single no-op lambda. The forwarding
        /// handlers invoke the events without a null check, so this keeps them non-null. Called
        /// from Stop, it also drops every external subscriber.
        /// </summary>
        private void ResetOurEvents()
        {
            OnConnectionLost = _ => { };
            OnImagesAvailableForWebMessageReceived = _ => { };
            OnNewImagesArrivedMessageReceived = _ => { };
            OnStudyRetrievedFromArchiveMessageReceived = _ => { };
            OnStudyStatusChangedMessageReceived = _ => { };
            OnStudyPriorityChangedMessageReceived = _ => { };
            OnStudyBulkUpdateMessageReceived = _ => { };
            OnSimpleTextMessageReceived = _ => { };
            OnSharePatientTextMessageReceived = _ => { };
            OnSharePatientAcceptedMessageReceived = _ => { };
            OnSharePatientDeclinedMessageReceived = _ => { };
            OnInstantMessagingUserUpdate = _ => { };
            OnHeartbeatMessageReceived = _ => { };
        }

        // Use this constructor for normal usage
        public PersistentMessageReceiver(Uri messagingService, ITicketSource ticketSource, string machineId, Func<MessagingStatus> instantMessagingStatusFetcher) : this(messagingService, ticketSource, machineId, instantMessagingStatusFetcher, false)
        { }

        /// <summary>
        /// The isTestReceiver flag is only passed on to each PacsMessageReceiver that Connect
        /// creates.
        /// </summary>
        public PersistentMessageReceiver(Uri messagingService, ITicketSource ticketSource, string machineId, Func<MessagingStatus> instantMessagingStatusFetcher, bool isTestReceiver)
        {
            if (messagingService == null) throw new ArgumentNullException("messagingService");
            if (ticketSource == null) throw new ArgumentNullException("ticketSource");
            if (machineId == null) throw new ArgumentNullException("machineId");
            if (instantMessagingStatusFetcher == null) throw new ArgumentNullException("instantMessagingStatusFetcher");

            // Runs before any thread exists, so the events already hold no-ops by the time a
            // message could be forwarded.
            ResetOurEvents();

            this.messagingService = messagingService;
            this.ticketSource = ticketSource;
            this.machineId = machineId;
            this.instantMessagingStatusFetcher = instantMessagingStatusFetcher;
            this.isTestReceiver = isTestReceiver;
            // The watchdog thread is created here but only started by Start. Being a background
            // thread, it does not keep the process alive.
            restartMessagingTimer = new Thread(StartMessagingRestarter) { Name = "RestartMessagingTimer", IsBackground = true };
        }

        private readonly object connectToMessagingLock = new object();
        private IPacsMessageReceiver messageReceiver;
        private DateTime timeLastMessageReceived;

        private Thread connectToMessagingThread;
        private Thread restartMessagingTimer;

        /// <summary>
        /// Set when a connect attempt sequence begins and cleared only after a successful Connect.
        /// The watchdog skips restarts while it is true, so it cannot tear down a receiver that is
        /// still being connected.
        /// </summary>
        private bool isTryingToConnect = false;
        /// <summary>
        /// Once Stop sets this, every later Connect call returns at once without creating a
        /// receiver.
        /// </summary>
        private bool isStopping = false;

        public void Start()
        {
            log.Info("Start:  start attempting to connect to the messaging client.");

            // An existing inner receiver means Start already ran and connected, so a second call
            // is only logged.
            if (messageReceiver != null)
            {
                log.Error("Start: Trying to connect when messagingClient has already been created.");
                return;
            }

            StartMessagingThread();
            restartMessagingTimer.Start();
        }

        /// <summary>
        /// The lock and the null check allow at most one connect thread at a time. If a lost
        /// connection and a watchdog timeout both ask for a restart, the second call does nothing
        /// while the first thread is still running.
        /// </summary>
        private void StartMessagingThread()
        {
            lock (connectToMessagingLock)
            {
                if (connectToMessagingThread == null)
                {
                    connectToMessagingThread = new Thread(StartConnecting) { Name = "MessagingThreadStart", IsBackground = true };
                    connectToMessagingThread.Start();
                }
            }
        }


        private void StartConnecting()
        {
            // The schedule for Retry.RetryAction: 12 retries 5 seconds apart (about 1 minute),
            // then 15 retries 1 minute apart (about 15 minutes), then 5-minute delays with an
            // int.MaxValue retry count.
            List<RetryPeriod> retryPeriods = new List<RetryPeriod>
            {
                new RetryPeriod
                {
                    Delay = TimeSpan.FromSeconds(5),
                    NumberOfRetries = 12
                },
                new RetryPeriod
                {
                    Delay = TimeSpan.FromMinutes(1),
                    NumberOfRetries = 15
                },
                new RetryPeriod
                {
                    Delay = TimeSpan.FromMinutes(5),
                    NumberOfRetries = int.MaxValue
                }
            };

            isTryingToConnect = true;
            
            try
            {
                Retry.RetryAction(Connect, retryPeriods);
            }
            catch (Exception e)
            {
                log.Error("StartConnecting: Cannot create messaging client", e);
            }
        }

        private void StartMessagingRestarter()
        {
            log.Debug("StartMessagingRestarter: Starting the messaging restarter");
            try
            {
                while (true)
                {
                    Thread.Sleep(timeBetweenRetryChecks);

                    // timeLastMessageReceived is updated by NoteMessageTime from the connect
                    // thread and from the event handlers. For example, a last message 310 seconds
                    // ago exceeds the 300-second limit and triggers a restart.
                    TimeSpan timeElapsedSinceLastMessage = (DateTime.Now - timeLastMessageReceived);

                    if (timeElapsedSinceLastMessage > allowedTimeBeforeRestart)
                    {
                        if (!isTryingToConnect)
                        {
                            log.Info("StartMessagingRestarter: We have not received a message in " + timeElapsedSinceLastMessage.TotalSeconds + " seconds, which is over the allowable limit of " + allowedTimeBeforeRestart.TotalSeconds + " seconds.  Need to restart messaging");
                            try
                            {
                                RestartMessaging();
                            }
                            catch (ThreadAbortException)
                            {
                                throw;
                            }
                            catch (Exception e)
                            {
                                log.Error("StartMessagingRestarter: Restarting messaging failed; will check again", e);
                            }
                        }
                    } 
                }
            }
            catch (ThreadAbortException)
            {
                log.Debug("StartMessagingRestarter: This thread was interrupted, probably because the messaging service was shut down");
                // ResetAbort cancels the automatic rethrow of the abort, so the thread leaves this
                // method normally after logging.
                Thread.ResetAbort();
            }
            catch (Exception e)
            {
                log.Error("StartMessagingRestarter: Caught an exception in the RestartMessagingTimer thread", e);
            }
        }

        /// <summary>
        /// Runs on the connect thread as the action retried by StartConnecting. An exception thrown
        /// here counts as a failed attempt for the retry helper.
        /// </summary>
        private void Connect()
        {
            if (isStopping)
            {
                log.DebugFormat("Connect: The client is stopping...");
                return;
            }

           log.Debug("Connect: Attempting to connect messaging server: " + messagingService);
        
            lock (messageReceiverLock)
            {
                messageReceiver = new ZenlaDex.Messaging.PacsClient.PacsMessageReceiver(messagingService, ticketSource.GetAuthenticationTicket(), machineId, instantMessagingStatusFetcher(), isTestReceiver);
                // Handlers are attached before Start, so a message the server sends as soon as the
                // connection is made (a heartbeat reply) is forwarded too.
                RegisterEvents();
                try
                {
                    messageReceiver.Start();
                }
                catch
                {
                    messageReceiver.Dispose();
                    messageReceiver = null;
                    throw;
                }
            }

            log.Info("Connect: : Messaging Client started successfully.");  

            // Resets the watchdog clock on connect, so it does not count the time spent
            // disconnected and restart a connection that was just made.
            NoteMessageTime();   
            isTryingToConnect = false;

            // Clearing the thread reference lets a later StartMessagingThread call start a new
            // connect thread.
            lock (connectToMessagingLock)
            {
                connectToMessagingThread = null;
            }
        }
        
        /// <summary>
        /// Only restarts messaging. It does not raise this class's own OnConnectionLost event.
        /// </summary>
        private void OnConnectionLostHandler(AbstractMessageReceiver client)
        {
            log.Debug("OnConnectionLostHandler: messaging connection was lost.  Will try to reconnect.");
            RestartMessaging();
        }

        /// <summary>
        /// The old receiver is stopped and disposed before the new connect thread starts, so no
        /// more than one inner receiver is kept at a time.
        /// </summary>
        private void RestartMessaging()
        {
            CleanUpMessageReceiver();
            log.Debug("RestartMessaging: Messaging stopped.  Now restart...");

            StartMessagingThread();
        }

        public void Stop()
        {
            // Set first so that a connect thread still retrying stops creating receivers even
            // before it is aborted.
            isStopping = true;

            if (restartMessagingTimer != null)
            {
                restartMessagingTimer.Abort();
                restartMessagingTimer = null;
            }
            // Subscribers are swapped for no-ops before the inner receiver is torn down, so
            // messages forwarded during teardown reach no one.
            ResetOurEvents();
            CleanUpMessageReceiver();

            lock(connectToMessagingLock)
            {
                if (connectToMessagingThread != null)
                {
                    connectToMessagingThread.Abort();
                    connectToMessagingThread = null;
                }
            }
        }

        /// <summary>
        /// Does nothing if no receiver exists. This makes it harmless to call from Stop, from
        /// RestartMessaging, and repeatedly.
        /// </summary>
        private void CleanUpMessageReceiver()
        {
            lock (messageReceiverLock)
            {
                if (messageReceiver != null)
                {
                    messageReceiver.Stop();
                    messageReceiver.Dispose();
                    messageReceiver = null;
                }
            }
        }

        private void NoteMessageTime()
        {
            timeLastMessageReceived = DateTime.Now;
        }
    
        /// <summary>
        /// Subscribes to a receiver that has just been created. Disposed receivers are dropped
        /// without unsubscribing, and each new receiver gets its own set of handlers.
        /// </summary>
        private void RegisterEvents()
        {
            if (messageReceiver != null)
            {
                messageReceiver.OnImagesAvailableForWebMessageReceived += OnImagesAvailableForWebMessageReceivedHandler;
                messageReceiver.OnNewImagesArrivedMessageReceived += OnNewImagesArrivedMessageReceivedHandler;
                messageReceiver.OnStudyRetrievedFromArchiveMessageReceived += OnStudyRetrievedFromArchiveMessageReceivedHandler;
                messageReceiver.OnStudyStatusChangedMessageReceived += OnStudyStatusChangedMessageReceivedHandler;
                messageReceiver.OnStudyPriorityChangedMessageReceived += OnStudyPriorityChangedMessageReceivedHandler;
                messageReceiver.OnStudyBulkUpdateMessageReceived += OnStudyBulkUpdateMessageReceivedHandler;
                messageReceiver.OnSimpleTextMessageReceived += OnSimpleTextMessageReceivedHandler;
                messageReceiver.OnSharePatientTextMessageReceived += OnSharePatientTextMessageReceivedHandler;
                messageReceiver.OnSharePatientDeclinedMessageReceived += OnSharePatientDeclinedMessageReceivedHandler;
                messageReceiver.OnSharePatientAcceptedMessageReceived += OnSharePatientAcceptedMessageReceivedHandler;
                messageReceiver.OnInstantMessagingUserUpdate += OnInstantMessagingUserUpdateHandler;
                messageReceiver.OnHeartbeatMessageReceived += OnHeartbeatMessageReceivedHandler;
                messageReceiver.OnConnectionLost += OnConnectionLostHandler;
            }
        }

        /// <summary>
        /// Every forwarding handler follows the same order: record the arrival time for the
        /// watchdog, then raise the matching public event with the same message object.
        /// </summary>
        private void OnImagesAvailableForWebMessageReceivedHandler(ImagesAvailableForWebMessage msg)
        {
            NoteMessageTime();
            OnImagesAvailableForWebMessageReceived(msg);
        }

        private void OnNewImagesArrivedMessageReceivedHandler(NewImagesArrivedMessage msg)
        {
            NoteMessageTime();
            OnNewImagesArrivedMessageReceived(msg);
        }

        private void OnStudyRetrievedFromArchiveMessageReceivedHandler(StudyRetrievedFromArchiveMessage msg)
        {
            NoteMessageTime();
            OnStudyRetrievedFromArchiveMessageReceived(msg);
        }

        private void OnStudyStatusChangedMessageReceivedHandler(StudyStatusChangedMessage msg)
        {
            NoteMessageTime();
            OnStudyStatusChangedMessageReceived(msg);
        }

        private void OnStudyPriorityChangedMessageReceivedHandler(StudyPriorityChangedMessage msg)
        {
            NoteMessageTime();
            OnStudyPriorityChangedMessageReceived(msg);
        }

        private void OnStudyBulkUpdateMessageReceivedHandler(StudyBulkUpdateMessage msg)
        {
            NoteMessageTime();
            OnStudyBulkUpdateMessageReceived(msg);
        }

        private void OnSimpleTextMessageReceivedHandler(SimpleTextMessage msg)
        {
            NoteMessageTime();
            OnSimpleTextMessageReceived(msg);
        }


        private void OnSharePatientTextMessageReceivedHandler(SharePatientTextMessage msg)
        {
            NoteMessageTime();
            OnSharePatientTextMessageReceived(msg);
        }

        private void OnSharePatientDeclinedMessageReceivedHandler(SharePatientDeclinedMessage msg)
        {
            NoteMessageTime();
            OnSharePatientDeclinedMessageReceived(msg);
        }

        private void OnSharePatientAcceptedMessageReceivedHandler(SharePatientAcceptedMessage msg)
        {
            NoteMessageTime();
            OnSharePatientAcceptedMessageReceived(msg);
        }

        private void OnInstantMessagingUserUpdateHandler(InstantMessagingUserUpdateMessage msg)
        {
            NoteMessageTime();
            OnInstantMessagingUserUpdate(msg);
        }

        /// <summary>
        /// Heartbeats keep the watchdog clock fresh on a quiet connection, so a healthy link with
        /// no other traffic is not restarted.
        /// </summary>
        private void OnHeartbeatMessageReceivedHandler(HeartbeatMessage msg)
        {
            NoteMessageTime();
            OnHeartbeatMessageReceived(msg);
        }

        /// <summary>
        /// Disposing is the same as stopping.
        /// </summary>
        public void Dispose()
        {
            Stop();
        }

        /// <summary>
        /// Static, so one logger is shared by every instance.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Messaging.Client.PersistentMessageReceiver");
    }
}
