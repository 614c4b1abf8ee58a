/*
 * Passes every stream operation straight to the wrapped IMessagingStream, with no health timer or
 * guards. Unlike HttpMessagingStream, calls on a broken connection return the inner stream's own
 * result or exception.
 */
using System;

namespace ZenlaDex.Messaging.Common
{
    public class TcpMessagingStream : IObservableMessagingStream
    {
        public event EventHandler OnStreamFailure;

        private readonly IMessagingStream stream;

        public TcpMessagingStream( IMessagingStream stream )
        {
            this.stream = stream;
        }

        public void Dispose()
        {
            stream.Dispose();
        }

        public bool CanRead
        {
            get { return stream.CanRead; }
        }

        public void Close()
        {
            stream.Close();
        }

        public object Deserialize()
        {
            return stream.Deserialize();
        }

        public bool IsDataAvailable
        {
            get { return stream.IsDataAvailable; }
        }

        public int Read( byte[] buffer, int offset, int count )
        {
            return stream.Read( buffer, offset, count );
        }

        public void Serialize( object graph )
        {
            stream.Serialize( graph );
        }
    }
}
