/*
 * Tests of QC fix-up started from the Action menu. Each test selects a study, clicks Fix-up,
 * searches the QC dialog for the orders of patient P002 and selects them all, then clicks the
 * dialog's qcButton. The result is checked in studies.xml, in the list's rows after the list is
 * queried again, or in the finder's rows after it searches again. A 100 ms timer closes each modal
 * form as it shows, so the completion message does not block. finally disposes the timer, closes
 * any QC dialogs left open and, in two of the tests, empties the study cache.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Client.Tests.ImageArea;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.QC;
using ZenlaDex.WorkList;
using Xunit;

namespace Client.Tests.ListArea
{
    [Collection("Login session")]
    public class QcFixupTests
    {
        [Fact]
        public void AStudyFixedUpFromTheActionMenuTakesThePatientAndOrderOfTheRisOrderChosenInTheFixupDialog()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                // A WinForms timer ticks on the UI thread and closes modal forms every 100 ms
                // while the test waits below.
                var timer = new Timer { Interval = 100 };
                try
                {
                    WorkListContentController ctList;
                    // The helper selects study A1005 and returns, through the out parameter, the
                    // list it is selected in.
                    StudyOperationsTests.SelectA1005(controller, out ctList);
                    // The message that the fix-up is done (modal) is closed as it shows.
                    timer.Tick += delegate { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) f.Close(); };
                    timer.Start();
                    ActionMenuTests.ActionMenu(ctList).MenuItems.Cast<MenuItem>().Single(m => m.Text == LR.GetString("LR_FIXUP")).PerformClick();
                    // The fix-up dialog is still open after the click returns; Single requires
                    // exactly one.
                    var dialog = Application.OpenForms.OfType<QcFixupDialog>().Single();

                    // The destination's RIS order search (its only tab) for the right patient within 30 days, the order chosen, Fix-up.
                    QcSplitTests.FindOrdersOfP002(dialog).SelectAll();
                    // The protected qcButton field, declared on QcDialog, is read by reflection
                    // and clicked.
                    QcSplitTests.Field<Button>(typeof(QcDialog), dialog, "qcButton").PerformClick();
                    // Messages are pumped until the dialog is closed or hidden, for at most 5000
                    // ms.
                    DisplayTests.PumpUntil(() => dialog.IsDisposed || !dialog.Visible, 5000);

                    // The server's record for StudyRef 5, the study fixed up.
                    var study = XDocument.Load(Path.Combine(login.DataFolder, "studies.xml")).Root.Elements("Study").Single(s => (string)s.Attribute("StudyRef") == "5");
                    // The expected values pair with the attribute names by position, so both
                    // arrays must keep the same order.
                    Assert.Equal(new[] { "P002", "SMITH^ANNA", "P002", "19751230", "F", "A1003", "203", "2" }, new[] { "patient.patient_id", "patient.patient_name", "patient.global_patient_id",
                        "patient.patient_birth_date", "patient.patient_sex", "study.accession_number", "RisOrderKey", "RisPatientKey" }.Select(a => (string)study.Attribute(a)));
                }
                finally
                {
                    timer.Dispose();
                    // Any QC dialog still open, fix-up dialogs included since they are read as
                    // QcDialog above, is closed before the window.
                    foreach (Form f in Application.OpenForms.OfType<QcDialog>().ToList()) f.Close();
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }

        [Fact]
        public void AfterAFixupTheWorkListAndTheNextQcDialogShowTheStudyWithThePatientAndOrderItWasFixedUpTo()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                var timer = new Timer { Interval = 100 };
                try
                {
                    var newStudies = ListAreaLayoutTests.LoadLists(controller)[1];
                    var grid = ((WorkListContentView)newStudies.WorkListContentView).Grid;
                    // Re-read from the grid on each call, so it returns whatever object the
                    // current rows hold for StudyRef 8.
                    System.Func<PacsStudy> study8 = () => grid.Rows.Cast<C1.Win.C1FlexGrid.Row>().Select(r => r.UserData).OfType<PacsStudy>().Single(s => s.GlobalStudyId.StudyRef == 8);
                    System.Func<QcDialog> fixup = () =>
                    {
                        foreach (C1.Win.C1FlexGrid.Row row in grid.Rows)
                            row.Selected = row.UserData == study8();
                        ActionMenuTests.ActionMenu(newStudies).MenuItems.Cast<MenuItem>().Single(m => m.Text == LR.GetString("LR_FIXUP")).PerformClick();
                        return Application.OpenForms.OfType<QcDialog>().Single();
                    };
                    timer.Tick += delegate { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) f.Close(); };
                    timer.Start();
                    // DX HAND (A1008, WHITE,ROSE) of the New studies list fixed up to SMITH,ANNA's order A1003.
                    var dialog = fixup();
                    QcSplitTests.FindOrdersOfP002(dialog).SelectAll();
                    QcSplitTests.Field<Button>(typeof(QcDialog), dialog, "qcButton").PerformClick();
                    DisplayTests.PumpUntil(() => dialog.IsDisposed || !dialog.Visible, 5000);

                    // The list, queried again, and the fix-up dialog opened again for the study show it as the server holds it now.
                    DisplayTests.PumpUntil(() => study8().PatientId.PatientId == "P002", 5000);
                    Assert.Equal("A1003", study8().AccessionNumber);
                    // A second fix-up dialog is opened for the same study, and its non-public
                    // source field gives the study it loaded.
                    var source = QcSplitTests.Field<QcStudySource>(typeof(QcDialog), fixup(), "source").CurrentStudy;
                    Assert.Equal(new[] { "P002", "A1003" }, new[] { source.PatientId.PatientId, source.AccessionNumber });
                }
                finally
                {
                    timer.Dispose();
                    foreach (Form f in Application.OpenForms.OfType<QcDialog>().ToList()) f.Close();
                    // The study cache is emptied so the fixed-up study is not carried into later
                    // tests.
                    PacsStudyCache.GetInstance().Cleanup();
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void AfterAFixupStartedFromTheFinderTheFinderSearchesAgainAndItsRowShowsTheStudyFixedUp()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                var timer = new Timer { Interval = 100 };
                try
                {
                    // The finder's search for DX finds DX HAND (A1008, WHITE,ROSE); it is fixed up from the finder's action menu to A1003.
                    var finder = (ZenlaDex.AdvancedSearch.AdvancedSearchController)GrantedLogin.ListArea(controller).WorkLists[0];
                    finder.SetQueryCriteria(AdvancedSearchTests.Criteria(new ZenlaDex.WorkListConstraints.QueryItemData { attributeClass = "study", attributeName = "modality", valueText = "DX" }));
                    GrantedLogin.RunQuery(finder, finder.PerformSearch);
                    foreach (C1.Win.C1FlexGrid.Row row in ((WorkListContentView)finder.WorkListContentView).Grid.Rows)
                        row.Selected = row.UserData is PacsStudy;
                    timer.Tick += delegate { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) f.Close(); };
                    timer.Start();
                    ActionMenuTests.ActionMenu(finder).MenuItems.Cast<MenuItem>().Single(m => m.Text == LR.GetString("LR_FIXUP")).PerformClick();
                    var dialog = Application.OpenForms.OfType<QcDialog>().Single();
                    QcSplitTests.FindOrdersOfP002(dialog).SelectAll();
                    QcSplitTests.Field<Button>(typeof(QcDialog), dialog, "qcButton").PerformClick();

                    // The finder searches again after the fix-up, so messages are pumped until a
                    // result shows P002, for at most 5000 ms.
                    DisplayTests.PumpUntil(() => finder.GetCurrentDataItems().OfType<PacsStudy>().Any(s => s.PatientId.PatientId == "P002"), 5000);
                    // Single: the repeated search still returns exactly one study.
                    var study = finder.GetCurrentDataItems().Cast<PacsStudy>().Single();
                    Assert.Equal(new[] { "P002", "A1003" }, new[] { study.PatientId.PatientId, study.AccessionNumber });
                }
                finally
                {
                    timer.Dispose();
                    foreach (Form f in Application.OpenForms.OfType<QcDialog>().ToList()) f.Close();
                    PacsStudyCache.GetInstance().Cleanup();
                    GrantedLogin.Close(controller);
                }
            }
        }
    }
}
