using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using C1.Win.C1FlexGrid;
using Client.Tests.ListArea;
using ZenlaDex.ConfigArea;
using Xunit;
using static Client.Tests.ConfigArea.ConfigAreaTests;

namespace Client.Tests.ConfigArea
{
    [Collection("Login session")]
    public class AccessControlTests
    {
        /// <summary>A mouse event on a control, at a point of its own, as the mouse gives it.</summary>
        internal static void Mouse(Control control, string handler, int x, int y)
        {
            typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        /// <summary>The page that holds a control shown, as clicking the headers of its panels and tabs does.</summary>
        internal static void ShowPageOf(Control control)
        {
            for (Control c = control; c != null; c = c.Parent)
                if (c is Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPander)
                    ((Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPander)c).Maximize();
                else if (c is TabPage)
                    ((TabControl)c.Parent).SelectedTab = (TabPage)c;
            Application.DoEvents();
        }

        /// <summary>A press on a list's row with the pointer there; the list's owner gets its events at the row's place in the list
        /// (Mono gives a press on a disabled list to its parent at the list's own coordinates).</summary>
        internal static void PressRow(Control owner, ListBox list, int index, params string[] handlers)
        {
            System.Drawing.Rectangle row = list.GetItemRectangle(index);
            Cursor.Position = list.PointToScreen(new System.Drawing.Point(row.X + 5, row.Y + row.Height / 2));
            foreach (string handler in handlers)
                Mouse(owner, handler, row.X + 5, row.Y + row.Height / 2);
        }

        /// <summary>The permissions the role's permission lists show.</summary>
        private static string[] Permissions(Control details)
        {
            return PrintersTests.All(details).OfType<PermissionsControl>().SelectMany(p => Field<ListBox>(p, "lbPermissions").Items.Cast<object>())
                .Select(p => p.ToString()).ToArray();
        }

        [Fact]
        public void AnOperationClickedAndCheckedForARoleIsKeptByTheServerOnLeavingTheRole()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    Choose(controller, "Users");
                    var users = (UserConfigController)Sections(controller)["Users"];
                    UserConfigController.Navigator.SelectNode(PreferencesTests.Radiologist);
                    var details = Field<BaseConfigController>(users, "userConfigDetailsController").ComponentContainer;
                    C1FlexGrid grid = null;
                    Assert.True(Client.Tests.ImageArea.DisplayTests.PumpUntil(() => (grid = PrintersTests.All(details).OfType<OperationsControl>()
                        .Select(c => Field<C1FlexGrid>(c, "operationsGrid")).FirstOrDefault(g => Enumerable.Range(1, g.Rows.Count - 1).Any(r => (g[r, 1] as Operation)?.Name == "ZENLADEX.PACS_CLIENT.EDIT_STUDY_PRIORITY"))) != null, 5000));
                    int row = Enumerable.Range(1, grid.Rows.Count - 1).Single(r => ((Operation)grid[r, 1]).Name == "ZENLADEX.PACS_CLIENT.EDIT_STUDY_PRIORITY");
                    // The permission panel opened on its study based page, as clicking their headers does.
                    ShowPageOf(grid);

                    System.Drawing.Rectangle operation = grid.GetCellRect(row, 1, true), check = grid.GetCellRect(row, 0, true);
                    Mouse(grid, "OnMouseDown", operation.X + 2, operation.Y + 2);
                    Assert.Equal(new[] { row, 0 }, new[] { grid.Row, grid.Col });
                    // the row chosen is drawn in the highlight's text colour on its back colour
                    Assert.NotEqual(grid.Styles.Highlight.BackColor.ToArgb(), grid.Styles.Highlight.ForeColor.ToArgb());
                    Mouse(grid, "OnMouseDown", check.X + 2, check.Y + 2);
                    Assert.Equal(CheckEnum.TSChecked, grid.GetCellCheck(row, 0));
                    var rules = PrintersTests.All(details).OfType<StudyRulesControl>().Single();
                    Control list = rules.StudyRulesListBox;
                    Mouse(rules, "OnMouseMove", list.Right - 2, list.Top + 2);
                    UserConfigController.Navigator.SelectNode("CN=Technologist,OU=Roles,DC=hospital,DC=example");
                    // Back on the role after its permissions and then its users were saved (one moved to another role by the
                    // tree's drop): its one permission is listed once.
                    RolesAndUsersTests.SelectUser(PreferencesTests.Radiologist, "CN=newuser,OU=Users,DC=hospital,DC=example");
                    RolesAndUsersTests.Drop(PreferencesTests.Radiologist, "CN=newuser,OU=Users,DC=hospital,DC=example", "CN=Technologist,OU=Roles,DC=hospital,DC=example", false);
                    UserConfigController.Navigator.SelectNode(PreferencesTests.Radiologist);
                    Assert.True(Client.Tests.ImageArea.DisplayTests.PumpUntil(() => Permissions(details).Length > 0, 5000));
                    Assert.Single(Permissions(details), "Radiologist studies");

                    XNamespace permission = "http://tempuri.org/PermissionData.xsd";
                    Assert.Contains("ZENLADEX.PACS_CLIENT.EDIT_STUDY_PRIORITY.STUDY_NEW", XDocument.Load(Path.Combine(login.DataFolder, "permissions.xml"))
                        .Descendants(permission + "Operation").Select(o => (string)o.Element(permission + "Key")));
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void AnOperationListedAfterOneBelowItIsFoundByItsKeyAndIsTheParentOfThatOne()
        {
            var root = new Operation();
            var child = new Operation { Name = "A.B", DataSrcName = "key-b" };
            root.Add(child.Name, child);
            root.Add("A", new Operation { Name = "A", DataSrcName = "key-a" });

            Assert.Same(root.Operations[0], root.FindByDataSrcName("key-a"));
            Assert.Equal("key-a", child.ParentDataSrcName);
        }
    }
}
