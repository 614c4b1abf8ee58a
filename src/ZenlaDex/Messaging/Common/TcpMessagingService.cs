/*
 * Connects to the remote messaging service over TCP in its constructor and performs a handshake on
 * the framed stream. It sends one ConnectionRequestMessage with the connection type, ticket and
 * station id, then reads one ConnectionResponseMessage. Any failure, including a refused
 * authentication, closes the socket, clears StreamToServer and rethrows as
 * ConnectionFailedException. A constructed instance therefore holds an authenticated stream, and
 * later traffic goes through the base class.
 */
using System;
using System.Net.Sockets;
using System.Reflection;
using System.Security;
using log4net;

namespace ZenlaDex.Messaging.Common
{
    public class TcpMessagingService : AbstractMessagingService
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly string m_remoteServiceHostname;
        private readonly int m_port;

        /// <summary>
        /// Connects with no ticket or station id, passing null for both.
        /// </summary>
        public TcpMessagingService(string remoteServiceHostname, int port, ConnectionType connType, int messagePublishTimeout)
            : this(remoteServiceHostname, port, null, connType, messagePublishTimeout, null)
        {
        }

        public TcpMessagingService(string remoteServiceHostname, int port, string authenticationTicket, ConnectionType connType, int messagePublishTimeout, string stationIdentifier)
        {
            if (log.IsDebugEnabled)
                log.Debug(String.Format("{0} Creating TcpMessagingingService; port == {1}, hostname = {2}",
                            "TcpMessagingService.TcpMessagingService", port, remoteServiceHostname));

            m_remoteServiceHostname = remoteServiceHostname;
            m_port = port;
            MessagePublishTimeout = messagePublishTimeout;

            ConnectionRequestMessage connect;
            TcpClient clienttotestbed = null;

            try
            {
                // This TcpClient constructor resolves and connects synchronously, so construction
                // blocks until the connection succeeds or a socket error is thrown.
                clienttotestbed = new TcpClient(m_remoteServiceHostname, m_port);
                StreamToServer = new TcpMessagingStream(new MessagingStream(clienttotestbed.GetStream(), MessageFormatter));

                connect = new ConnectionRequestMessage(connType, authenticationTicket, stationIdentifier);
                StreamToServer.Serialize(connect);

                // A reply of any other message type throws InvalidCastException, which the catch
                // below turns into ConnectionFailedException.
                ConnectionResponseMessage connectionResponseMessage =
                    (ConnectionResponseMessage)StreamToServer.Deserialize();

                if (connectionResponseMessage.ConnectedSuccessfully)
                {
                    if (log.IsDebugEnabled)
                        log.Debug(String.Format("{0} Remote messaging service successfuly authenticated the connection",
                                    "TcpMessagingService.TcpMessagingService"));
                }
                else
                {
                    if (log.IsInfoEnabled)
                        log.Info(String.Format("{0} Remote messaging service was unable to authenticate the connection",
                                    "TcpMessagingService.TcpMessagingService"));
                    // Caught by the catch block below, so callers see this SecurityException only
                    // as the inner exception of ConnectionFailedException.
                    throw new SecurityException("Remote messaging service was unable to authenticate the connection");
                }
            }
            catch (Exception e)
            {
                log.Error(String.Format("{0} Encountered an error connecting to remote messaging service",
                            "TcpMessagingService.TcpMessagingService"), e);

                // Still null if the TcpClient constructor itself threw.
                if (clienttotestbed != null)
                    clienttotestbed.Close();
                StreamToServer = null;
                throw new ConnectionFailedException("Unable to connect to remote messaging service", e);
            }
        }
    }
}
