using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using lanrovel;
using ZenlaDex.Authentication;
using ZenlaDex.Framework;
using ZenlaDex.LoginConstraints;
using ZenlaDex.Pacs.Application;
using ZenlaDex.Pacs.Application.ApplicationStates;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.User.Security.Data;
using Xunit;

namespace Client.Tests.Login
{
    /// <summary>
    /// Runs in an application domain of its own (with the test's .config): under Mono the first SOAP proxy made in a domain
    /// hides that domain's .config sections from every later read, which would break the other tests' plug-in hosts.
    /// It hosts the stand-in application server on a free 127.0.0.1 port with a copy of its data, points a fresh settings
    /// file (from ImpaxSettings.template) at it, loads the login plug-ins and logs in as the program does.
    /// </summary>
    public sealed partial class LoginRunner : MarshalByRefObject
    {
        private string appServerName;

        public string AppServerName
        {
            get { return appServerName; }
        }

        public void Start(string authenticationMethod)
        {
            int port = FreePort.Get();

            string folder = Path.Combine(Path.GetTempPath(), "impax-login-" + Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(folder, "data"));
            foreach (string file in Directory.GetFiles("data"))
                File.Copy(file, Path.Combine(folder, "data", Path.GetFileName(file)));
            AppServer.Program.CreateServer("http://127.0.0.1:" + port + "/", Path.Combine(folder, "data")).Start();

            File.WriteAllText(Path.Combine(folder, "ImpaxSettings.config"), File.ReadAllText("ImpaxSettings.template")
                .Replace("authenticationMethod=\"Basic\"", "authenticationMethod=\"" + authenticationMethod + "\""));
            ImpaxSettings.PublicConfigFile = Path.Combine(folder, "ImpaxSettings.config");
            appServerName = "127.0.0.1:" + port;
            ImpaxSettings.CurrentAppServer = appServerName;
            Assert.NotNull(LoginModuleFactory.Instance.Default);
        }

        /// <summary>
        /// Logs in through the session's login plug-in (chosen by the settings' authentication method), with the
        /// credentials a provider gives instead of the login dialog; the login status, licence status and service URL.
        /// </summary>
        public string[] LogIn(string user, string password)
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
            session.Login();
            return new[] { session.LoginResult.Status.ToString(), session.LicenseCheckoutStatus.ToString(), session.Url, session.IsValid().ToString() };
        }

        /// <summary>
        /// Runs the client's main state as a start with -user, -password and -domain does (the instance check left out, as
        /// at a restart) and closes the login window it shows: the user id the window showed, whether the session
        /// was left logged in, and how the run ended.
        /// </summary>
        public string[] StartWithCredentials(string user, string password)
        {
            ApplicationConfiguration.ApplicationState = ApplicationConfiguration.ApplicationStates.ImpaxClientState;
            var application = new ImpaxClientApplication { UserID = user, Password = password, Domain = "HOSPITAL", RestartApplication = true };
            Assert.True(application.Initialize());
            string shown = null;
            RunState end = AnsweringDialogs(form => { shown = Find(form, "userIDText").Text; return form.Close; }, application.RunApplication);
            return new[] { shown, LoginSessionManager.GetDefaultSession().IsValid().ToString(), end.ToString() };
        }

        /// <summary>
        /// Logs in the program's default session through the session's login plug-in with no credentials given (the
        /// smart-card plug-in reads the card in the reader and the identity agent's ticket); the login status, licence
        /// status and service URL.
        /// </summary>
        public string[] LogInWithCard()
        {
            LoginSession session = LoginSessionManager.GetDefaultSession();
            bool loggedIn = session.Login();
            return new[] { session.LoginResult.Status.ToString(), session.LicenseCheckoutStatus.ToString(), session.Url, session.UserName, loggedIn.ToString() };
        }

