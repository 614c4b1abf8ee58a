/*
 * Loads both studies of patient P001 from the study cache into the display and waits for the
 * viewer to show that patient. It then opens the display's study list through a private toolbar
 * handler. A dialog hook records the listed study references and the patient-name column text,
 * selects study 2's row and confirms. Finally the test waits until the viewer reports study 2 as
 * selected, after first checking that it was not selected before the dialog.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using ZenlaDex.DataGrid;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.ImageDisplay;
using Client.Tests.ListArea;
using Xunit;

namespace Client.Tests.ImageArea
{
    [Collection("Login session")]
    public class StudyListTests
    {
        [Fact]
        public void TheStudyListOfTheDisplayedPatientListsItsStudiesAndShowsTheChosenOne()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                List<long> listed = null;
                string[] shownNames = null;
                try
                {
                    var display = DisplayTests.Display(controller);
                    Assert.True(display.Initialize());
                    // Both studies of P001 opened in the display (as from a search for the patient).
                    List<PacsStudy> studies = PacsStudyCache.GetInstance().GetPacsStudies("patient.patient_id = \"P001\"", PacsStudy.StudyQueryAttributes);
                    // Every study is given the TabActivate open action before AddItems, the way a
                    // patient search would open them.
                    studies.ForEach(s => s.WorkListItemOpenAction = ZenlaDex.Framework.WorkListItemOpenActions.TabActivate);
                    display.AddItems(studies);
                    DisplayTests.PumpUntil(() => DisplayController.ImageViewer.GetCurrentPatient() == "P001");
                    // IsStudySelected returns 0 for this study before the dialog and 1 once the
                    // choice has been applied, so it is built from study 2's UID and reference.
                    var shown = new ClientStudyId { StudyUid = studies.Single(s => s.GlobalStudyId.StudyRef == 2).GlobalStudyId.StudyUid, StudyRef = 2 };
                    Assert.Equal(0, DisplayController.ImageViewer.IsStudySelected(shown));
                    // The hook runs while the dialog is open and copies its findings into locals
                    // declared outside, so the assertions run after the dialog has closed.
                    using (DisplayTests.OnDialog<StudyListDialog>(dialog =>
                    {
                        var list = (StudyListEprControl)dialog.Controls.Find("studyListControl", true).Single();
                        listed = list.GetAllItems().Select(s => s.GlobalStudyId.StudyRef).OrderBy(r => r).ToList();
                        var grid = list.Controls.OfType<WrappedDataGrid>().Single();
                        Column name = grid.Cols["patient.patient_name"];
                        // Names are taken only from rows that carry a study, and only when the
                        // column exists and is visible; a missing or hidden column gives an empty
                        // array and fails the check below.
                        shownNames = grid.Rows.Cast<Row>().Where(r => r.UserData is PacsStudy && name != null && name.Visible).Select(r => grid.GetDataDisplay(r.Index, name.Index)).ToArray();
                        // Each row is set explicitly, so study 2's row ends up as the only
                        // selected one.
                        foreach (Row row in list.Controls.OfType<WrappedDataGrid>().Single().Rows)
                            row.Selected = row.UserData is PacsStudy && ((PacsStudy)row.UserData).GlobalStudyId.StudyRef == 2;
                        ((Button)dialog.Controls.Find("okButton", true).Single()).PerformClick();
                    }))
                    {
                        // The private handler is invoked with a null sender and 0, which opens the
                        // dialog that the hook then handles.
                        typeof(DisplayController).GetMethod("toolbar_ShowStudyList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                            .Invoke(display, new object[] { null, 0 });
                    }
                    // The references were sorted in the hook, so this check does not depend on the
                    // order of the grid's rows.
                    Assert.Equal(new long[] { 1, 2 }, listed);
                    // Its rows show the studies' text in the personal cycle list's columns.
                    Assert.Equal(new[] { "DOE,JOHN", "DOE,JOHN" }, shownNames);
                    // The selection reaches the viewer asynchronously, so the test pumps messages
                    // until study 2 reports as selected.
                    DisplayTests.PumpUntil(() => DisplayController.ImageViewer.IsStudySelected(shown) == 1);
                    Assert.Equal(1, DisplayController.ImageViewer.IsStudySelected(shown));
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
