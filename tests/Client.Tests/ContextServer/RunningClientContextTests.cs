/*
 * Runs the full client main window from a GrantedLogin and checks that the displayed study and the
 * shared context follow each other. A second context_server client sets a study, which the client
 * must open. The client's own opening of a work list study must then be written back to the
 * context. The window is closed and the controller shut down in finally.
 */
using System.Linq;
using allaro;
using ZenlaDex.Pacs.Framework;
using Client.Tests.ImageArea;
using Client.Tests.ListArea;
using Xunit;

namespace Client.Tests.ContextServer
{
    /// <summary>
    /// The running client (behind the licence check, with the context server right) and another program on the
    /// context server (the stand-in).
    /// </summary>
    [Collection("Login session")]
    public class RunningClientContextTests
    {
        [Fact]
        public void AStudySetFromTheContextServerIsDisplayedAndTheContextFollowsTheDisplayedStudy()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    var otherProgram = new context_server();
                    otherProgram.StudyId = "1.2.826.0.1.3680043.2.1.4";
                    otherProgram.AddToDisplayList();
                    otherProgram.ShowDisplayList();
                    // The accession number reaches the context only once the client has loaded the
                    // study, so this wait also waits for the display.
                    DisplayTests.PumpUntil(() => otherProgram.AccessionNumber == "A1004");
                    var display = DisplayTests.Display(controller);
                    Assert.Equal("P003", display.CurrentPatient.ThisPatient.PatientId.PatientId);
                    Assert.Equal("P003", otherProgram.PatientId);

                    // The user opens another patient's study from a work list: the context follows it.
                    PacsStudy a1001 = DisplayTests.CtWorkListStudies(controller).Single(s => (string)s.ColumnData["study.accession_number"] == "A1001");
                    DisplayTests.Open(display, a1001);
                    // Waits for both the new study UID and its accession number. The next
                    // assertion then also checks the patient id.
                    DisplayTests.PumpUntil(() => otherProgram.StudyId == a1001.GlobalStudyId.StudyUid && otherProgram.AccessionNumber == "A1001");
                    Assert.Equal(new[] { a1001.GlobalStudyId.StudyUid, "P001", "A1001" }, new[] { otherProgram.StudyId, otherProgram.PatientId, otherProgram.AccessionNumber });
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
