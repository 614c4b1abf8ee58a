using System.IO;
using System.Net;
using System.Net.Sockets;
using AppServer;

namespace Client.Tests.Export
{
    /// <summary>
    /// The stand-in application server, hosted in the test process on a free 127.0.0.1 port.
    /// </summary>
    internal static class ExportTestServer
    {
        /// <summary>
        /// Started, with the given media export handler answering MediaExportService, so a test sees what it got.
        /// </summary>
        public static SoapServer Start(MediaExportServiceHandler mediaExport, out string baseUrl)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            baseUrl = "http://127.0.0.1:" + port + "/";
            SoapServer server = Program.CreateServer(baseUrl, Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), "data"));
            server.Register("MediaExportService", typeof(ZenlaDex.Pacs.Web.Services.Proxy.MediaExportWebService), mediaExport);
            server.Start();
            return server;
        }
    }
}
