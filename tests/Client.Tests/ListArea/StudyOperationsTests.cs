/*
 * Tests act on study 5 of the CT work list through the list area's own handlers, then check the
 * server's studies.xml and audit.xml in the login's data folder and the list's items. SelectA1005
 * loads the CT list, reads its content view by reflection and selects only that study's row.
 * GridMenuItem builds the grid's context menu for the selection and picks one item by its resource
 * text. ServerStudy and ReadingPhysician reload the server file on each call, so they see what the
 * server has saved since.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Client.Tests.ImageArea;
using ZenlaDex.DataGrid;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.WorkList;
using Xunit;

namespace Client.Tests.ListArea
{
    /// <summary>
    /// Claim, priority and delete on a study of the CT work list (A1005, study 5), as the list area's menus run them.
    /// </summary>
    [Collection("Login session")]
    public class StudyOperationsTests
    {
        /// <summary>
        /// Finds the controller by ListRef 101 and reads its private workListContentView field. A
        /// row is selected only if its UserData is a PacsStudy with StudyRef 5, so every other row,
        /// including rows without a study, is deselected.
        /// </summary>
        internal static WorkListContentView SelectA1005(ZenlaDex.Pacs.Application.ApplicationController controller, out WorkListContentController ctList)
        {
            DisplayTests.CtWorkListStudies(controller);
            ctList = (WorkListContentController)GrantedLogin.ListArea(controller).WorkLists.Single(w => w.WorkListDefinition.ListRef == 101);
            var view = (WorkListContentView)typeof(WorkListContentController).GetField("workListContentView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ctList);
            foreach (C1.Win.C1FlexGrid.Row row in view.grid.Rows)
                row.Selected = row.UserData is PacsStudy && ((PacsStudy)row.UserData).GlobalStudyId.StudyRef == 5;
            return view;
        }

        /// <summary>The grid's right-click menu for its selection, built as the grid builds it.</summary>
        internal static MenuItem GridMenuItem(WorkListContentView view, string text)
        {
            var menu = new ContextMenu();
            // Read from the grid's private field so the builder uses the same PriorityUpdater
            // instance as the grid.
            var updater = (PriorityUpdater)typeof(WrappedDataGrid).GetField("priorityUpdater", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view.grid);
            new GridContextMenuBuilder(view.grid.HandleMenuItemSelection, updater, LoginSessionStore.Instance, KeywordsService.Instance)
                .PopulateContextMenu(menu, view.grid.GetSelectedItems(), ZenlaDex.Clinical.Data.WorkListTypes.StandardInterpretation);
            // The text is a resource key resolved through LR.GetString; Single fails unless
            // exactly one menu item has that text.
            return menu.MenuItems.Cast<MenuItem>().Single(m => m.Text == LR.GetString(text));
        }

        private static XElement ServerStudy(GrantedLogin login, long studyRef)
        {
            // Reloads the file on each call. SingleOrDefault gives null once the study is gone,
            // and the cast to long throws if a Study element has no StudyRef.
            return XDocument.Load(Path.Combine(login.DataFolder, "studies.xml")).Root.Elements("Study").SingleOrDefault(s => (long)s.Attribute("StudyRef") == studyRef);
        }

        /// <summary>The reading physician of study 5 on the server ("?" while the server is writing its file).</summary>
        internal static string ReadingPhysician(GrantedLogin login)
        {
            // The string cast gives null when the attribute is absent, which the unclaim step
            // waits for. A load that fails while the server is writing returns "?", so PumpUntil
            // keeps waiting instead of throwing.
            try { return (string)ServerStudy(login, 5).Attribute("study.name_of_physicians_reading_study"); }
            catch (System.Exception e) when (e is IOException || e is System.Xml.XmlException) { return "?"; }
        }

        [Fact]
        public void AStudyClaimedAndUnclaimedFromTheWorkListsMenuChangesItsReadingPhysicianOnTheServer()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    WorkListContentController ctList;
                    var view = SelectA1005(controller, out ctList);

                    GridMenuItem(view, "LR_CLAIM").PerformClick();
                    // The claim reaches the server's file only later, so messages are pumped until
                    // the claiming user's name appears; the assertion then fails the test if it
                    // never did.
                    DisplayTests.PumpUntil(() => ReadingPhysician(login) == "Anna Berg");
                    Assert.Equal("Anna Berg", ReadingPhysician(login));

                    GridMenuItem(view, "LR_UNCLAIM").PerformClick();
                    // Unclaiming must remove the attribute: null is awaited, not an empty string.
                    DisplayTests.PumpUntil(() => ReadingPhysician(login) == null);
                    Assert.Null(ReadingPhysician(login));
                }
                finally
                {
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }

        [Fact]
        public void AStudysPriorityChangedFromTheWorkListsMenuIsKeptByTheServerAndShownInTheRow()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    WorkListContentController ctList;
                    var view = SelectA1005(controller, out ctList);

                    // The first entry of the priority submenu is clicked; the assertions expect it
                    // to set HIGH both in the server file and in the selected row's column data.
                    GridMenuItem(view, "LR_CHANGE_STUDY_PRIORITY").MenuItems[0].PerformClick();

                    Assert.Equal("HIGH", (string)ServerStudy(login, 5).Attribute("study.study_priority_id"));
                    Assert.Equal("HIGH", ((PacsStudy)ctList.SelectedWorkListItems.Single()).ColumnData["study.study_priority_id"]);
                }
                finally
                {
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }

        [Fact]
        public void ADeletedStudyNeedsAReasonWhichTheServerKeepsAndLeavesTheWorkList()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    WorkListContentController ctList;
                    SelectA1005(controller, out ctList);
                    bool? deleteEnabledWithoutReason = null;
                    bool captionsShown = false;
                    // The dialog is handled from a timer that ticks while
                    // deleteStudyMenuItem_Click runs, checking the open forms every 100 ms for a
                    // DeleteStudyForm.
                    var timer = new Timer { Interval = 100 };
                    timer.Tick += delegate
                    {
                        var form = Application.OpenForms.OfType<DeleteStudyForm>().FirstOrDefault();
                        if (form == null)
                            return;
                        // Stopped first so that a later tick cannot act on the same form a second
                        // time.
                        timer.Stop();
                        var delete = (Button)form.Controls.Find("okButton", true).Single();
                        // Recorded before any reason is typed; the test expects the button to be
                        // disabled then.
                        deleteEnabledWithoutReason = delete.Enabled;
                        form.Controls.Find("reasonTextBox", true).Single().Text = "Wrong patient";
                        captionsShown = new[] { delete, form.Controls.Find("cancelButton", true).Single() }.All(b => ConfigArea.PrintPresetsTests.ShowsItsCaption((Button)b));
                        delete.PerformClick();
                    };
                    timer.Start();

                    // The handler is called directly with a null sender; the timer above completes
                    // the dialog.
                    ctList.deleteStudyMenuItem_Click(null, System.EventArgs.Empty);
                    timer.Dispose();

                    Assert.False(deleteEnabledWithoutReason);
                    // Delete and Cancel show their captions (in the font the dialog is laid out for).
                    Assert.True(captionsShown);
                    // Null means the Study element is gone from the server's studies.xml.
                    Assert.Null(ServerStudy(login, 5));
                    // Single requires exactly one DeleteStudy entry, which holds the study ref,
                    // the reason and the user.
                    var audit = XDocument.Load(Path.Combine(login.DataFolder, "audit.xml")).Root.Elements("DeleteStudy").Single();
                    // the user of the ticket named
                    Assert.Equal(new[] { "5", "Wrong patient", "radiologist" }, new[] { (string)audit.Attribute("StudyRef"), (string)audit.Attribute("Reason"), (string)audit.Attribute("User") });
                    // The client list must also have dropped study 5, not just the server.
                    Assert.DoesNotContain(ctList.GetCurrentDataItems().Cast<PacsStudy>(), s => s.GlobalStudyId.StudyRef == 5);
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
