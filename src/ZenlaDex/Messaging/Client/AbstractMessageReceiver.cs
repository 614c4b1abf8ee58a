/*
 * Builds the receiving end of a messaging connection around an IMessagingService, which is either
 * created through the factory with the receiver connection type or supplied directly. Start
 * subscribes the service's message and connection-lost events once, then starts the service. Each
 * incoming message goes to the subclass through HandleMessageReceived. A lost connection is
 * forwarded to this object's OnConnectionLost subscribers, with the receiver itself as the
 * argument. Stop and Dispose pass straight through to the service.
 */
using System;
using System.Threading;
using ZenlaDex;
using ZenlaDex.Messaging.Common;

namespace ZenlaDex.Messaging.Client
{
    public abstract class AbstractMessageReceiver : IDisposable
    {
        public event MessagingExceptionHandler OnConnectionLost
        {
            add
            {
                // Lock-free add: combine onto a snapshot, then swap it in only if the field still
                // holds that snapshot. If another thread changed the field in between,
                // CompareExchange returns the newer value and the loop retries with it, so a
                // concurrent subscription is never overwritten.
                MessagingExceptionHandler oldHandler = m_outgoingMessageHandler;
                MessagingExceptionHandler assumedOldHandler;
                do
                {
                    assumedOldHandler = oldHandler;
                    MessagingExceptionHandler newValue = (MessagingExceptionHandler)Delegate.Combine(assumedOldHandler, value);
                    oldHandler = Interlocked.CompareExchange(ref m_outgoingMessageHandler, newValue, assumedOldHandler);
                } while (oldHandler != assumedOldHandler);
            }
            remove
            {
                MessagingExceptionHandler oldHandler = m_outgoingMessageHandler;
                MessagingExceptionHandler assumedOldHandler;
                do
                {
                    assumedOldHandler = oldHandler;
                    // Same retry loop as add. Removing a handler that was never added leaves the
                    // list as it was, and removing the last one leaves the field null.
                    MessagingExceptionHandler newValue = (MessagingExceptionHandler)Delegate.Remove(assumedOldHandler, value);
                    oldHandler = Interlocked.CompareExchange(ref m_outgoingMessageHandler, newValue, assumedOldHandler);
                } while (oldHandler != assumedOldHandler);
            }
        }

        public void Start()
        {
            // Without this flag, a Start after Stop would subscribe the handlers a second time,
            // and every message would then be delivered twice.
            if (!m_isHandlersRegisered)
            {
                RegisterEventHandlers();
                m_isHandlersRegisered = true;
            }
            m_messagingService.Start();
        }

        public void Stop()
        {
            m_messagingService.Stop();
        }

        public void Dispose()
        {
            m_messagingService.Dispose();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With a tcp URI the factory's service connects during construction, so this constructor
        /// can throw ConnectionFailedException. An unsupported scheme throws ArgumentException.
        /// </summary>
        protected AbstractMessageReceiver(Uri serviceUri, string authenticationTicket, string stationIdentifier, MessagingStatus messagingStatus, bool isTestReceiver)
        {
            m_messagingService = MessagingServiceFactory.CreateMessagingService(serviceUri,
                                                            authenticationTicket, ConnectionType.ReceiverConnection,
                                                            stationIdentifier, messagingStatus, isTestReceiver);
        }

        protected AbstractMessageReceiver(IMessagingService messagingService)
        {
            if (messagingService == null)
            {
                throw new ArgumentNullException("messagingService");
            }
            m_messagingService = messagingService;
        }

        protected IMessagingService MessagingService
        {
            get
            {
                return m_messagingService;
            }
        }

        protected void RegisterEventHandlers()
        {
            // Runs only from Start, after which the service's events reach the two handlers below.
            m_messagingService.OnMessageReceived += HandleMessageReceived;
            m_messagingService.OnConnectionLost += HandleConnectionLost;
        }

        /// <summary>
        /// Called for each message the service raises once Start has run.
        /// </summary>
        protected abstract void HandleMessageReceived(MessageDTO msg);

        protected void HandleConnectionLost(IMessagingService messagingService)
        {
            // The field is read once into a local, so a concurrent removal of the last handler
            // between the check and the call cannot leave a null delegate to invoke.
            MessagingExceptionHandler handler = m_outgoingMessageHandler;
            if (handler != null)
            {
                handler(this);
            }
        }

        private MessagingExceptionHandler m_outgoingMessageHandler;
        private bool m_isHandlersRegisered;
        private readonly IMessagingService m_messagingService;
    }
}
