/*
 * Drives the study merge dialog end to end and then reads the server's stored data to check the
 * result. Each test starts the merge, and a 200 ms WinForms timer finds the open MergeView on its
 * ticks and operates it through its private fields. It selects the study with StudyRef 1 in the
 * dialog's list and queues a click on its merge button. The same tick handler closes any other
 * modal form. The first test calls the merge itself and reads studies.xml; the second starts it
 * from the simple finder's menu and waits for the finder to list one study.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using ZenlaDex.AdvancedSearch;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.QC;
using ZenlaDex.WorkList;
using ZenlaDex.WorkListConstraints;
using Xunit;

namespace Client.Tests.ListArea
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, so these tests never share the
    /// login session's data at the same time.
    /// </summary>
    [Collection("Login session")]
    public class QcMergeTests
    {
        [Fact]
        public void TwoStudiesOfAPatientMergedInTheMergeDialogLeaveOnlyTheChosenOneOnTheServer()
        {
            // Disposing the login at the end of the block ends the session, even when an assertion
            // fails.
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                var finder = (AdvancedSearchController)GrantedLogin.ListArea(controller).WorkLists[0];
                finder.SetQueryCriteria(AdvancedSearchTests.Criteria(new QueryItemData { attributeClass = "patient", attributeName = "patient_id", valueText = "P001" }));
                GrantedLogin.RunQuery(finder, finder.PerformSearch);
                // Sorting by StudyRef fixes the order of the studies, and the order of shown and
                // of the expected strings below depends on it.
                var studies = finder.GetCurrentDataItems().Cast<PacsStudy>().OrderBy(s => s.GlobalStudyId.StudyRef).ToList();

                // The merge dialog: the first study chosen to keep, Merge; then the message that it is done.
                bool merged = false;
                string[] shown = null;
                // If the merge dialog is still open after 30 seconds, a tick closes it, so Merge
                // returns and the assertions fail instead of the test hanging.
                System.DateTime giveUp = System.DateTime.Now.AddSeconds(30);
                // A System.Windows.Forms.Timer raises Tick on the UI thread's message loop, so it
                // keeps ticking while the dialog opened by Merge below is pumping messages.
                var timer = new Timer { Interval = 200 };
                timer.Tick += delegate
                {
                    var view = Application.OpenForms.OfType<MergeView>().FirstOrDefault();
                    var other = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && !(f is MergeView));
                    // Other modal forms, such as the message that the merge is done, are closed
                    // first; the merge dialog itself is closed only once the deadline has passed.
                    if (other != null || (view != null && System.DateTime.Now > giveUp))
                        (other ?? view).Close();
                    else if (view != null && !merged)
                    {
                        // Set before the click so that later ticks, while the dialog is still
                        // open, do not select and click a second time.
                        merged = true;
                        // GetField returns null for a renamed private field, so a rename in
                        // MergeView or WorkListContentController shows up here as a
                        // NullReferenceException.
                        var list = (WorkListContentController)typeof(MergeView).GetField("mergeWorklist", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
                        var grid = ((WorkListContentView)typeof(WorkListContentController).GetField("workListContentView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(list)).grid;
                        // The finder's studies show their global patient id and image count, which the finder shows not.
                        shown = studies.Select(s => grid.GetDataDisplay(grid.FindRowForItem(s), grid.GetColIndex("patient.global_patient_id")) + " " + grid.GetDataDisplay(grid.FindRowForItem(s), grid.GetColIndex("study.num_images"))).ToArray();
                        // Every row is reassigned, so only the study with StudyRef 1 stays
                        // selected; rows that carry no PacsStudy are deselected.
                        foreach (C1.Win.C1FlexGrid.Row row in grid.Rows)
                            row.Selected = row.UserData is PacsStudy && ((PacsStudy)row.UserData).GlobalStudyId.StudyRef == 1;
                        var merge = (Button)typeof(MergeView).GetField("mergeButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
                        // BeginInvoke queues the click, so this tick returns before the merge
                        // runs; a message shown by the merge is then closed by a later tick.
                        view.BeginInvoke((MethodInvoker)merge.PerformClick);
                    }
                };
                timer.Start();

                // Merge returns once the dialog has been closed, and only then is the timer
                // disposed.
                new FixupController(controller.MainWindow) { SourceStudies = studies }.Merge();
                timer.Dispose();
                Assert.Equal(new[] { "P001 0", "P001 1" }, shown);

                var stored = XDocument.Load(Path.Combine(login.DataFolder, "studies.xml")).Root.Elements("Study").ToList();
                // Studies that carry an Archive or Restricted attribute are left out, so the list
                // has only the studies still in plain use; the merged-away study's ref is missing
                // from it.
                var left = stored.Where(s => s.Attribute("Archive") == null && s.Attribute("Restricted") == null).Select(s => (string)s.Attribute("StudyRef"));
                Assert.Equal(new[] { "1", "3", "4", "5", "8", "10" }, left);
                // The merged study's object is the kept one's now, and counted.
                var kept = stored.Single(s => (string)s.Attribute("StudyRef") == "1");
                // The joined ObjectRefs and the num_images attribute are compared as one array, so
                // a failure shows both values together.
                Assert.Equal(new[] { "201", "1" }, new[] { string.Join(" ", kept.Elements("Object").Select(o => (string)o.Attribute("ObjectRef"))), (string)kept.Attribute("study.num_images") });
                controller.MainWindow.Close();
                controller.ShutDown();
            }
        }

        /// <summary>
        /// A1001 and A1002 found by the simple finder, merged from it (A1001 kept): the finder searches again while the
        /// merge's dialog is still up, and the study merged away leaves its rows.
        /// </summary>
        [Fact]
        public void AfterAMergeStartedFromTheSimpleFinderTheFinderNoLongerListsTheStudyMergedAway()
        {
            // With this argument the first work list is a simple FinderController, which the next
            // line asserts.
            using (var login = new GrantedLogin("ZENLADEX.PACS_CLIENT.FINDER.ADVANCED"))
            {
                var controller = login.OpenMainWindow();
                var finder = Assert.IsType<ZenlaDex.SimpleFinder.FinderController>(GrantedLogin.ListArea(controller).WorkLists[0]);
                // P001 typed in its patient id box, LR_SEARCH.
                var view = (ZenlaDex.SimpleFinder.FinderView)typeof(ZenlaDex.SimpleFinder.FinderController).GetField("finderView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(finder);
                // Both the top-level controls and their direct children are searched, because the
                // patient id control can sit one level down.
                var patientId = view.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>().Concat(new[] { c })).OfType<ZenlaDex.SimpleFinder.PatientIdControl>().Single();
                ((TextBox)typeof(ZenlaDex.SimpleFinder.FinderTextBox).GetField("textBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(patientId)).Text = "P001";
                GrantedLogin.RunQuery(finder, ((Button)typeof(ZenlaDex.SimpleFinder.FinderView).GetField("searchButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view)).PerformClick);
                foreach (C1.Win.C1FlexGrid.Row row in ((WorkListContentView)finder.WorkListContentView).Grid.Rows)
                    row.Selected = row.UserData is PacsStudy;
                var timer = new Timer { Interval = 200 };
                timer.Tick += delegate
                {
                    var view = Application.OpenForms.OfType<MergeView>().FirstOrDefault(f => f.Visible && f.Tag == null);
                    var other = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && !(f is MergeView));
                    if (other != null)
                        other.Close();
                    else if (view != null)
                    {
                        view.Tag = "merging";
                        var list = (WorkListContentController)typeof(MergeView).GetField("mergeWorklist", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
                        foreach (C1.Win.C1FlexGrid.Row row in ((WorkListContentView)list.WorkListContentView).Grid.Rows)
                            row.Selected = row.UserData is PacsStudy && ((PacsStudy)row.UserData).GlobalStudyId.StudyRef == 1;
                        view.BeginInvoke((MethodInvoker)((Button)typeof(MergeView).GetField("mergeButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view)).PerformClick);
                    }
                };
                timer.Start();
                // The menu handler is called directly with a null sender. The finder's search runs
                // again while the merge dialog is up, and PumpUntil waits up to 5000 ms for it to
                // list a single study.
                finder.mergeMenuItem_Click(null, System.EventArgs.Empty);
                Client.Tests.ImageArea.DisplayTests.PumpUntil(() => finder.GetCurrentDataItems().Count == 1, 5000);
                timer.Dispose();

                Assert.Equal("A1001", finder.GetCurrentDataItems().Cast<PacsStudy>().Single().AccessionNumber);
                GrantedLogin.Close(controller);
            }
        }
    }
}
