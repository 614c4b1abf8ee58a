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
                    Assert.Equal(users.ComponentContainer.ClientSize, users.ComponentContainer.Controls.OfType<UserConfigView>().Single().Size);
                    UserConfigController.Navigator.SelectNode(PreferencesTests.Radiologist);
                    UserConfigController.Navigator.SelectNode(PreferencesTests.Radiologist, "CN=radiologist,OU=Users,DC=hospital,DC=example");
                    Application.DoEvents();
                    var details = PrintersTests.All(users.ComponentContainer).OfType<UserConfigEditUser>().Single();
                    var name = Field<TextBox>(details, "nameText");
                    Assert.Equal("Anna Berg", name.Text);
                    System.Drawing.Point seen = name.PointToScreen(new System.Drawing.Point(2, 2));
                    Control hit = details, next;
                    while ((next = hit.GetChildAtPoint(hit.PointToClient(seen))) != null)
                        hit = next;
                    Assert.Same(name, hit);

                    name.Text = "Anna Lund";
                    Assert.True(users.ValidateAndSave());
                    var saved = XDocument.Load(Path.Combine(login.DataFolder, "users.xml")).Root.Elements("User").Single(u => (string)u.Attribute("Id") == "radiologist");
                    Assert.Equal("Anna Lund", (string)saved.Attribute("Name"));
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }
    }
}
