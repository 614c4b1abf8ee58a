/*
 * Tests that drive the Clients section of the configuration area through its station tree and
 * pages, then check the controls and the stations.xml and networklocations.xml files in the
 * login's data folder. Each test runs inside InClients, which opens the section behind a
 * GrantedLogin, finds the one StationConfigNavigatorView and its tree, and closes the controller
 * even when the test fails. Nodes are found by the ItemName of their NodeItemArgs tag at any
 * depth. A context command is run by clicking the node, setting the navigator's private
 * selected-node field and clicking the named MenuItem, and a rename or new container is finished
 * by typing into the tree's label-edit box. Private fields and handlers are reached by reflection
 * or by name, so renaming them in the views breaks these tests.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Client.Tests.ListArea;
using ZenlaDex.ConfigArea;
using ZenlaDex.Framework;
using Xunit;

namespace Client.Tests.ConfigArea
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, so these tests never run in
    /// parallel with any other class marked with the same collection name.
    /// </summary>
    [Collection("Login session")]
    public class StationsTests
    {
        /// <summary>
        /// Flattens the tree depth-first, each node before its children: Sites with child Emergency
        /// holding Reading room yields Sites, Emergency, Reading room.
        /// </summary>
        private static IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes)));
        }

        private static TreeNode Node(TreeView tree, string name)
        {
            // Single throws when no node or more than one node bears the name, so names must be
            // unique across the whole tree; every Tag must be a NodeItemArgs or the cast throws.
            return Nodes(tree.Nodes).Single(n => ((NodeItemArgs)n.Tag).ItemName == name);
        }

        /// <summary>The node clicked, its context menu's command chosen (the right click names the node the menu is for).</summary>
        private static void Choose(StationConfigNavigatorView navigator, TreeView tree, string node, string command)
        {
            // The node is clicked first so the navigator shows it before the command runs.
            ConfigAreaTests.Click(tree, Node(tree, node));
            // The private field is set directly, so the menu command acts on this node whatever
            // the click left in it; the name string must match the view's field.
            typeof(StationConfigNavigatorView).GetField("currentTreeNodeSelected", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(navigator, Node(tree, node));
            // The command is the name of a MenuItem field on the navigator, clicked without
            // opening the menu.
            ConfigAreaTests.Field<MenuItem>(navigator, command).PerformClick();
        }

        /// <summary>The command chosen on the node and the name typed into the tree's edit box (Return).</summary>
        private static void Edit(StationConfigNavigatorView navigator, TreeView tree, string node, string command, string name)
        {
            Choose(navigator, tree, node, command);
            // Type needs the label edit that the command began, so it must follow Choose.
            Type(tree, name);
        }

        private static void Type(TreeView tree, string name)
        {
            // Queued messages run first; Single then needs exactly one TextBox among the tree's
            // child controls, the label-edit box.
            Application.DoEvents();
            tree.Controls.OfType<TextBox>().Single().Text = name;
            // EndEdit(false) commits rather than cancels, and Single requires that exactly one
            // node is being edited.
            Nodes(tree.Nodes).Single(n => n.IsEditing).EndEdit(false);
            // Messages are pumped again so the handlers of the finished edit have run before the
            // caller asserts.
            Application.DoEvents();
        }

        private static XElement Station(GrantedLogin login, string name)
        {
            // The file is read afresh on each call, so the result reflects what was written by
            // then; null when no station has that Name, and a throw when two do.
            return XDocument.Load(System.IO.Path.Combine(login.DataFolder, "stations.xml")).Root.Elements("station").SingleOrDefault(s => (string)s.Attribute("Name") == name);
        }

        /// <summary>The Clients section opened behind a granted login; the job gets its container, navigator and tree.</summary>
        private static void InClients(System.Action<GrantedLogin, Control, StationConfigNavigatorView, TreeView> job)
        {
            using (var login = new GrantedLogin())
            {
                // The controller opened here is closed in the finally below, whatever the job
                // does.
                var controller = login.OpenInClientState();
                try
                {
                    ConfigAreaTests.Choose(controller, "Clients");
                    // The Clients entry of the sections is cast to BaseConfigController to reach
                    // the container that holds its views.
                    var container = ((BaseConfigController)ConfigAreaTests.Sections(controller)["Clients"]).ComponentContainer;
                    // Single throws unless the container holds exactly one navigator view.
                    var navigator = PrintersTests.All(container).OfType<StationConfigNavigatorView>().Single();
                    // The tree is the navigator's private field named treeView.
                    job(login, container, navigator, ConfigAreaTests.Field<TreeView>(navigator, "treeView"));
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void TheTreeRenamesAddsAndRemovesContainersAndMovesAStationAndTheServerKeepsIt()
        {
            InClients((login, container, navigator, tree) =>
            {
                // Leaving Workstations' page reloads its branch, whose rows come back with new IDs (the server knows them by DN).
                ConfigAreaTests.Click(tree, Node(tree, "Workstations"));
                ConfigAreaTests.Click(tree, Node(tree, "Reading room"));
                Edit(navigator, tree, "Reading room", "renameMenuItem", "Reading room 2");
                // The rename changes Name only: DataSrcName still holds the old cn, Reading room.
                Assert.Equal("cn=Reading room,ou=Workstations", (string)Station(login, "Reading room 2").Attribute("DataSrcName"));

                Edit(navigator, tree, "Sites", "createContainerMenuItem", "Wing B");
                // A new container's NodeID is its own cn followed by its parent's: Wing B under
                // Sites gives cn=Wing B,cn=Sites.
                Assert.Equal("cn=Wing B,cn=Sites", ((NodeItemArgs)Node(tree, "Wing B").Tag).NodeID);
                Assert.Equal("3", (string)Station(login, "Wing B").Attribute("ParentID"));

                Choose(navigator, tree, "Empty", "removeContainerMenuItem");
                Assert.DoesNotContain(Nodes(tree.Nodes), n => ((NodeItemArgs)n.Tag).ItemName == "Empty");
                // Removal deletes the entry from stations.xml too, not only the node.
                Assert.Null(Station(login, "Empty"));

                // Reading room 2 dragged onto the station container Emergency.
                typeof(StationConfigNavigatorView).GetField("startDragDropTreeNode", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(navigator, Node(tree, "Reading room 2"));
                // The drop point lies two pixels inside Emergency's row and is turned into screen
                // coordinates, which DragEventArgs carries.
                Rectangle target = Node(tree, "Emergency").Bounds;
                Point drop = tree.PointToScreen(new Point(target.X + 2, target.Y + 2));
                // The private drop handler is invoked directly with no data object, so it works
                // from the drag node set above and the drop point.
                typeof(StationConfigNavigatorView).GetMethod("treeView_DragDrop", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(navigator, new object[] { tree, new DragEventArgs(null, 0, drop.X, drop.Y, DragDropEffects.Move, DragDropEffects.Move) });
                Assert.Equal("Emergency", ((NodeItemArgs)Node(tree, "Reading room 2").Parent.Tag).ItemName);
                // The moved node keeps its cn, which is still Reading room despite the rename, and
                // takes Emergency's path after it.
                Assert.Equal("cn=Reading room,cn=Emergency,cn=Sites", ((NodeItemArgs)Node(tree, "Reading room 2").Tag).NodeID);
                Assert.Equal("cn=Reading room,cn=Emergency,cn=Sites", (string)Station(login, "Reading room 2").Attribute("DataSrcName"));
            });
        }

        [Fact]
        public void ADeletedStationLeavesTheTreeAndTheServer()
        {
            InClients((login, container, navigator, tree) =>
            {
                // The same remove command used for containers deletes a plain station.
                Choose(navigator, tree, "Reading room", "removeContainerMenuItem");
                Assert.DoesNotContain(Nodes(tree.Nodes), n => ((NodeItemArgs)n.Tag).ItemName == "Reading room");
                Assert.Null(Station(login, "Reading room"));
            });
        }

        [Fact]
        public void AStationVisitedUnchangedStaysUnconfiguredAndAChangedOneIsConfigured()
        {
            InClients((login, container, navigator, tree) =>
            {
                ConfigAreaTests.Click(tree, Node(tree, "Reading room"));
                // Clicking the next node leaves Reading room without any change made.
                ConfigAreaTests.Click(tree, Node(tree, "Reading room").NextNode);
                // A visit alone does not mark the station configured.
                Assert.Equal("false", (string)Station(login, "Reading room").Attribute("IsConfigured"));

                // Changed, it is configured: a pixel size typed in its spinner (as high as the spinner's text box needs, its
                // value shown whole) and LR_OPTIMAL_PERFORMANCE chosen for CT among the server's modalities; the next
                // station, with no choice of its own, shows LR_OPTIMAL_RESOLUTION for CT.
                ConfigAreaTests.Click(tree, Node(tree, "Reading room"));
                var pixelSize = ConfigAreaTests.Field<ConfigNumUpDownItem>(PrintersTests.All(container).OfType<DisplayPixelSizePageView>().Single(), "pixelSizeConfigNumUpDown");
                pixelSize.ConfigValue = 0.28m;
                var spinner = ConfigAreaTests.Field<NumericUpDown>(pixelSize, "configNumericUpDown");
                // The spinner stands exactly as high as its text box prefers, so no part of the
                // value is clipped.
                Assert.Equal(spinner.PreferredHeight, spinner.Height);
                var resolutions = ConfigAreaTests.Field<Panel>(PrintersTests.All(container).OfType<DisplayModalityResolutionPageView>().Single(), "panelLeft").Controls;
                // Labels are sorted before comparing, so only the set of modalities matters, not
                // their order in the panel.
                Assert.Equal(new[] { "CR", "CT", "MR", "US" }, resolutions.OfType<Label>().Select(l => l.Text).OrderBy(m => m));
                // Labels and combos are paired by position: if the labels run CR, CT, MR, US, CT's
                // index 1 picks the second ComboBox.
                var ct = resolutions.OfType<ComboBox>().ElementAt(resolutions.OfType<Label>().ToList().FindIndex(l => l.Text == "CT"));
                ct.SelectedIndex = 1;
                ConfigAreaTests.Click(tree, Node(tree, "Reading room").NextNode);
                Assert.Equal("true", (string)Station(login, "Reading room").Attribute("IsConfigured"));
                // The chosen resolution is stored in the station's text as the pair CT=-1;.
                Assert.Contains("CT=-1;", Station(login, "Reading room").ToString());
                // The same combo now shows the next station, which has no choice of its own and so
                // shows index 0.
                Assert.Equal(0, ct.SelectedIndex);

                // Its LR_THEMES page shows only its left panel: no other panel lies over the theme combo.
                ConfigAreaTests.Click(tree, Node(tree, "Reading room"));
                PrintersTests.All(container).OfType<StationConfigGeneralAreaView>().Single().SelectTab("tabPageThemes");
                // Messages are pumped so the newly selected tab lays out its controls before their
                // positions are read.
                Application.DoEvents();
                var themes = PrintersTests.All(container).OfType<ThemeConfigurationPageView>().Single();
                var combo = ConfigAreaTests.Field<ComboBox>(themes, "themeCombo");
                var panelMain = ConfigAreaTests.Field<Panel>(themes, "panelMain");
                // The combo's top-left corner in panelMain's coordinates, taken through the
                // screen.
                Point at = panelMain.PointToClient(combo.PointToScreen(Point.Empty));
                // Exactly one visible child of panelMain covers that point, and it is the combo's
                // own parent.
                Assert.Equal(new[] { combo.Parent }, panelMain.Controls.Cast<Control>().Where(panel => panel.Visible && panel.Bounds.Contains(at)));
            });
        }

        [Fact]
        public void RetryAfterABlankNameOpensAnEditWhoseNameIsKept()
        {
            InClients((login, container, navigator, tree) =>
            {
                // The dialog that the blank name raises is answered with Retry, and only while
                // this using lasts.
                using (CreateWorkListTests.Answer(GenericDialog.GenericDialogResult.Retry))
                    Edit(navigator, tree, "Reading room", "renameMenuItem", "   ");
                // Retry leaves a new label edit open on the same node, which this typing finishes.
                Type(tree, "Reading room 2");
                Assert.Equal("Reading room 2", ((NodeItemArgs)Node(tree, "Reading room 2").Tag).ItemName);
                // The name typed after the retry reaches stations.xml.
                Assert.NotNull(Station(login, "Reading room 2"));
            });
        }

        [Fact]
        public void AnInvalidAeTitleLeftForAnotherStationStaysOnContinueAndIsDroppedOnCancel()
        {
            InClients((login, container, navigator, tree) =>
            {
                // Emergency's LR_USE_STATION_CONTAINER_AET ticked with the bare "CS_" as its AE title, then another station chosen (the
                // press gives the tree the focus, which validates the page left).
                ConfigAreaTests.Click(tree, Node(tree, "Emergency"));
                PrintersTests.All(container).OfType<StationConfigGeneralAreaView>().Single().SelectTab("tabPageImageAccess");
                var image = PrintersTests.All(container).OfType<ImageAccessPageView>().Single();
                var useAeTitle = ConfigAreaTests.Field<CheckBox>(image, "useGlobalAeCheck");
                var aeTitle = ConfigAreaTests.Field<TextBox>(image, "aeTitleText");
                var shown = ConfigAreaTests.Field<Label>(PrintersTests.All(container).OfType<StationConfigDetailsView>().Single(), "stationNameLabel");
                useAeTitle.Checked = true;
                // Focus goes to the box before typing so that moving it to the tree afterwards
                // counts as leaving the page.
                aeTitle.Focus();
                aeTitle.Text = "CS_";
                tree.Focus();
                try
                {
                    using (CreateWorkListTests.Answer(GenericDialog.GenericDialogResult.OK))
                        ConfigAreaTests.Click(tree, Node(tree, "Reading room"));
                    // OK keeps the invalid page: the details still name Emergency and the AE title
                    // text stays.
                    Assert.Equal(new[] { "Emergency", "CS_" }, new[] { shown.Text, aeTitle.Text });

                    using (CreateWorkListTests.Answer(GenericDialog.GenericDialogResult.Cancel))
                        ConfigAreaTests.Click(tree, Node(tree, "Reading room"));
                    // Cancel lets the selection move on and throws the invalid edit away.
                    Assert.Equal("Reading room", shown.Text);
                    Assert.DoesNotContain("CS_", Station(login, "Emergency").ToString());
                    ConfigAreaTests.Click(tree, Node(tree, "Emergency"));
                    // Back on Emergency, the tick set before Cancel is gone.
                    Assert.False(useAeTitle.Checked);
                }
                finally
                {
                    // A page left invalid would hold the window's close in its validation message.
                    useAeTitle.Checked = false;
                    // Focus passes into the page and out again, so the page is validated with the
                    // box unticked.
                    useAeTitle.Focus();
                    tree.Focus();
                }
            });
        }

        [Fact]
        public void TheAllocatorOfAPlainContainerShowsTheIpRangesAndSavesOneAdded()
        {
            InClients((login, container, navigator, tree) =>
            {
                // A plain container such as Sites shows the allocator view rather than station
                // pages.
                ConfigAreaTests.Click(tree, Node(tree, "Sites"));
                var allocator = PrintersTests.All(container).OfType<NoConfigurationView>().Single();
                // The expander's protected OnMouseClick is raised as a left click at (5,5), so its
                // click handling runs without a real mouse.
                typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(ConfigAreaTests.Field<Control>(allocator, "workstationXpander"), new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
                var grid = ConfigAreaTests.Field<C1.Win.C1FlexGrid.C1FlexGrid>(allocator, "workstationIPGrid");
                // Row 1, column 0 of the grid names Workstations.
                Assert.Equal("Workstations", grid[1, 0]);
                // Row 2 holds Emergency with its range start in column 2 and its end in column 3.
                Assert.Equal(new object[] { "Emergency", "10.0.5.1", "10.0.5.99" }, new[] { grid[2, 0], grid[2, 2], grid[2, 3] });

                // The callback fills the StationContainerMapping form when the add button below
                // opens it, while this using lasts.
                using (CreateWorkListTests.OnForm("StationContainerMapping", dialog =>
                {
                    var names = ConfigAreaTests.Field<ComboBox>(dialog, "cmbContainerNames");
                    // IndexOf returns -1 when no entry is named Emergency.
                    names.SelectedIndex = names.Items.IndexOf("Emergency");
                    ConfigAreaTests.Field<MaskedTextBox>(dialog, "txtStartIPAddress").Text = "10.1.2.1";
                    ConfigAreaTests.Field<MaskedTextBox>(dialog, "txtEndIPAddress").Text = "10.1.2.50";
                    ConfigAreaTests.Field<Button>(dialog, "btnIPVerifyAndAdd").PerformClick();
                }))
                    ConfigAreaTests.Field<Button>(allocator, "addContainerIPScope").PerformClick();
                // The range reaches the file only when the list is saved.
                ConfigAreaTests.Field<Button>(allocator, "saveListButton").PerformClick();
                // The station holds its settings as markup inside text, so ToString shows the
                // angle brackets escaped.
                Assert.Contains("&lt;StartIPAddress&gt;10.1.2.1&lt;", Station(login, "Emergency").ToString());
                Assert.Contains("&lt;EndIPAddress&gt;10.1.2.50&lt;", Station(login, "Emergency").ToString());
            });
        }

        [Fact]
        public void AnIpRangeRemovedInTheAllocatorIsGoneFromItsContainerOnSavingAndOtherStationsAreLeftAsTheyAre()
        {
            InClients((login, container, navigator, tree) =>
            {
                ConfigAreaTests.Click(tree, Node(tree, "Sites"));
                var allocator = PrintersTests.All(container).OfType<NoConfigurationView>().Single();
                typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(ConfigAreaTests.Field<Control>(allocator, "workstationXpander"), new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
                var grid = ConfigAreaTests.Field<C1.Win.C1FlexGrid.C1FlexGrid>(allocator, "workstationIPGrid");
                Assert.Equal("Emergency", grid[2, 0]);
                // A snapshot of another station, compared after saving to prove it was left as it
                // was.
                string readingRoom = Station(login, "Reading room").ToString();

                // Selecting row 2, Emergency's range, chooses what the remove button acts on.
                grid.Row = 2;
                ConfigAreaTests.Field<Button>(allocator, "removeIPButton").PerformClick();
                ConfigAreaTests.Field<Button>(allocator, "saveListButton").PerformClick();
                Assert.DoesNotContain("10.0.5.1", Station(login, "Emergency").ToString());
                Assert.Equal(readingRoom, Station(login, "Reading room").ToString());
            });
        }

        private static IEnumerable<string> Column(C1.Win.C1FlexGrid.C1FlexGrid grid, string name)
        {
            // Data rows run from the first row after the fixed rows to the last: with one fixed
            // row and a count of 4, rows 1, 2 and 3 are read.
            return Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed).Select(r => grid.GetDataDisplay(r, grid.Cols.IndexOf(name)));
        }

        [Fact]
        public void AStationContainersPagesListTheServicesAndStorageGroupsAndItsNewAeTitleGetsAGlobalAeIdOnSaving()
        {
            InClients((login, container, navigator, tree) =>
            {
                // The section opens on a station, whose performance page has no prefetch option (a container's has).
                PrintersTests.All(container).OfType<StationConfigGeneralAreaView>().Single().SelectTab("tabPagePerformance");
                // Workstations has no container settings of its own: LR_USE_STATION_CONTAINER_AET is unticked, so a change
                // (LR_ENABLE_STATION_CONFIGURATION ticked, the prefetch option chosen) after a visit of its image access page
                // is valid and stored on leaving.
                ConfigAreaTests.Click(tree, Node(tree, "Workstations"));
                // The view is fetched again after the click rather than reused from before it.
                var general = PrintersTests.All(container).OfType<StationConfigGeneralAreaView>().Single();
                general.SelectTab("tabPagePerformance");
                var prefetch = ConfigAreaTests.Field<ConfigComboBox>(PrintersTests.All(container).OfType<GeneralPerformancePageView>().Single(), "prefetchDispositionComboBox");
                // The option lies in its page, where the user sees and picks it.
                Assert.Equal(prefetch.Parent.PointToScreen(prefetch.Location), prefetch.PointToScreen(Point.Empty));
                // Index 1 is the option stored below as Discard.
                prefetch.ConfigSelectedIndex = 1;
                general.SelectTab("tabPageImageAccess");
                var page = PrintersTests.All(container).OfType<ImageAccessPageView>().Single();
                Assert.False(ConfigAreaTests.Field<CheckBox>(page, "useGlobalAeCheck").Checked);
                // Focusing a control on the image access page counts as visiting it before the tab
                // changes.
                ConfigAreaTests.Field<Control>(page, "storageGroupsFlexGrid").Focus();
                general.SelectTab("tabPageConfigAccess");
                var enable = ConfigAreaTests.Field<CheckBox>(PrintersTests.All(container).OfType<LocalConfigurationPageView>().Single(), "enableStationConfigurationCheck");
                enable.Focus();
                enable.Checked = true;
                // Leaving Workstations for another station stores the change.
                ConfigAreaTests.Click(tree, Node(tree, "Reading room"));
                Assert.Contains("&lt;EnableStationConfiguration&gt;true&lt;", Station(login, "Workstations").ToString());
                Assert.Contains("&lt;PrefetchDisposition&gt;Discard&lt;", Station(login, "Workstations").ToString());

                ConfigAreaTests.Click(tree, Node(tree, "Emergency"));
                general = PrintersTests.All(container).OfType<StationConfigGeneralAreaView>().Single();
                general.SelectTab("tabPageServicesAccess");
                Assert.Contains("LoginService", Column(ConfigAreaTests.Field<C1.Win.C1FlexGrid.C1FlexGrid>(PrintersTests.All(container).OfType<ServicesAccessPageView>().Single(), "servicesFlexGrid"), "Name"));
                general.SelectTab("tabPageImageAccess");
                var image = PrintersTests.All(container).OfType<ImageAccessPageView>().Single();
                Assert.Contains("Main storage", Column(ConfigAreaTests.Field<C1.Win.C1FlexGrid.C1FlexGrid>(image, "storageGroupsFlexGrid"), "Name"));

                // LR_USE_STATION_CONTAINER_AET unticked and ticked, an AE title typed key by key, then another station clicked (which saves this one).
                var useAeTitle = ConfigAreaTests.Field<CheckBox>(image, "useGlobalAeCheck");
                // Unticking and ticking again gives the box a fresh placeholder title before
                // typing.
                useAeTitle.Checked = false;
                useAeTitle.Checked = true;
                var aeTitle = ConfigAreaTests.Field<TextBox>(image, "aeTitleText");
                // The box lies in its page, where the user sees and types in it (asserted last: a page left with the placeholder
                // would hold the window's close in its validation message).
                bool placed = aeTitle.Parent.RectangleToScreen(aeTitle.Bounds).Contains(aeTitle.PointToScreen(Point.Empty));
                // Each prefix is set in turn, C, CS, CS_, CS_E and CS_ER, as key-by-key typing
                // would set it.
                for (int typed = 1; typed <= "CS_ER".Length; typed++)
                    aeTitle.Text = "CS_ER".Substring(0, typed);
                Assert.True(aeTitle.Enabled);
                ConfigAreaTests.Click(tree, Node(tree, "Reading room"));
                // Single requires exactly one ae entry in networklocations.xml after the save.
                var ae = XDocument.Load(System.IO.Path.Combine(login.DataFolder, "networklocations.xml")).Root.Elements("ae").Single();
                Assert.Equal("CS_ER", (string)ae.Attribute("AeTitle"));
                // The station's own text names the same AE title that the network location holds.
                Assert.Contains("&lt;SCAeTitle&gt;CS_ER&lt;", Station(login, "Emergency").ToString());
                Assert.True(placed);
            });
        }
    }
}
