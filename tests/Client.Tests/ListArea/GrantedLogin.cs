using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Xml.Linq;
using lanrovel;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Licensing.Data;
using ZenlaDex.LoginConstraints;
using ZenlaDex.Security.Client;
using ZenlaDex.User.Security.Data;

namespace Client.Tests.ListArea
{
    /// <summary>
    /// What a granted login leaves behind, set up in the test only: the stand-in server in-process on a free
    /// port (with a copy of its data), and the default session holding the login result the server gave the
    /// radiologist (her ticket, functions and service URLs) with a checked-out licence. The server itself still
    /// refuses every licence.
    /// </summary>
    public sealed class GrantedLogin : IDisposable
    {
        public readonly string Prefix;
        public readonly string DataFolder;
        private readonly AppServer.SoapServer server;
        /// <summary>The stand-in server, for a test that answers a service with a handler of its own.</summary>
        public AppServer.SoapServer Server { get { return server; } }

        /// <summary>The server's data file of the name (data/NAME.xml), or null while the server is writing it.</summary>
        public XDocument Stored(string name)
        {
            try { return XDocument.Load(Path.Combine(DataFolder, name + ".xml")); }
            catch (System.Xml.XmlException) { return null; }
        }
        private AppServer.MessagingServer messaging;
        /// <summary>The domain the login dialog offers (data/LoginInitialization.xml), which a login goes to and the session keeps.</summary>
        private const string Domain = "HOSPITAL";

