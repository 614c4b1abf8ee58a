/*
 * End-to-end tests that log in, drive the CT work list grid or the finder as a user would
 * (selecting rows and choosing a menu item), then pump the message loop until the display, the
 * viewer, the text area or the server's XML data files show the result. Private fields are reached
 * by reflection. Each test closes the application in finally, whether it passes or not. All walks
 * the whole tree of controls.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using ZenlaDex.DataGrid;
using ZenlaDex.CycleControl;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.WorkList;
using Client.Tests.ListArea;
using Xunit;

namespace Client.Tests.ImageArea
{
    /// <summary>
    /// Tests in this collection run one at a time, because they share one login session.
    /// </summary>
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
                    // The CT work list is found by its list reference 101. Single fails if no
                    // list, or more than one, has it.
                    var ctList = (WorkListContentController)GrantedLogin.ListArea(controller).WorkLists.Single(w => w.WorkListDefinition.ListRef == 101);
                    // The view is a private field, reached by reflection because its grid is
                    // needed to select rows.
                    var view = (WorkListContentView)typeof(WorkListContentController)
                        .GetField("workListContentView", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(ctList);
                    // Selects only the first study's row and clears all others, so the menu action
                    // applies to that study alone. Rows that do not hold a PacsStudy are cleared.
                    foreach (Row row in view.grid.Rows)
                        row.Selected = row.UserData is PacsStudy && ((PacsStudy)row.UserData).GlobalStudyId.StudyUid == studies[0].GlobalStudyId.StudyUid;
                    // Added to the cycle list first (the display takes its images without showing them), then opened.
                    var cycle = GrantedLogin.ListArea(controller).WorkLists.Single(w => w.WorkListControllerType == WorkListControllerTypes.PersonalCycle);
                    view.grid.HandleMenuItemSelection(WorkListMenuItemSelections.AddToCycleList, null);
                    // PumpUntil returns false if time runs out, so the assert fails instead of the
                    // test going on without a cycle entry.
                    Assert.True(DisplayTests.PumpUntil(() => cycle.GetCurrentDataItems().Count > 0));

                    view.grid.HandleMenuItemSelection(WorkListMenuItemSelections.OpenImages, null);
                    // Its result is not checked; if it times out, the asserts below fail.
                    DisplayTests.PumpUntil(() => DisplayController.ImageViewer.GetCurrentPatient() == "P001" && DisplayController.ImageViewer.Visible);

                    var display = DisplayTests.Display(controller);
                    Assert.Equal("P001", display.CurrentPatient.ThisPatient.PatientId.PatientId);
                    Assert.Equal("P001", DisplayController.ImageViewer.GetCurrentPatient());
                    Assert.True(DisplayController.ImageViewer.Visible);
                    Assert.Contains(display.CurrentPatient.StudyList, s => s.GlobalStudyId.StudyUid == studies[0].GlobalStudyId.StudyUid);
                }
                finally
                {
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }

        /// <summary>
        /// P001 and then P004 opened with LR_OPEN_IMAGES, P004's tab closed (P001 shows again), and P004 opened again: the
        /// display shows P004's study on its screen and the text area follows it.
        /// </summary>
        [Fact]
        public void APatientWhoseTabWasClosedShowsAgainWhenOpenedAgain()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    var studies = DisplayTests.CtWorkListStudies(controller);
                    var ctList = (WorkListContentController)GrantedLogin.ListArea(controller).WorkLists.Single(w => w.WorkListDefinition.ListRef == 101);
                    var view = (WorkListContentView)typeof(WorkListContentController)
                        .GetField("workListContentView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ctList);
                    var display = DisplayTests.Display(controller);
                    // Selects the study's row alone, chooses LR_OPEN_IMAGES, and waits until the
                    // first screen shows that study. The ?. copes with an empty screen while
                    // loading.
                    System.Action<PacsStudy> openImages = study =>
                    {
                        foreach (Row row in view.grid.Rows)
                            row.Selected = row.UserData is PacsStudy && ((PacsStudy)row.UserData).GlobalStudyId.StudyUid == study.GlobalStudyId.StudyUid;
                        view.grid.HandleMenuItemSelection(WorkListMenuItemSelections.OpenImages, null);
                        DisplayTests.PumpUntil(() => display.SelectedStudyOnScreen[0]?.GlobalStudyId.StudyUid == study.GlobalStudyId.StudyUid);
                    };
                    openImages(studies[0]);
                    openImages(studies[1]);

                    // Searches every nested control for the tab of P004. Single fails if the
                    // patient has no tab or more than one.
                    var tab = All(DisplayController.DisplayViewControl).OfType<OpenItemPanel>().Single(p => p.CurrentPatient?.ThisPatient.PatientId.PatientId == "P004");
                    ((Button)typeof(OpenItemPanel).GetField("closeButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tab)).PerformClick();
                    // Waits until P001's study is back on the screen before P004 is opened again.
                    DisplayTests.PumpUntil(() => display.SelectedStudyOnScreen[0]?.GlobalStudyId.StudyUid == studies[0].GlobalStudyId.StudyUid);

                    openImages(studies[1]);
                    Assert.Equal("P004", DisplayController.ImageViewer.GetCurrentPatient());
                    Assert.Equal(studies[1].GlobalStudyId.StudyUid, display.SelectedStudyOnScreen[0]?.GlobalStudyId.StudyUid);
                    // The text area controller is a private field of the application controller.
                    var textArea = (ZenlaDex.TextArea.TextAreaController)typeof(ZenlaDex.Pacs.Application.ApplicationController)
                        .GetField("textAreaController", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(controller);
                    // The as cast gives null while the active item is not a study, so the wait
                    // simply goes on.
                    DisplayTests.PumpUntil(() => (textArea.ActiveWorkListItem as PacsStudy)?.PatientId.PatientId == "P004");
                    Assert.Equal("P004", ((PacsStudy)textArea.ActiveWorkListItem).PatientId.PatientId);
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>
        /// A1009, held only in the archive (best location 35), found in the finder and opened with LR_OPEN_IMAGES: the
        /// server retrieves it into its cache (a retrieve job of its patient; its best location fully cached).
        /// </summary>
        [Fact]
        public void AStudyHeldOnlyInTheArchiveIsRetrievedWhenOpened()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    // The finder is the first work list. IsType fails if it is not.
                    var finder = Assert.IsType<ZenlaDex.AdvancedSearch.AdvancedSearchController>(GrantedLogin.ListArea(controller).WorkLists[0]);
                    finder.SetQueryCriteria(AdvancedSearchTests.Criteria(new ZenlaDex.WorkListConstraints.QueryItemData { attributeClass = "study", attributeName = "accession_number", valueText = "A1009", attributeDataType = "STRING" }));
                    GrantedLogin.RunQuery(finder, finder.PerformSearch);
                    var grid = ((WorkListContentView)finder.WorkListContentView).Grid;
                    // Every study row the query found is selected, whatever the number.
                    foreach (Row row in grid.Rows)
                        row.Selected = row.UserData is PacsStudy;
                    grid.HandleMenuItemSelection(WorkListMenuItemSelections.OpenImages, null);

                    // Loads the named file from the login's data folder on each call, so each poll
                    // sees the server's latest writes.
                    System.Func<string, System.Xml.Linq.XDocument> data = name => System.Xml.Linq.XDocument.Load(System.IO.Path.Combine(login.DataFolder, name));
                    // Polls until the A1009 record's best location reads "4".
                    Assert.True(DisplayTests.PumpUntil(() => data("studies.xml").Root.Elements("Study")
                        .Any(s => (string)s.Attribute("study.accession_number") == "A1009" && (string)s.Attribute("study_location.best_location") == "4")));
                    // A RETRIEVE job is expected for the study's patient, named by the job's
                    // identifier.
                    Assert.Contains(data("jobs.xml").Root.Elements("Job"), j => (string)j.Attribute("type") == "RETRIEVE" && (string)j.Attribute("identifier") == "GREEN^TOM");
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>
        /// The technologist, whose role's image compression is Web, finds A1001 in the finder and opens it with
        /// LR_OPEN_IMAGES: the server prepares it for the web viewer (a send job to the client's web destination, its best
        /// location fully cached and fully web) and, told so, the display shows it.
        /// </summary>
        [Fact]
        public void AStudyOpenedWithWebCompressionIsPreparedAndShown()
        {
            using (var login = new GrantedLogin())
            {
                // Messaging is started and the technologist logged in before the main window
                // opens, so the session carries that role's preferences.
                login.StartMessaging();
                login.LogIn("technologist", "technologist");
                var controller = login.OpenMainWindow();
                try
                {
                    // Checks the precondition first, so a wrong role setup fails here rather than
                    // in the later asserts.
                    Assert.Equal(CompressionTypes.Web, UserPreferences.CompressionType);
                    var finder = Assert.IsType<ZenlaDex.AdvancedSearch.AdvancedSearchController>(GrantedLogin.ListArea(controller).WorkLists[0]);
                    finder.SetQueryCriteria(AdvancedSearchTests.Criteria(new ZenlaDex.WorkListConstraints.QueryItemData { attributeClass = "study", attributeName = "accession_number", valueText = "A1001", attributeDataType = "STRING" }));
                    GrantedLogin.RunQuery(finder, finder.PerformSearch);
                    var grid = ((WorkListContentView)finder.WorkListContentView).Grid;
                    foreach (Row row in grid.Rows)
                        row.Selected = row.UserData is PacsStudy;
                    grid.HandleMenuItemSelection(WorkListMenuItemSelections.OpenImages, null);

                    var display = DisplayTests.Display(controller);
                    // The as cast gives null until a study with that accession number is on the
                    // first screen.
                    Assert.True(DisplayTests.PumpUntil(() => display.SelectedStudyOnScreen[0]?.ColumnData["study.accession_number"] as string == "A1001"));
                    System.Func<string, System.Xml.Linq.XDocument> data = name => System.Xml.Linq.XDocument.Load(System.IO.Path.Combine(login.DataFolder, name));
                    // Read once, after the display shows the study, not polled.
                    Assert.Equal("27", (string)data("studies.xml").Root.Elements("Study").Single(s => (string)s.Attribute("study.accession_number") == "A1001").Attribute("study_location.best_location"));
                    // A SEND job is expected to the CURATOR destination for the study's patient.
                    Assert.Contains(data("jobs.xml").Root.Elements("Job"), j => (string)j.Attribute("type") == "SEND" && (string)j.Attribute("destination") == "CURATOR" && (string)j.Attribute("identifier") == "DOE^JOHN");
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>
        /// Lazily yields every descendant of parent, depth-first, with each control followed by its
        /// own descendants. Parent itself is not included.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<Control> All(Control parent)
        {
            // For a panel holding a button and a group with a label, it yields the button, the
            // group, then the label.
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }
    }
}
