/*
 * Tests that drive the main window's menus, finding each item by the localized text of its string
 * key. Click clicks an item while a 200 ms WinForms timer, ticking inside any modal dialog's own
 * message loop, handles the visible modal forms. The first form goes to an optional answer
 * callback; every later form has its type name and all its controls' texts recorded and is then
 * closed. The tests check the recorded texts, the window's state, or the XML files in the login's
 * data folder after the action.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Application;
using Xunit;

namespace Client.Tests.ListArea
{
    /// <summary>
    /// The main window's menus (ApplicationView) behind the licence check.
    /// </summary>
    [Collection("Login session")]
    public class MenuTests
    {
        private static IEnumerable<Control> All(Control control)
        {
            // Depth-first: the control itself comes first, then each child's whole subtree in
            // Controls order.
            return new[] { control }.Concat(control.Controls.Cast<Control>().SelectMany(All));
        }

        /// <summary>The main window's menu item (menu, item by their string keys).</summary>
        private static MenuItem Item(ApplicationController controller, string menu, string item)
        {
            // Both levels use Single, so a missing or repeated text throws; matching goes through
            // LR.GetString and therefore follows the current language.
            return ((Form)controller.MainWindow).Menu.MenuItems.Cast<MenuItem>().Single(m => m.Text == LR.GetString(menu))
                .MenuItems.Cast<MenuItem>().Single(m => m.Text == LR.GetString(item));
        }

        /// <summary>
        /// Clicks the main window's menu item while a timer answers the first modal dialog it opens (when an answer is
        /// given), then reads and closes the others. The dialogs' types and their controls' texts.
        /// </summary>
        private static List<string> Click(ApplicationController controller, string menu, string item, Action<Form> answer = null)
        {
            var shown = new List<string>();
            // A WinForms timer ticks on the UI thread, so it keeps running while PerformClick
            // blocks in a modal dialog's loop.
            var timer = new Timer { Interval = 200 };
            timer.Tick += delegate
            {
                // Copied with ToList because closing a form changes Application.OpenForms during
                // the loop.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                {
                    if (answer != null)
                    {
                        // The answer handles only the first modal form seen and is then cleared.
                        // That form is not recorded or closed here: the callback has to end the
                        // dialog itself, for example by setting DialogResult.
                        answer(f);
                        answer = null;
                        continue;
                    }
                    // Each recorded form adds its type name followed by the texts of the form and
                    // all its nested controls.
                    shown.Add(f.GetType().Name);
                    shown.AddRange(All(f).Select(c => c.Text));
                    f.Close();
                }
            };
            timer.Start();
            try
            {
                Item(controller, menu, item).PerformClick();
                // Messages queued by the click and by the closed dialogs are pumped before the
                // texts are returned.
                Application.DoEvents();
            }
            finally
            {
                // Disposed in finally so that no tick outlives the call, even after an exception.
                timer.Dispose();
            }
            return shown;
        }

        [Fact]
        public void AboutFromTheHelpMenuShowsTheVersionAndTheApplicationServer()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                // Taken before the click so that finally can reset the caption in the shared
                // configuration for later tests.
                var gui = ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.GuiSetup;
                try
                {
                    // The licence the login checked out, as the Main state takes it (the stand-in offers none by name).
                    controller.SetLicenseInfo();
                    // Help > About; the first form recorded must be the About dialog.
                    List<string> shown = Click(controller, "LR_HELP", "LR_HELP_ABOUT");
                    Assert.Equal("AboutDialog", shown.FirstOrDefault());
                    // The texts are joined with "|" so that a substring check can find caption,
                    // newline and the version label at the start of one of them.
                    Assert.Contains(gui.DefaultWindowCaption + Environment.NewLine + LR.GetString("LR_VERSION"), string.Join("|", shown));
                    // The server the last answer came from (its header).
                    Assert.Contains(LR.GetString("LR_APPLICATION_SERVER") + ": " + Environment.MachineName, shown);
                }
                finally
                {
                    // The caption is reset to its default in the shared configuration.
                    gui.WindowCaption = gui.DefaultWindowCaption;
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void SendLogFilesFromTheHelpMenuPutsTheClientsLogFilesInTheServersLog()
        {
            using (var login = new GrantedLogin())
            {
                // The logs of the shipped settings, and the image engine's once a study is opened (the image area made).
                var controller = login.OpenInClientState();
                var config = ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current;
                // Four log file names; the server log must list them by file name only, and in
                // this order.
                string[] files = { config.ApplicationLogFileName, config.ImageAreaLogFileName, config.WorkflowLogFileName, config.PerformanceLogFileName };
                try
                {
                    // Opening a CT study creates the image area, whose log is one of the four
                    // files.
                    Client.Tests.TextArea.TextAreaTests.OpenCtStudy(controller);
                    List<string> shown = Click(controller, "LR_HELP", "LR_HELP_SENDLOGFILES");
                    // The confirmation text is matched exactly, including its closing period.
                    Assert.Contains(LR.GetString("LR_LOG_FILES_SENT_TO_SERVER") + ".", shown);
                    // Each file in the server's log with its name.
                    var sent = XDocument.Load(Path.Combine(login.DataFolder, "serverlog.xml")).Root.Elements("Exception")
                        .SelectMany(e => e.Elements("Value").Where(v => (string)v.Attribute("Name") == "LogFile")).Select(v => v.Value);
                    // Assert.Equal compares sequences in order, so the files must arrive in the
                    // order of the array above.
                    Assert.Equal(files.Select(Path.GetFileName), sent);
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void TheViewMenuBringsTheChosenAreaToTheFront()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                var window = (ApplicationView)controller.MainWindow;
                try
                {
                    // After each View item, the panel chosen is checked to be visible; choosing
                    // the image area hides the text area panel.
                    Click(controller, "LR_VIEW", "LR_TEXT_AREA");
                    Assert.True(window.TextAreaPanel.Visible);
                    Assert.True(ZenlaDex.TextArea.Views.ViewRegistry.Instance.TextAreaView.Visible);
                    Click(controller, "LR_VIEW", "LR_IMAGE_AREA");
                    Assert.True(window.DisplayAreaPanel.Visible);
                    Assert.False(window.TextAreaPanel.Visible);
                    Click(controller, "LR_VIEW", "LR_LIST_AREA");
                    Assert.True(window.ListAreaPanel.Visible);
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void ExitFromTheFileMenuClosesTheMainWindow()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    Click(controller, "LR_FILE", "LR_EXIT");
                    // Exit disposes the main window; finally still calls Close as in every other
                    // test.
                    Assert.True(controller.MainWindow.IsDisposed);
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void PreferencesFromTheConfigureMenuSaveTheUsersOwnPreferencesOnOk()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    // The dialog on the user's own preferences: "include rounds" of the work list behaviour changed, then OK.
                    string included = null;
                    // The answer flips the checkbox and records its new state as lowercase "true"
                    // or "false", the form stored in the XML, then ends the dialog with OK.
                    List<string> shown = Click(controller, "LR_CONFIGURE", "LR_PREFERENCES", dialog =>
                    {
                        var rounds = All(dialog).OfType<CheckBox>().First(c => c.Name == "chkIncludeRonds");
                        rounds.Checked = !rounds.Checked;
                        included = rounds.Checked.ToString().ToLowerInvariant();
                        dialog.DialogResult = DialogResult.OK;
                    });
                    // Empty: no modal form followed the preferences dialog.
                    Assert.Empty(shown);
                    // The group is searched under the user element, which confirms the change was
                    // saved at the user's own level.
                    XElement behaviour = XDocument.Load(Path.Combine(login.DataFolder, "preferences.xml")).Root.Elements("user").Elements("group")
                        .Single(g => (string)g.Attribute("name") == "zenlaDex-PreferencesImpaxWorklistBehaviour");
                    // The saved item's levelID is the logged-in user's distinguished name.
                    Assert.Equal("CN=radiologist,OU=Users,DC=hospital,DC=example", (string)behaviour.Element("item").Attribute("levelID"));
                    Assert.Equal(included, behaviour.Descendants("IncludeRonds").Single().Value);
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void SwitchRoleFromTheFileMenuClosesTheMainWindowKeepingTheCredentialsForTheNextLogin()
        {
            using (var login = new GrantedLogin())
            {
                // A server that lets users switch roles.
                string initialization = Path.Combine(login.DataFolder, "LoginInitialization.xml");
                // Plain text replacement in the initialization file; if the marker is not found
                // the file is unchanged and the visibility check below fails.
                File.WriteAllText(initialization, File.ReadAllText(initialization).Replace("<IsRoleSwitchingEnabled>false<", "<IsRoleSwitchingEnabled>true<"));
                var controller = login.OpenMainWindow();
                try
                {
                    // The item is checked to be visible before it is clicked.
                    Assert.True(Item(controller, "LR_FILE", "LR_SWITCH_ROLE").Visible);
                    Click(controller, "LR_FILE", "LR_SWITCH_ROLE");
                    Assert.True(controller.MainWindow.IsDisposed);
                    Assert.True(controller.SwitchingRoles);
                    // Both the saved user ID and the saved password equal the test user's name.
                    Assert.Equal(new[] { "radiologist", "radiologist" }, new[] { controller.SavedRoleSwitchCredentials["userId"], controller.SavedRoleSwitchCredentials["password"] });
                }
                finally
                {
                    GrantedLogin.Close(controller);
                    // The session's cached login initialization is reset so later tests do not
                    // keep role switching.
                    ZenlaDex.Framework.LoginSessionManager.GetDefaultSession().ResetLoginInitialization();
                }
            }
        }
        [Fact]
        public void ChangePasswordFromTheFileMenuChangesTheUsersPasswordOnTheServer()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                var session = ZenlaDex.Framework.LoginSessionManager.GetDefaultSession();
                try
                {
                    // The passwords typed into the change password dialog.
                    List<string> shown = Click(controller, "LR_FILE", "LR_CHANGE_PASSWORD", dialog =>
                    {
                        // Controls.Find searches nested controls; the old password is the test
                        // user's current one.
                        dialog.Controls.Find("oldPWText", true)[0].Text = "radiologist";
                        // The chained assignment writes the same new password into both the new
                        // and the retype fields.
                        dialog.Controls.Find("newPWText", true)[0].Text = dialog.Controls.Find("retypePWText", true)[0].Text = "changed";
                        ((Button)dialog.Controls.Find("changePWButton", true)[0]).PerformClick();
                    });
                    // The session records the change, and the server's users.xml holds the new
                    // password for that user.
                    Assert.True(session.PasswordChanged);
                    Assert.Equal("changed", (string)XDocument.Load(Path.Combine(login.DataFolder, "users.xml")).Root.Elements("User").Single(u => (string)u.Attribute("Id") == "radiologist").Attribute("Password"));
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }
    }
}
