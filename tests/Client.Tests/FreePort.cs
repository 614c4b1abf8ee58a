using System.Net;
using System.Net.Sockets;

namespace Client.Tests
{
    /// <summary>
    /// A TCP port on 127.0.0.1 that nothing listens on, for a server a test starts.
    /// </summary>
    internal static class FreePort
    {
        public static int Get()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
