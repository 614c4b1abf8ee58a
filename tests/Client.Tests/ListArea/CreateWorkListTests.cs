/*
 * Walks the work list library's create and edit dialogs and its priority grouping rules editor end
 * to end in a running client, then checks what lands in worklists.xml in the login's data folder,
 * what the rules model reads back and what the list area shows. A modal dialog is driven by a
 * timer that is armed before the call that opens it. Each timer polls the open forms, runs its
 * action once on the first visible match and closes that form if it is still open; its using block
 * disposes it. Values seen inside a dialog are copied into locals and asserted only after the
 * dialogs have closed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml.Serialization;
using Client.Tests.ImageArea;
using ZenlaDex.CreateWorklists;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Services;
using ZenlaDex.Pacs.Application;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.WorkList;
using ZenlaDex.WorkListConstraints;
using ZenlaDex.WorkListSelector;
using Xunit;

namespace Client.Tests.ListArea
{
    /// <summary>
    /// xUnit runs the tests of this collection one at a time, never in parallel.
    /// </summary>
    [Collection("Login session")]
    public class CreateWorkListTests
    {
        [Fact]
        public void ASavedNewWorkListShowsTheStudiesOfItsCriteria()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                var listArea = GrantedLogin.ListArea(controller);
                try
                {
                    // The criteria are the XML text of a QueryContentData holding one query with
                    // one item, modality MR typed as STRING; that text goes into the row's
                    // Criteria.
                    var criteria = new StringWriter();
                    new XmlSerializer(typeof(QueryContentData)).Serialize(criteria, new QueryContentData
                    {
                        queryData = new[] { new QueryData { queryItemData = new[] { new QueryItemData { attributeClass = "study", attributeName = "modality", valueText = "MR", attributeDataType = "STRING" } } } }
                    });
                    var newList = new WorkListMetaDataData();
                    // NewRow only builds the row; adding it to the table is what SaveWorklist then
                    // receives.
                    newList.WorkListMetaData.AddWorkListMetaDataRow(NewRow(newList, "MR studies", criteria.ToString()));

                    // listRef starts at 0 and is passed by ref; SaveWorklist writes the new list's
                    // ref into it, and the steps below use that ref to load and find the list.
                    long listRef = 0;
                    Assert.True(new CreateWorklistsModel(new WorklistMetaDataService()).SaveWorklist(newList, "radiologists", ref listRef));
                    Assert.True(listRef > 102);

                    // The new list, chosen in the work list library, runs its query.
                    ApplicationConfiguration.Current.StandardWorkListsToLoad.Clear();
                    ApplicationConfiguration.Current.UserWorkListsToLoad.Clear();
                    // Both load lists are emptied first, so only the identifier given here is
                    // loaded; that identifier is the fixed prefix with the new ref appended.
                    new WorkListLoader(new WorklistMetaDataService(), PriorityGroupingRulesModel.Instance, LoginSessionStore.Instance)
                        .LoadWorkListDetails(new List<string> { "1.2.826.0.1.3680043.2.9." + listRef });
                    // SameThread rebuilds before returning, so WorkLists already holds the new
                    // list when Single looks for it.
                    listArea.RebuildWorklists(RebuildWorklistsOption.SameThread);
                    var mrList = (WorkListContentController)listArea.WorkLists.Single(w => w.WorkListDefinition.ListRef == listRef);
                    // The query runs through RunQuery with the list before its items are read.
                    GrantedLogin.RunQuery(mrList, () => mrList.DoQuery(mrList.WorkListDefinition));

                    // The new list has no columns of its own: its rows carry the studies' ids (the MR study is study 3).
                    Assert.Equal(new[] { 3L }, mrList.GetCurrentDataItems().Cast<PacsStudy>().Select(s => s.GlobalStudyId.StudyRef));
                }
                finally
                {
                    // These lists live on the shared ApplicationConfiguration.Current, so they are
                    // cleared again here, pass or fail.
                    ApplicationConfiguration.Current.StandardWorkListsToLoad.Clear();
                    ApplicationConfiguration.Current.UserWorkListsToLoad.Clear();
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }

        [Fact]
        public void ANewWorkListMadeInTheLibraryIsKeptByTheServerWithItsCriteriaAndGroup()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    // listed is filled inside the library's callback and asserted only after that
                    // callback has finished.
                    string[] listed = null;
                    // Both callbacks are armed before HandleEvent shows the library. The library's
                    // callback clicks LR_NEW, and the create dialog that click opens is served by
                    // this first timer.
                    using (OnForm("CreateWorklistsViewDialog", dialog =>
                    {
                        // Named, a criterion added from the list of criteria and given a value, the user's role chosen: OK.
                        Find<TextBox>(dialog, "nameText").Text = "MR studies";
                        AddCriterion(dialog, "LR_MODALITY", "MR");
                        // Node searches the group tree depth-first; a missing node gives null, and
                        // setting Checked on it then throws.
                        Node(All<ZenlaDex.Framework.GroupTree>(dialog).Single().Nodes, "Radiologist").Checked = true;
                        Find<Button>(dialog, "okButton").PerformClick();
                    }))
                    using (DisplayTests.OnDialog<WorkListContentSelectorView>(library =>
                    {
                        var page = (StandardWorklistTabPage)library.Controls.Find("StandardWorklistTabPage", true).Single();
                        page.Controls.OfType<Button>().Single(b => b.Text == "LR_NEW").PerformClick();
                        var grid = Find<C1.Win.C1FlexGrid.C1FlexGrid>(page, "standardWorklistGrid");
                        // Row 0 is the header, so more than four rows means at least four lists,
                        // the saved one among them.
                        DisplayTests.PumpUntil(() => grid.Rows.Count > 4);
                        // The names are read from row 1 on and sorted, so the assert doesn't
                        // depend on the grid's order.
                        listed = Enumerable.Range(1, grid.Rows.Count - 1).Select(r => (string)grid[r, "Name"]).OrderBy(n => n).ToArray();
                        library.Close();
                    }))
                        controller.HandleEvent(new ShowWorkListsDialogEvent());

                    Assert.Equal(new[] { "CT studies", "MR studies", "New studies", "Reports to sign off" }, listed);
                    XNamespace ns = "http://www.tempuri.org/WorkListMetaDataData.xsd";
                    // The file is read only after the library has closed.
                    XElement lists = XDocument.Load(Path.Combine(login.DataFolder, "worklists.xml")).Root;
                    XElement saved = lists.Elements(ns + "WorkListMetaData").Single(w => (string)w.Element(ns + "Caption") == "MR studies");
                    // ListType is stored as a number, so the enum is compared as an int.
                    Assert.Equal((int)ZenlaDex.Clinical.Data.WorkListTypes.StandardInterpretation, (int)saved.Element(ns + "ListType"));
                    Assert.Contains("<valueText>MR</valueText>", (string)saved.Element(ns + "Criteria"));
                    // The list's group row is matched by comparing the two ListRef elements as
                    // text.
                    Assert.Equal("radiologists", (string)lists.Elements(ns + "ListGroup").Single(g => (string)g.Element(ns + "ListRef") == (string)saved.Element(ns + "ListRef")).Element(ns + "GroupSecurityID"));
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void ANewWorkListMadeActiveInTheLibraryOpensInTheListAreaWithItsColumns()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    using (OnForm("CreateWorklistsViewDialog", dialog =>
                    {
                        Find<TextBox>(dialog, "nameText").Text = "CT reads";
                        AddCriterion(dialog, "LR_MODALITY", "CT");
                        Node(All<ZenlaDex.Framework.GroupTree>(dialog).Single().Nodes, "Radiologist").Checked = true;
                        Find<Button>(dialog, "okButton").PerformClick();
                    }))
                    using (DisplayTests.OnDialog<WorkListContentSelectorView>(library =>
                    {
                        // LR_NEW, the new list's Active box ticked, OK.
                        var page = (StandardWorklistTabPage)library.Controls.Find("StandardWorklistTabPage", true).Single();
                        page.Controls.OfType<Button>().Single(b => b.Text == "LR_NEW").PerformClick();
                        var grid = Find<C1.Win.C1FlexGrid.C1FlexGrid>(page, "standardWorklistGrid");
                        DisplayTests.PumpUntil(() => grid.Rows.Count > 4);
                        // GetCellRect gives the rectangle of the new list's row in column 1, where
                        // the Active box is.
                        var cell = grid.GetCellRect(Enumerable.Range(1, grid.Rows.Count - 1).Single(r => (string)grid[r, "Name"] == "CT reads"), 1, false);
                        // The mouse-up is raised through reflection at a point 2 pixels inside the
                        // cell's top-left corner, which ticks that row's box before OK.
                        typeof(Control).GetMethod("OnMouseUp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                            .Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Left, 1, cell.X + 2, cell.Y + 2, 0) });
                        Find<Button>(library, "okButton").PerformClick();
                    }))
                        controller.HandleEvent(new ShowWorkListsDialogEvent());

                    // In the list area: its rows (the CT studies) under its column headers.
                    var list = (WorkListContentController)GrantedLogin.ListArea(controller).WorkLists.Single(w => w.WorkListDefinition.WorkListCaption == "CT reads");
                    GrantedLogin.RunQuery(list, () => list.DoQuery(list.WorkListDefinition));
                    Assert.NotEmpty(list.GetCurrentDataItems());
                    // OfType keeps only WorkListDataColumn entries, whose captions are compared as
                    // the LR_ keys shown.
                    Assert.Contains("LR_PATIENT_NAME", list.WorkListDefinition.WorkListColumns.OfType<ZenlaDex.Client.Core.Data.WorkListDataColumn>().Select(c => c.Caption));
                }
                finally
                {
                    // The list made active was added to the shared StandardWorkListsToLoad, so
                    // that list is cleared for the tests that follow.
                    ApplicationConfiguration.Current.StandardWorkListsToLoad.Clear();
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void ANewSignOffListOfAPhysicianOfTheRisIsKeptListedInTheLibraryAndOpensInTheListArea()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    // These locals carry what the dialogs showed out of the callbacks, for the
                    // asserts that come after.
                    string[] physicians = null, listed = null, headers = null, found = null;
                    bool drawn = false;
                    using (OnForm("CreateWorklistsViewDialog", dialog =>
                    {
                        // The sign-off kind (the RIS's work list service is there), its physicians tab: Berg chosen, the role: OK.
                        Find<TextBox>(dialog, "nameText").Text = "Berg sign-off";
                        var group = Find<ComboBox>(dialog, "groupCombo");
                        // The kind is chosen by its item's text; Single throws if the combo
                        // doesn't offer it.
                        group.SelectedItem = group.Items.Cast<object>().Single(i => i.ToString() == "LR_SIGNATURE_WORKLISTS");
                        // The dialog's own result grid shows the kind's columns.
                        var results = All<ZenlaDex.DataGrid.WrappedDataGrid>(dialog).First();
                        headers = Enumerable.Range(0, results.Cols.Count).Select(c => results.Cols[c].Caption).ToArray();
                        // Redraw is read while the dialog is still open.
                        drawn = results.Redraw;
                        // LR_SEARCH for CT: its rows, the reports signed for sign-off (CT CHEST's), show their patient.
                        AddCriterion(dialog, "LR_MODALITY", "CT");
                        Find<Button>(dialog, "searchButton").PerformClick();
                        // The search result is waited for until there are rows past the fixed
                        // ones.
                        DisplayTests.PumpUntil(() => results.Rows.Count > results.Rows.Fixed);
                        // The rows run from Fixed to the end; with one fixed row and two rows in
                        // all, only row 1 is read. Each entry is the name and the id joined by one
                        // space.
                        found = Enumerable.Range(results.Rows.Fixed, results.Rows.Count - results.Rows.Fixed)
                            .Select(r => results.GetData(r, "report.patient_name") + " " + results.GetData(r, "report.patient_id")).ToArray();
                        // The physicians tab is selected before its list box is read and used.
                        Find<TabControl>(dialog, "worklistTab").SelectedTab = Find<TabPage>(dialog, "signaturePage");
                        var box = Find<ListBox>(dialog, "physicanListBox");
                        physicians = box.Items.Cast<object>().Select(p => p.ToString()).ToArray();
                        box.SelectedItem = box.Items.Cast<object>().Single(p => p.ToString() == "Berg, Anna");
                        Node(All<ZenlaDex.Framework.GroupTree>(dialog).Single().Nodes, "Radiologist").Checked = true;
                        Find<Button>(dialog, "okButton").PerformClick();
                    }))
                    using (DisplayTests.OnDialog<WorkListContentSelectorView>(library =>
                    {
                        var page = (StandardWorklistTabPage)library.Controls.Find("StandardWorklistTabPage", true).Single();
                        page.Controls.OfType<Button>().Single(b => b.Text == "LR_NEW").PerformClick();
                        // Listed back: its Active box ticked, OK.
                        var grid = Find<C1.Win.C1FlexGrid.C1FlexGrid>(page, "standardWorklistGrid");
                        DisplayTests.PumpUntil(() => grid.Rows.Count > 4);
                        // The names are sorted, as in the earlier test, so the expected order is
                        // alphabetical.
                        listed = Enumerable.Range(1, grid.Rows.Count - 1).Select(r => (string)grid[r, "Name"]).OrderBy(n => n).ToArray();
                        var cell = grid.GetCellRect(Enumerable.Range(1, grid.Rows.Count - 1).Single(r => (string)grid[r, "Name"] == "Berg sign-off"), 1, false);
                        typeof(Control).GetMethod("OnMouseUp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                            .Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Left, 1, cell.X + 2, cell.Y + 2, 0) });
                        Find<Button>(library, "okButton").PerformClick();
                    }))
                        controller.HandleEvent(new ShowWorkListsDialogEvent());

                    Assert.Equal(new[] { "Berg, Anna", "Diaz, Clara", "Holm, Ben" }, physicians);
                    Assert.Contains("LR_PATIENT_NAME", headers);
                    Assert.True(drawn);
                    Assert.Equal(new[] { "MILLER,EVA P004" }, found);
                    Assert.Equal(new[] { "Berg sign-off", "CT studies", "New studies", "Reports to sign off" }, listed);
                    XNamespace ns = "http://www.tempuri.org/WorkListMetaDataData.xsd";
                    XElement lists = XDocument.Load(Path.Combine(login.DataFolder, "worklists.xml")).Root;
                    XElement saved = lists.Elements(ns + "WorkListMetaData").Single(w => (string)w.Element(ns + "Caption") == "Berg sign-off");
                    Assert.Equal((int)ZenlaDex.Clinical.Data.WorkListTypes.StandardSignature, (int)saved.Element(ns + "ListType"));
                    // For a sign-off list, Criteria holds a physician filter as text rather than
                    // the query XML that the standard list above keeps.
                    Assert.Equal("physician_id = \"11\"", (string)saved.Element(ns + "Criteria"));
                    Assert.Equal("radiologists", (string)lists.Elements(ns + "ListGroup").Single(g => (string)g.Element(ns + "ListRef") == (string)saved.Element(ns + "ListRef")).Element(ns + "GroupSecurityID"));

                    // In the list area: the report signed to Berg for sign-off (CT CHEST's).
                    var signOff = (WorkListContentController)GrantedLogin.ListArea(controller).WorkLists.Single(w => w.WorkListDefinition.ListRef == (long)saved.Element(ns + "ListRef"));
                    GrantedLogin.RunQuery(signOff, () => signOff.DoQuery(signOff.WorkListDefinition));
                    Assert.Equal(WorkListControllerTypes.StandardSignature, signOff.WorkListControllerType);
                    // Exactly one item is expected.
                    Assert.Single(signOff.GetCurrentDataItems());
                    Assert.Contains("LR_PATIENT_NAME", signOff.WorkListDefinition.WorkListColumns.OfType<ZenlaDex.Client.Core.Data.WorkListDataColumn>().Select(c => c.Caption));
                }
                finally
                {
                    // The new list was made active, so the shared load list is cleared, pass or
                    // fail.
                    ApplicationConfiguration.Current.StandardWorkListsToLoad.Clear();
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void ASignOffListOfTwoPhysiciansShowsTheReportsSignedToEitherOfThem()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    using (OnForm("CreateWorklistsViewDialog", dialog =>
                    {
                        // The sign-off kind, its physicians tab: Berg and Diaz chosen, the role: OK.
                        Find<TextBox>(dialog, "nameText").Text = "Berg and Diaz sign-off";
                        var group = Find<ComboBox>(dialog, "groupCombo");
                        group.SelectedItem = group.Items.Cast<object>().Single(i => i.ToString() == "LR_SIGNATURE_WORKLISTS");
                        Find<TabControl>(dialog, "worklistTab").SelectedTab = Find<TabPage>(dialog, "signaturePage");
                        var box = Find<ListBox>(dialog, "physicanListBox");
                        // The two physicians are chosen one after the other through SelectedItem.
                        box.SelectedItem = box.Items.Cast<object>().Single(p => p.ToString() == "Berg, Anna");
                        box.SelectedItem = box.Items.Cast<object>().Single(p => p.ToString() == "Diaz, Clara");
                        Node(All<ZenlaDex.Framework.GroupTree>(dialog).Single().Nodes, "Radiologist").Checked = true;
                        Find<Button>(dialog, "okButton").PerformClick();
                    }))
                    using (DisplayTests.OnDialog<WorkListContentSelectorView>(library =>
                    {
                        // LR_NEW, the new list's Active box ticked, OK.
                        var page = (StandardWorklistTabPage)library.Controls.Find("StandardWorklistTabPage", true).Single();
                        page.Controls.OfType<Button>().Single(b => b.Text == "LR_NEW").PerformClick();
                        var grid = Find<C1.Win.C1FlexGrid.C1FlexGrid>(page, "standardWorklistGrid");
                        DisplayTests.PumpUntil(() => grid.Rows.Count > 4);
                        var cell = grid.GetCellRect(Enumerable.Range(1, grid.Rows.Count - 1).Single(r => (string)grid[r, "Name"] == "Berg and Diaz sign-off"), 1, false);
                        typeof(Control).GetMethod("OnMouseUp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                            .Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Left, 1, cell.X + 2, cell.Y + 2, 0) });
                        Find<Button>(library, "okButton").PerformClick();
                    }))
                        controller.HandleEvent(new ShowWorkListsDialogEvent());

                    // In the list area: the report signed to Berg for sign-off (CT CHEST's); none is signed to Diaz.
                    var signOff = (WorkListContentController)GrantedLogin.ListArea(controller).WorkLists.Single(w => w.WorkListDefinition.WorkListCaption == "Berg and Diaz sign-off");
                    GrantedLogin.RunQuery(signOff, () => signOff.DoQuery(signOff.WorkListDefinition));
                    // With two physicians chosen, the one report is expected.
                    Assert.Single(signOff.GetCurrentDataItems());
                }
                finally
                {
                    ApplicationConfiguration.Current.StandardWorkListsToLoad.Clear();
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void ANewLocalCacheWorkListIsSavedWithTheCacheChosenOfTheNetworksCacheLocations()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    string[] offered = null, listed = null;
                    // This timer closes the first generic message that shows without touching it;
                    // if none shows, its using disposes it.
                    using (OnForm("GenericDialogBox", message => { }))
                    using (OnForm("CreateWorklistsViewDialog", dialog =>
                    {
                        // The local cache kind chosen: its location combo lists the remote caches; READING_CACHE saved.
                        Find<TextBox>(dialog, "nameText").Text = "Cached reads";
                        var group = Find<ComboBox>(dialog, "groupCombo");
                        group.SelectedItem = group.Items.Cast<object>().Single(i => i.ToString() == "LR_LOCAL_CACHE_WORKLISTS");
                        var cache = Find<ComboBox>(dialog, "localCacheCombo");
                        offered = cache.Items.Cast<object>().Select(i => i.ToString()).ToArray();
                        // Index 1 passes over LR_CHOOSE_DESTINATION at index 0 and picks the cache
                        // that follows it.
                        cache.SelectedIndex = 1;
                        Node(All<ZenlaDex.Framework.GroupTree>(dialog).Single().Nodes, "Radiologist").Checked = true;
                        Find<Button>(dialog, "okButton").PerformClick();
                    }))
                    using (DisplayTests.OnDialog<WorkListContentSelectorView>(library =>
                    {
                        // The local cache page is a tab page of another type, found by name and
                        // selected before its LR_NEW is clicked.
                        var page = (Crownwood.Magic.Controls.TabPage)library.Controls.Find("LocalCacheWorklistTabPage", true).Single();
                        All<Crownwood.Magic.Controls.TabControl>(library).Single().SelectedTab = page;
                        page.Controls.OfType<Button>().Single(b => b.Text == "LR_NEW").PerformClick();
                        var grid = Find<C1.Win.C1FlexGrid.C1FlexGrid>(page, "localCacheWorklistGrid");
                        // More than one row means the header plus at least one list.
                        DisplayTests.PumpUntil(() => grid.Rows.Count > 1);
                        listed = Enumerable.Range(1, grid.Rows.Count - 1).Select(r => (string)grid[r, "Name"]).ToArray();
                        library.Close();
                    }))
                        controller.HandleEvent(new ShowWorkListsDialogEvent());
                    Assert.Equal(new[] { "LR_CHOOSE_DESTINATION", "READING_CACHE" }, offered);
                    Assert.Equal(new[] { "Cached reads" }, listed);
                    XNamespace ns = "http://www.tempuri.org/WorkListMetaDataData.xsd";
                    XElement lists = XDocument.Load(Path.Combine(login.DataFolder, "worklists.xml")).Root;
                    XElement saved = lists.Elements(ns + "WorkListMetaData").Single(w => (string)w.Element(ns + "Caption") == "Cached reads");
                    Assert.Equal((int)ZenlaDex.Clinical.Data.WorkListTypes.LocalCache, (int)saved.Element(ns + "ListType"));
                    // AeRef is read as an int and must match the cache the combo offered at index
                    // 1.
                    Assert.Equal(41, (int)saved.Element(ns + "AeRef"));
                    // kept with the columns of its kind
                    Assert.Contains(lists.Elements(ns + "UserListColumn"), c => (string)c.Element(ns + "ListRef") == (string)saved.Element(ns + "ListRef") && (string)c.Element(ns + "DisplayText") == "LR_PATIENT_NAME");
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void AWorkListEditedInTheLibraryShowsItsCriteriaAndIsSavedChanged()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    // group and shown keep what the loaded list displayed before any edit.
                    string group = null, shown = null;
                    int[] loadedLine = null, dateLine = null;
                    using (OnForm("CreateWorklistsViewDialog", dialog =>
                    {
                        // The list's kind and criteria shown; its criterion's value changed, a study date added (its date box in
                        // the value column of the loaded line, its - under that line's -): OK.
                        group = Find<ComboBox>(dialog, "groupCombo").Text;
                        // The dialog holds a single Query; its value box shows the loaded
                        // criterion.
                        TextBox value = Find<TextBox>(All<Query>(dialog).Single(), "valueText");
                        shown = value.Text;
                        value.Text = "MR";
                        // The date criterion is added with empty text; its line is then checked
                        // for a date control.
                        AddCriterion(dialog, "LR_STUDY_DATE", "");
                        var lines = All<QueryItem>(dialog).ToList();
                        // Each pair holds the Left of the value or date control and the Left of
                        // the remove button, so comparing the pairs checks that both columns line
                        // up.
                        loadedLine = new[] { value.Left, Find<Button>(lines[0], "removeButton").Left };
                        dateLine = new[] { Find<DateControl>(lines[1], "dateControl").Left, Find<Button>(lines[1], "removeButton").Left };
                        Find<Button>(dialog, "okButton").PerformClick();
                    }))
                        // The CT list edited from the library.
                        EditInLibrary(controller, "standardWorklistGrid", "CT studies");

                    Assert.Equal("LR_STANDARD_WORKLISTS", group);
                    Assert.Equal("CT", shown);
                    Assert.Equal(loadedLine, dateLine);
                    XNamespace ns = "http://www.tempuri.org/WorkListMetaDataData.xsd";
                    // The edited list is picked by ListRef 101 in the file, read as an int.
                    XElement saved = XDocument.Load(Path.Combine(login.DataFolder, "worklists.xml")).Root.Elements(ns + "WorkListMetaData").Single(w => (int)w.Element(ns + "ListRef") == 101);
                    Assert.Equal("CT studies", (string)saved.Element(ns + "Caption"));
                    Assert.Contains("<valueText>MR</valueText>", (string)saved.Element(ns + "Criteria"));

                    // The personal list edited from the personal tab shows its result columns too.
                    string[] columns = null;
                    // This callback clicks no button, so OnForm closes the dialog after the
                    // columns have been read.
                    using (OnForm("CreateWorklistsViewDialog", dialog =>
                    {
                        var results = All<ZenlaDex.WorkList.WorkListContentView>(dialog).Single().grid;
                        columns = Enumerable.Range(0, results.Cols.Count).Select(c => results.Cols[c].Caption).ToArray();
                    }))
                        EditInLibrary(controller, "userWorklistGrid", "My MR studies");
                    Assert.Contains("LR_PATIENT_NAME", columns);

                    // The sign-off list edited shows its saved accelerate viewing; saved (OK), it loads its report (A1005) again.
                    bool accelerate = false;
                    // The box is read before OK, so it shows what was saved for the list.
                    using (OnForm("CreateWorklistsViewDialog", dialog =>
                    {
                        accelerate = Find<CheckBox>(dialog, "signatureAccelerate").Checked;
                        Find<Button>(dialog, "okButton").PerformClick();
                    }))
                        EditInLibrary(controller, "standardWorklistGrid", "Reports to sign off");
                    Assert.True(accelerate);
                    // After the save, list 103 must again hold exactly one item, and that item's
                    // accession number is compared.
                    Assert.Equal("A1005", (string)DisplayTests.WorkListItems(controller, 103).Single().Attributes["study.accession_number"]);
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void ARuleMadeInThePriorityGroupingRulesEditorIsKeptByTheServer()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    // The rules editor of a new work list's priority grouping tab: a new rule, named, with a criterion: Save (a
                    // failure's message closed); opened again, it shows the rule with its criterion.
                    string reopened = null;
                    // Each timer stops at its first match, so this one handles only the first
                    // generic message that shows.
                    using (OnForm("GenericDialogBox", message => { }))
                    using (OnForm("PriorityGroupingRulesEditorForm", editor =>
                    {
                        Find<Button>(editor, "cmdNew").PerformClick();
                        Find<TextBox>(editor, "txtRuleName").Text = "CT first";
                        Find<TextBox>(editor, "txtRuleDescription").Text = "CT studies on top";
                        AddCriterion(editor, "LR_MODALITY", "CT");
                        Find<Button>(editor, "cmdSave").PerformClick();
                    }))
                    using (OnForm("CreateWorklistsViewDialog", dialog =>
                    {
                        Find<TabControl>(dialog, "worklistTab").SelectedTab = Find<TabPage>(dialog, "priorityGroupingRulesPage");
                        Find<Button>(dialog, "cmdEditRules").PerformClick();
                        // The inner timer serves the second opening only. It joins the rule's name
                        // with the value text of each Query in the editor, for example "CT first:
                        // CT".
                        using (OnForm("PriorityGroupingRulesEditorForm", editor => reopened = Find<TextBox>(editor, "txtRuleName").Text + ": " + string.Join(", ", All<Query>(editor).Select(q => Find<TextBox>(q, "valueText").Text))))
                            Find<Button>(dialog, "cmdEditRules").PerformClick();
                    }))
                    using (DisplayTests.OnDialog<WorkListContentSelectorView>(library =>
                    {
                        ((StandardWorklistTabPage)library.Controls.Find("StandardWorklistTabPage", true).Single()).Controls.OfType<Button>().Single(b => b.Text == "LR_NEW").PerformClick();
                        // Closing the library ends HandleEvent once the create dialog has been
                        // closed by its own timer.
                        library.Close();
                    }))
                        controller.HandleEvent(new ShowWorkListsDialogEvent());

                    // A new model on the current configuration and a new service reads the rules
                    // back, rather than reusing the editor's state.
                    var rule = new PriorityGroupingRulesModel(ApplicationConfiguration.Current, new AsyncWorkListService()).Rules.Single();
                    // Ref, name and description are compared together as one array.
                    Assert.Equal(new object[] { 1L, "CT first", "CT studies on top" }, new object[] { rule.RuleRef, rule.Name, rule.Description });
                    Assert.Contains("study.modality LIKE \"%CT%\"", rule.RuleText);
                    Assert.Equal("CT first: CT", reopened);
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void ARuleWhoseDeleteIsDeclinedIsSavedWithItsEditsInThePriorityGroupingRulesEditor()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    // A rule made and saved; Delete answered No, the rule renamed (typed): Save (a delete prompt, if it came again, answered No).
                    using (OnForm("PriorityGroupingRulesEditorForm", editor =>
                    {
                        Find<Button>(editor, "cmdNew").PerformClick();
                        Find<TextBox>(editor, "txtRuleName").Text = "CT first";
                        AddCriterion(editor, "LR_MODALITY", "CT");
                        Find<Button>(editor, "cmdSave").PerformClick();
                        // The prompt shows modally inside PerformClick; its loop pumps the timer,
                        // which clicks the visible No button.
                        using (Answer(GenericDialog.GenericDialogResult.No))
                            Find<Button>(editor, "cmdDelete").PerformClick();
                        var name = Find<TextBox>(editor, "txtRuleName");
                        name.Text = "CT on top";
                        // After Text is set, a key-up for Keys.P is raised through reflection, so
                        // the editor's key handling sees the rename as typed.
                        typeof(Control).GetMethod("OnKeyUp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(name, new object[] { new KeyEventArgs(Keys.P) });
                        // If no prompt appears on Save, this timer is disposed unused when the
                        // using ends.
                        using (Answer(GenericDialog.GenericDialogResult.No))
                            Find<Button>(editor, "cmdSave").PerformClick();
                    }))
                    using (OnForm("CreateWorklistsViewDialog", dialog =>
                    {
                        // The cmdEditRules click opens the editor served by the timer armed above,
                        // and everything in that callback runs inside this click.
                        Find<TabControl>(dialog, "worklistTab").SelectedTab = Find<TabPage>(dialog, "priorityGroupingRulesPage");
                        Find<Button>(dialog, "cmdEditRules").PerformClick();
                    }))
                    using (DisplayTests.OnDialog<WorkListContentSelectorView>(library =>
                    {
                        ((StandardWorklistTabPage)library.Controls.Find("StandardWorklistTabPage", true).Single()).Controls.OfType<Button>().Single(b => b.Text == "LR_NEW").PerformClick();
                        library.Close();
                    }))
                        controller.HandleEvent(new ShowWorkListsDialogEvent());

                    // Exactly one rule must remain, with the new name.
                    Assert.Equal("CT on top", new PriorityGroupingRulesModel(ApplicationConfiguration.Current, new AsyncWorkListService()).Rules.Single().Name);
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>
        /// The work list library opened; the list of that name chosen in its grid (once the library has listed it), LR_EDIT...
        /// from the grid's menu, the library closed.
        /// </summary>
        private static void EditInLibrary(ApplicationController controller, string gridName, string listName)
        {
            using (DisplayTests.OnDialog<WorkListContentSelectorView>(library =>
            {
                var grid = Find<C1.Win.C1FlexGrid.C1FlexGrid>(library, gridName);
                // The library fills its grid after it shows, so the test pumps until a row from 1
                // on carries the name.
                DisplayTests.PumpUntil(() => Enumerable.Range(1, grid.Rows.Count - 1).Any(r => (string)grid[r, "Name"] == listName));
                // Single throws if the name appears in more than one row.
                grid.Rows[Enumerable.Range(1, grid.Rows.Count - 1).Single(r => (string)grid[r, "Name"] == listName)].Selected = true;
                // The grid's Click is raised through reflection after the row is selected, so
                // click handling sees that row before the menu item runs.
                typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(grid, new object[] { EventArgs.Empty });
                // The context menu item is picked by its text; Single throws if it is absent.
                grid.ContextMenu.MenuItems.Cast<MenuItem>().Single(m => m.Text == "LR_EDIT...").PerformClick();
                // The library is closed after LR_EDIT... returns, which is after the edit dialog
                // has closed.
                library.Close();
            }))
                controller.HandleEvent(new ShowWorkListsDialogEvent());
        }

        /// <summary>The generic dialog, once it shows, answered by its shown button of the result (for the validation message
        /// LR_CONTINUE: OK, LR_CANCEL: Cancel); dispose the timer after.</summary>
        internal static Timer Answer(GenericDialog.GenericDialogResult answer)
        {
            // Among the three button names, only a visible button whose Tag equals the result is
            // clicked; Single throws on none or on more than one.
            return OnForm("GenericDialogBox", dialog => new[] { "cmdButton1", "cmdButton2", "cmdButton3" }
                .SelectMany(n => dialog.Controls.Find(n, true)).Cast<Button>().Single(b => b.Visible && Equals(b.Tag, answer)).PerformClick());
        }

        /// <summary>Runs the action on the form of the name (a dialog) once it shows, then closes the form if the action left it open;
        /// dispose the timer after.</summary>
        internal static Timer OnForm(string name, Action<Form> action)
        {
            // A Windows Forms timer ticks through the UI message loop, so it fires while a modal
            // dialog's own loop is running.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                // The first visible form with that Name is used.
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Name == name && f.Visible);
                if (dialog == null)
                    return;
                // The timer is stopped before the action runs, so the action runs once and a modal
                // the action opens can't trigger this tick again.
                timer.Stop();
                try
                {
                    action(dialog);
                }
                finally
                {
                    // A form the action has already closed is left alone; one still showing is
                    // closed, which lets the call that opened it return.
                    if (dialog.Visible)
                        dialog.Close();
                }
            };
            timer.Start();
            // The timer is returned running; the caller's using disposes it, which also stops it
            // if the form never showed.
            return timer;
        }

        /// <summary>
        /// The criterion chosen from the advanced search's list of criteria (in the parent), its value typed.
        /// </summary>
        internal static void AddCriterion(Control parent, string criterion, string value)
        {
            var criteria = Find<ComboBox>(parent, "criteriaCombo");
            // FindIndex gives -1 for an unknown criterion, and setting SelectedIndex to -1 leaves
            // nothing selected.
            criteria.SelectedIndex = criteria.Items.Cast<object>().ToList().FindIndex(i => i.ToString() == criterion);
            // Setting SelectedIndex in code doesn't raise SelectionChangeCommitted, so
            // OnSelectionChangeCommitted is invoked directly through reflection to add the
            // criterion's line.
            typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(criteria, new object[] { EventArgs.Empty });
            // The new line is taken to be the last Query in the parent, as All yields them.
            Find<TextBox>(All<Query>(parent).Last(), "valueText").Text = value;
        }

        internal static T Find<T>(Control parent, string name) where T : Control
        {
            // Controls.Find searches all descendants by name; First throws if none of them is a T.
            return parent.Controls.Find(name, true).OfType<T>().First();
        }

        internal static IEnumerable<T> All<T>(Control parent) where T : Control
        {
            // Each child comes before its own descendants, depth-first; the parent itself is not
            // included.
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All<Control>(c))).OfType<T>();
        }

        internal static Crownwood.DotNetMagic.Controls.Node Node(Crownwood.DotNetMagic.Controls.NodeCollection nodes, string text)
        {
            foreach (Crownwood.DotNetMagic.Controls.Node node in nodes)
            {
                // A node's own text is checked before its children, so the first match in
                // depth-first order wins.
                Crownwood.DotNetMagic.Controls.Node found = node.Text == text ? node : Node(node.Nodes, text);
                if (found != null)
                    return found;
            }
            // null means no node at any depth has that text.
            return null;
        }

        private static WorkListMetaDataData.WorkListMetaDataRow NewRow(WorkListMetaDataData list, string caption, string criteria)
        {
            // The row gets the table's schema but isn't added to the table; the caller adds it.
            var row = list.WorkListMetaData.NewWorkListMetaDataRow();
            // Each column is set here before the row is added and passed to SaveWorklist.
            row.ListRef = 0;
            row.ListUid = "";
            row.ListType = (int)ZenlaDex.Clinical.Data.WorkListTypes.User;
            row.Caption = caption;
            row.Criteria = criteria;
            row.LastUpdated = System.DateTime.Now;
            row.LastUpdatedUser = "doctor";
            row.SourceType = 0;
            return row;
        }
    }
}
