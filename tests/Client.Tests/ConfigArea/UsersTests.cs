/*
 * Drives the user configuration section of a logged-in client through its controls and checks the
 * results in the data folder's XML files. Each test opens the client from a GrantedLogin and picks
 * the section with Choose. It reaches controls by field name and closes the controller in a
 * finally block, so a failing assertion still ends the session. Impersonation is read from static
 * LoginSessionManager members, so a test that left it on would affect the next one.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Client.Tests.ListArea;
using ZenlaDex.ConfigArea;
using Xunit;
using static Client.Tests.ConfigArea.ConfigAreaTests;

namespace Client.Tests.ConfigArea
{
    /// <summary>
    /// xUnit runs the tests of one collection one at a time, so tests sharing the login session
    /// never overlap.
    /// </summary>
    [Collection("Login session")]
    public class UsersTests
    {
        [Fact]
        public void AUsersDetailsLoadWhenChosenInTheTreeAndTheirChangeIsSaved()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    Choose(controller, "Users");
                    var users = (UserConfigController)Sections(controller)["Users"];
                    // The user view must fill the section's container exactly, and a size mismatch
                    // fails here before any details load.
                    Assert.Equal(users.ComponentContainer.ClientSize, users.ComponentContainer.Controls.OfType<UserConfigView>().Single().Size);
                    UserConfigController.Navigator.SelectNode(PreferencesTests.Radiologist);
                    UserConfigController.Navigator.SelectNode(PreferencesTests.Radiologist, "CN=radiologist,OU=Users,DC=hospital,DC=example");
                    // Pumps pending window messages so the selection's details editor exists
                    // before it is searched for.
                    Application.DoEvents();
                    var details = PrintersTests.All(users.ComponentContainer).OfType<UserConfigEditUser>().Single();
                    var name = Field<TextBox>(details, "nameText");
                    Assert.Equal("Anna Berg", name.Text);
                    System.Drawing.Point seen = name.PointToScreen(new System.Drawing.Point(2, 2));
                    Control hit = details, next;
                    // Descends from the details editor to the deepest child under a point two
                    // pixels inside the name box. Ending on the name box shows that no other
                    // control covers it.
                    while ((next = hit.GetChildAtPoint(hit.PointToClient(seen))) != null)
                        hit = next;
                    Assert.Same(name, hit);

                    name.Text = "Anna Lund";
                    Assert.True(users.ValidateAndSave());
                    // Single fails unless users.xml holds exactly one User with this Id, so a
                    // duplicated or lost record fails the test.
                    var saved = XDocument.Load(Path.Combine(login.DataFolder, "users.xml")).Root.Elements("User").Single(u => (string)u.Attribute("Id") == "radiologist");
                    Assert.Equal("Anna Lund", (string)saved.Attribute("Name"));
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        private static MenuItem EndImpersonation(ZenlaDex.Pacs.Application.ApplicationController controller)
        {
            // Looks up the item by its text in the first top-level menu. Single requires the item
            // to exist even while hidden, which the later Visible checks rely on.
            return controller.MainWindow.Menu.MenuItems[0].MenuItems.Cast<MenuItem>().Single(m => m.Text == "LR_END_IMPERSONATION");
        }

        [Fact]
        public void TheSearchFindsUsersByTheirNameAndAUserFoundIsImpersonatedWithHerDefaultRolesRightsAndPreferencesUntilTheImpersonationEnds()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    Choose(controller, "Users");
                    UserConfigNavigatorView view = UserConfigController.Navigator.view;
                    var tree = Field<Crownwood.Magic.Controls.TreeControl>(view, "tree");
                    var search = Field<TextBox>(view, "searchBox");
                    // Types into the search box and raises the protected OnKeyDown through
                    // reflection as if Enter were pressed. It then pumps messages and returns the
                    // text of the tree node the search selected.
                    System.Func<string, string> find = text =>
                    {
                        search.Text = text;
                        typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(search, new object[] { new KeyEventArgs(Keys.Enter) });
                        Application.DoEvents();
                        return tree.SelectedNode.Text;
                    };
                    Assert.Equal("Ben Holm", find("Ben"));
                    // The search selects one match. This checks that another user sharing the same
                    // first name still appears under the Technologist role node.
                    Assert.Contains(tree.GetNodeFromKey("CN=Technologist,OU=Roles,DC=hospital,DC=example").Nodes.Cast<Crownwood.Magic.Controls.Node>(), n => n.Text == "Ben Carter");

                    // Clara Diaz (Administrator, then Radiologist) impersonated: the Administrator's rights and preferences
                    Assert.Equal("Clara Diaz", find("clara"));
                    RolesAndUsersTests.Command("LR_IMPERSONATE");
                    Assert.Equal("Clara Diaz", ((ZenlaDex.Pacs.Application.ApplicationView)controller.MainWindow).ImpersonationUserName);
                    // Function names are listed in preferences.xml order, and the capability is
                    // indexed by a name's position in this list.
                    var functions = XDocument.Load(Path.Combine(login.DataFolder, "preferences.xml")).Descendants("userfunctions").Elements("function").Select(f => (string)f.Attribute("name")).ToList();
                    var rights = new ZenlaDex.Security.Client.ClientCapability(ZenlaDex.Framework.LoginSessionManager.ImpersonationUserCapability);
                    Assert.False(rights[functions.IndexOf("ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.IMPORT")]);
                    Assert.NotNull(ZenlaDex.Framework.UserPreferences.GetGroup("zenlaDex-PreferencesImpaxLRMappings"));

                    // LR_FILE > LR_END_IMPERSONATION: the radiologist's own session again, and the item gone
                    EndImpersonation(controller).PerformClick();
                    Assert.Equal(ZenlaDex.Framework.ImpersonationModes.None, ZenlaDex.Framework.LoginSessionManager.ImpersonationMode);
                    Assert.Equal("", ZenlaDex.Framework.LoginSessionManager.ImpersonationUserName);
                    Assert.False(EndImpersonation(controller).Visible);
                }
                finally
                {
                    // If the test failed while impersonating, the item is still visible. Clicking
                    // it restores the user's own session for later tests in the collection.
                    if (controller != null && EndImpersonation(controller).Visible)
                        EndImpersonation(controller).PerformClick();
                    GrantedLogin.Close(controller);
                }
            }
        }
    }
}
