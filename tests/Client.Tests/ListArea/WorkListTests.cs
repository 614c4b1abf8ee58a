/*
 * Checks how work lists chosen for loading are built, queried and shown in the list area. Also
 * holds AddColumn, which the export tests use to add a column through the grid's column selector.
 * The query tests clear the four lists of lists to load in ApplicationConfiguration.Current. They
 * then have WorkListLoader load one list's details by its id, rebuild the list area on the same
 * thread, run that list's query through GrantedLogin.RunQuery and read the grid. The lists to load
 * are cleared again afterwards so later tests in the collection start from none.
 */
using System.Collections.Generic;
using System.Linq;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Services;
using ZenlaDex.Pacs.Application;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.WorkList;
using Xunit;

namespace Client.Tests.ListArea
{
    [Collection("Login session")]
    public class WorkListTests
    {
        /// <summary>
        /// Called before loading, so nothing left by an earlier test is rebuilt, and again in
        /// finally, so nothing is left for the next test.
        /// </summary>
        private static void ClearListsToLoad()
        {
            ApplicationConfiguration.Current.StandardWorkListsToLoad.Clear();
            ApplicationConfiguration.Current.UserWorkListsToLoad.Clear();
            ApplicationConfiguration.Current.SelectedScheduledWorkListsToLoad.Clear();
            ApplicationConfiguration.Current.LocalCacheWorkListsToLoad.Clear();
        }

        [Fact]
        public void AChosenWorkListRunsItsQueryAndShowsExactlyTheMatchingStudies()
        {
            // Without the at-a-glance drawer, which opens over the whole list area on new messages.
            using (var login = new GrantedLogin("ZENLADEX.PACS_CLIENT.AT_A_GLANCE.SHOW"))
            {
                var controller = login.OpenMainWindow();
                var listArea = GrantedLogin.ListArea(controller);
                try
                {
                    // What the main controller does when the user picks work lists in the work list library.
                    ClearListsToLoad();
                    // Only this one id is passed; the rebuild that follows is expected to produce
                    // the list with ListRef 101.
                    new WorkListLoader(new WorklistMetaDataService(), PriorityGroupingRulesModel.Instance, LoginSessionStore.Instance)
                        .LoadWorkListDetails(new List<string> { "1.2.826.0.1.3680043.2.9.101" });
                    // SameThread makes the rebuild finish before the next line reads WorkLists.
                    listArea.RebuildWorklists(RebuildWorklistsOption.SameThread);

                    // IsType requires exactly StandardInterpretationWorkList, not a subclass, and
                    // returns the list typed as such.
                    var ctList = Assert.IsType<StandardInterpretationWorkList>(listArea.WorkLists.Single(w => w.WorkListDefinition.ListRef == 101));
                    GrantedLogin.RunQuery(ctList, () => ctList.DoQuery(ctList.WorkListDefinition));

                    // Accession numbers are sorted before joining, so the assertion does not
                    // depend on row order.
                    var found = ctList.GetCurrentDataItems().Cast<PacsStudy>().Select(s => (string)s.ColumnData["study.accession_number"]).OrderBy(a => a);
                    Assert.Equal("A1001 A1005", string.Join(" ", found));
                    // Expanded by its caption and painted, each row's view button says what a click on it does for its study.
                    ctList.XpanderWorklist.Expand();
                    var grid = ((WorkListContentView)ctList.WorkListContentView).Grid;
                    // Refresh invalidates the grid and Update paints it at once, so the View cells
                    // are read after a paint.
                    grid.Refresh();
                    grid.Update();
                    // Rows.Fixed is the count of header rows, so the range covers only data rows.
                    Assert.All(Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed), row => Assert.NotEqual(ViewState.Blank, grid[row, "View"]));
                    // Each row shows its study's status (texts are their resource keys here): A1001 new, A1005 dictated.
                    Assert.Equal(new[] { "LR_DICTATED", "LR_NEW" }, Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed)
                        .Select(row => grid.GetDataDisplay(row, grid.GetColIndex("study.status"))).OrderBy(s => s));
                }
                finally
                {
                    ClearListsToLoad();
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }

