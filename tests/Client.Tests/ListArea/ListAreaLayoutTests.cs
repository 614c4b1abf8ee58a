/*
 * Tests of the main window's list area, each run inside a granted login session. LoadLists loads
 * two lists from the library, rebuilds the area on the calling thread and queries both lists; the
 * tests then check the drawer and expander geometry and the grid's right-click menu. RightClick
 * raises a right mouse-up on a row, which blocks in the menu's modal loop. Meanwhile a background
 * thread keeps queueing work onto the UI thread, which reads the menu's items, deactivates it so
 * the mouse-up returns, and may click one item. Each test opens the main window and closes it in
 * finally.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Client.Tests.ImageArea;
using ZenlaDex.AtAGlance;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Services;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Application;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.WorkList;
using Xunit;

namespace Client.Tests.ListArea
{
    /// <summary>
    /// The list area of the main window: the at-a-glance drawer above the work lists' expanders, the one expanded, the
    /// grid's right-click menu.
    /// </summary>
    [Collection("Login session")]
    public class ListAreaLayoutTests
    {
        /// <summary>The CT and New studies lists chosen in the library (as the main controller loads them), queried.</summary>
        internal static List<WorkListContentController> LoadLists(ApplicationController controller)
        {
            // Taken before the load so that the same area object is rebuilt and filtered below.
            var listArea = GrantedLogin.ListArea(controller);
            // The shared configuration's set of standard lists is emptied before the load and
            // again after the rebuild, so entries from it do not outlast this call.
            ApplicationConfiguration.Current.StandardWorkListsToLoad.Clear();
            // The two identifiers requested here are matched afterwards by ListRef 101 and 102.
            new WorkListLoader(new WorklistMetaDataService(), PriorityGroupingRulesModel.Instance, LoginSessionStore.Instance)
                .LoadWorkListDetails(new List<string> { "1.2.826.0.1.3680043.2.9.101", "1.2.826.0.1.3680043.2.9.102" });
            // SameThread makes the rebuild finish before the next line filters WorkLists, so
            // nothing has to be awaited.
            listArea.RebuildWorklists(RebuildWorklistsOption.SameThread);
            ApplicationConfiguration.Current.StandardWorkListsToLoad.Clear();
            // The result keeps the order of listArea.WorkLists, and callers take index 1 as the
            // New studies list, so that order matters.
            var lists = listArea.WorkLists.Where(w => w.WorkListDefinition.ListRef == 101 || w.WorkListDefinition.ListRef == 102).Cast<WorkListContentController>().ToList();
            // Each list is queried through RunQuery, which is given the list's own DoQuery call
            // with its current definition.
            foreach (var list in lists)
                GrantedLogin.RunQuery(list, () => list.DoQuery(list.WorkListDefinition));
            return lists;
        }

        [Fact]
        public void TheWorkListsLieUnderTheClosedDrawerAndACaptionClickExpandsItsList()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    // The panel is read from the concrete ApplicationView; Single requires exactly
                    // one drawer in it.
                    var panel = ((ApplicationView)controller.MainWindow).ListAreaPanel;
                    var drawer = panel.Controls.OfType<AtAGlanceView>().Single();
                    // New messages open the drawer over the whole list area; the user closes it.
                    Assert.Equal(panel.ClientSize.Height, drawer.Height);
                    ((Button)drawer.Controls.Find("drawerButton", false).Single()).PerformClick();
                    // The lists are loaded only after the drawer is closed, so the layout below is
                    // measured with the drawer reduced to its strip.
                    var lists = LoadLists(controller);
                    var listArea = GrantedLogin.ListArea(controller);
                    // Pending layout messages are pumped before any geometry is read.
                    Application.DoEvents();

                    // The finder, expanded, starts at the drawer's strip, its toolbar below its caption; every list shows.
                    var finder = listArea.WorkLists[0];
                    // The finder is the first work list and is the one expanded after the rebuild.
                    Assert.Same(finder, listArea.ExpandedWorkList);
                    Assert.Equal(drawer.Bottom, finder.XpanderWorklist.Top);
                    // Every Fill-docked child of the finder's expander must start at or below the
                    // caption, so that the caption stays uncovered.
                    Assert.All(finder.XpanderWorklist.Controls.Cast<Control>().Where(c => c.Dock == DockStyle.Fill), c => Assert.True(c.Top >= finder.XpanderWorklist.CaptionHeight));
                    Assert.All(listArea.WorkLists, w => Assert.True(w.XpanderWorklist.Visible));

                    // A click on the New studies list's caption expands it: its grid fills what the others' captions leave.
                    lists[1].XpanderWorklist.Expand();
                    // The expansion's layout is pumped before the heights are compared.
                    Application.DoEvents();
                    Assert.Same(lists[1], listArea.ExpandedWorkList);
                    // The collapsed finder shrinks to exactly its caption height.
                    Assert.Equal(finder.XpanderWorklist.CaptionHeight, finder.XpanderWorklist.Height);
                    int captions = listArea.WorkLists.Where(w => w != lists[1]).Sum(w => w.XpanderWorklist.Height);
                    // The expanded list takes the panel height minus the drawer and the other
                    // captions; with a panel of 800, a drawer strip of 30 and three captions of
                    // 25, it gets 800 - 30 - 75 = 695.
                    Assert.Equal(panel.ClientSize.Height - drawer.Height - captions, lists[1].XpanderWorklist.Height);
                    // The grid spans the expander's full client width.
                    Assert.Equal(lists[1].XpanderWorklist.ClientSize.Width, ((WorkListContentView)lists[1].WorkListContentView).Grid.Width);
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>
        /// The user selects the study's row and right-clicks it: the texts of the menu shown (read from the menu tracker of
        /// Mono's WinForms as it shows), then the item chosen (by its string key) or none.
        /// </summary>
        private static List<string> RightClick(WorkListContentView view, string accession, string choose = null)
        {
            var grid = view.Grid;
            // Only the non-fixed rows are searched. Each row's UserData must be a PacsStudy, and
            // Single throws if the accession number is absent or appears twice.
            int row = Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed).Single(r => (string)((PacsStudy)grid.Rows[r].UserData).ColumnData["study.accession_number"] == accession);
            // The cursor is placed on the row and only that row is marked selected, so the menu is
            // built for that one study.
            grid.Select(row, grid.Cols.Fixed);
            foreach (C1.Win.C1FlexGrid.Row other in grid.Rows)
                other.Selected = other == grid.Rows[row];
            // The point used below lies 2 pixels inside the row's first non-fixed cell, so the
            // mouse-up lands in that row.
            var cell = grid.GetCellRect(row, grid.Cols.Fixed, false);
            var shown = new List<string>();
            // The menu's own loop runs no timers: it is read from another thread, through the grid's message queue.
            bool done = false;
            var reader = new System.Threading.Thread(() =>
            {
                while (!done)
                {
                    // The thread polls every 200 ms until a callback has found the menu or
                    // OnMouseUp has returned.
                    System.Threading.Thread.Sleep(200);
                    // BeginInvoke queues the read onto the UI thread, where the menu's modal loop
                    // pumps it.
                    grid.BeginInvoke(new System.Action(() =>
                    {
                        // The top-level form's non-public ActiveTracker is read through
                        // reflection; it is null until the menu is showing.
                        object tracker = typeof(Control).GetProperty("ActiveTracker", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(grid.TopLevelControl);
                        if (tracker == null || done)
                            return;
                        done = true;
                        // The texts are captured from TopMenu before Deactivate, while the items
                        // are still those of the shown menu.
                        var menu = (Menu)tracker.GetType().GetField("TopMenu", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tracker);
                        shown.AddRange(menu.MenuItems.Cast<MenuItem>().Select(m => m.Text));
                        // Deactivate ends the menu's modal loop, so the blocked OnMouseUp call
                        // below can return.
                        tracker.GetType().GetMethod("Deactivate", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tracker, null);
                        // With choose null nothing matches, so no item is clicked; otherwise the
                        // first item whose text equals the localized key is clicked after the menu
                        // is closed.
                        MenuItem item = menu.MenuItems.Cast<MenuItem>().FirstOrDefault(m => choose != null && m.Text == LR.GetString(choose));
                        if (item != null)
                            item.PerformClick();
                    }));
                }
            }) { IsBackground = true };
            reader.Start();
            // The protected OnMouseUp is invoked through reflection with the right button; the
            // call blocks while the menu is shown.
            typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Right, 1, cell.X + 2, cell.Y + 2, 0) });
            // Set once the mouse-up returns, so the polling thread ends even when no menu
            // appeared; in that case the result is empty.
            done = true;
            return shown;
        }

        [Fact]
        public void ARightClickOnARowShowsTheGridsMenuWhichOpensTheTextOfAVerifiedStudy()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    // Index 1 of LoadLists is the New studies list.
                    var newStudies = LoadLists(controller)[1];
                    var view = (WorkListContentView)newStudies.WorkListContentView;
                    // A1001 is verified: its menu offers Open text; A1004 is not.
                    Assert.Contains(LR.GetString("LR_OPEN_TEXT"), RightClick(view, "A1001"));
                    // A second right-click on another row builds and reads a fresh menu.
                    Assert.DoesNotContain(LR.GetString("LR_OPEN_TEXT"), RightClick(view, "A1004"));
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void AddToCycleListFromARowsMenuPutsTheStudyOnThePersonalCycleList()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    var newStudies = LoadLists(controller)[1];
                    // The cycle list is found by its controller type; Single requires the area to
                    // hold exactly one.
                    var cycle = (WorkListContentController)GrantedLogin.ListArea(controller).WorkLists.Single(w => w.WorkListControllerType == WorkListControllerTypes.PersonalCycle);
                    // The menu's Add to cycle list item is chosen by its string key for row A1001.
                    RightClick((WorkListContentView)newStudies.WorkListContentView, "A1001", "LR_ADD_TO_CYCLE_LIST");
                    // The addition is not immediate, so messages are pumped until the cycle list
                    // holds a study.
                    Assert.True(DisplayTests.PumpUntil(() => cycle.GetCurrentDataItems().Count > 0));
                    // The cycle list holds exactly one study, identified by its study UID.
                    Assert.Equal(new[] { "1.2.826.0.1.3680043.2.1.1" }, cycle.GetCurrentDataItems().Cast<PacsStudy>().Select(s => s.GlobalStudyId.StudyUid));
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }
    }
}
