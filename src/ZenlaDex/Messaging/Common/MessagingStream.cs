using System;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization;

namespace ZenlaDex.Messaging.Common
{
    public class MessagingStream : IMessagingStream
    {
        private readonly Stream stream;
        private readonly IFormatter formatter;

        public MessagingStream( Stream stream, IFormatter formatter )
        {
            if ( stream == null )
                throw new ArgumentNullException( "stream" );

            if ( formatter == null )
                throw new ArgumentNullException( "formatter" );

            this.stream = stream;
            this.formatter = formatter;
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
            return formatter.Deserialize( stream );
        }

        public bool IsDataAvailable
        {
            // Works only when the wrapped stream has a Connection property whose object has a
            // NetworkStream property, as an HttpWebResponse stream does. Any other stream fails
            // here.
            get { return GetNetworkStreamFromHttpWebResponseStream( stream ).DataAvailable; }
        }

        public int Read( byte[] buffer, int offset, int count )
        {
            return stream.Read( buffer, offset, count );
        }

        public void Serialize( object graph )
        {
            formatter.Serialize( stream, graph );
        }

        /// <summary>
        /// Relies on non-public members of the framework, so a runtime whose internals differ
        /// breaks this method.
        /// </summary>
        private static NetworkStream GetNetworkStreamFromHttpWebResponseStream( Stream stream )
        {
            // HttpWebResponse: there is no public API to get the NetworkStream behind the response stream,
            // so reflection is used to read the non-public Connection property of the stream
            PropertyInfo connectionProp = stream.GetType().GetProperty( "Connection", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public );

            // Get the connection object on the stream
            var connection = connectionProp.GetValue( stream, null );
            // If the Connection property is missing, connectionProp is null and GetValue throws a
            // NullReferenceException before this check is reached.
            if ( connection == null )
                throw new InvalidOperationException( "GetNetworkStreamFromHttpWebResponseStream: Unable to use reflection to get the connection property of the HttpWebResponse object" );

            // Connection object has no useable public interface so we have to use reflection again, this time for NetworkStream
            PropertyInfo NetworkStreamProp = connection.GetType().GetProperty( "NetworkStream", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public );

            // Get the network stream of the connection object
            NetworkStream networkStream = NetworkStreamProp.GetValue( connection, null ) as NetworkStream;
            // A NetworkStream property of any other type also ends up here, because the "as" cast
            // gives null.
            if ( networkStream == null )
                throw new InvalidOperationException( "GetNetworkStreamFromHttpWebResponseStream: Unable to use reflection to get the NetworkStream property of a connection" );
            else
                return networkStream;
        }
    }
}