        [Fact]
        public void TheNewStudiesListShowsEachStudysBestLocation()
        {
            using (var login = new GrantedLogin("ZENLADEX.PACS_CLIENT.AT_A_GLANCE.SHOW"))
            {
                var controller = login.OpenMainWindow();
                var listArea = GrantedLogin.ListArea(controller);
                try
                {
                    ClearListsToLoad();
                    new WorkListLoader(new WorklistMetaDataService(), PriorityGroupingRulesModel.Instance, LoginSessionStore.Instance)
                        .LoadWorkListDetails(new List<string> { "1.2.826.0.1.3680043.2.9.102" });
                    listArea.RebuildWorklists(RebuildWorklistsOption.SameThread);
                    // A plain cast rather than IsType, so a subclass of WorkListContentController
                    // is accepted.
                    var newList = (WorkListContentController)listArea.WorkLists.Single(w => w.WorkListDefinition.ListRef == 102);
                    GrantedLogin.RunQuery(newList, () => newList.DoQuery(newList.WorkListDefinition));

                    // The LR_BEST_LOCATION column reads where each study is: A1001 and A1004 stored, A1008 fully cached.
                    var grid = ((WorkListContentView)newList.WorkListContentView).Grid;
                    Assert.Equal(new[] { "A1001 Stored", "A1004 Stored", "A1008 FullyCached" }, Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed)
                        .Select(row => grid[row, "study.accession_number"] + " " + grid[row, "study_location.best_location"]).OrderBy(s => s));
                }
                finally
                {
                    ClearListsToLoad();
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }

        /// <summary>The column of the column selector dragged onto the grid's header: the list loads again with it.</summary>
        internal static void AddColumn(WorkListContentView view, WorkListContentController list, string attributeName)
        {
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            ((System.Delegate)typeof(ZenlaDex.DataGrid.WrappedDataGrid).GetField("LaunchColumnSelectorEvent", flags).GetValue(view.grid)).DynamicInvoke(view.grid);
            var selector = (C1.Win.C1FlexGrid.C1FlexGrid)view.GetContainer("ColumnSelector").Controls.Find("PacsColumnGrid", true).Single();
            // Single requires exactly one selector row whose UserData is a ColumnStruct with this
            // attributeName.
            var column = selector.Rows.Cast<C1.Win.C1FlexGrid.Row>().Select(r => r.UserData).OfType<ZenlaDex.ColumnSelector.ColumnStruct>().Single(c => c.attributeName == attributeName);
            // The DataObject wraps the ColumnStruct as a drag from the selector would carry it.
            var drop = new System.Windows.Forms.DragEventArgs(new System.Windows.Forms.DataObject(column), 0, 0, 0, System.Windows.Forms.DragDropEffects.All, System.Windows.Forms.DragDropEffects.All);
            // Run under RunQuery because the list loads again once DropColumn adds the column at
            // position 3.
            GrantedLogin.RunQuery(list, () => typeof(ZenlaDex.DataGrid.WrappedDataGrid).GetMethod("DropColumn", flags).Invoke(view.grid, new object[] { drop, 3 }));
        }

        [Fact]
        public void AWorkListGivenThePatientAgeColumnShowsEachPatientsAgeAtTheStudy()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    WorkListContentController ctList;
                    var view = StudyOperationsTests.SelectA1005(controller, out ctList);
                    AddColumn(view, ctList, "age_at_study");

                    // The days from birth to study, as the program words them: A1001 24339 (3477 weeks), A1005 13176.
                    var grid = view.grid;
                    // Cells are read under the name study_location_view.age_at_study, the column
                    // AddColumn added, and sorted by accession number.
                    Assert.Equal(new[] { "A1001 3477 LR_WEEKS", "A1005 13176 LR_DAYS" }, Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed)
                        .Select(row => grid[row, "study.accession_number"] + " " + grid[row, "study_location_view.age_at_study"]).OrderBy(s => s));
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>A DICOM age in weeks (006W) is worded in weeks, as one in days, months or years is.</summary>
        [Fact]
        public void ADicomAgeInWeeksIsWordedInWeeks()
        {
            // The age 006W is shown as its number without leading zeros, followed by the week
            // unit's resource key.
            Assert.Equal("6 LR_WEEKS", Utilities.FormatData(DataTypes.DicomAge, "patient.patient_age", "006W"));
        }
    }
}
