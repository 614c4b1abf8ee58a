/*
 * Exercises the work list library, WorkListContentSelectorView and its model, against the server
 * data of a granted login. The first test calls the model directly and reads what its
 * workListsLoaded event reports. The other tests open the library the way a user does, through
 * OpenLibraryFromTheDisplaysMenu, wrapped in DisplayTests.OnDialog. Its handler runs while the
 * library dialog is open, reads or drives the grids, and closes the dialog. Handlers only record
 * values into locals; the assertions run after the dialog returns. Mouse input is imitated by
 * invoking the protected Control handlers OnMouseUp and OnClick through reflection.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Client.Tests.ImageArea;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.Pacs.ImageDisplay.ContextMenu;
using ZenlaDex.WorkListSelector;
using Xunit;

namespace Client.Tests.ListArea
{
    [Collection("Login session")]
    public class WorkListLibraryTests
    {
        [Fact]
        public void TheLibraryListsTheStandardWorkListsSharedWithTheUsersGroups()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    var model = new WorkListContentSelectorModel();
                    WorklistsLoadedEventArgs loaded = null;
                    // The asserts read loaded straight after each call, so the test expects the
                    // event to be raised before LoadWorkListsBySecurityIDs returns; each call
                    // overwrites loaded.
                    model.workListsLoaded += (sender, args) => loaded = args;

                    model.LoadWorkListsBySecurityIDs(new ArrayList { "radiologists" }, WorkListTypes.StandardInterpretation, false);
                    // Captions are sorted because the order of the event's lists is not part of
                    // what is asserted.
                    Assert.Equal(new[] { "CT studies", "New studies", "Reports to sign off" }, loaded.StandardWorklists.Select(w => w.WorkListCaption).OrderBy(c => c));

                    model.LoadWorkListsBySecurityIDs(new ArrayList { "cardiologists" }, WorkListTypes.StandardInterpretation, false);
                    // A group with no lists shared with it must give an empty StandardWorklists,
                    // not null, since Assert.Empty throws on null.
                    Assert.Empty(loaded.StandardWorklists);
                }
                finally
                {
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }

        [Fact]
        public void TheLibraryOpensOnTheStandardWorkListsOfTheUsersRole()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    // The library is opened from the display's image menu, so a study's images are
                    // opened in the display first.
                    DisplayTests.Open(DisplayTests.Display(controller), DisplayTests.CtWorkListStudies(controller)[0]);
                    string[] checkedGroups = null, shown = null;
                    float headerContrast = 0;
                    using (DisplayTests.OnDialog<WorkListContentSelectorView>(library =>
                    {
                        // The role tree of the directory, the user's role (and the parts of its DN) chosen; its lists shown with their role.
                        var page = (StandardWorklistTabPage)library.Controls.Find("StandardWorklistTabPage", true).Single();
                        var grid = (C1FlexGrid)page.Controls.Find("standardWorklistGrid", true).Single();
                        // Row 0 is the header, so more than one row means at least one list has
                        // been loaded into the grid.
                        DisplayTests.PumpUntil(() => grid.Rows.Count > 1);
                        // Checked walks the tree pre-order, so the checked names come out root
                        // first: example, hospital, Roles, Radiologist.
                        checkedGroups = Checked(page.FilterTree.Nodes).ToArray();
                        // Rows 1 to Count-1 are the data rows; each gives its Name and Role cells
                        // joined by a space, sorted so grid order does not matter.
                        shown = Enumerable.Range(1, grid.Rows.Count - 1).Select(r => grid[r, "Name"] + " " + grid[r, "Role"]).OrderBy(s => s).ToArray();
                        // The header row's captions stand out from its back.
                        headerContrast = System.Math.Abs(grid.Styles.Fixed.BackColor.GetBrightness() - grid.Styles.Fixed.ForeColor.GetBrightness());
                        // Closing here ends the modal loop, so OpenLibraryFromTheDisplaysMenu
                        // returns and the asserts can run.
                        library.Close();
                    }))
                        OpenLibraryFromTheDisplaysMenu();
                    Assert.Equal(new[] { "example", "hospital", "Roles", "Radiologist" }, checkedGroups);
                    Assert.Equal(new[] { "CT studies Radiologist", "New studies Radiologist", "Reports to sign off Radiologist" }, shown);
                    Assert.True(headerContrast > 0.3f);
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void TheListsTickedInTheLibraryShowInTheListAreaOnOk()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    // A study on the user's cycle list (opened in the display to cycle, as Add to cycle list opens it).
                    PacsStudy study = DisplayTests.CtWorkListStudies(controller)[0];
                    // Single requires exactly one personal cycle list in the list area; the same
                    // instance is compared after the library's OK.
                    var cycle = GrantedLogin.ListArea(controller).WorkLists.Single(w => w.WorkListControllerType == WorkListControllerTypes.PersonalCycle);
                    var display = DisplayTests.Display(controller);
                    // Initialize is called only when the display is not initialized yet, and the
                    // assert fails if it returns false.
                    Assert.True(display.IsInitialized || display.Initialize());
                    // With the open action set to CycleList, AddItems is expected to put the study
                    // on the cycle list, which the wait below checks.
                    study.WorkListItemOpenAction = WorkListItemOpenActions.CycleList;
                    display.AddItems(new List<PacsStudy> { study });
                    Assert.True(DisplayTests.PumpUntil(() => cycle.GetCurrentDataItems().Count > 0));
                    // Its images opened in the display, where the library is opened from.
                    DisplayTests.Open(display, study);

                    // Set only by the ErrorDialog handler, so it stays false unless an error
                    // dialog appears while the library is open.
                    bool failed = false;
                    using (DisplayTests.OnDialog<WorkListContentSelectorView>(library =>
                    {
                        // The user ticks the Active box of each list shown and presses OK.
                        var grid = (C1FlexGrid)library.Controls.Find("standardWorklistGrid", true).Single();
                        DisplayTests.PumpUntil(() => grid.Rows.Count > 1);
                        // From row 1 on, a left mouse-up 2 pixels inside column 1 of each data row
                        // stands in for a click on that row's Active box.
                        for (int row = 1; row < grid.Rows.Count; row++)
                        {
                            var cell = grid.GetCellRect(row, 1, false);
                            typeof(Control).GetMethod("OnMouseUp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                                .Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Left, 1, cell.X + 2, cell.Y + 2, 0) });
                        }
                        ((Button)library.Controls.Find("okButton", true).Single()).PerformClick();
                    }))
                    // An exception (as of a paint) shows the client's error dialog; it is closed and counted.
                    using (DisplayTests.OnDialog<ErrorDialog>(error => { failed = true; error.Close(); }))
                        OpenLibraryFromTheDisplaysMenu();
                    // Both OnDialog handlers are active while the library is open, so an error
                    // dialog shown after OK is caught by this check too.
                    Assert.False(failed);
                    // ListRef values of the non-cycle lists, with values at or below zero dropped
                    // and the rest sorted: the three lists ticked.
                    Assert.Equal(new long[] { 101, 102, 103 }, GrantedLogin.ListArea(controller).WorkLists.Where(w => w.WorkListControllerType != WorkListControllerTypes.PersonalCycle).Select(w => w.WorkListDefinition.ListRef).Where(r => r > 0).OrderBy(r => r));
                    // The cycle list is kept with its study, shown last.
                    Assert.Same(cycle, GrantedLogin.ListArea(controller).WorkLists.Last());
                    // The cycle list still holds exactly the one study added above, compared by
                    // study UID.
                    Assert.Equal(new[] { study.GlobalStudyId.StudyUid }, cycle.GetCurrentDataItems().Cast<PacsStudy>().Select(s => s.GlobalStudyId.StudyUid));

                    // The choice is kept for the next login on the server: closed, the main window opened again shows the lists.
                    GrantedLogin.Close(controller);
                    // The reopened window rebuilds its lists from the server, so the same three
                    // ListRefs must appear again.
                    controller = login.OpenMainWindow();
                    Assert.Equal(new long[] { 101, 102, 103 }, GrantedLogin.ListArea(controller).WorkLists.Where(w => w.WorkListControllerType != WorkListControllerTypes.PersonalCycle).Select(w => w.WorkListDefinition.ListRef).Where(r => r > 0).OrderBy(r => r));
                }
                finally
                {
                    // The choice is also held in the shared configuration, and is cleared so later
                    // tests in the collection do not load these lists.
                    ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.StandardWorkListsToLoad.Clear();
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void TheUsersOwnListIsExportedAndDeletedFromThePersonalTab()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                string file = System.IO.Path.Combine(login.DataFolder, "mine.xml");
                // The file dialog (Mono's own) saves to the file; the delete question is answered LR_YES, messages closed.
                var timer = new Timer { Interval = 200 };
                // The library itself is skipped because OnDialog handles it. For other modal
                // forms, a Save dialog gets the path and is pressed, a form with an LR_YES button
                // is confirmed, and anything else is closed.
                timer.Tick += delegate
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && !(f is WorkListContentSelectorView)).ToList())
                    {
                        var buttons = CreateWorkListTests.All<Button>(f).ToList();
                        Button save = buttons.FirstOrDefault(b => b.Text == "Save"), yes = buttons.FirstOrDefault(b => b.Text == "LR_YES");
                        if (save != null)
                            CreateWorkListTests.All<ComboBox>(f).Last(c => c.GetType() == typeof(ComboBox)).Text = file;
                        // When a form has both buttons, Save takes precedence over LR_YES through
                        // the ?? order.
                        if ((save ?? yes) != null)
                            (save ?? yes).PerformClick();
                        else
                            f.Close();
                    }
                };
                try
                {
                    DisplayTests.Open(DisplayTests.Display(controller), DisplayTests.CtWorkListStudies(controller)[0]);
                    string[] left = null;
                    // Started before the library opens, so it is already ticking when the export's
                    // file dialog and the delete question appear.
                    timer.Start();
                    using (DisplayTests.OnDialog<WorkListContentSelectorView>(library =>
                    {
                        // The personal tab (the user may keep lists of his own) lists "My MR studies": exported, then deleted.
                        var page = library.Controls.Find("UserWorklistTabPage", true).Single();
                        var grid = (C1FlexGrid)page.Controls.Find("userWorklistGrid", true).Single();
                        // Reads the Name cells of the data rows afresh on each call, so the waits
                        // below see the grid as it changes.
                        System.Func<string[]> names = () => Enumerable.Range(1, grid.Rows.Count - 1).Select(r => (string)grid[r, "Name"]).ToArray();
                        DisplayTests.PumpUntil(() => names().Contains("My MR studies"));
                        // Adding 1 turns an index into names, whose data rows start at 0, into a
                        // grid row, where row 0 is the header.
                        grid.Rows[System.Array.IndexOf(names(), "My MR studies") + 1].Selected = true;
                        // Export comes first because the row is gone once the delete completes.
                        foreach (string item in new[] { "LR_EXPORT...", "LR_DELETE" })
                        {
                            // The row clicked: its menu is built for it.
                            typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(grid, new object[] { System.EventArgs.Empty });
                            grid.ContextMenu.MenuItems.Cast<MenuItem>().Single(m => m.Text == item).PerformClick();
                        }
                        // The delete is confirmed through the timer's LR_YES click; the wait ends
                        // once the row has left the grid.
                        DisplayTests.PumpUntil(() => !names().Contains("My MR studies"));
                        left = names();
                        library.Close();
                    }))
                        OpenLibraryFromTheDisplaysMenu();
                    Assert.Contains("My MR studies", System.IO.File.ReadAllText(file));
                    Assert.DoesNotContain("My MR studies", left);
                    // ListRef 104, the list deleted, no longer appears in the server's data file.
                    Assert.DoesNotContain("<ListRef>104</ListRef>", System.IO.File.ReadAllText(System.IO.Path.Combine(login.DataFolder, "worklists.xml")));
                }
                finally
                {
                    timer.Dispose();
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>
        /// Opens the library as a user does: a right click on the image the display shows, then LR_ADD_TO_WORKLIST in its menu.
        /// </summary>
        private static void OpenLibraryFromTheDisplaysMenu()
        {
            // A right-button mouse-up at (10, 10) on the image viewer opens the display's menu
            // form.
            typeof(Control).GetMethod("OnMouseUp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(DisplayController.ImageViewer, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 10, 10, 0) });
            // Single requires exactly one visible DisplayMenuForm; a second visible one or none
            // fails the test.
            var menu = Application.OpenForms.OfType<DisplayMenuForm>().Single(f => f.Visible);
            // The item is shown to a user who may add studies to scheduled lists (the shipped data grants it).
            Assert.True(menu.WorklistStripAvailable);
            ((ToolStrip)menu.Controls["worklistStrip"]).Items["worklistMenuItem"].PerformClick();
        }

        /// <summary>
        /// A pre-order walk: a checked node's text comes before its children's, and checked
        /// children of unchecked nodes are still yielded.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<string> Checked(Crownwood.DotNetMagic.Controls.NodeCollection nodes)
        {
            foreach (Crownwood.DotNetMagic.Controls.Node node in nodes)
            {
                if (node.Checked)
                    yield return node.Text;
                foreach (string child in Checked(node.Nodes))
                    yield return child;
            }
        }
    }
}
