using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ZenlaDex.Authentication.RoleSwitching;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.User.Security.Data;
using Xunit;

namespace Client.Tests.Login
{
    public sealed partial class LoginRunner
    {
        /// <summary>
        /// Logs in the program's default session at the login dialog (a plain start): the user types the user id and
        /// password, and the old and new password when the change password dialog opens. The change dialog's message,
        /// then the login dialog's message once it shows one (the dialog is then closed).
        /// </summary>
        public string[] LogInAtTheDialog(string user, string password, string newPassword)
        {
            string changeMessage = null, loginMessage = null;
            bool typed = false;
            AnsweringDialogs(form =>
            {
                if (form is ZenlaDex.Authentication.ChangePasswordView)
                {
                    changeMessage = Find(form, "errorMessageLabel").Text;
                    return () => ChangePasswordAt(form, password, newPassword);
                }
                if (!typed)
                {
                    typed = true;
                    return () => { Find(form, "userIDText").Text = user; Find(form, "passwordText").Text = password; ((Button)Find(form, "loginButton")).PerformClick(); };
                }
                loginMessage = Find(form, "failedLoginLabel").Text;
                return loginMessage == "" ? null : (Action)form.Close;
            }, LoginSessionManager.GetDefaultSession().Login);
            return new[] { changeMessage, loginMessage };
        }

        /// <summary>
        /// Logs in the default session with the given credentials (as a start with -options does), then changes the
        /// password as the main window's "change password" does (the event the main controller handles), typing the
        /// passwords into the dialog. Whether the session holds the changed password.
        /// </summary>
        public bool ChangePasswordByChoice(string user, string password, string newPassword)
        {
            LoginSession session = LoginSessionManager.GetDefaultSession();
            LoginSession.CredentialsRequestedEvent options = (object sender, ref string userId, ref string pwd, ref string domain, ref bool modal, out bool switchRoles) =>
            {
                userId = user;
                pwd = password;
                domain = "HOSPITAL";
                modal = switchRoles = false;
            };
            session.credentialsRequestedEvent += options;
            session.Login();
            session.credentialsRequestedEvent -= options;
            AnsweringDialogs(form => () => ChangePasswordAt(form, password, newPassword),
                () => { new ZenlaDex.Pacs.Application.ApplicationController().HandleEvent(new PasswordChangeRequestedEvent()); return true; });
            return session.PasswordChanged && session.Password == newPassword;
        }

        /// <summary>
        /// The role form at login for the user's roles: the user picks the role and the first affiliation. The roles
        /// the form offered, the role the session chose, the login status and the role of the server's answer.
        /// </summary>
        public string[] LogInChoosingRole(string user, string password, string role)
        {
            var session = new LoginSession { Domain = "HOSPITAL", Url = LoginModuleFactory.Instance.Default.Settings.LoginServiceUrl };
            session.SetCredentials(user, password);
            var controller = new RoleSwitchingController(session, new RoleSwitchingForm());
            controller.Initialize();
            var roles = new List<string>();
            AnsweringDialogs(form => () =>
            {
                var list = (ListBox)Find(form, "RoleListBox");
                roles.AddRange(list.Items.Cast<object>().Select(item => item.ToString()));
                list.SelectedItem = role;
                ((ListBox)Find(form, "affiliationListBox")).SelectedIndex = 0;
                ((Button)Find(form, "continueButton")).PerformClick();
            }, controller.LoginUser);
            controller.ShutDown();
            return new[] { string.Join(";", roles), session.RoleDN, session.LoginResult.Status.ToString(), session.LoginResult.Groups[0] };
        }

        private static void ChangePasswordAt(Form form, string password, string newPassword)
        {
            Find(form, "oldPWText").Text = password;
            Find(form, "newPWText").Text = Find(form, "retypePWText").Text = newPassword;
            ((Button)Find(form, "changePWButton")).PerformClick();
        }

        private static Control Find(Form form, string name)
        {
            return form.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Runs the call while a timer answers the modal dialogs it opens as a user would: the topmost one gets the
        /// answer's action, run after the tick (a dialog the action opens pumps its own loop); null waits.
        /// </summary>
        private static T AnsweringDialogs<T>(Func<Form, Action> answer, Func<T> call)
        {
            var timer = new Timer { Interval = 100 };
            DateTime until = DateTime.Now.AddSeconds(60);
            timer.Tick += (sender, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                // A dialog still open after a minute is closed: the test then fails on what it saw instead of hanging.
                Action action = form == null ? null : DateTime.Now > until ? form.Close : answer(form);
                if (action == null)
                    return;
                timer.Stop();
                form.BeginInvoke((Action)(() => { timer.Start(); action(); }));
            };
            timer.Start();
            try
            {
                return call();
            }
            finally
            {
                timer.Dispose();
            }
        }
    }

    /// <summary>
    /// Change password and the role form, at the Basic login plug-in against the stand-in server (a copy of its data).
    /// </summary>
    public class PasswordAndRoleTests : IClassFixture<LoginDomain>
    {
        private readonly LoginRunner runner;

        public PasswordAndRoleTests(LoginDomain domain)
        {
            runner = domain.Runner;
        }

        [Fact]
        public void AMandatoryChangeAtLoginKeepsTheNewPasswordAndTheLoginGoesOnToTheLicence()
        {
            string[] messages = runner.LogInAtTheDialog("newuser", "welcome", "changed1");

            Assert.Equal(LR.GetString("LR_PASSWORD_NO_LONGER_VALID"), messages[0]);
            // Only a login with the new password, authenticated, meets the refused licence.
            Assert.Equal(LR.GetString("LR_LICENSE_CURRENTLY_UNAVAILABLE"), messages[1]);
        }

        [Fact]
        public void AChangeByChoiceFromTheMainControllerReplacesTheOldPassword()
        {
            Assert.True(runner.ChangePasswordByChoice("admin", "admin", "changed2"));

            Assert.Equal(AuthenticationStatus.Success.ToString(), runner.LogIn("admin", "changed2")[0]);
        }

        [Fact]
        public void AUserWithSeveralRolesChoosesOneAndTheSessionGoesOnInIt()
        {
            string[] result = runner.LogInChoosingRole("radiologist", "radiologist", "Referring Physician");

            Assert.Equal("Radiologist;Referring Physician", result[0]);
            Assert.Equal("CN=Referring Physician,OU=Roles,DC=hospital,DC=example", result[1]);
            Assert.Equal(AuthenticationStatus.Success.ToString(), result[2]);
            Assert.Equal(result[1], result[3]);
        }
    }
}
