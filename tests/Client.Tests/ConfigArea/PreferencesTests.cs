using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Client.Tests.ListArea;
using ZenlaDex.ConfigArea;
using ZenlaDex.Pacs.Application;
using Xunit;
using static Client.Tests.ConfigArea.ConfigAreaTests;

namespace Client.Tests.ConfigArea
{
    [Collection("Login session")]
    public class PreferencesTests
    {
        internal const string Radiologist = "CN=Radiologist,OU=Roles,DC=hospital,DC=example";

        internal static Control Find(Control parent, string name)
        {
            return parent.Controls.Find(name, true).Single();
        }

        [Fact]
        public void ARolesWorkListPreferencesLoadAndTheirChangeIsSavedOnLeavingTheConfigArea()
        {
            using (var login = new GrantedLogin())
            {
                var controller = OpenInClientState(login);
                try
                {
                    Choose(controller, "Preferences");
                    var preferences = Sections(controller)["Preferences"];
                    Field<UserConfigNavigatorController>(preferences, "navigatorController").SelectNode(Radiologist);
                    var details = Field<object>(preferences, "detailsController");
                    var worklists = Field<WorklistController>(details, "worklistController");
                    Assert.Equal(Radiologist, worklists.EntityKey);

                    var rounds = (CheckBox)Find(worklists.ComponentContainer, "chkIncludeRonds");
                    rounds.Checked = !rounds.Checked;
                    Assert.True(worklists.IsDirty);
                    ((ApplicationView)controller.MainWindow).HideConfigArea();

                    XElement role = XDocument.Load(Path.Combine(login.DataFolder, "roles.xml")).Root.Elements("Role").First();
                    Assert.Contains("zenlaDex-PreferencesImpaxWorklistBehaviour", role.Descendants("group").Select(g => (string)g.Attribute("name")));
                }
                finally
                {
                    Close(controller);
                }
            }
        }
    }
}
