using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using lanrovel;
using ZenlaDex.Authentication;
using ZenlaDex.Framework;
using ZenlaDex.LoginConstraints;
using ZenlaDex.User.Security.Data;
using Xunit;

namespace Client.Tests.Login
{
    /// <summary>
    /// The stand-in application server on a free 127.0.0.1 port, with a copy of its data, and a fresh settings file
    /// (from ImpaxSettings.template) whose current application server is that port.
    /// </summary>
    public sealed class StandInServer : IDisposable
    {
        private readonly AppServer.SoapServer server;

        public StandInServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            string folder = Path.Combine(Path.GetTempPath(), "impax-login-" + Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(folder, "data"));
            foreach (string file in Directory.GetFiles("data"))
                File.Copy(file, Path.Combine(folder, "data", Path.GetFileName(file)));
            server = AppServer.Program.CreateServer("http://127.0.0.1:" + port + "/", Path.Combine(folder, "data"));
            server.Start();

            File.Copy("ImpaxSettings.template", Path.Combine(folder, "ImpaxSettings.config"));
            SettingsFile = Path.Combine(folder, "ImpaxSettings.config");
            AppServerName = "127.0.0.1:" + port;
        }

        public string SettingsFile { get; }

        public string AppServerName { get; }

        public void Dispose()
        {
            server.Stop();
        }
    }

    /// <summary>
    /// Loads the login plug-ins once, through the login module factory, as the program does at its first login
    /// (on a settings file from ImpaxSettings.template: authentication method Basic).
    /// </summary>
    public static class LoginPlugins
    {
        public static void Load()
        {
            if (Environment.GetEnvironmentVariable("PUBLIC") == null)
                Environment.SetEnvironmentVariable("PUBLIC", Path.GetTempPath());
            string folder = Path.Combine(Path.GetTempPath(), "impax-plugins-" + Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            File.Copy("ImpaxSettings.template", Path.Combine(folder, "ImpaxSettings.config"));
            ImpaxSettings.PublicConfigFile = Path.Combine(folder, "ImpaxSettings.config");
            Assert.NotNull(LoginModuleFactory.Instance.Default);
        }
    }

    [Collection("Login session")]
    public class LoginTests : IClassFixture<StandInServer>
    {
        private readonly StandInServer server;

        public LoginTests(StandInServer server)
        {
            this.server = server;
            ImpaxSettings.PublicConfigFile = server.SettingsFile;
            ImpaxSettings.CurrentAppServer = server.AppServerName;
        }

        /// <summary>
        /// Logs in as the program does (the session's login plug-in, chosen by the settings' authentication method),
        /// with the credentials a provider gives instead of the login dialog.
        /// </summary>
        private static LoginSession LogIn(string user, string password)
        {
            var session = new LoginSession();
            session.credentialsRequestedEvent += (object sender, ref string userId, ref string pwd, ref string domain, ref bool modal, out bool switchRoles) =>
            {
                userId = user;
                pwd = password;
                domain = "HOSPITAL";
                modal = false;
                switchRoles = false;
            };
            Assert.IsType<AuthenticationController>(session.LoginModule);
            session.Login();
            return session;
        }

        [Fact]
        public void AWrongPasswordIsRefused()
        {
            LoginSession session = LogIn("radiologist", "wrong");

            Assert.Equal(AuthenticationStatus.Failure, session.LoginResult.Status);
            Assert.False(session.IsValid());
        }

        [Fact]
        public void TheRightPasswordIsAuthenticatedAndTheLicenceRefused()
        {
            LoginSession session = LogIn("radiologist", "radiologist");

            Assert.Equal(AuthenticationStatus.Success, session.LoginResult.Status);
            Assert.Equal("http://" + server.AppServerName + "/AppServer/LoginService.asmx", session.Url);
            Assert.NotEqual(LicenseCheckoutStatusType.LicenseObtained, session.LicenseCheckoutStatus);
        }
    }
}
