using System;
using System.Reflection;
using log4net;
using ZenlaDex.Messaging.Common.Utils;

namespace ZenlaDex.Messaging.Common
{
    /// <summary>
    /// Reads what the messaging server sends on the stream, on a worker thread of its own, and
    /// hands each message (or batch of messages) to OnRemoteMessagesReceived. When the stream ends,
    /// fails or reports a failure, OnReceiverUnavailable is raised once, unless the receiver was
    /// being stopped.
    /// </summary>
    public class MessageReceiver : AbstractWorker
    {
        public event MessagesReceivedHandler OnRemoteMessagesReceived;
        public event ReceiverExceptionHandler OnReceiverUnavailable;

        private static readonly ILog log = LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );

        private readonly IObservableMessagingStream stream;
        private readonly object unavailableLock = new object();
        private bool isUnavailable = false;

        public MessageReceiver( IObservableMessagingStream stream )
        {
            if ( stream == null )
                throw new ArgumentNullException( "stream" );

            this.stream = stream;
            this.stream.OnStreamFailure += HandleStreamFailure;
        }

        protected override void DoRun()
        {
            try
            {
                while ( !IsStopping )
                {
                    object received = stream.Deserialize();

                    // A stream that can no longer be read returns nothing: the connection is gone.
                    if ( received == null )
                        break;

                    MessageDTO[] messages = received as MessageDTO[];
                    if ( messages == null )
                    {
                        MessageDTO message = received as MessageDTO;
                        if ( message == null )
                        {
                            log.WarnFormat( "DoRun: Ignoring unexpected object from the messaging server: {0}", received.GetType().FullName );
                            continue;
                        }
                        messages = new MessageDTO[] { message };
                    }

                    if ( OnRemoteMessagesReceived != null )
                        OnRemoteMessagesReceived( messages );
                }
            }
            catch ( Exception e )
            {
                if ( !IsStopping )
                    log.Error( "DoRun: Error reading from the messaging server", e );
            }
            finally
            {
                stream.OnStreamFailure -= HandleStreamFailure;
            }

            if ( !IsStopping )
                RaiseReceiverUnavailable();
        }

        private void HandleStreamFailure( object sender, EventArgs e )
        {
            if ( !IsStopping )
                RaiseReceiverUnavailable();
        }

        private void RaiseReceiverUnavailable()
        {
            lock ( unavailableLock )
            {
                if ( isUnavailable )
                    return;
                isUnavailable = true;
            }

            if ( OnReceiverUnavailable != null )
                OnReceiverUnavailable();
        }
    }
}
