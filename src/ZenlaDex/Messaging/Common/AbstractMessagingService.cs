using System;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;
using log4net;
using log4net.Config;

namespace ZenlaDex.Messaging.Common
{
    /// <summary>
    /// Provides the basic methods for a MessagingService, by using a passed in stream.
    /// </summary>
    public abstract class AbstractMessagingService : IMessagingService
    {
        public event MessageHandler OnMessageReceived;
        public event MessageHandler OnMessagePublished;
        public event MessagingExceptionHandler OnConnectionLost;

        #region Common Methods

        public virtual void Start()
        {
            if ( log.IsDebugEnabled )
                log.Debug( String.Format( "{0} Starting messaging service", "AbstractMessagingService.Start:" ) );

            try
            {
                // The receiver reads from StreamToServer, so a subclass must set the stream before
                // calling Start.
                m_msgReceiver = CreateMessageReceiver();
                m_msgReceiver.OnRemoteMessagesReceived += HandleReceivingRemoteMessages;
                m_msgReceiver.OnReceiverUnavailable += HandleReceiverUnavailable;

                m_msgReceiver.Start();
            }
            catch ( Exception e )
            {
                log.Error( string.Format( "{0}: Error starting messaging service", "AbstractMessagingService.Start:" ), e );
                // Start failures are logged and passed on to the caller; the service keeps no
                // receiver, and Stop then does nothing.
                m_msgReceiver = null;
                throw;
            }
        }

        public virtual void Stop()
        {
            if ( m_msgReceiver != null )
                m_msgReceiver.Stop();
        }

        public virtual void PublishMessage( MessageDTO msg )
        {
            try
            {
                DoPublishMessage( msg );

                // Subscribers are told only after DoPublishMessage returns without error.
                if ( OnMessagePublished != null )
                    OnMessagePublished( msg );
            }
            catch ( Exception e )
            {
                log.DebugFormat( "{0} Error ocurred publishing message: {1}", "AbstractMessagingService.PublishMessage: ", msg );
                // Wrap it to just hide the implementation details (e.g. maybe it a stream or maybe it's a queue that are supporting us)
                throw new PublicationFailedException( "Error ocurred publishing message", e );
            }
        }
        /// <summary>
        /// The process for the server to release the thread and any stream resources on the server side for this particular sender 
        /// </summary>
        public virtual void Dispose()
        {
            if ( log.IsDebugEnabled )
                log.Debug( String.Format( "{0} Disposing AbstractStreamBasedMessagingService", "AbstractStreamBasedMessagingService.Dispose: " ) );

            if ( this.Request != null )
            {
                // Abort comes first so that any blocked read or write on the response stream is
                // released before the stream is closed.
                Request.Abort();
                log.Debug( "AbstractStreamBasedMessagingService.Dispose: Request aborted" );
            }

            if ( this.StreamToServer != null )
            {
                // Locks on the stream itself, so other code locking the same object waits for the
                // close.
                lock ( StreamToServer )
                {
                    try
                    {
                        this.StreamToServer.Close();
                        log.Debug( "AbstractStreamBasedMessagingService.Dispose: Stream to Messaging Server closed" );
                    }
                    catch ( Exception e )
                    {
                        log.Error( string.Format( "{0} Encountered an error closing stream to server", "AbstractStreamBasedMessagingService.Dispose: " ), e );
                    }
                    finally
                    {
                        // Cleared even if Close fails, so Dispose does not try to close the stream
                        // twice.
                        this.StreamToServer = null;
                    }
                }
            }

            GC.SuppressFinalize( this );
        }

        #endregion

        #region Protected Methods

        protected IObservableMessagingStream StreamToServer { get; set; }

        protected HttpWebRequest Request { get; set; }

        protected IFormatter MessageFormatter
        {
            get
            {
                return formatter;
            }
        }

        protected int MessagePublishTimeout
        {
            set
            {
                // Zero and negative values are ignored and the last valid timeout stays.
                if ( value > 0 )
                {
                    messagePublishTimeout = value;
                }
            }
        }
        /// <summary>
        /// This is the method that the MessageReceiver uses to to handoff the messages that it received remotely
        /// to any additional listeners
        /// </summary>
        /// <param name="messages"></param>
        protected void HandleReceivingRemoteMessages( MessageDTO[] messages )
        {

            // Handlers run in turn on the receiver's thread; an exception from one stops the rest
            // of the batch.
            foreach ( MessageDTO tmpMsg in messages )
            {
                // Give the messaging event listeners a shot at handling this message
                if ( OnMessageReceived != null )
                {
                    OnMessageReceived( tmpMsg );
                }
            }
        }
        /// <summary>
        /// The receiver had an error reading the next message, or it ended so it was cut-off.
        /// </summary>
        protected void HandleReceiverUnavailable()
        {
            if ( OnConnectionLost != null )
            {
                OnConnectionLost( this );
            }
        }
        #endregion

        #region Private Methods

        private readonly IFormatter formatter = new MessageFormatter();
        /// <summary>
        /// 10000 ms, that is 10 seconds, to wait for one serialize before giving up.
        /// </summary>
        private int messagePublishTimeout = 10000; // Milliseconds

        // Serializer functions executed by a delegate asynchronously, allows us to set a timeout
        internal delegate void SerializerDelegate( MessageDTO msg );

        /// <summary>
        /// Class to handle receiving messages from the Messaging Server
        /// </summary>
        private MessageReceiver m_msgReceiver = null;

        /// <summary>
        /// Provide a basic logger for this class
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );

        private void SerializeToStream( MessageDTO msg )
        {
            StreamToServer.Serialize( msg );
        }
        #endregion

        // Need to define creation of receiver in a dedicated method, to allow extension for Web Socket communication.
        protected virtual MessageReceiver CreateMessageReceiver()
        {
            return new MessageReceiver( this.StreamToServer );
        }

        protected virtual void DoPublishMessage( MessageDTO msg )
        {
            if ( log.IsDebugEnabled )
                log.Debug( String.Format( "{0} Publishing message: {1}", "AbstractStreamBasedMessagingService.DoPublishMessage: ", msg ) );

            // Perform actual serializing via asynchronous execution, and wait with a timeout for it to finish
            SerializerDelegate dlgt = new SerializerDelegate( SerializeToStream );
            // Runs on a thread-pool thread so the wait below can time out. A write that hangs is
            // left running, not cancelled.
            IAsyncResult ar = dlgt.BeginInvoke( msg, null, null );

            if ( !ar.IsCompleted )
            {
                // Waits at most messagePublishTimeout milliseconds.
                ar.AsyncWaitHandle.WaitOne( messagePublishTimeout, false );
                if ( !ar.IsCompleted )
                {
                    log.Error( "AbstractStreamBasedMessagingService.DoPublishMessage: Timed out while trying to write to stream.  If this occurs frequently, try adjusting the messagePublishTimeout in your Web.config file or turning off 'Buffer Overflow Protection' in your antivirus software." );
                    // The timed-out delegate is never ended, so an error it raises later is never
                    // seen.
                    throw new ApplicationException( "Timed out trying to serialize the message to the stream." );
                }
            }

            // Check for asynchronous execution exceptions
            dlgt.EndInvoke( ar );

            log.Debug( "AbstractStreamBasedMessagingService.DoPublishMessage: Done serializing message to stream" );
        }
    }
}