        /// <summary>
        /// Logs in with the card (on a station whose card-pulled time-out is 30 seconds), then takes the card out of the
        /// stand-in reader: the plug-in's lock-out goes to the main window on its thread, as the main controller hands it
        /// on. The message of the lock form that opens (the user then logs out there) and whether the main window closed.
        /// </summary>
        public string LogInWithCardAndRemoveIt()
        {
            LoginSession session = LoginSessionManager.GetDefaultSession();
            session.Login();
            ApplicationConfiguration.Current.IxleliaCardPulledTimeoutSeconds = 30;
            var view = new ZenlaDex.Pacs.Application.ApplicationView(MainEventAggregator.Instance);
            IntPtr handle = view.Handle; // the window the lock-out is posted to
            ForcedLockoutEvent handler = (type, timeOut) => view.BeginInvoke(new ForcedLockoutEvent(view.ApplicationForcedLockout), type, timeOut);
            session.LoginModule.ApplicationForcedLockout += handler;
            Environment.SetEnvironmentVariable("IMPAX_STANDIN_CARD", "removed");
            string message = null;
            try
            {
                return AnsweringDialogs(form =>
                {
                    message = Find(form, "LockoutMessage").Text;
                    return form.Controls.OfType<System.Windows.Forms.Button>().First().PerformClick;
                }, () =>
                {
                    for (DateTime until = DateTime.Now.AddSeconds(20); message == null && DateTime.Now < until; System.Threading.Thread.Sleep(20))
                        System.Windows.Forms.Application.DoEvents();
                    return message + (view.IsDisposed ? " (logged out)" : "");
                });
            }
            finally
            {
                session.LoginModule.ApplicationForcedLockout -= handler;
                session.Logout();
                view.Dispose();
                ApplicationConfiguration.Current.IxleliaCardPulledTimeoutSeconds = 0;
                Environment.SetEnvironmentVariable("IMPAX_STANDIN_CARD", null);
            }
        }

        /// <summary>
        /// As above, but the user puts the card back while the lock form shows: the plug-in signs in again with the
        /// card's token on the session's ticket and keeps the role. Whether the lock form closed, the main window shows
        /// again and the session holds a successful login result.
        /// </summary>
        public bool[] LogInWithCardRemoveAndReinsertIt()
        {
            LoginSession session = LoginSessionManager.GetDefaultSession();
            session.Login();
            ApplicationConfiguration.Current.IxleliaCardPulledTimeoutSeconds = 30;
            var view = new ZenlaDex.Pacs.Application.ApplicationView(MainEventAggregator.Instance);
            IntPtr handle = view.Handle;
            ForcedLockoutEvent handler = (type, timeOut) => view.BeginInvoke(new ForcedLockoutEvent(view.ApplicationForcedLockout), type, timeOut);
            session.LoginModule.ApplicationForcedLockout += handler;
            Environment.SetEnvironmentVariable("IMPAX_STANDIN_CARD", "removed");
            Func<ZenlaDex.Authentication.Ixlelia.LockOutForm> lockForm = () => System.Windows.Forms.Application.OpenForms.OfType<ZenlaDex.Authentication.Ixlelia.LockOutForm>().FirstOrDefault(f => f.Visible);
            // The lock form runs its own modal loop: the card goes back in from a timer while it shows (after 20 s
            // the form is aborted, as a logout).
            bool locked = false;
            DateTime giveUp = DateTime.Now.AddSeconds(40);
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                if (!locked && lockForm() != null)
                {
                    locked = true;
                    giveUp = DateTime.Now.AddSeconds(20);
                    Environment.SetEnvironmentVariable("IMPAX_STANDIN_CARD", null);
                }
                else if (DateTime.Now > giveUp && lockForm() != null)
                    lockForm().ForceAbort();
            };
            timer.Start();
            try
            {
                while (!(locked && lockForm() == null) && DateTime.Now < giveUp)
                {
                    System.Windows.Forms.Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
                return new[] { locked && lockForm() == null, view.Visible && !view.IsDisposed, session.LoginResult.Status == AuthenticationStatus.Success };
            }
            finally
            {
                timer.Dispose();
                session.LoginModule.ApplicationForcedLockout -= handler;
                session.Logout();
                view.Dispose();
                ApplicationConfiguration.Current.IxleliaCardPulledTimeoutSeconds = 0;
                Environment.SetEnvironmentVariable("IMPAX_STANDIN_CARD", null);
            }
        }

