/*
 * Checks that a double click on a work list row brings its study into the image display. Both
 * tests raise the grid's private double-click delegate through reflection, passing the row's item.
 * They then pump messages until the display's static ImageViewer reports patient P004. The first
 * test also picks a snapshot and opens patient P001 before double-clicking again. The second test
 * goes through the client state and also waits for a shown report.
 */
using System.Linq;
using System.Reflection;
using Client.Tests.ImageArea;
using ZenlaDex.DataGrid;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.WorkList;
using Xunit;

namespace Client.Tests.ListArea
{
    /// <summary>
    /// Tests in one xUnit collection run one after another, never in parallel. These tests need
    /// that because they share the default login session and the display's static viewer.
    /// </summary>
    [Collection("Login session")]
    public class DoubleClickTests
    {
        [Fact]
        public void AStudyDoubleClickedInAWorkListShowsInTheDisplay()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    WorkListContentController ctList;
                    // Selects study A1005 in its list and returns the list's view, with the list's
                    // controller in ctList; the selected item is the row double-clicked below.
                    var view = StudyOperationsTests.SelectA1005(controller, out ctList);

                    // What the grid raises for a double click on the study's row (outside the action columns).
                    var doubleClick = (System.Delegate)typeof(WrappedDataGrid).GetField("workListItemDoubleClickEvent", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view.grid);
                    var a1005 = ctList.SelectedWorkListItems[0];
                    // If nothing had subscribed to the event, the field would hold null and this
                    // call would throw.
                    doubleClick.DynamicInvoke(view.grid, a1005);
                    // The wait's result is not checked here; the assertion below fails instead if
                    // P004 never shows.
                    DisplayTests.PumpUntil(() => DisplayController.ImageViewer != null && DisplayController.ImageViewer.GetCurrentPatient() == "P004");
                    var display = DisplayTests.Display(controller);
                    Assert.Equal("P004", display.CurrentPatient.ThisPatient.PatientId.PatientId);

                    // The patient's snapshot chosen (its studies, the rows' own, take the snapshot's open action), another
                    // patient opened: the row's double click opens it again.
                    DisplayTests.FeatureClick(display, ImageAreaFeature.SnapShot);
                    SnapshotManager manager = SnapshotManager.GetInstance(0);
                    DisplayTests.PumpUntil(() => manager.CurrentSnapshots != null && manager.CurrentSnapshots.Snapshots.Count > 0);
                    manager.SnapshotInUse = (SnapshotInfo)manager.CurrentSnapshots.Snapshots[0];
                    // P001 replaces P004 in the display, so the second double click has to switch
                    // patients back rather than find P004 already shown.
                    DisplayTests.Open(display, ctList.GetCurrentDataItems().Cast<PacsStudy>().Single(s => s.PatientId.PatientId == "P001"));
                    doubleClick.DynamicInvoke(view.grid, a1005);
                    // Here the wait's result is asserted: it tells whether the condition came true
                    // before the wait gave up.
                    Assert.True(DisplayTests.PumpUntil(() => DisplayController.ImageViewer.GetCurrentPatient() == "P004"));
                }
                finally
                {
                    // Kept in finally so that a failed assertion still closes the window and shuts
                    // the controller down before the next test opens its own.
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }

        [Fact]
        public void AReportDoubleClickedInTheSignOffListShowsItsStudyAndTheReport()
        {
            using (var login = new GrantedLogin())
            {
                // The client state builds the text area that ShownReportInfo belongs to;
                // GrantedLogin.Close below puts the application state back.
                var controller = login.OpenInClientState();
                try
                {
                    // The resident's report on CT CHEST (P004) in the radiologist's Reports to sign off; its study not yet
                    // held by the client, fetched by its uid.
                    var report = DisplayTests.WorkListItems(controller, 103).Single();
                    var list = (WorkListContentController)GrantedLogin.ListArea(controller).WorkLists.Single(w => w.WorkListDefinition.ListRef == 103);
                    // The list controller keeps its view in a private field, and that view holds
                    // the grid whose delegate is raised.
                    var view = (WorkListContentView)typeof(WorkListContentController).GetField("workListContentView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(list);
                    var doubleClick = (System.Delegate)typeof(WrappedDataGrid).GetField("workListItemDoubleClickEvent", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view.grid);
                    doubleClick.DynamicInvoke(view.grid, report);
                    DisplayTests.PumpUntil(() => DisplayController.ImageViewer != null && DisplayController.ImageViewer.GetCurrentPatient() == "P004" && ZenlaDex.TextArea.TaskData.Instance.ShownReportInfo != null);

                    Assert.Equal("P004", DisplayController.ImageViewer.GetCurrentPatient());
                    Assert.NotNull(ZenlaDex.TextArea.TaskData.Instance.ShownReportInfo);
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }
    }
}
