/*
 * Wraps an IMessagingStream and checks its health on a timer, so a dropped connection is reported
 * through OnStreamFailure and later reads and writes do nothing. Each tick tests CanRead and then
 * IsDataAvailable. A false result or an exception clears the shared isHealthy flag and raises the
 * event. CanRead, Read, Deserialize and Serialize check that flag before reaching the inner
 * stream.
 */
using System;
using System.Timers;
using log4net;

namespace ZenlaDex.Messaging.Common
{
    public class HttpMessagingStream : IObservableMessagingStream
    {
        private static readonly ILog log = LogManager.GetLogger( "ZenlaDex.Messaging.Common.HttpMessagingStream" );
        /// <summary>
        /// Starts as an empty handler so raising it never needs a null check; Close and Dispose put
        /// the empty handler back, dropping every subscriber.
        /// </summary>
        private event EventHandler onStreamFailure = ( o, e ) => { };
        public event EventHandler OnStreamFailure
        {
            add { onStreamFailure += value; }
            remove { onStreamFailure -= value; }
        }

        private readonly IMessagingStream stream;
        private readonly Timer monitorStreamTimer;
        /// <summary>
        /// Only ever set to false, by the monitor, so after a failure this instance stays
        /// unreadable for good.
        /// </summary>
        private bool isHealthy = true;

        public HttpMessagingStream( IMessagingStream stream, TimeSpan waitInterval )
        {
            this.stream = stream;
            // The timer repeats on a thread-pool thread; for example, a 5 second waitInterval
            // gives a check every 5000 ms.
            monitorStreamTimer = new Timer { Interval = waitInterval.TotalMilliseconds };
            monitorStreamTimer.Elapsed += MonitorStreamHealth;
            monitorStreamTimer.Start();
        }

        public void Dispose()
        {
            stream.Dispose();
            onStreamFailure = ( o, e ) => { };

            monitorStreamTimer.Stop();
            monitorStreamTimer.Dispose();
        }

        public bool CanRead
        {
            get
            {
                if ( !isHealthy )
                    return false;
                return stream.CanRead;
            }
        }

        public void Close()
        {
            monitorStreamTimer.Stop();
            onStreamFailure = ( o, e ) => { };

            stream.Close();
        }

        public object Deserialize()
        {
            if ( !CanRead )
                return null;
            return stream.Deserialize();
        }


        public bool IsDataAvailable
        {
            get { return stream.IsDataAvailable; }
        }

        public int Read( byte[] buffer, int offset, int count )
        {
            if ( !CanRead )
                return 0;
            return stream.Read( buffer, offset, count );
        }

        public void Serialize( object graph )
        {
            // While unhealthy or unreadable, the graph is dropped without any error, so a caller
            // such as DoPublishMessage sees a normal return.
            if ( !CanRead )
                return;
            stream.Serialize( graph );
        }

        protected void MonitorStreamHealth( object o, ElapsedEventArgs args )
        {
            if ( !stream.CanRead )
            {
                log.Debug( "MonitorStreamHealth: Cannot read from the stream" );
                isHealthy = false;
                onStreamFailure( this, new EventArgs() );

                // No need to continue, the stream is down we need to switch over to another one
                return;
            }

            // An exception from IsDataAvailable counts as a lost connection; with MessagingStream
            // this includes its reflection lookup failing. The timer keeps running, so the event
            // can fire again on later ticks.
            try
            {
                if ( !stream.IsDataAvailable )
                    log.Debug( "MonitorStreamHealth: Data is not available on the network stream" );
            }
            catch ( Exception )
            {
                log.Debug( "MonitorStreamHealth: The network stream is unavailable" );
                isHealthy = false;
                onStreamFailure( this, new EventArgs() );
            }
        }
    }
}
