/*
 * Tests of the teaching file browser that run against a live login session. Each uses one of three
 * setups: the model alone, a TeachingFileController hosted on a bare form, or the full client
 * opened by the login. Many tests then read what the server wrote to the XML store in the login's
 * data folder. Private view fields and event handlers are reached by reflection, and nodes are
 * found anywhere in the tree through the recursive All helper. Asynchronous loads are awaited by
 * pumping messages or by sleeping until a deadline. Modal dialogs are answered by WinForms timers
 * or dialog hooks that are set up before the call that opens them. Finally blocks shut down
 * controllers and reset the shared study cache query interface and site settings.
 */
using System;
using System.Data;
using System.Linq;
using Client.Tests.ListArea;
using ZenlaDex.Pacs.Data;
using ZenlaDex.TeachingFile;
using Client.Tests.ImageArea;
using Xunit;

namespace Client.Tests.TextArea
{
    /// <summary>
    /// The shared "Login session" collection stops xUnit from running these tests in parallel with
    /// others that use the same login and process-wide singletons.
    /// </summary>
    [Collection("Login session")]
    public class TeachingFileTests
    {
        [Fact]
        public void TheShippedRadiologistIsOfferedTheTeachingFilesTabInTheTextAreasStudyList()
        {
            using (var login = new GrantedLogin())
            {
                ZenlaDex.Pacs.Application.ApplicationController controller = null;
                try
                {
                    controller = login.OpenInClientState();
                    // The study list's tab control is a private field, read by reflection from the
                    // view the registry holds for the opened client.
                    var tabs = (System.Windows.Forms.TabControl)typeof(ZenlaDex.TextArea.StudyListView).GetField("tabControl", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .GetValue(ZenlaDex.TextArea.Views.ViewRegistry.Instance.StudyListView);
                    // Tabs are matched by their Name, not their caption, so the check does not
                    // depend on localized captions.
                    Assert.Contains(tabs.TabPages.Cast<System.Windows.Forms.TabPage>(), p => p.Name == "tabPageTeachingFiles");
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void TheTeachingFileBrowserLoadsTheUsersFoldersAndTheirStudiesFromTheServer()
        {
            using (var login = new GrantedLogin())
            {
                var model = new TeachingFileModel();
                DataTable folders = null, items = null;
                // Starts at Started, so the loop below waits until the event reports any other
                // state.
                TeachingFileController.ListLoadedState state = TeachingFileController.ListLoadedState.Started;
                model.folderDataLoadedEvent += (f, i, s) => { folders = f; items = i; state = s; };
                // The loop that follows sleeps and does not pump messages, so the test expects the
                // folder event to arrive without the UI message loop.
                model.GetDefaultFoldersAndItems();
                // A 15-second deadline. On timeout the state stays Started and the first assertion
                // fails.
                DateTime end = DateTime.Now.AddSeconds(15);
                while (state == TeachingFileController.ListLoadedState.Started && DateTime.Now < end)
                    System.Threading.Thread.Sleep(20);

                Assert.Equal(TeachingFileController.ListLoadedState.Completed, state);
                // Folder names are sorted before comparing, so the order in which the server
                // returns rows does not matter.
                Assert.Equal(new[] { "Head trauma", "Neuro" }, folders.Rows.Cast<DataRow>().Select(r => (string)r["FOLDER_NAME"]).OrderBy(n => n));
                // The user's folders hold exactly one item in the seeded data.
                Assert.Equal("CT HEAD", (string)items.Rows.Cast<DataRow>().Single()["ITEM_NAME"]);
            }
        }
    
        [Fact]
        public void TheCurrentStudyAddedToATeachingFolderIsKeptByTheServerAndShownInTheFolder()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    var model = new TeachingFileModel();
                    DataTable items = null;
                    string failed = null;
                    // Either event ends the wait below. A refreshed item table means success, and
                    // an asynchronous error message means failure.
                    model.refreshFolderEvent += (f, i) => items = i;
                    model.asynchExceptionOccurredEvent += msg => failed = msg;
                    // Adds the study to folder 2 of cluster 1, which is Head trauma in the seeded
                    // data, as the next assertion's sorted list shows.
                    model.AddNewStudyItem("2", "CT CHEST", "1.2.826.0.1.3680043.2.1.5", new GlobalFolderId { FolderRef = "2", ClusterId = "1" }, null);
                    DateTime end = DateTime.Now.AddSeconds(15);
                    while (items == null && failed == null && DateTime.Now < end)
                        System.Threading.Thread.Sleep(20);

                    // Checked first, so a server error shows its message instead of a null
                    // reference on items.
                    Assert.Null(failed);
                    // The refreshed folder lists the seeded CT HEAD and the newly added CT CHEST.
                    Assert.Equal(new[] { "CT CHEST", "CT HEAD" }, items.Rows.Cast<DataRow>().Select(r => (string)r["ITEM_NAME"]).OrderBy(n => n));
                    // The cast to long requires the OBJECT_REF column to hold a long. It is the
                    // study reference 5 passed in.
                    Assert.Equal(5L, (long)items.Rows.Cast<DataRow>().Single(r => (string)r["ITEM_NAME"] == "CT CHEST")["OBJECT_REF"]);
                }
                finally
                {
                    // The main window is closed before the controller shuts down, which reverses
                    // the order in which they were opened.
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }
    
        [Fact]
        public void AStudyAddedToAFolderAndOneCopiedThroughTheBrowserAreKeptByTheServer()
        {
            using (var login = new GrantedLogin())
            {
                var form = new System.Windows.Forms.Form();
                var controller = new TeachingFileController { TFFoldersComponentContainer = form };
                // No study cache queries here (an earlier test's may point at its server): the added study is not retrieved.
                ZenlaDex.Pacs.Framework.PacsStudyCache.GetInstance().QueryStudyInterface = null;
                try
                {
                    // The user's rights, as the main window sets them; the browser's folders loaded from the server.
                    ZenlaDex.Framework.LoginSessionManager.SetAuthorizationContext(new ZenlaDex.User.Web.Services.Proxy.UserWebService(ZenlaDex.Framework.LoginSessionManager.GetDefaultSession()) { Url = login.Prefix + "AppServer/UserWebService.asmx" }.GetPreferences().SelectSingleNode("//authorization").OuterXml);
                    // Initialize creates the views. Reading the handle afterwards forces the
                    // folders view's window to exist before any asynchronous load has to reach it.
                    controller.Initialize();
                    IntPtr handle = controller.FoldersView.Handle;
                    // Loads asynchronously, so messages are pumped below until the folder's node
                    // appears.
                    controller.LoadDefaultFoldersAndItems();
                    var tree = (System.Windows.Forms.TreeView)typeof(TeachingFileView).GetField("teachingFileFolders", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(controller.FoldersView);
                    DisplayTests.PumpUntil(() => All(tree.Nodes).Any(n => n.Text == "Head trauma"));
                    var folder = All(tree.Nodes).Single(n => n.Text == "Head trauma");
                    // The folder's rights come with its id from the server: the user may add to it (else a dialog would refuse).
                    Assert.True(ZenlaDex.Framework.LoginSessionManager.IsAuthorizedForTeachingFolder("ZENLADEX.PACS_CLIENT.TEACHING_FILES.UPDATE_FOLDER", new GlobalFolderId((string)((DataRow)folder.Tag)["GLOBAL_FOLDER_ID"])));
                    // The selected node decides the target folder of the next call. The assertion
                    // on FOLDER_REF 2 confirms that Head trauma was used.
                    tree.SelectedNode = folder;

                    // Only the study's global id is passed, and the folder comes from the tree's
                    // selection.
                    controller.AddToTeachingFile(new ZenlaDex.Clinical.Data.GlobalStudyId { StudyUid = "1.2.826.0.1.3680043.2.1.5", StudyRef = 5, ClusterId = "1" });
                    string kept = System.IO.Path.Combine(login.DataFolder, "teachingfiles.xml");
                    // The server writes the store file, so its text is polled while messages are
                    // pumped until the new study's reference appears.
                    DisplayTests.PumpUntil(() => System.IO.File.ReadAllText(kept).Contains("<OBJECT_REF>5</OBJECT_REF>"));
                    // Elements are matched by local name, so any XML namespace in the store file
                    // does not matter. Single requires exactly one item for study 5.
                    var item = System.Xml.Linq.XDocument.Load(kept).Root.Elements().Single(e => e.Name.LocalName == "DALTALIA_FOLDER_ITEM" && e.Elements().Any(c => c.Name.LocalName == "OBJECT_REF" && c.Value == "5"));
                    Assert.Equal("2", item.Elements().Single(c => c.Name.LocalName == "FOLDER_REF").Value);

                    // The folder's study copied and pasted into its parent folder through the browser's menu.
                    tree.SelectedNode = All(tree.Nodes).Single(n => n.Text == "CT HEAD");
                    typeof(TeachingFileView).GetMethod("Copy_Click", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(controller.FoldersView, new object[] { null, EventArgs.Empty });
                    tree.SelectedNode = folder.Parent;
                    typeof(TeachingFileView).GetMethod("Paste_Click", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(controller.FoldersView, new object[] { null, EventArgs.Empty });
                    // The original item stays in folder 2. It is enough that at least one CT HEAD
                    // item now sits in folder 1, Neuro.
                    Assert.Contains(System.Xml.Linq.XDocument.Load(kept).Root.Elements().Where(e => e.Name.LocalName == "DALTALIA_FOLDER_ITEM" && e.Elements().Any(c => c.Name.LocalName == "ITEM_NAME" && c.Value == "CT HEAD")),
                        e => e.Elements().Single(c => c.Name.LocalName == "FOLDER_REF").Value == "1");
                }
                finally
                {
                    // Teardown in reverse: the controller shuts down, then its container is
                    // disposed, then the shared cache setting is cleared again.
                    controller.ShutDown();
                    form.Dispose();
                    ZenlaDex.Pacs.Framework.PacsStudyCache.GetInstance().QueryStudyInterface = null;
                }
            }
        }

        [Fact]
        public void TheBrowsersItemAndFolderActionsAreKeptByTheServer()
        {
            using (var login = new GrantedLogin())
            {
                var form = new System.Windows.Forms.Form();
                var controller = new TeachingFileController { TFFoldersComponentContainer = form };
                ZenlaDex.Pacs.Framework.PacsStudyCache.GetInstance().QueryStudyInterface = null;
                // The delete question answered OK; an error closed.
                var answerer = new System.Windows.Forms.Timer { Interval = 50 };
                // The timer closes a visible error dialog. For a visible generic dialog box, it
                // clicks the button whose Tag is the OK result, searching the box's controls and
                // their direct children.
                answerer.Tick += delegate
                {
                    System.Windows.Forms.Application.OpenForms.OfType<ZenlaDex.Framework.ErrorDialog>().FirstOrDefault(f => f.Visible)?.Close();
                    var dialog = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().FirstOrDefault(f => f.GetType().Name == "GenericDialogBox" && f.Visible);
                    dialog?.Controls.Cast<System.Windows.Forms.Control>().SelectMany(c => new[] { c }.Concat(c.Controls.Cast<System.Windows.Forms.Control>())).OfType<System.Windows.Forms.Button>()
                        .First(b => Equals(b.Tag, ZenlaDex.Framework.GenericDialog.GenericDialogResult.OK)).PerformClick();
                };
                // Started before any step, so the delete confirmation later on is answered while
                // its modal loop runs.
                answerer.Start();
                try
                {
                    ZenlaDex.Framework.LoginSessionManager.SetAuthorizationContext(new ZenlaDex.User.Web.Services.Proxy.UserWebService(ZenlaDex.Framework.LoginSessionManager.GetDefaultSession()) { Url = login.Prefix + "AppServer/UserWebService.asmx" }.GetPreferences().SelectSingleNode("//authorization").OuterXml);
                    controller.Initialize();
                    IntPtr handle = controller.FoldersView.Handle;
                    controller.LoadDefaultFoldersAndItems();
                    var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                    var tree = (System.Windows.Forms.TreeView)typeof(TeachingFileView).GetField("teachingFileFolders", flags).GetValue(controller.FoldersView);
                    // First rather than Single, because names repeat after the copy below, when
                    // two nodes read Head trauma.
                    Func<string, System.Windows.Forms.TreeNode> node = text => All(tree.Nodes).First(n => n.Text == text);
                    Action<string, object[]> call = (name, args) => typeof(TeachingFileView).GetMethod(name, flags).Invoke(controller.FoldersView, args);
                    // Selects the node named by text, then calls the private menu handler with a
                    // null sender, as a menu click would.
                    Action<string, string> menu = (text, name) => { tree.SelectedNode = node(text); call(name, new object[] { null, EventArgs.Empty }); };
                    // Ends a label edit on the selected node with the given text, through the
                    // tree's AfterLabelEdit handler.
                    Action<string> named = label => call("teachingFileFolders_AfterLabelEdit", new object[] { tree, new System.Windows.Forms.NodeLabelEditEventArgs(tree.SelectedNode, label) });
                    string kept = System.IO.Path.Combine(login.DataFolder, "teachingfiles.xml");
                    // Each row of the table becomes its chosen columns joined by a pipe, and a
                    // missing column gives an empty part. The rows are sorted, so file order does
                    // not matter. Example: FOLDER_REF 3, FOLDER_NAME Subdural haematoma,
                    // PARENT_FOLDER_REF 2 give "3|Subdural haematoma|2".
                    Func<string, string, string[]> rows = (table, columns) => System.Xml.Linq.XDocument.Load(kept).Root.Elements().Where(e => e.Name.LocalName == table)
                        .Select(e => string.Join("|", columns.Split('|').Select(c => e.Elements().Where(v => v.Name.LocalName == c).Select(v => v.Value).FirstOrDefault()))).OrderBy(r => r).ToArray();
                    DisplayTests.PumpUntil(() => All(tree.Nodes).Any(n => n.Text == "CT HEAD"));

                    // The item clicked shows the study it names and stays; renamed, commented.
                    tree.SelectedNode = node("CT HEAD");
                    // Shows the item's details. The row held in the node's Tag then carries the
                    // study's patient name and UID.
                    call("DisplayTeachingFileDetails", new object[] { node("CT HEAD") });
                    Assert.Equal(new[] { "DOE^JOHN", "1.2.826.0.1.3680043.2.1.1" }, new[] { "PATIENT_NAME", "STUDY_UID" }.Select(c => (string)((DataRow)node("CT HEAD").Tag)[c]));
                    named("CT HEAD bleed");
                    ((System.Windows.Forms.RichTextBox)typeof(TeachingFileCommentsView).GetField("teachingFileComments", flags).GetValue(controller.CommentsView)).Text = "Epidural";
                    // Save writes the comment of the item the details show, which is the renamed
                    // CT HEAD.
                    controller.CommentsView.Save();
                    // One item row holds the new name, the comment and its unchanged folder 2.
                    Assert.Equal(new[] { "CT HEAD bleed|Epidural|2" }, rows("DALTALIA_FOLDER_ITEM", "ITEM_NAME|TF_COMMENT|FOLDER_REF"));

                    // A new folder in Head trauma, renamed, cut and pasted into Neuro; Head trauma copied into it.
                    menu("Head trauma", "Add_Click");
                    named("Subdural");
                    tree.SelectedNode = node("Subdural");
                    named("Subdural haematoma");
                    // The new folder gets reference 3 and parent 2. Neuro's parent is the store's
                    // top marker.
                    Assert.Equal(new[] { "1|Neuro|TEACHING FILE", "2|Head trauma|1", "3|Subdural haematoma|2" }, rows("DALTALIA_FOLDER", "FOLDER_REF|FOLDER_NAME|PARENT_FOLDER_REF"));
                    // Cut and paste move folder 3 under Neuro, so its parent changes from 2 to 1
                    // and its reference stays the same.
                    menu("Subdural haematoma", "Cut_Click");
                    menu("Neuro", "Paste_Click");
                    // Copying Head trauma into Subdural haematoma makes a new folder 4 that is a
                    // child of 3. Its item is copied too, which gives a second CT HEAD bleed row
                    // in folder 4.
                    menu("Head trauma", "Copy_Click");
                    menu("Subdural haematoma", "Paste_Click");
                    Assert.Equal(new[] { "1|Neuro|TEACHING FILE", "2|Head trauma|1", "3|Subdural haematoma|1", "4|Head trauma|3" }, rows("DALTALIA_FOLDER", "FOLDER_REF|FOLDER_NAME|PARENT_FOLDER_REF"));
                    Assert.Equal(new[] { "CT HEAD bleed|2", "CT HEAD bleed|4" }, rows("DALTALIA_FOLDER_ITEM", "ITEM_NAME|FOLDER_REF"));

                    // The folder deleted with what it holds; then the item.
                    menu("Subdural haematoma", "Delete_Click");
                    Assert.Equal(new[] { "1|Neuro", "2|Head trauma" }, rows("DALTALIA_FOLDER", "FOLDER_REF|FOLDER_NAME"));
                    // Only one CT HEAD bleed node is left, in folder 2, and after this delete no
                    // item rows remain.
                    menu("CT HEAD bleed", "Delete_Click");
                    Assert.Empty(rows("DALTALIA_FOLDER_ITEM", "ITEM_NAME"));
                }
                finally
                {
                    // The answerer is disposed first, so no tick clicks into dialogs while the
                    // controller shuts down.
                    answerer.Dispose();
                    controller.ShutDown();
                    form.Dispose();
                    ZenlaDex.Pacs.Framework.PacsStudyCache.GetInstance().QueryStudyInterface = null;
                }
            }
        }

        /// <summary>
        /// Study A1005 on the display, the folder Neuro chosen in the teaching file browser: the display's menu's
        /// LR_ADD_TO_TEACHING_FILE > LR_SERIES, then > LR_IMAGE, adds the shown image's series, then the image, each as a new
        /// item of the study in Neuro, which the server keeps. (The menu offers it with the teaching files right the shipped
        /// preferences give the radiologist.)
        /// </summary>
        [Fact]
        public void TheSeriesAndTheImageAddedFromTheDisplaysMenuAreKeptByTheServerInTheChosenFolder()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                bool failed = false;
                // Any error dialog sets the flag and is closed, so the wait below ends on failure
                // instead of timing out.
                var errors = DisplayTests.OnDialog<ZenlaDex.Framework.ErrorDialog>(error => { failed = true; error.Close(); });
                try
                {
                    const System.Reflection.BindingFlags hidden = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                    // The client's own browser controller and its tree are read from private
                    // fields, so the display's menu and the browser share the same selection.
                    var teaching = (TeachingFileController)typeof(ZenlaDex.Pacs.Application.ApplicationController).GetField("teachingFileController", hidden).GetValue(controller);
                    var tree = (System.Windows.Forms.TreeView)typeof(TeachingFileView).GetField("teachingFileFolders", hidden).GetValue(teaching.FoldersView);
                    teaching.LoadDefaultFoldersAndItems();
                    DisplayTests.PumpUntil(() => All(tree.Nodes).Any(n => n.Text == "Neuro"));
                    // Opens the second CT work list study in the display.
                    DisplayTests.Open(DisplayTests.Display(controller), DisplayTests.CtWorkListStudies(controller)[1]);
                    string kept = System.IO.Path.Combine(login.DataFolder, "teachingfiles.xml");
                    foreach (string scope in new[] { "SERIES", "IMAGE" })
                    {
                        // Neuro is selected again on each pass, before the menu opens, so both
                        // additions go into the same folder.
                        tree.SelectedNode = All(tree.Nodes).Single(n => n.Text == "Neuro");
                        // The viewer's protected OnMouseUp is called with a right-button event at
                        // (10, 10), which opens the display's context menu as a real right click
                        // does.
                        typeof(System.Windows.Forms.Control).GetMethod("OnMouseUp", hidden).Invoke(ZenlaDex.Pacs.ImageDisplay.DisplayController.ImageViewer,
                            new object[] { new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Right, 1, 10, 10, 0) });
                        var menu = System.Windows.Forms.Application.OpenForms.OfType<ZenlaDex.Pacs.ImageDisplay.ContextMenu.DisplayMenuForm>().Single(f => f.Visible);
                        Assert.True(menu.TeachingFileStripAvailable);
                        ((System.Windows.Forms.ToolStripMenuItem)((System.Windows.Forms.ToolStrip)menu.Controls["teachingFileStrip"]).Items[0]).DropDownItems
                            .Cast<System.Windows.Forms.ToolStripItem>().Single(i => i.Text == "LR_" + scope).PerformClick();
                        // Ends either on an error dialog or when the store holds an item of this
                        // scope's object type.
                        DisplayTests.PumpUntil(() => failed || System.IO.File.ReadAllText(kept).Contains("<OBJECT_TYPE>" + scope + "</OBJECT_TYPE>"));
                        Assert.False(failed);
                        // Single requires exactly one item per scope, so the series pass must not
                        // add an IMAGE item, and the reverse.
                        var item = System.Xml.Linq.XDocument.Load(kept).Root.Elements().Single(e => e.Name.LocalName == "DALTALIA_FOLDER_ITEM" && e.Elements().Any(c => c.Name.LocalName == "OBJECT_TYPE" && c.Value == scope));
                        // Both items land in folder 1, Neuro, under object reference 5.
                        Assert.Equal(new[] { "1", "5" }, new[] { "FOLDER_REF", "OBJECT_REF" }.Select(column => item.Elements().Single(c => c.Name.LocalName == column).Value));
                    }
                }
                finally
                {
                    errors.Dispose();
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>
        /// The browser's item clicked (its key images asked for its study), then LR_OPEN_ORIGINAL_STUDY: the display
        /// starts and the image engine shows the study's patient.
        /// </summary>
        [Fact]
        public void AStudyOpenedFromTheBrowserShowsInTheDisplay()
        {
            using (var login = new GrantedLogin())
            {
                ZenlaDex.Pacs.Application.ApplicationController controller = null;
                try
                {
                    controller = login.OpenInClientState();
                    var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                    var browser = (TeachingFileController)typeof(ZenlaDex.Pacs.Application.ApplicationController).GetField("teachingFileController", flags).GetValue(controller);
                    var tree = (System.Windows.Forms.TreeView)typeof(TeachingFileView).GetField("teachingFileFolders", flags).GetValue(browser.FoldersView);
                    browser.LoadDefaultFoldersAndItems();
                    // The asynchronous load is awaited until CT HEAD's node exists, before
                    // selecting it.
                    DisplayTests.PumpUntil(() => All(tree.Nodes).Any(n => n.Text == "CT HEAD"));
                    tree.SelectedNode = All(tree.Nodes).Single(n => n.Text == "CT HEAD");
                    typeof(TeachingFileView).GetMethod("DisplayTeachingFileDetails", flags).Invoke(browser.FoldersView, new object[] { tree.SelectedNode });
                    // The original-study handler needs the details loaded just above, since it
                    // opens the study of the item shown.
                    typeof(TeachingFileView).GetMethod("OriginalStudy_Click", flags).Invoke(browser.FoldersView, new object[] { null, EventArgs.Empty });

                    DisplayTests.PumpUntil(() => ZenlaDex.Pacs.ImageDisplay.DisplayController.ImageViewer?.GetCurrentPatient() == "P001");
                    // Asserted again after the wait, so a timed-out pump fails here with the
                    // patient actually shown.
                    Assert.Equal("P001", ZenlaDex.Pacs.ImageDisplay.DisplayController.ImageViewer?.GetCurrentPatient());
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>
        /// An order of a teaching file patient linked to P001 shown in the text area (which then asks for P001): the order
        /// keeps its own patient's id.
        /// </summary>
        [Fact]
        public void AShownOrderOfATeachingFilePatientLinkedToAnotherKeepsItsPatientsId()
        {
            using (var login = new GrantedLogin())
            {
                ZenlaDex.Pacs.Application.ApplicationController controller = null;
                // The teaching file identifier and P001 are linked to each other for the test.
                var linked = new System.Collections.Generic.List<ZenlaDex.Framework.PatientIdentifier> { new ZenlaDex.Framework.PatientIdentifier("TEACHINGFILE7"), new ZenlaDex.Framework.PatientIdentifier("P001") };
                try
                {
                    controller = login.OpenInClientState();
                    ZenlaDex.Pacs.Framework.PatientLinkManager.Instance.AddPatientLinks(1, linked);
                    var order = new ZenlaDex.Clinical.Data.OrderInfo { Patient = new ZenlaDex.Clinical.Data.Patient { Id = new ZenlaDex.Clinical.Data.IdType { IdText = "TEACHINGFILE7", IdDomain = "TF" } } };

                    // The private overload taking OrderInfo, bool and bool is picked by its
                    // parameter types, then invoked on the TaskData singleton.
                    typeof(ZenlaDex.TextArea.TaskData).GetMethod("SetShownOrderInfo", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new[] { typeof(ZenlaDex.Clinical.Data.OrderInfo), typeof(bool), typeof(bool) }, null)
                        .Invoke(ZenlaDex.TextArea.TaskData.Instance, new object[] { order, true, false });

                    // The order keeps its own identifier, and the linked P001 does not replace it.
                    Assert.Equal("TEACHINGFILE7", order.Patient.Id.IdText);
                }
                finally
                {
                    // The links are removed in the finally block, so later tests in the session do
                    // not see them.
                    ZenlaDex.Pacs.Framework.PatientLinkManager.Instance.RemovePatientLinks(1, linked);
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>
        /// The text area's teaching file browser: CT HEAD's icon clicked shows its study in the display and marks the item
        /// as shown; its folder renamed then keeps its place in the tree with the item, and the server keeps the name.
        /// </summary>
        [Fact]
        public void AFolderRenamedWhileItsItemIsShownKeepsItsPlaceWithTheItem()
        {
            using (var login = new GrantedLogin())
            {
                ZenlaDex.Pacs.Application.ApplicationController controller = null;
                try
                {
                    controller = login.OpenInClientState();
                    var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                    System.Windows.Forms.TreeView tree;
                    TeachingFileView browser = ShownBrowser(controller, out tree);
                    var item = All(tree.Nodes).Single(n => n.Text == "CT HEAD");
                    // Scrolls the node into view, so that its Bounds give a spot on screen that
                    // can be clicked.
                    item.EnsureVisible();
                    // A left click ten pixels left of the node's text and two below its top lands
                    // on the node's icon, not on its label.
                    var click = new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, item.Bounds.Left - 10, item.Bounds.Top + 2, 0);
                    // The move handler runs before the down handler, the order a real pointer
                    // gives.
                    foreach (string handler in new[] { "teachingFileFolders_MouseMove", "teachingFileFolders_MouseDown" })
                        typeof(TeachingFileView).GetMethod(handler, flags).Invoke(browser, new object[] { tree, click });
                    DisplayTests.PumpUntil(() => ZenlaDex.Pacs.ImageDisplay.DisplayController.ImageViewer?.GetCurrentPatient() == "P001");
                    // The item's image index must now be 3.
                    Assert.Equal(3, item.ImageIndex);

                    tree.SelectedNode = item.Parent;
                    // Renames the item's parent folder through the label edit handler, while the
                    // item is still the one shown.
                    typeof(TeachingFileView).GetMethod("teachingFileFolders_AfterLabelEdit", flags).Invoke(browser, new object[] { tree, new System.Windows.Forms.NodeLabelEditEventArgs(tree.SelectedNode, "Head injury") });
                    // The renamed folder still holds exactly one child node, CT HEAD, so the
                    // rename neither moved nor lost the item.
                    Assert.Equal("CT HEAD", All(tree.Nodes).Single(n => n.Text == "Head injury").Nodes.Cast<System.Windows.Forms.TreeNode>().Single().Text);
                    Assert.Contains("<FOLDER_NAME>Head injury</FOLDER_NAME>", System.IO.File.ReadAllText(System.IO.Path.Combine(login.DataFolder, "teachingfiles.xml")));
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>
        /// The text area shown, CT HEAD clicked in its teaching file browser, LR_DESCRIPTION maximized (a double click on its
        /// header), then a click on the LR_COMMENTS header (which restores the panes): the comments open, editable, and the
        /// comment typed there is kept by the server.
        /// </summary>
        [Fact]
        public void TheCommentsPaneOfATeachingFileItemOpensAtItsHeaderAndTheCommentTypedIsKeptByTheServer()
        {
            using (var login = new GrantedLogin())
            {
                ZenlaDex.Pacs.Application.ApplicationController controller = null;
                try
                {
                    controller = login.OpenInClientState();
                    ((ZenlaDex.Pacs.Application.ApplicationView)controller.MainWindow).ShowTextArea();
                    var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                    var browser = (TeachingFileController)typeof(ZenlaDex.Pacs.Application.ApplicationController).GetField("teachingFileController", flags).GetValue(controller);
                    var tree = (System.Windows.Forms.TreeView)typeof(TeachingFileView).GetField("teachingFileFolders", flags).GetValue(browser.FoldersView);
                    browser.LoadDefaultFoldersAndItems();
                    DisplayTests.PumpUntil(() => All(tree.Nodes).Any(n => n.Text == "CT HEAD"));
                    tree.SelectedNode = All(tree.Nodes).Single(n => n.Text == "CT HEAD");
                    typeof(TeachingFileView).GetMethod("DisplayTeachingFileDetails", flags).Invoke(browser.FoldersView, new object[] { tree.SelectedNode });

                    // Gets a private expander pane of the text area view by its field name.
                    Func<string, Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPander> pane = name => (Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPander)
                        typeof(ZenlaDex.TextArea.TextAreaView).GetField(name, flags).GetValue(ZenlaDex.TextArea.Views.ViewRegistry.Instance.TextAreaView);
                    var comments = pane("xPanderStudy");
                    var panes = (Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPanderList)comments.Parent;
                    // Maximizing the order pane, then restoring all panes, repeats the header
                    // double-click and the later header click the summary describes.
                    panes.MaximizeExpander(pane("xPanderOrder"));
                    panes.RestoreExpanders();
                    Assert.Equal(new[] { "LR_COMMENTS", "Normal" }, new[] { comments.Caption, comments.State.ToString() });
                    // The pane is expanded past its minimum height, and not only restored in name.
                    Assert.True(comments.Height > comments.MinHeight);

                    var box = (System.Windows.Forms.RichTextBox)typeof(TeachingFileCommentsView).GetField("teachingFileComments", flags).GetValue(browser.CommentsView);
                    // The comments box must be editable for the item shown.
                    Assert.False(box.ReadOnly);
                    box.Text = "Lens sign";
                    browser.CommentsView.Save();
                    Assert.Contains("<TF_COMMENT>Lens sign</TF_COMMENT>", System.IO.File.ReadAllText(System.IO.Path.Combine(login.DataFolder, "teachingfiles.xml")));
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>
        /// LR_ADD on Neuro in the text area's teaching file browser, the new folder's name cleared: LR_NAME_CANNOT_BE_BLANK,
        /// LR_OK, and the edit opens again; the name typed then is the new folder's, kept by the server.
        /// </summary>
        [Fact]
        public void ANewFolderLeftBlankIsEditedAgainAndKeptUnderTheNameTypedThen()
        {
            using (var login = new GrantedLogin())
            {
                ZenlaDex.Pacs.Application.ApplicationController controller = null;
                try
                {
                    controller = login.OpenInClientState();
                    var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                    System.Windows.Forms.TreeView tree;
                    TeachingFileView browser = ShownBrowser(controller, out tree);
                    tree.SelectedNode = All(tree.Nodes).Single(n => n.Text == "Neuro");
                    // Adds a folder under Neuro and opens the label edit on the new node.
                    typeof(TeachingFileView).GetMethod("Add_Click", flags).Invoke(browser, new object[] { null, EventArgs.Empty });

                    // A name typed in the edit box and Return.
                    Action<string> type = name =>
                    {
                        // Lets the tree create its label edit box before the test looks for it.
                        System.Windows.Forms.Application.DoEvents();
                        // The visible text box inside the tree is the label editor. Single
                        // requires exactly one.
                        var box = tree.Controls.OfType<System.Windows.Forms.TextBox>().Single(b => b.Visible);
                        box.Text = name;
                        box.Focus();
                        // Return sent through the protected OnKeyDown ends the edit with the box's
                        // text.
                        typeof(System.Windows.Forms.Control).GetMethod("OnKeyDown", flags).Invoke(box, new object[] { new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.Return) });
                    };
                    // A name of only spaces counts as blank. The hooked question is answered OK,
                    // and the hook ends with the using block.
                    using (CreateWorkListTests.Answer(ZenlaDex.Framework.GenericDialog.GenericDialogResult.OK))
                        type("  ");
                    // LR_OK: the window gives the focus back to the tree, which had it when the question was asked.
                    tree.Focus();
                    type("Stroke");

                    string kept = System.IO.Path.Combine(login.DataFolder, "teachingfiles.xml");
                    DisplayTests.PumpUntil(() => System.IO.File.ReadAllText(kept).Contains("Stroke"));
                    // Exactly three folder rows, sorted by name. No row is kept under the blank
                    // name.
                    Assert.Equal(new[] { "Head trauma", "Neuro", "Stroke" }, System.Xml.Linq.XDocument.Load(kept).Root.Elements().Where(e => e.Name.LocalName == "DALTALIA_FOLDER")
                        .Select(e => e.Elements().Single(c => c.Name.LocalName == "FOLDER_NAME").Value).OrderBy(n => n));
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>
        /// A1005 opened in the display, its image made a key image titled For Report Attachment (a favourite title) from the
        /// display's menu: the text area then shown lists its thumbnail beside the report, with no change of its study list
        /// tab; Head trauma chosen in the browser, the thumbnail's menu item LR_TEACHING_FILE adds the image to the folder,
        /// kept by the server.
        /// </summary>
        [Fact]
        public void AKeyImageOfTheKeyImageListAddedToATeachingFileIsKeptByTheServerInTheChosenFolder()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                // Reads a private instance field by name from the owner's runtime type.
                Func<object, string, object> field = (owner, name) => owner.GetType().GetField(name, flags).GetValue(owner);
                // When the favourites editor opens, the hook moves the LR_FOR_REPORT_ATTACHMENT
                // entry into the chosen list and confirms with OK.
                var favourites = DisplayTests.OnDialog<ZenlaDex.Framework.EditFavoritesListView>(view =>
                {
                    var available = (System.Windows.Forms.ListBox)field(view, "availableItemsListBox");
                    available.SelectedItem = available.Items.Cast<object>().Single(i => available.GetItemText(i).StartsWith("LR_FOR_REPORT_ATTACHMENT"));
                    ((System.Windows.Forms.Button)field(view, "addButton")).PerformClick();
                    ((System.Windows.Forms.Button)field(view, "okButton")).PerformClick();
                });
                try
                {
                    DisplayTests.Open(DisplayTests.Display(controller), DisplayTests.CtWorkListStudies(controller)[1]);
                    // Opens the display's context menu anew on each call, because choosing an item
                    // closes it, and returns its single key image item.
                    Func<System.Windows.Forms.ToolStripMenuItem> keyImage = () =>
                    {
                        typeof(System.Windows.Forms.Control).GetMethod("OnMouseUp", flags).Invoke(ZenlaDex.Pacs.ImageDisplay.DisplayController.ImageViewer,
                            new object[] { new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Right, 1, 10, 10, 0) });
                        var menu = System.Windows.Forms.Application.OpenForms.OfType<ZenlaDex.Pacs.ImageDisplay.ContextMenu.DisplayMenuForm>().Single(f => f.Visible);
                        return ((System.Windows.Forms.ToolStrip)menu.Controls["keyImageStrip"]).Items.OfType<ZenlaDex.Pacs.ImageDisplay.ContextMenu.KeyImageToolStripMenuItem>().Single();
                    };
                    // The last drop-down entry opens the favourites editor. The hook above answers
                    // it, which makes the title available.
                    keyImage().DropDownItems.Cast<System.Windows.Forms.ToolStripItem>().Last().PerformClick();
                    // With the favourite now listed, the title is chosen and the shown image
                    // becomes a key image.
                    keyImage().DropDownItems.OfType<System.Windows.Forms.ToolStripMenuItem>().Single(i => i.Text == "LR_FOR_REPORT_ATTACHMENT").PerformClick();

                    // The text area shown (LR_VIEW > LR_TEXT_AREA): the key image list beside the report shows the note's
                    // thumbnail, its picture drawn by the image engine (without it the thumbnail has no size on screen).
                    ((ZenlaDex.Pacs.Application.ApplicationView)controller.MainWindow).ShowTextArea();
                    // The thumbnail panel lies two private fields deep inside the post-study view.
                    var list = (System.Windows.Forms.Control)field(field(ZenlaDex.TextArea.Views.ViewRegistry.Instance.PostStudyView, "keyImagePanel"), "thumbViewPanel");
                    Func<ZenlaDex.Pacs.ImageDisplay.KINListView> note = () => list.Controls.OfType<ZenlaDex.Pacs.ImageDisplay.KINListView>().SingleOrDefault();
                    Func<System.Windows.Forms.Control, bool> pictured = item => ((System.Windows.Forms.PictureBox)item.Controls["PictureBox"]).Image != null;
                    // Waits until the note's list exists and at least one thumbnail has a picture.
                    // Assert.True fails if the pump times out.
                    Assert.True(DisplayTests.PumpUntil(() => note() != null && note().Controls.Cast<System.Windows.Forms.Control>().Any(pictured)));
                    var thumbnail = note().Controls.Cast<System.Windows.Forms.Control>().First(pictured);

                    // The text area's LR_TEACHING_FILES tab chosen, the folder clicked in its browser.
                    var tabs = (System.Windows.Forms.TabControl)field(ZenlaDex.TextArea.Views.ViewRegistry.Instance.StudyListView, "tabControl");
                    // Tab chosen by Name. The existing doc expects this change to be made by the
                    // test and not by the text area itself.
                    tabs.SelectedTab = tabs.TabPages.Cast<System.Windows.Forms.TabPage>().Single(p => p.Name == "tabPageTeachingFiles");
                    var browser = (TeachingFileController)typeof(ZenlaDex.Pacs.Application.ApplicationController).GetField("teachingFileController", flags).GetValue(controller);
                    var tree = (System.Windows.Forms.TreeView)field(browser.FoldersView, "teachingFileFolders");
                    browser.LoadDefaultFoldersAndItems();
                    DisplayTests.PumpUntil(() => All(tree.Nodes).Any(n => n.Text == "Head trauma"));
                    tree.SelectedNode = All(tree.Nodes).Single(n => n.Text == "Head trauma");

                    // Its menu, as a right click on it shows it, and the menu's LR_TEACHING_FILE.
                    var menuOfIt = (System.Windows.Forms.ContextMenu)field(note(), "cm");
                    // Sets the framework ContextMenu's private src_control field to the thumbnail,
                    // so that the menu's source control is the one a right click on it would give.
                    typeof(System.Windows.Forms.ContextMenu).GetField("src_control", flags).SetValue(menuOfIt, thumbnail);
                    // Adds the note's private teachingImage item to the menu, so it can be found
                    // by its text and clicked.
                    menuOfIt.MenuItems.Add((System.Windows.Forms.MenuItem)field(note(), "teachingImage"));
                    menuOfIt.MenuItems.Cast<System.Windows.Forms.MenuItem>().Single(m => m.Text == "LR_TEACHING_FILE").PerformClick();

                    string kept = System.IO.Path.Combine(login.DataFolder, "teachingfiles.xml");
                    DisplayTests.PumpUntil(() => System.IO.File.ReadAllText(kept).Contains("<OBJECT_TYPE>IMAGE</OBJECT_TYPE>"));
                    var item = System.Xml.Linq.XDocument.Load(kept).Root.Elements().Single(e => e.Name.LocalName == "DALTALIA_FOLDER_ITEM" && e.Elements().Any(c => c.Name.LocalName == "OBJECT_TYPE" && c.Value == "IMAGE"));
                    // The image item is kept in folder 2, Head trauma, under object reference 5.
                    Assert.Equal(new[] { "2", "5" }, new[] { "FOLDER_REF", "OBJECT_REF" }.Select(column => item.Elements().Single(c => c.Name.LocalName == column).Value));
                }
                finally
                {
                    favourites.Dispose();
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>
        /// Head trauma holds CT HEAD, commented "Epidural", and a second item of the study whose comments are empty. CT HEAD
        /// shown: the details give its study description, and its study comments box the study's comments, of which it
        /// has none. The second item shown after the first shows no comment, and saved, it is kept without the first one's
        /// comment.
        /// </summary>
        [Fact]
        public void AnItemWithoutCommentsShownAfterACommentedOneShowsAndKeepsNoComment()
        {
            using (var login = new GrantedLogin())
            {
                string kept = System.IO.Path.Combine(login.DataFolder, "teachingfiles.xml");
                var data = System.Xml.Linq.XDocument.Load(kept);
                var first = data.Root.Elements().Single(e => e.Name.LocalName == "DALTALIA_FOLDER_ITEM");
                // The first item's comments become an XML fragment with one COMMENTS value.
                // XElement.Value stores it as escaped text.
                first.Elements().Single(e => e.Name.LocalName == "ITEM_COMMENTS").Value = "<TEACHING_FILE><COMMENTS VALUE=\"Epidural\" /></TEACHING_FILE>";
                // The second item is a copy of the first. Its reference, ordinal and name are
                // changed, and its comments are emptied.
                var second = new System.Xml.Linq.XElement(first);
                second.Elements().Single(e => e.Name.LocalName == "ITEM_REF").Value = "2";
                second.Elements().Single(e => e.Name.LocalName == "ITEM_ORDINAL").Value = "2";
                second.Elements().Single(e => e.Name.LocalName == "ITEM_NAME").Value = "CT HEAD follow-up";
                second.Elements().Single(e => e.Name.LocalName == "ITEM_COMMENTS").Value = "";
                first.AddAfterSelf(second);
                // Written before the controller loads, so the browser reads both items from the
                // server.
                data.Save(kept);

                var form = new System.Windows.Forms.Form();
                var controller = new TeachingFileController { TFFoldersComponentContainer = form };
                ZenlaDex.Pacs.Framework.PacsStudyCache.GetInstance().QueryStudyInterface = null;
                try
                {
                    ZenlaDex.Framework.LoginSessionManager.SetAuthorizationContext(new ZenlaDex.User.Web.Services.Proxy.UserWebService(ZenlaDex.Framework.LoginSessionManager.GetDefaultSession()) { Url = login.Prefix + "AppServer/UserWebService.asmx" }.GetPreferences().SelectSingleNode("//authorization").OuterXml);
                    controller.Initialize();
                    IntPtr handle = controller.FoldersView.Handle;
                    controller.LoadDefaultFoldersAndItems();
                    var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                    var tree = (System.Windows.Forms.TreeView)typeof(TeachingFileView).GetField("teachingFileFolders", flags).GetValue(controller.FoldersView);
                    var box = (System.Windows.Forms.RichTextBox)typeof(TeachingFileCommentsView).GetField("teachingFileComments", flags).GetValue(controller.CommentsView);
                    // Selects a node by its text and loads its details, as clicking the node
                    // would.
                    Action<string> show = text =>
                    {
                        tree.SelectedNode = All(tree.Nodes).First(n => n.Text == text);
                        typeof(TeachingFileView).GetMethod("DisplayTeachingFileDetails", flags).Invoke(controller.FoldersView, new object[] { tree.SelectedNode });
                    };
                    // Waits until the second, added item is in the tree, which means both items
                    // are loaded.
                    DisplayTests.PumpUntil(() => All(tree.Nodes).Any(n => n.Text == "CT HEAD follow-up"));

                    show("CT HEAD");
                    Assert.Equal("Epidural", box.Text);
                    Assert.Equal("CT HEAD", ((System.Windows.Forms.Label)typeof(TeachingFileDetailsView).GetField("studyDescriptionDetails", flags).GetValue(controller.DetailsView)).Text);
                    // The study's own comments box stays empty, because the study has no comments
                    // of its own.
                    Assert.Equal("", ((System.Windows.Forms.RichTextBox)typeof(TeachingFileDetailsView).GetField("studyCommentsText", flags).GetValue(controller.DetailsView)).Text);
                    show("CT HEAD follow-up");
                    // The first item's comment must not carry over into the second item shown.
                    Assert.Equal("", box.Text);
                    controller.CommentsView.Save();
                    // Keyed by item name. ToDictionary throws on duplicates, so the two names must
                    // stay distinct.
                    var rows = System.Xml.Linq.XDocument.Load(kept).Root.Elements().Where(e => e.Name.LocalName == "DALTALIA_FOLDER_ITEM")
                        .ToDictionary(e => e.Elements().Single(v => v.Name.LocalName == "ITEM_NAME").Value, e => e.Elements().Single(v => v.Name.LocalName == "ITEM_COMMENTS").Value);
                    Assert.DoesNotContain("Epidural", rows["CT HEAD follow-up"]);
                    Assert.Contains("Epidural", rows["CT HEAD"]);
                }
                finally
                {
                    controller.ShutDown();
                    form.Dispose();
                    ZenlaDex.Pacs.Framework.PacsStudyCache.GetInstance().QueryStudyInterface = null;
                }
            }
        }

        /// <summary>
        /// The browser's first load failed (LR_UNAVAILABLE), then LR_REFRESH of its menu: the folders show under the one
        /// root, in place of the placeholder.
        /// </summary>
        [Fact]
        public void ABrowserRefreshedAfterAFailedLoadShowsItsFoldersUnderOneRoot()
        {
            using (var login = new GrantedLogin())
            {
                var form = new System.Windows.Forms.Form();
                var controller = new TeachingFileController { TFFoldersComponentContainer = form };
                ZenlaDex.Pacs.Framework.PacsStudyCache.GetInstance().QueryStudyInterface = null;
                try
                {
                    controller.Initialize();
                    IntPtr handle = controller.FoldersView.Handle;
                    var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                    var tree = (System.Windows.Forms.TreeView)typeof(TeachingFileView).GetField("teachingFileFolders", flags).GetValue(controller.FoldersView);
                    // The failed load, as the controller hands it to the view.
                    controller.FoldersView.updateThisView(null, null);
                    // The placeholder node's text after a failed load.
                    Assert.Equal("LR_UNAVAILABLE", tree.Nodes[0].Text);

                    typeof(TeachingFileView).GetMethod("Refresh_Click", flags).Invoke(controller.FoldersView, new object[] { null, EventArgs.Empty });
                    DisplayTests.PumpUntil(() => All(tree.Nodes).Any(n => n.Text == "CT HEAD"));
                    // After the refresh there is exactly one top node, with empty text, and no
                    // placeholder next to it.
                    Assert.Equal(new[] { "" }, tree.Nodes.Cast<System.Windows.Forms.TreeNode>().Select(n => n.Text));
                    // Neuro is the first child of that single root.
                    Assert.Equal("Neuro", tree.Nodes[0].Nodes[0].Text);
                }
                finally
                {
                    controller.ShutDown();
                    form.Dispose();
                    ZenlaDex.Pacs.Framework.PacsStudyCache.GetInstance().QueryStudyInterface = null;
                }
            }
        }

        /// <summary>
        /// The user's folders include one whose parent folder is not among them, holding a study: the browser still
        /// shows the other folders and their studies.
        /// </summary>
        [Fact]
        public void AFolderWhoseParentIsNotListedLeavesTheOtherFoldersAndTheirStudiesShown()
        {
            using (var login = new GrantedLogin())
            {
                string kept = System.IO.Path.Combine(login.DataFolder, "teachingfiles.xml");
                var data = System.Xml.Linq.XDocument.Load(kept);
                Action<System.Xml.Linq.XElement, string, string> set = (row, column, value) => row.Elements().Single(e => e.Name.LocalName == column).Value = value;
                // A copy of the first folder row becomes folder 3, Shared. Its parent is 9, which
                // no folder row has.
                var folder = new System.Xml.Linq.XElement(data.Root.Elements().First(e => e.Name.LocalName == "DALTALIA_FOLDER"));
                set(folder, "FOLDER_REF", "3");
                set(folder, "PARENT_FOLDER_REF", "9");
                set(folder, "FOLDER_NAME", "Shared");
                var item = data.Root.Elements().Single(e => e.Name.LocalName == "DALTALIA_FOLDER_ITEM");
                // A copy of the single item is placed in folder 3, under a name that differs from
                // CT HEAD.
                var shared = new System.Xml.Linq.XElement(item);
                set(shared, "ITEM_REF", "2");
                set(shared, "FOLDER_REF", "3");
                set(shared, "ITEM_NAME", "CT HEAD shared");
                // Both new rows are put before the existing item and then saved before the
                // controller loads.
                item.AddBeforeSelf(folder, shared);
                data.Save(kept);

                var form = new System.Windows.Forms.Form();
                var controller = new TeachingFileController { TFFoldersComponentContainer = form };
                ZenlaDex.Pacs.Framework.PacsStudyCache.GetInstance().QueryStudyInterface = null;
                try
                {
                    controller.Initialize();
                    IntPtr handle = controller.FoldersView.Handle;
                    controller.LoadDefaultFoldersAndItems();
                    var tree = (System.Windows.Forms.TreeView)typeof(TeachingFileView).GetField("teachingFileFolders", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(controller.FoldersView);

                    Assert.True(DisplayTests.PumpUntil(() => All(tree.Nodes).Any(n => n.Text == "CT HEAD")));
                    // CT HEAD still hangs under Head trauma. The shared copy's different name
                    // keeps Single from matching it.
                    Assert.Equal("Head trauma", All(tree.Nodes).Single(n => n.Text == "CT HEAD").Parent.Text);
                }
                finally
                {
                    controller.ShutDown();
                    form.Dispose();
                    ZenlaDex.Pacs.Framework.PacsStudyCache.GetInstance().QueryStudyInterface = null;
                }
            }
        }

        /// <summary>
        /// The text area shown (LR_VIEW > LR_TEXT_AREA) on its LR_TEACHING_FILES tab, the browser's folders and items loaded
        /// from the server: the browser's view, its tree in <paramref name="tree"/>.
        /// </summary>
        private static TeachingFileView ShownBrowser(ZenlaDex.Pacs.Application.ApplicationController controller, out System.Windows.Forms.TreeView tree)
        {
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            ((ZenlaDex.Pacs.Application.ApplicationView)controller.MainWindow).ShowTextArea();
            var tabs = (System.Windows.Forms.TabControl)typeof(ZenlaDex.TextArea.StudyListView).GetField("tabControl", flags).GetValue(ZenlaDex.TextArea.Views.ViewRegistry.Instance.StudyListView);
            tabs.SelectedTab = tabs.TabPages.Cast<System.Windows.Forms.TabPage>().Single(p => p.Name == "tabPageTeachingFiles");
            var browser = (TeachingFileController)typeof(ZenlaDex.Pacs.Application.ApplicationController).GetField("teachingFileController", flags).GetValue(controller);
            // An out parameter cannot be used inside a lambda, so the wait below uses the local
            // copy loaded instead of tree.
            var loaded = tree = (System.Windows.Forms.TreeView)typeof(TeachingFileView).GetField("teachingFileFolders", flags).GetValue(browser.FoldersView);
            browser.LoadDefaultFoldersAndItems();
            DisplayTests.PumpUntil(() => All(loaded.Nodes).Any(n => n.Text == "CT HEAD"));
            return browser.FoldersView;
        }

        private static System.Collections.Generic.IEnumerable<System.Windows.Forms.TreeNode> All(System.Windows.Forms.TreeNodeCollection nodes)
        {
            // Lazy depth-first walk in pre-order. A root holding A, which holds B, yields root, A,
            // B.
            return nodes.Cast<System.Windows.Forms.TreeNode>().SelectMany(n => new[] { n }.Concat(All(n.Nodes)));
        }

        [Fact]
        public void AStudyItemCutIntoAnotherFolderAndCopiedBackIsKeptByTheServerInBothFolders()
        {
            using (var login = new GrantedLogin())
            {
                var model = new TeachingFileModel();
                DataTable items = null;
                // Set to null while the load reports Started, and to the item table once any other
                // state arrives.
                model.folderDataLoadedEvent += (f, i, s) => items = s == TeachingFileController.ListLoadedState.Started ? null : i;
                model.GetDefaultFoldersAndItems();
                DateTime end = DateTime.Now.AddSeconds(15);
                while (items == null && DateTime.Now < end)
                    System.Threading.Thread.Sleep(20);
                var neuro = new GlobalFolderId { FolderRef = "1", ClusterId = "1" };
                var trauma = new GlobalFolderId { FolderRef = "2", ClusterId = "1" };
                DataTable shown = null;
                // Each move or copy publishes the folder's items through this event. The test
                // reads shown right after each call, so it expects the event during the call.
                model.folderAndItemsLoadedEvent += (f, i) => shown = i;

                // Moves the first item from Head trauma (2) to Neuro (1). The folder reference of
                // the published row shows the direction.
                model.MoveTeachingFileItem(items.Rows[0], trauma, neuro);
                DataRow moved = shown.Rows.Cast<DataRow>().Single();
                Assert.Equal(new[] { "CT HEAD", "1" }, new[] { (string)moved["ITEM_NAME"], (string)moved["FOLDER_REF"] });
                // The copy reports success, and the published table's first row is in folder 2
                // again.
                Assert.True(model.CopyFolderItem(moved, trauma));
                Assert.Equal(new[] { "CT HEAD", "2" }, new[] { (string)shown.Rows[0]["ITEM_NAME"], (string)shown.Rows[0]["FOLDER_REF"] });

                items = null;
                model.GetDefaultFoldersAndItems();
                // The second wait allows up to 15 seconds beyond the first deadline.
                while (items == null && DateTime.Now < end.AddSeconds(15))
                    System.Threading.Thread.Sleep(20);
                // After the reload, the item is kept in both folders: one row in 1 and one in 2.
                Assert.Equal(new[] { "1", "2" }, items.Rows.Cast<DataRow>().Select(r => (string)r["FOLDER_REF"]).OrderBy(r => r));
            }
        }
    
        [Fact]
        public void TheAccessGivenToARoleInTheAccessDialogIsKeptByTheServer()
        {
            using (var login = new GrantedLogin())
            {
                // The access dialog's model (internal to the teaching file browser) for the folder Neuro of the user.
                Type modelType = typeof(TeachingFileModel).Assembly.GetType("ZenlaDex.TeachingFile.AccessControl.ConfigureAccessModel");
                Func<object> open = () =>
                {
                    // Builds the model for folder 1, Neuro, sets its owner and loads its access
                    // list.
                    object m = Activator.CreateInstance(modelType, new GlobalFolderId { FolderRef = "1", ClusterId = "1" });
                    modelType.GetProperty("OwnerID").SetValue(m, "doctor");
                    modelType.GetMethod("RetrieveAccess").Invoke(m, null);
                    return m;
                };
                Func<object, object> read = m =>
                {
                    object accesses = modelType.GetProperty("Accesses").GetValue(m);
                    // Values of the Accesses collection. Single requires the folder to have
                    // exactly one access entry.
                    return ((System.Collections.ICollection)accesses.GetType().GetProperty("Values").GetValue(accesses)).Cast<object>().Single();
                };
                const string radiologist = "CN=Radiologist,OU=Roles,DC=hospital,DC=example";
                object model = open(), access = read(model);
                // The roles the dialog offers: it gives access to those under its top rows.
                modelType.GetMethod("RetrieveRoles").Invoke(model, null);
                Func<object, System.Collections.Generic.IEnumerable<object>> values = c => ((System.Collections.ICollection)c.GetType().GetProperty("Values").GetValue(c)).Cast<object>();
                // The roles come in two levels, top rows and their children. The radiologist role
                // must be among the children.
                Assert.Contains(radiologist, values(modelType.GetProperty("Roles").GetValue(model)).SelectMany(top => values(top.GetType().GetProperty("Children").GetValue(top)))
                    .Select(r => (string)r.GetType().GetField("ProfileDN").GetValue(r)));
                // Precondition: the entry does not hold the role yet, so the later check proves
                // the save.
                Assert.False((bool)access.GetType().GetMethod("ContainsRole").Invoke(access, new object[] { radiologist }));

                access.GetType().GetMethod("AddRole").Invoke(access, new object[] { radiologist });
                modelType.GetMethod("Save").Invoke(model, null);

                // A new model read from the server, so the assertion checks the kept state and not
                // the model in memory.
                object kept = read(open());
                Assert.True((bool)kept.GetType().GetMethod("ContainsRole").Invoke(kept, new object[] { radiologist }));
            }
        }

        /// <summary>
        /// LR_CONFIGURE_ACCESS on Neuro in the main window's teaching file browser, then LR_OK: the main window takes clicks again.
        /// </summary>
        [Fact]
        public void TheAccessDialogLeftWithOKGivesTheMainWindowBack()
        {
            using (var login = new GrantedLogin())
            {
                ZenlaDex.Pacs.Application.ApplicationController controller = null;
                try
                {
                    controller = login.OpenInClientState();
                    var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                    System.Windows.Forms.TreeView tree;
                    TeachingFileView browser = ShownBrowser(controller, out tree);
                    tree.SelectedNode = All(tree.Nodes).Single(n => n.Text == "Neuro");
                    // When the access view opens, its OK button is clicked. The hook lasts only
                    // for the Configure_Click call.
                    using (CreateWorkListTests.OnForm("ConfigureAccessView", dialog => ((System.Windows.Forms.Button)dialog.Controls.Find("btnOK", true).Single()).PerformClick()))
                        typeof(TeachingFileView).GetMethod("Configure_Click", flags).Invoke(browser, new object[] { null, EventArgs.Empty });

                    // The main window must be enabled again once the modal dialog is gone.
                    Assert.True(controller.MainWindow.Enabled);
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void KeyImagesSentToTheLanratixTeachingFileAreKeptByTheServerAndItsPageOpensForTheStudy()
        {
            using (var login = new GrantedLogin())
            {
                // Read before opening, so the finally block has a site object to reset even if
                // opening fails. It is read again once the client is open.
                var site = ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.SiteInformation;
                ZenlaDex.Pacs.Application.ApplicationController controller = null;
                string opened = null;
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                // Records the URL of the browser dialog the plug-in opens, then closes the dialog
                // so the test can go on.
                timer.Tick += (s, e) =>
                {
                    var dialog = System.Windows.Forms.Application.OpenForms.OfType<ZenlaDex.Framework.BrowserDialog>().FirstOrDefault();
                    if (dialog == null) return;
                    opened = (string)typeof(ZenlaDex.Framework.BrowserDialog).GetField("url", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(dialog);
                    dialog.Close();
                };
                try
                {
                    // A site whose teaching file is LANRATIX; the plug-in as the main window's set-up makes it.
                    controller = login.OpenInClientState();
                    site = ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.SiteInformation;
                    site.TeachingFile = TeachingFiles.LANRATIX;
                    // A URL template whose placeholders are for the reference number, patient id
                    // and accession number.
                    site.TeachingFileUrl = "http://teaching.example/add?ref=<REFERENCE_NUMBER>&pid=<PATIENT_ID>&acc=<ACCESSION_NUMBER>";
                    var plugin = (ZenlaDex.Pacs.Framework.ITeachingFile)typeof(ZenlaDex.Pacs.Application.ApplicationController)
                        .GetField("lanratixTeachingFileController", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(controller);
                    // Started just before the call, because the browser dialog opens while
                    // AddToTeachingFile runs.
                    timer.Start();
                    // A key image selection for one study with one image, object reference 11.
                    plugin.AddToTeachingFile("<IMAGE_SELECTION mode=\"KEY_IMAGES_LANRATIX\"><STUDY study_uid=\"1.2.826.0.1.3680043.2.1.1\">" +
                        "<SERIES kosd_source=\"IMPAX\" kosd_doc_title_coding_scheme=\"DCM\" kosd_doc_title_code_value=\"113004\">" +
                        "<IMAGE_ELEMENT object_ref=\"11\" frame_number=\"1\" window_width=\"400\" window_center=\"40\" rotation=\"0\"/></SERIES></STUDY></IMAGE_SELECTION>");
                    timer.Stop();

                    var kept = System.Xml.Linq.XDocument.Load(System.IO.Path.Combine(login.DataFolder, "lanratixteachingfiles.xml")).Root.Elements("Image").Single();
                    Assert.Equal("11", (string)kept.Attribute("ObjectRef"));
                    // The placeholders are filled with the server's reference for the kept image,
                    // P001 and A1001.
                    Assert.Equal("http://teaching.example/add?ref=" + (string)kept.Attribute("TFRef") + "&pid=P001&acc=A1001", opened);
                }
                finally
                {
                    timer.Dispose();
                    // The shared site's teaching file kind and URL are set back, so later tests
                    // see the site as it was.
                    site.TeachingFile = TeachingFiles.IMPAX;
                    site.TeachingFileUrl = null;
                    GrantedLogin.Close(controller);
                }
            }
        }
    }
}
