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
        internal static T Field<T>(System.Type type, object owner, string name)
        {
            return (T)type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// The dialog's RIS order search (its first tab) for patient P002's orders within the last 30 days, typed as the
        /// user does, Enter in the patient id box; the orders found.
        /// </summary>
        internal static WorkListContentController FindOrdersOfP002(QcDialog dialog)
        {
            var ris = Field<SearchRisControl>(typeof(QcStudyDestination), Field<QcStudyDestination>(typeof(QcDialog), dialog, "destination"), "searchRis");
            Field<ComboBox>(typeof(SearchRisControl), ris, "daysCombo").Text = "30";
            var patientId = Field<TextBox>(typeof(SearchRisControl), ris, "patientIdText");
            patientId.Text = "P002";
            var found = Field<WorkListContentController>(typeof(QcSearchResults), Field<QcSearchResults>(typeof(QcDialog), dialog, "results"), "resultsWorklist");
            GrantedLogin.RunQuery(found, () => typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(patientId, new object[] { new KeyPressEventArgs('\r') }));
            DisplayTests.PumpUntil(() => found.GetCurrentDataItems().Count > 0, 5000);
            return found;
        }

        /// <summary>
        /// Splits or segments (the action menu's items, one after the other) of study 8 (A1008 of the New studies list, in
        /// the server's cache) into the order of patient P002 (study 3) found by the RIS order search, or (LR_NEW_PACS_STUDY)
        /// a split into a new study made on that tab; a split with the
        /// study's report object (the viewer does not show it) marked for it by a click on its row, a segment with the image
        /// the viewer shows (the study opens in it) marked by a click on it ("LR_NEW_PACS_STUDY LR_SPLIT": a new study
        /// made on that tab, then the order found chosen instead). The server's messaging tells the client the
        /// study's image count after each. The studies on the server afterwards (the study, opened again from the list,
        /// shows in the display).
        /// </summary>
        private static XElement[] SplitOrSegmentIntoStudy3(params string[] menuItems)
        {
            using (var login = new GrantedLogin())
            {
                var messaging = login.StartMessaging();
                var controller = login.OpenMainWindow();
                var timer = new Timer { Interval = 100 };
                try
                {
                    var newStudies = ListAreaLayoutTests.LoadLists(controller)[1];
                    // The messages (warnings, the operation is done) are closed as they show.
                    timer.Tick += delegate { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) f.Close(); };
                    timer.Start();
                    DisplayTests.PumpUntil(() => messaging.Connections.Count > 0, 5000);
                    foreach (string menuItem in menuItems)
                    {
                        foreach (C1.Win.C1FlexGrid.Row row in ((WorkListContentView)newStudies.WorkListContentView).Grid.Rows)
                            row.Selected = row.UserData is PacsStudy && ((PacsStudy)row.UserData).GlobalStudyId.StudyRef == 8;
                        bool newStudy = menuItem.StartsWith("LR_NEW_PACS_STUDY");
                        ActionMenuTests.ActionMenu(newStudies).MenuItems.Cast<MenuItem>().Single(m => m.Text == LR.GetString(newStudy ? "LR_SPLIT" : menuItem)).PerformClick();
                        var dialog = Application.OpenForms.OfType<QcDialog>().Single();

                        if (newStudy)
                        {
                            // The tab LR_NEW_PACS_STUDY (a click on its link), its button that creates the study.
                            var destination = Field<QcStudyDestination>(typeof(QcDialog), dialog, "destination");
                            var tab = Field<LinkLabel>(typeof(LabelOrLinkLabel), Field<LabelOrLinkLabel>(typeof(QcStudyDestination), destination, "newPacsStudyLabel"), "linkLabel");
                            typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tab, new object[] { new LinkLabelLinkClickedEventArgs(tab.Links[0]) });
                            var newPacs = Field<NewPacsStudyControl>(typeof(QcStudyDestination), destination, "newPacs");
                            // Its labels show their whole captions, left of the text boxes.
                            foreach (Label label in newPacs.Controls.OfType<Label>())
                                Assert.True(label.Width >= label.PreferredWidth && label.Right <= newPacs.Controls.OfType<TextBox>().Min(t => t.Left), label.Text);
                            Field<Button>(typeof(NewPacsStudyControl), newPacs, "createButton").PerformClick();
                        }
                        if (menuItem != "LR_NEW_PACS_STUDY")
                        {
                            // The destination found among the RIS orders, chosen.
                            var found = FindOrdersOfP002(dialog);
                            found.SelectAll();
                            foreach (C1.Win.C1FlexGrid.Row row in Field<WorkListContentView>(typeof(WorkListContentController), found, "workListContentView").grid.Rows)
                                row.Selected = row.UserData is PacsStudy;
                        }
                        Field<Button>(typeof(QcDialog), dialog, "qcButton").PerformClick();
                        DisplayTests.PumpUntil(() => Application.OpenForms.OfType<SplitDetailDialog>().Any(), 5000);

                        // In the detail dialog the report object, or the image in the viewer, is marked for the destination; Done.
                        var detail = Application.OpenForms.OfType<SplitDetailDialog>().Single();
                        if (menuItem == "LR_SEGMENT")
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
                        var study = view.grid.Rows.Cast<C1.Win.C1FlexGrid.Row>().Select(r => r.UserData).OfType<PacsStudy>().Single(s => s.GlobalStudyId.StudyRef == 8);
                        ((System.Delegate)typeof(WrappedDataGrid).GetField("workListItemDoubleClickEvent", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view.grid))
                            .DynamicInvoke(view.grid, study);
                        DisplayTests.PumpUntil(() => DisplayTests.Display(controller).CurrentPatient != null, 5000);
                        Assert.Equal("P007", DisplayTests.Display(controller).CurrentPatient?.ThisPatient.PatientId.PatientId);
                        string images = (string)XDocument.Load(Path.Combine(login.DataFolder, "studies.xml")).Root.Elements("Study").Single(s => (string)s.Attribute("StudyRef") == "8").Attribute("study.num_images");
                        DisplayTests.PumpUntil(() => System.Convert.ToString(PacsStudyCache.GetInstance().GetPacsStudy(study.GlobalStudyId).ColumnData["study.num_images"]) == images, 5000);
                    }
                    return new[] { "studies", "audit" }.Select(f => XDocument.Load(Path.Combine(login.DataFolder, f + ".xml")).Root).ToArray();
                }
                finally
                {
                    timer.Dispose();
                    foreach (Form f in Application.OpenForms.OfType<Form>().Where(f => f is QcDialog || f is SplitDetailDialog).ToList()) f.Close();
                    FixupController.QCSelection = null;
                    // The client's studies, their image counts those of this server's data, go with it.
                    PacsStudyCache.GetInstance().Cleanup();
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
        public void AStudySplitIntoANewStudyLeavesTheChosenObjectInANewStudyOfItsPatientOnTheServer()
        {
            XElement studies = SplitOrSegmentIntoStudy3("LR_NEW_PACS_STUDY")[0];
            Assert.Equal("801 802", ObjectsOf(studies, "8"));
            XElement created = studies.Elements("Study").Single(s => s.Elements("Object").Any(o => (string)o.Attribute("ObjectRef") == "803"));
            Assert.Equal(new[] { "P007", "WHITE^ROSE", "A1008", "1" }, new[] { "patient.patient_id", "patient.patient_name", "study.accession_number", "study.num_images" }.Select(a => (string)created.Attribute(a)));
            Assert.NotEqual("1.2.826.0.1.3680043.2.1.8", (string)created.Attribute("study.study_instance_uid"));
        }

        [Fact]
        public void AStudySplitIntoAnOrderChosenAfterANewStudyWasMadeLeavesTheChosenObjectInThatOrdersStudy()
        {
            XElement studies = SplitOrSegmentIntoStudy3("LR_NEW_PACS_STUDY LR_SPLIT")[0];
            Assert.Equal("803", ObjectsOf(studies, "3"));
            Assert.Equal("801 802", ObjectsOf(studies, "8"));
        }

        [Fact]
        public void AStudySegmentedFromTheActionMenuLeavesTheImageMarkedInTheViewerInTheDestinationWhichTheServerRoutes()
        {
            XElement[] data = SplitOrSegmentIntoStudy3("LR_SEGMENT");
            Assert.Equal("801", ObjectsOf(data[0], "3"));
            Assert.Equal("802 803", ObjectsOf(data[0], "8"));
            Assert.Equal(new[] { "1.2.826.0.1.3680043.2.1.3" }, data[1].Elements("RouteStudy").Select(r => (string)r.Attribute("StudyUid")));
        }

        /// <summary>
        /// A1008 fixed up to P002 (into the order of study 3) and opened in the display after P002's MR KNEE: one screen
        /// shows both, A1008's box under MR KNEE's. A right click on A1008's box gives its menu; A1008 segmented into study 3
        /// with its image marked by a click on its box, the image goes there.
        /// </summary>
        [Fact]
        public void AClickOnTheSecondStudysBoxOfAScreenActsOnThatStudy()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                var timer = new Timer { Interval = 100 };
                try
                {
                    var newStudies = ListAreaLayoutTests.LoadLists(controller)[1];
                    timer.Tick += delegate { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) f.Close(); };
                    timer.Start();
                    foreach (string menuItem in new[] { "LR_FIXUP", "LR_SEGMENT" })
                    {
                        foreach (C1.Win.C1FlexGrid.Row row in ((WorkListContentView)newStudies.WorkListContentView).Grid.Rows)
                            row.Selected = row.UserData is PacsStudy && ((PacsStudy)row.UserData).GlobalStudyId.StudyRef == 8;
                        ActionMenuTests.ActionMenu(newStudies).MenuItems.Cast<MenuItem>().Single(m => m.Text == LR.GetString(menuItem)).PerformClick();
                        var dialog = Application.OpenForms.OfType<QcDialog>().Single();
                        var found = FindOrdersOfP002(dialog);
                        foreach (C1.Win.C1FlexGrid.Row row in Field<WorkListContentView>(typeof(WorkListContentController), found, "workListContentView").grid.Rows)
                            row.Selected = row.UserData is PacsStudy && ((PacsStudy)row.UserData).GlobalStudyId.StudyRef == 3;
                        Field<Button>(typeof(QcDialog), dialog, "qcButton").PerformClick();
                        if (menuItem == "LR_FIXUP")
                        {
                            DisplayTests.PumpUntil(() => dialog.IsDisposed || !dialog.Visible, 5000);
                            var display = DisplayTests.Display(controller);
                            foreach (PacsStudy study in PacsStudyCache.GetInstance().GetPacsStudies("patient.patient_id = \"P002\"", PacsStudy.StudyQueryAttributes).OrderBy(s => s.GlobalStudyId.StudyRef))
                                DisplayTests.Open(display, study);
                            DisplayTests.PumpUntil(() => ZenlaDex.Pacs.ImageDisplay.DisplayController.ImageViewer.IsStudySelected(new ZenlaDex.Pacs.ImageDisplay.ClientStudyId { StudyUid = "1.2.826.0.1.3680043.2.1.8", StudyRef = 8 }) == 1);
                        }
                    }
                    DisplayTests.PumpUntil(() => Application.OpenForms.OfType<SplitDetailDialog>().Any(), 5000);
                    var detail = Application.OpenForms.OfType<SplitDetailDialog>().Single();
                    var viewer = ZenlaDex.Pacs.ImageDisplay.DisplayController.ImageViewer;

                    // The second box: under the first, each box as high as its four lines of text (and a margin), 8 pixels apart.
                    int y = 24 + 6 * viewer.Font.Height;
                    typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(viewer, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 20, y, 0) });
                    var menu = Application.OpenForms.OfType<ZenlaDex.Pacs.ImageDisplay.ContextMenu.DisplayMenuForm>().Single(f => f.Visible);
                    Assert.Equal(8, menu.Gsid.StudyRef);
                    menu.Hide();
                    typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(viewer, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 20, y, 0) });
                    Field<Button>(typeof(SplitDetailDialog), detail, "doneButton").PerformClick();
                    DisplayTests.PumpUntil(() => detail.IsDisposed || !detail.Visible, 5000);

                    XElement studies = XDocument.Load(Path.Combine(login.DataFolder, "studies.xml")).Root;
                    Assert.Equal("801", ObjectsOf(studies, "3"));
                    Assert.Equal("802 803", ObjectsOf(studies, "8"));
                }
                finally
                {
                    timer.Dispose();
                    foreach (Form f in Application.OpenForms.OfType<Form>().Where(f => f is QcDialog || f is SplitDetailDialog).ToList()) f.Close();
                    FixupController.QCSelection = null;
                    PacsStudyCache.GetInstance().Cleanup();
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void AStudySplitAfterASegmentLeavesTheChosenObjectInTheDestinationAndTheStudyItsOtherImage()
        {
            XElement studies = SplitOrSegmentIntoStudy3("LR_SEGMENT", "LR_SPLIT")[0];
            Assert.Equal("801 803", ObjectsOf(studies, "3"));
            Assert.Equal("802", ObjectsOf(studies, "8"));
        }
    }
}