        /// <param name="withheld">Functions of the preferences the user does not hold.</param>
        public GrantedLogin(params string[] withheld)
        {
            // The Basic login plug-in of the test's .config (under Mono, a section of the .config first read after
            // ImpaxSettings opened its own file comes back null: then the plug-in without its settings).
            var basic = (ILogin)new ZenlaDex.Plugin.PluginHost("ZenlaDex.Authentication").Plugins["Basic"] ?? new ZenlaDex.Authentication.AuthenticationController();
            int port = FreePort.Get();
            Prefix = "http://127.0.0.1:" + port + "/";

            DataFolder = Path.Combine(Path.GetTempPath(), "hbehind-data-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataFolder);
            // with its folders (the DICOM store's objects, the disc viewer package)
            string shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            foreach (string file in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(DataFolder, file.Substring(shipped.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("PUBLIC")))
                Environment.SetEnvironmentVariable("PUBLIC", DataFolder);
            File.Copy("ImpaxSettings.template", Path.Combine(DataFolder, "ImpaxSettings.config"));
            // and where the client's first start leaves them, in the public folder's Impax folder, for the programs it
            // starts (the disc burner reads them there)
            string impax = Path.Combine(Environment.GetEnvironmentVariable("PUBLIC"), "Impax");
            if (Directory.Exists(impax) && !File.Exists(Path.Combine(impax, "ImpaxSettings.config")))
                File.Copy("ImpaxSettings.template", Path.Combine(impax, "ImpaxSettings.config"));
            // The login plug-ins of the test's .config, read before the settings file is opened (under Mono a
            // section first read after ImpaxSettings opened its own file comes back null).
            ImpaxSettings.PublicConfigFile = Path.Combine(DataFolder, "ImpaxSettings.config");
            // The client's start configures its logs from the settings file first (closed again at Dispose).
            ZenlaDex.Configuration.Manager.ClientConfigurationManager.ConfigureSystem();

            server = AppServer.Program.CreateServer(Prefix, DataFolder);
            server.Start();

            string[] functions = XDocument.Load(Path.Combine(DataFolder, "preferences.xml")).Descendants("userfunctions").Elements("function").Select(f => (string)f.Attribute("name")).ToArray();

            // The login result the server gives its user (the radiologist), only its licence granted: its services know the caller by its ticket.
            LoginResult given = ServerLogin("radiologist", "radiologist");
            var capability = new ClientCapability(given.Capability);
            foreach (string function in withheld)
                capability[Array.IndexOf(functions, function)] = false;
            given.Capability = capability.Encode();
            given.LicenseTicket = new LicenseTicket { TicketStatus = TicketStatusType.Valid, LicenseCheckoutStatus = LicenseCheckoutStatusType.LicenseObtained, LicensedFeatures = "" };
            LoginSession session = LoginSessionManager.GetDefaultSession();
            session.LoginModule = basic;
            if (basic.Settings != null)
                basic.Settings.AppServer = "127.0.0.1:" + port;
            session.Url = Prefix + "AppServer/LoginService.asmx";
            session.ResetLoginInitialization();
            session.Domain = Domain;
            session.SetCredentials("radiologist", "radiologist");
            session.LoginResult = given;
            ApplicationConfiguration.Current.SetupWebServices(given.EnterpriseUrls, true);
            ForgetAuditService();
            ForgetPriorityGroupingRules();
            // The snapshot lists the display keeps per study (once per process) were another server's.
            ZenlaDex.Pacs.Framework.SnapshotManager.ClearStudySnapshotLists();
        }

        private LoginResult ServerLogin(string user, string password)
        {
            return new ZenlaDex.User.Security.Web.Services.Proxy.LoginService { Url = Prefix + "AppServer/LoginService.asmx", Credentials = new NetworkCredential(user, password) }.LoginToDomain(Domain);
        }

        /// <summary>Another user of the server logged in instead: the session's credentials and the login result the server gave that user, its licence granted.</summary>
        public void LogIn(string user, string password)
        {
            LoginResult given = ServerLogin(user, password);
            LoginSession session = LoginSessionManager.GetDefaultSession();
            session.SetCredentials(user, password);
            given.LicenseTicket = session.LoginResult.LicenseTicket;
            session.LoginResult = given;
        }

        /// <summary>
        /// The exception logger sends to the audit service of the server it first met (its proxy made once per process):
        /// forgotten, so it sends to this test's server, not to a stopped one.
        /// </summary>
        private static void ForgetAuditService()
        {
            typeof(ExceptionLogger).GetField("auditWebService", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>
        /// The priority grouping rules model (made once per process on the server it first met, its rules read once):
        /// made anew, on this test's server.
        /// </summary>
        private static void ForgetPriorityGroupingRules()
        {
            typeof(PriorityGroupingRulesModel).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null,
                new Lazy<IPriorityGroupingRulesModel>(() => new PriorityGroupingRulesModel(ApplicationConfiguration.Current, new ZenlaDex.Framework.Services.AsyncWorkListService())));
        }

        /// <summary>
        /// The server's messaging server started on a free port, the session's messaging service at it and the
        /// session's ticket known to it as the user's.
        /// </summary>
        public AppServer.MessagingServer StartMessaging()
        {
            messaging = AppServer.Messaging.Of(server);
            messaging.Start(IPAddress.Loopback, 0);
            LoginResult login = LoginSessionManager.GetDefaultSession().LoginResult;
            messaging.UserOfTicket = ticket => ticket == login.Ticket ? login.UserAccount : null;
            login.EnterpriseUrls.Single(s => s.Name == "MessagingService").Url = "tcp://127.0.0.1:" + messaging.Port + "/";
            ApplicationConfiguration.Current.SetupWebServices(login.EnterpriseUrls, true);
            return messaging;
        }

        /// <summary>
        /// The main controller after login: the main window shown on the list area, its work lists made.
        /// </summary>
        public ZenlaDex.Pacs.Application.ApplicationController OpenMainWindow()
        {
            // The user as the Main state's AuthenticateUser gives it after the licence check (the DN: the level of the user's own preferences).
            LoginSession session = LoginSessionManager.GetDefaultSession();
            var controller = new ZenlaDex.Pacs.Application.ApplicationController
            {
                ShowProgressView = false, Services = session.EnterpriseUrls, UserDn = session.LoginResult.ProfileDn, LoggedInUserName = session.LoginResult.Name,
                LoggedInUserId = session.UserId, LoggedInUserPassword = session.Password, LoggedInUserDaysToPasswordExpire = session.LoginResult.ValidPasswordDays,
                LoggedInUserFailedLoginsCount = session.LoginResult.BadPasswordCount
            };
            controller.Initialize();
            controller.PrepareApplication();
            controller.ShowApplication(true, true, true);
            return controller;
        }

        /// <summary>
        /// The main window as the plain client's start opens it: in the client state (with the config area and the
        /// text area built in the window's panel), the text area's data and service clients afresh on this server. Close
        /// it with Close.
        /// </summary>
        public ZenlaDex.Pacs.Application.ApplicationController OpenInClientState()
        {
            ZenlaDex.TextArea.TaskData.FlushInstance();
            ZenlaDex.TextArea.WebServices.Current.Dispose();
            ApplicationConfiguration.ApplicationState = ApplicationConfiguration.ApplicationStates.ImpaxClientState;
            return OpenMainWindow();
        }

        /// <summary>
        /// Closes a main window of OpenMainWindow or OpenInClientState and puts back the state and the work lists to load.
        /// </summary>
        public static void Close(ZenlaDex.Pacs.Application.ApplicationController controller)
        {
            ApplicationConfiguration.ApplicationState = ApplicationConfiguration.ApplicationStates.EmbeddedEprIntegrationState;
            ApplicationConfiguration.Current.StandardWorkListsToLoad.Clear();
            if (controller != null)
            {
                controller.MainWindow.Close();
                controller.ShutDown();
            }
            ZenlaDex.TextArea.TaskData.FlushInstance();
        }

        /// <summary>
        /// The list area's container of work lists (the main controller's own).
        /// </summary>
        public static ZenlaDex.ListArea.WorkListContainerController ListArea(ZenlaDex.Pacs.Application.ApplicationController controller)
        {
            return (ZenlaDex.ListArea.WorkListContainerController)typeof(ZenlaDex.Pacs.Application.ApplicationController)
                .GetField("workListContainerController", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(controller);
        }

        /// <summary>
        /// Runs the query and pumps the window messages until the work list reports it complete.
        /// </summary>
        public static void RunQuery(ZenlaDex.WorkList.WorkListContentController workList, Action query)
        {
            bool done = false;
            ZenlaDex.WorkList.WorkListContentController.QueryCompletedHandler complete = (sender, commands, failed) => done = true;
            workList.queryComplete += complete;
            try
            {
                query();
                DateTime until = DateTime.Now.AddSeconds(20);
                while (!done && DateTime.Now < until)
                {
                    System.Windows.Forms.Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
                System.Windows.Forms.Application.DoEvents();
            }
            finally
            {
                workList.queryComplete -= complete;
            }
            if (!done)
                throw new TimeoutException("The work list query did not complete");
        }

        public void Dispose()
        {
            LoginSessionManager.GetDefaultSession().LoginResult = null;
            LoginSessionManager.ClearAuthorizationContext();
            ForgetAuditService();
            server.Stop();
            log4net.LogManager.GetRepository().ResetConfiguration();
            if (messaging != null)
                messaging.Stop();
            try { Directory.Delete(DataFolder, true); } catch (IOException) { }
        }
    }
}
