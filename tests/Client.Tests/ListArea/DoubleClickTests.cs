using System.Linq;
using System.Reflection;
using Client.Tests.ImageArea;
using ZenlaDex.DataGrid;
using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.WorkList;
using Xunit;

namespace Client.Tests.ListArea
{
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
                    var view = StudyOperationsTests.SelectA1005(controller, out ctList);

                    // What the grid raises for a double click on the study's row (outside the action columns).
                    var doubleClick = (System.Delegate)typeof(WrappedDataGrid).GetField("workListItemDoubleClickEvent", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view.grid);
                    doubleClick.DynamicInvoke(view.grid, ctList.SelectedWorkListItems[0]);
                    DisplayTests.PumpUntil(() => DisplayController.ImageViewer != null && DisplayController.ImageViewer.GetCurrentPatient() == "P004");

                    Assert.Equal("P004", DisplayTests.Display(controller).CurrentPatient.ThisPatient.PatientId.PatientId);
                }
                finally
                {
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
                var controller = login.OpenInClientState();
                try
                {
                    // The resident's report on CT CHEST (P004) in the radiologist's Reports to sign off; its study not yet
                    // held by the client, fetched by its uid.
                    var report = DisplayTests.WorkListItems(controller, 103).Single();
                    var list = (WorkListContentController)GrantedLogin.ListArea(controller).WorkLists.Single(w => w.WorkListDefinition.ListRef == 103);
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
