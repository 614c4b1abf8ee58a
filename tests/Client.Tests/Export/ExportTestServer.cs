using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Xml.Linq;
using AppServer;
using lanrovel;
using ZenlaDex.Framework;
using ZenlaDex.User.Security.Data;
using ZenlaDex.Pacs.Framework;

namespace Client.Tests.Export
{
    /// <summary>
    /// The stand-in application server, hosted in the test process on a free 127.0.0.1 port.
    /// </summary>
    internal static class ExportTestServer
    {
        internal static string DataFolder
        {
            // Resolved next to the assembly that holds Program, not the working directory, so the
            // test runner's current folder does not matter.
            get { return Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), "data"); }
        }

        /// <summary>
        /// Started, with the given media export handler answering MediaExportService, so a test sees what it got.
        /// </summary>
        public static SoapServer Start(MediaExportServiceHandler mediaExport, out string baseUrl, StudyOpsServiceHandler studyOps = null, PrinterServiceHandler printer = null)
        {
            int port = FreePort.Get();
            // The trailing slash lets service paths be appended directly, e.g. baseUrl +
            // "AppServer/MediaExportService.asmx".
            baseUrl = "http://127.0.0.1:" + port + "/";
            SoapServer server = Program.CreateServer(baseUrl, DataFolder);
            server.Register("MediaExportService", typeof(ZenlaDex.Pacs.Web.Services.Proxy.MediaExportWebService), mediaExport);
            // The handler's Volume answers downloads from ImagePixelDataService, which is where a
            // prepared burn volume is fetched.
            server.RegisterDownload("ImagePixelDataService", mediaExport.Volume);
            // The print and study-ops services are registered only when a handler is given.
            if (printer != null)
                server.Register("PrintWebService", typeof(ZenlaDex.Pacs.Web.Services.Proxy.PrinterService), printer);
            if (studyOps != null)
                server.Register("StudyOpsService", typeof(ZenlaDex.Pacs.Web.Services.Proxy.StudyOpsWebService), studyOps);
            server.Start();
            return server;
        }

        /// <summary>
        /// Started, and the client set up as a granted login leaves it: its settings file, a session ticket, the
        /// server's service URLs.
        /// </summary>
        public static SoapServer StartLoggedIn(MediaExportServiceHandler mediaExport, StudyOpsServiceHandler studyOps = null, PrinterServiceHandler printer = null)
        {
            string baseUrl;
            SoapServer server = Start(mediaExport, out baseUrl, studyOps, printer);
            Service[] services = XDocument.Load(Path.Combine(DataFolder, "services.xml")).Root.Elements("Service")
                .Select(s => new Service { Name = (string)s.Attribute("Name"), Url = baseUrl.TrimEnd('/') + (string)s.Attribute("Url") }).ToArray();
            // Each call gets its own settings folder under temp with a fresh copy of the template,
            // and PublicConfigFile points the client at it.
            string settings = Path.Combine(Path.GetTempPath(), "impax-settings-" + Path.GetRandomFileName());
            Directory.CreateDirectory(settings);
            File.Copy("ImpaxSettings.template", Path.Combine(settings, "ImpaxSettings.config"));
            ImpaxSettings.PublicConfigFile = Path.Combine(settings, "ImpaxSettings.config");
            // A session from a fixed ticket, whose authorization context grants one study function
            // only.
            LoginSessionManager.CreateDefaultSessionFromTicket("ticket", "1");
            LoginSessionManager.SetAuthorizationContext(
                "<functions><studyfunctions><function name=\"ZENLADEX.PACS_CLIENT.IMAGE_AREA.MARKUP.STUDY_NEW\" /></studyfunctions></functions>");
            ApplicationConfiguration.Current.SetupWebServices(services, true);
            return server;
        }
    }
}
