using System.Linq;
using C1.Win.C1FlexGrid;
using ZenlaDex.DataGrid;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.WorkList;
using Client.Tests.ListArea;
using Xunit;

namespace Client.Tests.ImageArea
{
    [Collection("Login session")]
    public class OpenFromWorkListTests
    {
        [Fact]
        public void AStudyOpenedFromTheWorkListsMenuShowsInTheDisplay()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    var studies = DisplayTests.CtWorkListStudies(controller);
                    var ctList = (WorkListContentController)GrantedLogin.ListArea(controller).WorkLists.Single(w => w.WorkListDefinition.ListRef == 101);
                    var view = (WorkListContentView)typeof(WorkListContentController)
                        .GetField("workListContentView", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(ctList);
                    foreach (Row row in view.grid.Rows)
                        row.Selected = row.UserData is PacsStudy && ((PacsStudy)row.UserData).GlobalStudyId.StudyUid == studies[0].GlobalStudyId.StudyUid;

                    view.grid.HandleMenuItemSelection(WorkListMenuItemSelections.OpenImages, null);
                    DisplayTests.PumpUntil(() => DisplayController.ImageViewer.GetCurrentPatient() == "P001");

                    var display = DisplayTests.Display(controller);
                    Assert.Equal("P001", display.CurrentPatient.ThisPatient.PatientId.PatientId);
                    Assert.Equal("P001", DisplayController.ImageViewer.GetCurrentPatient());
                    Assert.Contains(display.CurrentPatient.StudyList, s => s.GlobalStudyId.StudyUid == studies[0].GlobalStudyId.StudyUid);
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
