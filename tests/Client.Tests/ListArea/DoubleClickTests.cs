using System.Linq;
using System.Reflection;
using Client.Tests.ImageArea;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.WorkList;
using Xunit;

namespace Client.Tests.ListArea
{
    [Collection("Login session")]
    public class DoubleClickTests
    {
        /// <summary>A press (down, up) or the double click's second press on the grid, as the window system sends it.</summary>
        private static void Mouse(System.Windows.Forms.Control grid, int message, System.Drawing.Point at)
        {
            typeof(System.Windows.Forms.Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(grid, new object[] { System.Windows.Forms.Message.Create(grid.Handle, message, (System.IntPtr)(message == 0x202 ? 0 : 1), (System.IntPtr)((at.Y << 16) | at.X)) });
        }

        /// <summary>A point in A1005's row, in its accession number's cell.</summary>
        private static System.Drawing.Point Row(WorkListContentView view)
        {
            int row = view.grid.Rows.Cast<C1.Win.C1FlexGrid.Row>().Single(r => r.UserData is PacsStudy && ((PacsStudy)r.UserData).GlobalStudyId.StudyRef == 5).Index;
            int col = view.grid.Cols.Cast<C1.Win.C1FlexGrid.Column>().Single(c => c.Name == "study.accession_number").Index;
            var cell = view.grid.GetCellRect(row, col, false);
            return new System.Drawing.Point(cell.X + 2, cell.Y + 2);
        }

        /// <summary>
        /// The study's row double-clicked opens it in the display; double-clicked again after another patient was shown
        /// (the row opened last, still selected) it opens again. Each double click's last up goes elsewhere (to the
        /// display it opens) and so does the next press's up on the selected row, so Mono's running count of the grid's
        /// presses reached 3.
        /// </summary>
        [Fact]
        public void AStudyDoubleClickedInAWorkListShowsInTheDisplayAgainWhenItWasOpenedLast()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    WorkListContentController ctList;
                    var view = StudyOperationsTests.SelectA1005(controller, out ctList);
                    var at = Row(view);
                    Mouse(view.grid, 0x201, at);
                    Mouse(view.grid, 0x202, at);
                    Mouse(view.grid, 0x203, at);
                    DisplayTests.PumpUntil(() => DisplayController.ImageViewer != null && DisplayController.ImageViewer.GetCurrentPatient() == "P004");
                    Assert.Equal("P004", DisplayTests.Display(controller).CurrentPatient.ThisPatient.PatientId.PatientId);

                    DisplayTests.Open(DisplayTests.Display(controller), DisplayTests.CtWorkListStudies(controller)[0]);
                    Assert.Equal("P001", DisplayTests.Display(controller).CurrentPatient.ThisPatient.PatientId.PatientId);
                    view = StudyOperationsTests.SelectA1005(controller, out ctList);
                    at = Row(view);
                    Mouse(view.grid, 0x201, at);
                    Mouse(view.grid, 0x203, at);
                    DisplayTests.PumpUntil(() => DisplayController.ImageViewer.GetCurrentPatient() == "P004");
                    Assert.Equal("P004", DisplayTests.Display(controller).CurrentPatient.ThisPatient.PatientId.PatientId);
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
