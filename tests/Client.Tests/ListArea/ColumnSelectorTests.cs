/*
 * Drives the column selector and the saved column layouts of a work list through a full client
 * session under a granted login. Each test opens the main window and works either the grid or the
 * server's stored preferences, then closes the window and shuts the controller down in a finally
 * block, so that happens even when an assert fails. Private members of WrappedDataGrid are reached
 * by reflection, which raises the selector and drops columns without real mouse input.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using C1.Win.C1FlexGrid;
using ZenlaDex.ColumnSelector;
using ZenlaDex.DataGrid;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.User.Web.Services.Proxy;
using ZenlaDex.WorkList;
using Xunit;

namespace Client.Tests.ListArea
{
    /// <summary>
    /// xUnit runs the classes that share this collection name one at a time, never in parallel with
    /// each other.
    /// </summary>
    [Collection("Login session")]
    public class ColumnSelectorTests
    {
        [Fact]
        public void AColumnDroppedFromTheColumnSelectorShowsItsDataAndIsKeptInTheUsersPreferences()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    WorkListContentController ctList;
                    // SelectA1005 returns the view and hands back the list's controller through
                    // out; the view gives the grid, and the controller gives the list's items.
                    var view = StudyOperationsTests.SelectA1005(controller, out ctList);

                    // A right-click on the grid's header opens the column selector beside the grid: the columns of
                    // the work list's kind, those the list shows marked.
                    ((System.Delegate)typeof(WrappedDataGrid).GetField("LaunchColumnSelectorEvent", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view.grid)).DynamicInvoke(view.grid);
                    // The container is looked up by name only after the grid's private delegate
                    // field has been read and invoked, with the grid as its only argument.
                    Control selector = view.GetContainer("ColumnSelector");
                    // OfType keeps only rows whose UserData is a ColumnStruct, so rows without one
                    // drop out; each Single below throws if an attribute name matches no row or
                    // more than one.
                    var columns = ((C1FlexGrid)selector.Controls.Find("PacsColumnGrid", true).Single()).Rows.Cast<Row>().Select(r => r.UserData).OfType<ColumnStruct>().ToList();
                    Assert.True(columns.Single(c => c.attributeName == "modality").isSelected);
                    var description = columns.Single(c => c.attributeName == "study_description");
                    Assert.False(description.isSelected);

                    // Dragged onto the grid's header: the column with its data.
                    var drop = new DragEventArgs(new DataObject(description), 0, 0, 0, DragDropEffects.All, DragDropEffects.All);
                    // DropColumn is private and is called with the drag arguments and a second
                    // argument; the call goes through GrantedLogin.RunQuery with the list before
                    // any of the list's items are read.
                    GrantedLogin.RunQuery(ctList, () => typeof(WrappedDataGrid).GetMethod("DropColumn", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view.grid, new object[] { drop, 3 }));
                    // GetColIndex gives -1 for a missing column, so requiring more than 0 also
                    // rules out the first column.
                    Assert.True(view.grid.GetColIndex("study.study_description") > 0);
                    // ColumnData is keyed by the full class.attribute name, the same key the grid
                    // column uses, not by the selector's bare attribute name.
                    Assert.Equal("CT CHEST", ctList.GetCurrentDataItems().Cast<PacsStudy>().Single(s => s.GlobalStudyId.StudyRef == 5).ColumnData["study.study_description"]);
                    // The keywords column shows the keyword given DOE,JOHN's study.
                    drop = new DragEventArgs(new DataObject(columns.Single(c => c.attributeName == "keywords")), 0, 0, 0, DragDropEffects.All, DragDropEffects.All);
                    // The second drop goes the same way and carries the keywords row that was read
                    // from the selector before the first drop.
                    GrantedLogin.RunQuery(ctList, () => typeof(WrappedDataGrid).GetMethod("DropColumn", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view.grid, new object[] { drop, 3 }));
                    Assert.Equal("Fracture", ctList.GetCurrentDataItems().Cast<PacsStudy>().Single(s => s.GlobalStudyId.StudyRef == 1).ColumnData["study_keyword.keywords"]);
                }
                finally
                {
                    // Close and ShutDown stay in finally so the window goes away even when an
                    // assert above throws.
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
                // The preferences file in the login's data folder is checked only after the
                // controller has shut down, so it is read as the session left it.
                Assert.Contains("study.study_description", File.ReadAllText(Path.Combine(login.DataFolder, "preferences.xml")));
            }
        }

        [Fact]
        public void AWorkListLayoutTheUserKeptInTheOldTextFormatIsLoadedAtLogin()
        {
            using (var login = new GrantedLogin())
            {
                // The user's layout of a work list as an older client kept it: the columns as text, '~' between them.
                LoginSession session = LoginSessionManager.GetDefaultSession();
                // The layout sits in one group, in one item keyed to the session's profile DN, in
                // an element named for the list and cluster.
                var saved = new XmlDocument();
                saved.LoadXml("<preferences><groups><group name=\"zenlaDex-PreferencesImpaxWorklistColumns\"><item name=\"main\" levelID=\"" + session.LoginResult.ProfileDn
                    + "\"><ListRef_4711_ClusterId_1>study.patient_name~study.modality</ListRef_4711_ClusterId_1></item></group></groups></preferences>");
                // The preferences are sent through the user web service at the test server's
                // prefix before the main window opens, so they are already on the server when the
                // client loads.
                new UserWebService(session) { Url = login.Prefix + "AppServer/UserWebService.asmx" }.UpdatePreferences(saved.DocumentElement);

                var controller = login.OpenMainWindow();
                try
                {
                    // The stored text "study.patient_name~study.modality" must come back from
                    // GetColumns as two names, in the order they were stored.
                    Assert.Equal(new[] { "study.patient_name", "study.modality" }, WorklistColumns.GetColumns(4711L, false));
                }
                finally
                {
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }
    }
}
