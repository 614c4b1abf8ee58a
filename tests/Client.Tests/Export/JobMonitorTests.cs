using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Client.Tests.ConfigArea;
using Client.Tests.ImageArea;
using Client.Tests.ListArea;
using ZenlaDex.ConfigArea;
using ZenlaDex.ImpaxClientJobMonitor;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Application;
using Xunit;

namespace Client.Tests.Export
{
    [Collection("Login session")]
    public class JobMonitorTests
    {
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// A click on the monitor's drop button, then on the item of the menu it shows (the menu runs a loop of its own
        /// until it is hidden, where only posted calls reach it).
        /// </summary>
        private static void DropMenuClick(JobMonitorView monitor, string item)
        {
            ContextMenu menu = null;
            var picker = new System.Threading.Thread(() =>
            {
                while ((menu = Field<ContextMenu>(monitor, "popupMenu")) == null)
                    System.Threading.Thread.Sleep(50);
                System.Threading.Thread.Sleep(200);
                monitor.BeginInvoke(new System.Action(() =>
                {
                    typeof(ContextMenu).GetMethod("Hide", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(menu, null);
                    menu.MenuItems.Cast<MenuItem>().Single(m => m.Text == LR.GetString(item)).PerformClick();
                }));
            });
            picker.Start();
            Field<Button>(monitor, "dropButton").PerformClick();
            picker.Join();
        }

        /// <summary>
        /// The job monitor at the foot of the main window: its drop button's Refresh counts the user's running and
        /// failed jobs at the server, its Job manager lists the user's jobs (all users' when asked), the study the user
        /// transmitted from the image area among them as the session's user's send job, which a click chooses (the manager
        /// reads the user of each job chosen): the user's own, whose priority the user raises. All this after she renamed
        /// herself in the config area: her session keeps the name its login answered.
        /// </summary>
        [Fact]
        public void TheMainWindowsJobMonitorCountsTheServersJobsAndItsJobManagerListsThem()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    JobMonitorView monitor = ((ApplicationView)controller.MainWindow).JobMonitorView;
                    Assert.True(monitor.Visible);
                    ConfigAreaTests.Choose(controller, "Users");
                    RolesAndUsersTests.SelectUser(PreferencesTests.Radiologist, "CN=radiologist,OU=Users,DC=hospital,DC=example");
                    var user = PrintersTests.All(((UserConfigController)ConfigAreaTests.Sections(controller)["Users"]).ComponentContainer).OfType<UserConfigEditUser>().Single();
                    Field<TextBox>(user, "nameText").Text = "Anna Berg Lund";
                    UserConfigController.Navigator.SelectNode(PreferencesTests.Radiologist);
                    Assert.Contains(System.Xml.Linq.XDocument.Load(System.IO.Path.Combine(login.DataFolder, "users.xml")).Root.Elements("User"), u => (string)u.Attribute("Name") == "Anna Berg Lund");
                    ImageExportTests.ShowStudy(controller);
                    ImageExportTests.OnForm("TransmitView", () => ImageExportTests.FromContextMenu("transmitStrip", ZenlaDex.Pacs.ImageDisplay.SelectionModeEnum.STUDY),
                        view => { ((ComboBox)view.Controls["transmitLocations"]).SelectedIndex = 0; ((Button)view.Controls["transmitButton"]).PerformClick(); });

                    DropMenuClick(monitor, "LR_REFRESH");
                    // data/jobs.xml: her job in progress and her done one, and the new send job; the one in error is Ben Carter's.
                    DisplayTests.PumpUntil(() => Field<Label>(monitor, "happyCountLabel").Text == "3");
                    Assert.Equal(new[] { "3", "0" }, new[] { Field<Label>(monitor, "happyCountLabel").Text, Field<Label>(monitor, "sadCountLabel").Text });

                    DropMenuClick(monitor, "LR_JOB_MANAGER");
                    JobManager manager = Application.OpenForms.OfType<JobManager>().Single();
                    var grid = Field<C1.Win.C1FlexGrid.C1FlexGrid>(manager, "jobsDataGrid");
                    DisplayTests.PumpUntil(() => grid.Rows.Count > 1);
                    Assert.Equal(3, grid.Rows.Count - 1);
                    int sent = Enumerable.Range(1, grid.Rows.Count - 1).Single(r => (string)grid[r, 0] == "NEW");
                    Assert.Equal("Anna Berg", grid[sent, 1]);
                    var cell = grid.GetCellRect(sent, 2, true);
                    foreach (string press in new[] { "OnMouseDown", "OnMouseUp" })
                        typeof(Control).GetMethod(press, BindingFlags.NonPublic | BindingFlags.Instance)
                            .Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Left, 1, cell.X + 2, cell.Y + 2, 0) });
                    Assert.True(grid.Rows[sent].Selected);
                    // The user's own job: its row not greyed, its actions offered; a higher priority is kept at the server.
                    Assert.NotEqual(System.Drawing.Color.Gray, grid.Rows[sent].Style.ForeColor);
                    Assert.All(new[] { "retryButton", "incPriorityButton", "decPriorityButton", "deleteButton" }, b => Assert.True(Field<Button>(manager, b).Enabled, b));
                    string raised = (int.Parse((string)grid[sent, 6]) + 1).ToString();
                    Field<Button>(manager, "incPriorityButton").PerformClick();
                    Assert.True(DisplayTests.PumpUntil(() => login.Stored("jobs")?.Root.Elements("Job")
                        .Any(j => (string)j.Attribute("status") == "NEW" && (string)j.Attribute("priority") == raised) == true));
                    // The refresh after the change shown first: a later answer of its own jobs would replace all users' jobs.
                    DisplayTests.PumpUntil(() => Enumerable.Range(1, grid.Rows.Count - 1).Any(r => (string)grid[r, 0] == "NEW" && (string)grid[r, 6] == raised));
                    Field<RadioButton>(manager, "allUsersRadioButton").Checked = true;
                    Field<Button>(manager, "refreshButton").PerformClick();
                    Assert.True(DisplayTests.PumpUntil(() => grid.Rows.Count - 1 == 4));
                    manager.Close();
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }
    }
}
