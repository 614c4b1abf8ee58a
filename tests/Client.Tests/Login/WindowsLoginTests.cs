using System.Linq;
using System.Windows.Forms;
using ZenlaDex.Framework;
using Xunit;

namespace Client.Tests.Login
{
    public sealed partial class LoginRunner
    {
        /// <summary>
        /// Logs in the default session through the Windows login plug-in (with the settings of the program's .config);
        /// the user cancels the certificate form it shows. Whether the form opened, the certificates it offered, whether
        /// the login succeeded and whether the server answered. With loginFirst the user presses Login before cancelling;
        /// then also whether the form stayed open (or what the press threw).
        /// </summary>
        public string[] LogInWithWindows(bool loginFirst = false)
        {
            string url = "http://" + appServerName + "/AppServer/LoginService.asmx";
            LoginSession session = LoginSessionManager.GetDefaultSession();
            session.LoginModule = new ZenlaDex.Authentication.AuthenticationControllerWindows(new LoginModuleSettings { LoginServiceUrl = url, OffDomainLoginServiceUrl = url, BasicLoginServiceUrl = url });
            session.LoginResult = null;
            int? offered = null;
            string openAfterLogin = null;
            try
            {
                bool loggedIn = AnsweringDialogs(form => () =>
                {
                    offered = ((ListView)Find(form, "listView")).Items.Count;
                    if (loginFirst)
                    {
                        try
                        {
                            ((Button)Find(form, "okButton")).PerformClick();
                            openAfterLogin = form.Visible.ToString();
                        }
                        catch (System.InvalidOperationException e)
                        {
                            openAfterLogin = e.Message;
                        }
                    }
                    ((Button)Find(form, "cancelButton")).PerformClick();
                }, session.Login);
                var result = new[] { offered.ToString(), loggedIn.ToString(), (session.LoginResult != null).ToString() };
                return loginFirst ? result.Concat(new[] { openAfterLogin }).ToArray() : result;
            }
            finally
            {
                session.LoginModule = null;
            }
        }
    }

    /// <summary>
    /// The Windows login plug-in: this workstation's account is in none of the stand-in server's domains, so the plug-in
    /// takes the off-domain path and asks for a card certificate of the user's store (stubs/native/crypt32.c: none).
    /// </summary>
    public class WindowsLoginTests : IClassFixture<LoginDomain>
    {
        private readonly LoginRunner runner;

        public WindowsLoginTests(LoginDomain domain)
        {
            runner = domain.Runner;
        }

        [Fact]
        public void OffTheDomainItAsksForACertificateAndCancellingEndsTheLogin()
        {
            Assert.Equal(new[] { "0", "False", "False" }, runner.LogInWithWindows());
        }

        [Fact]
        public void LoginWithNoCertificateInTheListKeepsTheFormOpen()
        {
            Assert.Equal(new[] { "0", "False", "False", "True" }, runner.LogInWithWindows(true));
        }
    }
}