        /// <summary>
        /// With the identity agent's server unreachable (the stand-in agent's IMPAX_STANDIN_AGENT=offline), the smart-card
        /// plug-in asks for the card's PIN: the user types the given PINs in turn into each PIN dialog and cancels the
        /// dialog after them. Whether the login succeeded, then the message of each PIN dialog.
        /// </summary>
        public string[] LogInWithCardTypingPins(params string[] pins)
        {
            var messages = new System.Collections.Generic.List<string>();
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                var form = System.Windows.Forms.Application.OpenForms.OfType<ZenlaDex.Authentication.Common.SmartCardPinForm>().FirstOrDefault(f => f.Modal && f.Visible);
                if (form == null)
                    return;
                messages.Add(form.MessageString);
                string field = messages.Count <= pins.Length ? "loginButton" : "cancelButton";
                if (messages.Count <= pins.Length)
                    Field<System.Windows.Forms.TextBox>(form, "PINTextbox").Text = pins[messages.Count - 1];
                Field<System.Windows.Forms.Button>(form, field).Enabled = true;
                Field<System.Windows.Forms.Button>(form, field).PerformClick();
            };
            Environment.SetEnvironmentVariable("IMPAX_STANDIN_AGENT", "offline");
            timer.Start();
            try
            {
                bool loggedIn = LoginSessionManager.GetDefaultSession().Login();
                messages.Insert(0, loggedIn.ToString());
                return messages.ToArray();
            }
            finally
            {
                timer.Dispose();
                Environment.SetEnvironmentVariable("IMPAX_STANDIN_AGENT", null);
            }
        }

        private static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(target);
        }
    }

    public class LoginDomain : IDisposable
    {
        private readonly AppDomain domain;

        public LoginDomain() : this("Basic")
        {
        }

        protected LoginDomain(string authenticationMethod)
        {
            if (Environment.GetEnvironmentVariable("PUBLIC") == null)
                Environment.SetEnvironmentVariable("PUBLIC", Path.GetTempPath());
            domain = AppDomain.CreateDomain("login", null, AppDomain.CurrentDomain.SetupInformation);
            Runner = (LoginRunner)domain.CreateInstanceAndUnwrap(typeof(LoginRunner).Assembly.FullName, typeof(LoginRunner).FullName);
            Runner.Start(authenticationMethod);
        }

        public LoginRunner Runner { get; }

        public void Dispose()
        {
            AppDomain.Unload(domain);
        }
    }

    public class LoginTests : IClassFixture<LoginDomain>
    {
        private readonly LoginRunner runner;

        public LoginTests(LoginDomain domain)
        {
            runner = domain.Runner;
        }

        [Fact]
        public void AWrongPasswordOnTheCommandLineIsRefusedAndTheLoginWindowAsksAgain()
        {
            string[] result = runner.StartWithCredentials("radiologist", "wrong");

            Assert.Equal(new[] { "", "False", RunState.LoginFailed.ToString() }, result);
        }

        [Fact]
        public void TheRightPasswordIsAuthenticatedAndTheLicenceRefused()
        {
            string[] result = runner.LogIn("radiologist", "radiologist");

            Assert.Equal(AuthenticationStatus.Success.ToString(), result[0]);
            Assert.NotEqual(LicenseCheckoutStatusType.LicenseObtained.ToString(), result[1]);
            Assert.Equal("http://" + runner.AppServerName + "/AppServer/LoginService.asmx", result[2]);
        }
    }
}

namespace Client.Tests.Login
{
    public sealed class SmartCardLoginDomain : LoginDomain
    {
        public SmartCardLoginDomain() : base("Ixlelia")
        {
        }
    }

    /// <summary>
    /// The settings choose the smart-card plug-in: the stand-in reader (stubs/native/gclib.c) holds a card whose
    /// certificate names "technologist", and the stand-in identity agent (TicketApiDll.c) hands out its ticket.
    /// </summary>
    public class SmartCardLoginTests : IClassFixture<SmartCardLoginDomain>
    {
        private readonly LoginRunner runner;

        public SmartCardLoginTests(SmartCardLoginDomain domain)
        {
            runner = domain.Runner;
        }

        [Fact]
        public void TheCardsUserIsAuthenticatedWithTheAgentsTicketAndTheLicenceRefused()
        {
            string[] result = runner.LogInWithCard();

            Assert.Equal(AuthenticationStatus.Success.ToString(), result[0]);
            Assert.NotEqual(LicenseCheckoutStatusType.LicenseObtained.ToString(), result[1]);
            Assert.Equal("http://" + runner.AppServerName + "/AppServer/LoginService.asmx", result[2]);
        }

        [Fact]
        public void TakingTheCardOutLocksTheClient()
        {
            string message = runner.LogInWithCardAndRemoveIt();

            Assert.StartsWith(ZenlaDex.LanguageResources.LR.GetString("LR_SMART_CARD_REMOVED_MESSAGE"), message);
            Assert.EndsWith("(logged out)", message);
        }

        [Fact]
        public void PuttingTheCardBackUnlocksTheClient()
        {
            Assert.Equal(new[] { true, true, true }, runner.LogInWithCardRemoveAndReinsertIt());
        }

        [Fact]
        public void AWrongPinIsRefusedAndAskedForAgain()
        {
            string[] result = runner.LogInWithCardTypingPins("0000");

            Assert.Equal("False", result[0]);
            Assert.Equal(3, result.Length);
            Assert.NotEqual(result[1], result[2]);
        }
    }
}
