using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Client.Tests.ImageArea;
using ZenlaDex.DataGrid;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.QC;
using ZenlaDex.WorkList;
using Xunit;

namespace Client.Tests.ListArea
{
    [Collection("Login session")]
    public class QcSplitTests
    {
        private static T Field<T>(System.Type type, object owner, string name)
        {
            return (T)type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Split or segment (the action menu's item) of study 8 (A1008 of the New studies list, in the server's cache) into
        /// the study of patient P002 (study 3) found on the PACS, with the study's report object (the viewer does not show
        /// it) marked for it by a click on its row, or the image the viewer shows (the study opens in it) marked by a click
        /// on it; the studies on the server afterwards (the study, opened again from the list, shows in the display).
        /// </summary>
        private static XElement[] SplitOrSegmentIntoStudy3(string menuItem, bool markTheImageShown = false)
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                var timer = new Timer { Interval = 100 };
                try
                {
                    var newStudies = ListAreaLayoutTests.LoadLists(controller)[1];
                    foreach (C1.Win.C1FlexGrid.Row row in ((WorkListContentView)newStudies.WorkListContentView).Grid.Rows)
                        row.Selected = row.UserData is PacsStudy && ((PacsStudy)row.UserData).GlobalStudyId.StudyRef == 8;
                    // The messages (warnings, the operation is done) are closed as they show.
                    timer.Tick += delegate { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) f.Close(); };
                    timer.Start();
                    ActionMenuTests.ActionMenu(newStudies).MenuItems.Cast<MenuItem>().Single(m => m.Text == LR.GetString(menuItem)).PerformClick();
                    var dialog = Application.OpenForms.OfType<QcDialog>().Single();

                    // The destination found on the PACS, chosen; the dialog's button.
                    var results = Field<QcSearchResults>(typeof(QcDialog), dialog, "results");
                    var found = Field<WorkListContentController>(typeof(QcSearchResults), results, "resultsWorklist");
                    GrantedLogin.RunQuery(found, () => typeof(QcDialog).GetMethod("destination_OnSearchPacs", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { null, "patient.patient_id = \"P002\"" }));
                    DisplayTests.PumpUntil(() => found.GetCurrentDataItems().Count > 0, 5000);
                    found.SelectAll();
                    foreach (C1.Win.C1FlexGrid.Row row in Field<WorkListContentView>(typeof(WorkListContentController), found, "workListContentView").grid.Rows)
                        row.Selected = row.UserData is PacsStudy;
                    Field<Button>(typeof(QcDialog), dialog, "qcButton").PerformClick();
                    DisplayTests.PumpUntil(() => Application.OpenForms.OfType<SplitDetailDialog>().Any(), 5000);

                    // In the detail dialog the report object, or the image in the viewer, is marked for the destination; Done.
                    var detail = Application.OpenForms.OfType<SplitDetailDialog>().Single();
                    if (markTheImageShown)
                    {
                        DisplayTests.PumpUntil(() => ZenlaDex.Pacs.ImageDisplay.DisplayController.ImageViewer.GetCurrentPatient() == "P007");
                        typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance)
                            .Invoke(ZenlaDex.Pacs.ImageDisplay.DisplayController.ImageViewer, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0) });
                    }
                    else
                    {
                        var objects = Field<NonDisplayableObjectsControl>(typeof(SplitDetailDialog), detail, "nonDisplayableObjectsControl");
                        var list = Field<NonDisplayableObjectsWorkList>(typeof(NonDisplayableObjectsControl), objects, "worklist");
                        var grid = Field<WorkListContentView>(typeof(WorkListContentController), list, "workListContentView").grid;
                        grid.Select(grid.Rows.Fixed, grid.Cols.Fixed);
                    }
                    Field<Button>(typeof(SplitDetailDialog), detail, "doneButton").PerformClick();
                    DisplayTests.PumpUntil(() => detail.IsDisposed || !detail.Visible, 5000);

                    // The study opened from the list afterwards (a double click on its row) shows in the display.
                    var view = (WorkListContentView)newStudies.WorkListContentView;
                    ((System.Delegate)typeof(WrappedDataGrid).GetField("workListItemDoubleClickEvent", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view.grid))
                        .DynamicInvoke(view.grid, view.grid.Rows.Cast<C1.Win.C1FlexGrid.Row>().Select(r => r.UserData).OfType<PacsStudy>().Single(s => s.GlobalStudyId.StudyRef == 8));
                    DisplayTests.PumpUntil(() => DisplayTests.Display(controller).CurrentPatient != null, 5000);
                    Assert.Equal("P007", DisplayTests.Display(controller).CurrentPatient?.ThisPatient.PatientId.PatientId);

                    return new[] { "studies", "audit" }.Select(f => XDocument.Load(Path.Combine(login.DataFolder, f + ".xml")).Root).ToArray();
                }
                finally
                {
                    timer.Dispose();
                    foreach (Form f in Application.OpenForms.OfType<Form>().Where(f => f is QcDialog || f is SplitDetailDialog).ToList()) f.Close();
                    FixupController.QCSelection = null;
                    GrantedLogin.Close(controller);
                }
            }
        }

        private static string ObjectsOf(XElement studies, string studyRef)
        {
            return string.Join(" ", studies.Elements("Study").Single(s => (string)s.Attribute("StudyRef") == studyRef).Elements("Object").Select(o => (string)o.Attribute("ObjectRef")));
        }

        [Fact]
        public void AStudySplitFromTheActionMenuLeavesTheChosenObjectInTheStudyChosenAsDestinationOnTheServer()
        {
            XElement studies = SplitOrSegmentIntoStudy3("LR_SPLIT")[0];
            Assert.Equal("803", ObjectsOf(studies, "3"));
            Assert.Equal("801 802", ObjectsOf(studies, "8"));
        }

        [Fact]
        public void AStudySegmentedFromTheActionMenuLeavesTheImageMarkedInTheViewerInTheDestinationWhichTheServerRoutes()
        {
            XElement[] data = SplitOrSegmentIntoStudy3("LR_SEGMENT", true);
            Assert.Equal("801", ObjectsOf(data[0], "3"));
            Assert.Equal("802 803", ObjectsOf(data[0], "8"));
            Assert.Equal(new[] { "1.2.826.0.1.3680043.2.1.3" }, data[1].Elements("RouteStudy").Select(r => (string)r.Attribute("StudyUid")));
        }
    }
}
