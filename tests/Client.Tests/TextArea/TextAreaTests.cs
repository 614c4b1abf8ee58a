/*
 * These tests drive the text area of the client's main window against the test server's shipped
 * data. Each test logs in through a GrantedLogin and opens a work-list study with OpenCtStudy. It
 * then works the text area's views and dialogs, often by reflection into non-public handlers and
 * fields. Finally it checks what TaskData, the server's services or the saved preferences.xml
 * hold. Modal dialogs are answered from a WinForms timer, whose ticks run on this thread while the
 * dialog's own message loop pumps. Every test closes its controller in finally; the login itself
 * is disposed by its using block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Client.Tests.ListArea;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Services;
using ZenlaDex.Pacs.Application;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.StudyComments;
using ZenlaDex.TextArea;
using ZenlaDex.WorkList;
using Client.Tests.ImageArea;
using Xunit;

namespace Client.Tests.TextArea
{
    /// <summary>
    /// Being in the "Login session" collection makes xUnit run these tests one after another with
    /// the collection's other classes, never in parallel. They share singletons such as
    /// TaskData.Instance and the ViewRegistry.
    /// </summary>
    [Collection("Login session")]
    public class TextAreaTests
    {
        /// <summary>
        /// The text area's data layer afresh, its service clients on this server (not on an earlier test's), its
        /// answers posted to this thread's window messages as the text area's initialisation sets it up.
        /// </summary>
        internal static void FreshTaskData()
        {
            // Order matters: the shared TaskData is flushed and the current web services disposed
            // first. Only then is TaskData.Instance read below, so its store gets the context set
            // here.
            TaskData.FlushInstance();
            WebServices.Current.Dispose();
            // TaskDataStore is a non-public instance property, so it is read by reflection. Its
            // SynchronizationContext is then replaced by one created on the calling thread, so
            // posted answers run in this thread's message loop.
            object store = typeof(TaskData).GetProperty("TaskDataStore", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(TaskData.Instance);
            store.GetType().GetProperty("SynchronizationContext").SetValue(store, new System.Windows.Forms.WindowsFormsSynchronizationContext());
        }

        /// <summary>
        /// Opens the CT study, selects the keyword combo's "..." entry to open the keywords dialog,
        /// and lets the timer work it. Afterwards Trauma is a system keyword on the server,
        /// Follow-up is no longer one, and Lung nodule, added as non-system, shows up only in the
        /// user's preferences. The study keeps only the two newly ticked keywords.
        /// </summary>
        [Fact]
        public void KeywordsAddedAndRemovedInTheTextAreasKeywordsDialogAreKeptByTheServer()
        {
            // The login is disposed when the using block ends, after the finally below has closed
            // the controller.
            using (var login = new GrantedLogin())
            {
                // Declared before the try so the finally can pass it to GrantedLogin.Close; it is
                // still null if opening the client throws.
                ApplicationController controller = null;
                // The keywords dialog (modal) used as the user does: under "Customize...", the system keyword "Trauma" and
                // the user's own "Lung nodule" added and the system keyword "Follow-up" removed, OK; then the study's
                // "Fracture" unticked, the two new ones ticked, OK. Closed after a while if it is still open.
                var timer = new System.Windows.Forms.Timer { Interval = 200 };
                // The deadline is counted from here. A tick that finds the dialog after it only
                // closes the dialog, so the modal call below cannot block the test indefinitely.
                DateTime until = DateTime.Now.AddSeconds(30);
                timer.Tick += (s, e) =>
                {
                    // Only a visible KeywordsForm counts; one that is open but hidden is ignored.
                    var dialog = System.Windows.Forms.Application.OpenForms.OfType<ZenlaDex.TextArea.KeywordsForm>().FirstOrDefault(f => f.Visible);
                    // No dialog yet: this tick does nothing and the next one, 200 ms later, looks
                    // again.
                    if (dialog == null) return;
                    // Stopped before the dialog is worked, so no later tick can act on the same
                    // dialog while this handler's clicks are running.
                    timer.Stop();
                    // Searches the dialog's whole control tree by name; Single throws when the
                    // name is missing or appears twice.
                    Func<string, System.Windows.Forms.Control> find = name => dialog.Controls.Find(name, true).Single();
                    // OnKeyUp is protected on Control, so it is reached by reflection. Invoking it
                    // raises KeyUp as a released key would.
                    MethodInfo raise = typeof(System.Windows.Forms.Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (DateTime.Now < until)
                    {
                        ((System.Windows.Forms.Button)find("editButton")).PerformClick();
                        // Item2 sets the system-keyword check box before each add: true for
                        // Trauma, false for Lung nodule.
                        foreach (var keyword in new[] { Tuple.Create("Trauma", true), Tuple.Create("Lung nodule", false) })
                        {
                            ((System.Windows.Forms.CheckBox)find("systemKeywordCheck")).Checked = keyword.Item2;
                            find("addText").Text = keyword.Item1;
                            // Return's key-up on the add box is what adds the typed keyword;
                            // typing alone adds nothing.
                            raise.Invoke(find("addText"), new object[] { new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.Return) });
                        }
                        var grid = (C1.Win.C1FlexGrid.C1FlexGrid)find("editGrid");
                        // Finds the row holding "Follow-up" in column 1, searching from row 0, and
                        // selects that row's cell in column 1. The Delete key-down that follows
                        // then acts on it.
                        grid.Select(grid.FindRow("Follow-up", 0, 1, true), 1);
                        typeof(System.Windows.Forms.Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.Delete) });
                        ((System.Windows.Forms.Button)find("okButton")).PerformClick();
                        // Read after the customize part's OK, when the dialog shows its keyword
                        // list again with the added keywords in it.
                        var list = (System.Windows.Forms.CheckedListBox)find("keywordsList");
                        // Fracture is unticked and the two new keywords ticked. IndexOf gives -1
                        // for a missing item, and SetItemChecked then throws.
                        foreach (string keyword in new[] { "Fracture", "Trauma", "Lung nodule" })
                            list.SetItemChecked(list.Items.IndexOf(keyword), keyword != "Fracture");
                        ((System.Windows.Forms.Button)find("okButton")).PerformClick();
                    }
                    // Closing a dialog that is still open, for example past the deadline, ends its
                    // modal loop so the test can go on to its assertions.
                    if (dialog.Visible) dialog.Close();
                };
                try
                {
                    controller = login.OpenInClientState();
                    OpenCtStudy(controller);
                    // The combo is found by its control name anywhere under the text area; Single
                    // requires exactly one.
                    var keywords = (System.Windows.Forms.ComboBox)ZenlaDex.TextArea.Views.ViewRegistry.Instance.TextAreaView.Controls.Find("_comboKeywords", true).Single();
                    // Before any change the combo lists the study's one keyword and the "..."
                    // entry that opens the dialog.
                    Assert.Equal(new object[] { "Fracture", "..." }, keywords.Items.Cast<object>());
                    // Started just before the selection, because the selection does not return
                    // while the modal dialog is open.
                    timer.Start();
                    keywords.SelectedItem = "...";

                    // The study is fetched afresh from the server by the shown study's ID, so this
                    // checks what was stored, not the client's copy.
                    Assert.Equal(new[] { "Lung nodule", "Trauma" }, WebServices.Current.StudyService.GetStudy(TaskData.Instance.ShownStudyInfo.ID).Keywords);
                    // A new admin proxy on the default session and this login's prefix reads the
                    // server's associated keywords: Fracture kept, Trauma added, Follow-up
                    // removed.
                    Assert.Equal(new[] { "Fracture", "Trauma" }, new ZenlaDex.Pacs.Web.Services.Proxy.AdminConfigService(LoginSessionManager.GetDefaultSession()) { Url = login.Prefix + "AppServer/AdminConfigService.asmx" }.GetAllAssocKeywords());
                    ((ApplicationModel)typeof(ApplicationController).GetField("applicationModel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(controller)).SaveUserPreferences("");
                    // SaveUserPreferences writes preferences.xml in the login's data folder; the
                    // user's own keyword appears there.
                    Assert.Contains("Lung nodule", System.IO.File.ReadAllText(System.IO.Path.Combine(login.DataFolder, "preferences.xml")));
                }
                finally
                {
                    // Disposed before the controller is closed, so no tick can run against a
                    // closing window.
                    timer.Dispose();
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>
        /// Ticks Follow-up, adds Lung nodule in customize and cancels, then customizes again with
        /// OK. The list then holds only Follow-up and Fracture, and the server stores the study
        /// with both ticked.
        /// </summary>
        [Fact]
        public void KeywordsTickedBeforeCustomizingStayTickedAndACancelledCustomizingKeepsNothing()
        {
            using (var login = new GrantedLogin())
            {
                ApplicationController controller = null;
                // "Follow-up" ticked beside the study's "Fracture"; "Customize...", the user's own "Lung nodule" added,
                // Cancel; "Customize..." again, OK; OK.
                object[] listed = null;
                // Same timer pattern as above: 200 ms polling and a 30-second deadline after which
                // the dialog is only closed.
                var timer = new System.Windows.Forms.Timer { Interval = 200 };
                DateTime until = DateTime.Now.AddSeconds(30);
                timer.Tick += (s, e) =>
                {
                    var dialog = System.Windows.Forms.Application.OpenForms.OfType<ZenlaDex.TextArea.KeywordsForm>().FirstOrDefault(f => f.Visible);
                    if (dialog == null) return;
                    timer.Stop();
                    Func<string, System.Windows.Forms.Control> find = name => dialog.Controls.Find(name, true).Single();
                    if (DateTime.Now < until)
                    {
                        var list = (System.Windows.Forms.CheckedListBox)find("keywordsList");
                        // Ticked before customizing, to check that the two customize rounds leave
                        // the tick in place.
                        list.SetItemChecked(list.Items.IndexOf("Follow-up"), true);
                        ((System.Windows.Forms.Button)find("editButton")).PerformClick();
                        find("addText").Text = "Lung nodule";
                        typeof(System.Windows.Forms.Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance)
                            .Invoke(find("addText"), new object[] { new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.Return) });
                        ((System.Windows.Forms.Button)find("cancelButton")).PerformClick();
                        ((System.Windows.Forms.Button)find("editButton")).PerformClick();
                        ((System.Windows.Forms.Button)find("okButton")).PerformClick();
                        // Captured after the second customize OK and before the final OK. It stays
                        // null if the dialog was not worked in time, and the first assertion then
                        // fails.
                        listed = list.Items.Cast<object>().ToArray();
                        ((System.Windows.Forms.Button)find("okButton")).PerformClick();
                    }
                    if (dialog.Visible) dialog.Close();
                };
                try
                {
                    controller = login.OpenInClientState();
                    OpenCtStudy(controller);
                    var keywords = (System.Windows.Forms.ComboBox)ZenlaDex.TextArea.Views.ViewRegistry.Instance.TextAreaView.Controls.Find("_comboKeywords", true).Single();
                    timer.Start();
                    // Blocks in the modal dialog until the timer's handler has closed it.
                    keywords.SelectedItem = "...";

                    // Lung nodule, added and then cancelled, is not among the list's items.
                    Assert.Equal(new object[] { "Follow-up", "Fracture" }, listed);
                    // The server's copy of the study carries both keywords, so the tick made
                    // before customizing was stored.
                    Assert.Equal(new[] { "Follow-up", "Fracture" }, WebServices.Current.StudyService.GetStudy(TaskData.Instance.ShownStudyInfo.ID).Keywords);
                }
                finally
                {
                    timer.Dispose();
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>
        /// Reads TaskData's RIS parameters once the main window is open and compares them with the
        /// server's values. It then checks that the RIS parameters view lists the buffer maximum.
        /// </summary>
        [Fact]
        public void TheTextAreasRisParametersAreReadFromTheServerAndShownInTheRisParameterView()
        {
            using (var login = new GrantedLogin())
            {
                ApplicationController controller = null;
                try
                {
                    // The text area's data as the main window opens it, the RIS of the server's studies connected.
                    controller = login.OpenInClientState();
                    // Both parameter objects are read from TaskData.Instance as the opening of the
                    // client state left it; no study needs to be open.
                    RisParameters parameters = TaskData.Instance.RisParameters;
                    RisServerParameters serverParameters = TaskData.Instance.RisServerParameters;

                    Assert.True(parameters.StorageFormatIsRTF);
                    // The temporary folder is the system temp path with "RisDocuments" appended,
                    // with no separator between the two, as the expected string is built.
                    Assert.Equal(System.IO.Path.GetTempPath() + "RisDocuments", parameters.TempPath);
                    Assert.True(parameters.AddendumEnabled);
                    Assert.False(parameters.ProtectDocument);
                    Assert.True(serverParameters.FullValidationEnabled);
                    Assert.True(serverParameters.PartialValidationEnabled);
                    Assert.Equal(4, serverParameters.BlobBufferSizeMax);
                    // The RIS parameters dialog lists the server's values.
                    using (var view = new RISParameterView())
                    {
                        // risServerParamGrid is a private field of the view, so it is read by
                        // reflection; its DataSource is cast to a DataTable.
                        var grid = (System.Windows.Forms.DataGrid)typeof(RISParameterView).GetField("risServerParamGrid", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
                        // At least one row's Value column reads "4", the same value as
                        // BlobBufferSizeMax above.
                        Assert.Contains(((System.Data.DataTable)grid.DataSource).Rows.Cast<System.Data.DataRow>(), r => (string)r["Value"] == "4");
                    }
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>
        /// Answers the layout dialog with layout One and OK, then checks that the study list is
        /// visible in the text area and that TextAreaCannedLayout in preferences.xml reads "One".
        /// </summary>
        [Fact]
        public void ALayoutChosenInTheLayoutDialogShowsTheStudyListOnTopAndIsKeptInTheUsersPreferencesOnTheServer()
        {
            using (var login = new GrantedLogin())
            {
                ApplicationController controller = null;
                // The layout dialog (modal) answered as the user does, a study shown: the first layout (the study list
                // on top), OK.
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                // The handler never stops the timer; once the dialog has gone, every later tick
                // finds none and returns.
                timer.Tick += (s, e) =>
                {
                    var dialog = System.Windows.Forms.Application.OpenForms.OfType<ZenlaDex.TextArea.TextAreaLayout.TextAreaLayoutDialog>().FirstOrDefault();
                    if (dialog == null) return;
                    dialog.SelectedLayout = ZenlaDex.TextArea.TextAreaLayout.TextAreaLayouts.One;
                    // Setting DialogResult on a modally shown form closes it, so the handler below
                    // returns.
                    dialog.DialogResult = System.Windows.Forms.DialogResult.OK;
                };
                try
                {
                    controller = login.OpenInClientState();
                    OpenCtStudy(controller);
                    var textArea = ZenlaDex.TextArea.Views.ViewRegistry.Instance.TextAreaView;
                    timer.Start();
                    // The non-public menu handler is invoked with a null sender, as the menu
                    // item's click would invoke it. It returns once the modal dialog has closed.
                    typeof(TextAreaView).GetMethod("OnMenuItemConfigLayoutClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(textArea, new object[] { null, EventArgs.Empty });
                    timer.Stop();
                    // Shown checks the study list against the text area: it must be visible and
                    // not clipped away by any container between the two.
                    Assert.True(Shown(textArea.StudyListView, textArea));
                    ((ApplicationModel)typeof(ApplicationController).GetField("applicationModel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(controller)).SaveUserPreferences("");

                    var kept = System.Xml.Linq.XDocument.Load(System.IO.Path.Combine(login.DataFolder, "preferences.xml"));
                    // Single requires exactly one TextAreaCannedLayout element in the saved
                    // preferences.
                    Assert.Equal("One", kept.Descendants("TextAreaCannedLayout").Single().Value);
                }
                finally
                {
                    timer.Dispose();
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>
        /// Unticks the Study field in the highlights' view configuration, applies it, and saves.
        /// The PerformedStudies form definition of the highlights then lacks Study but keeps Body
        /// part.
        /// </summary>
        [Fact]
        public void AFieldRemovedInTheViewConfigurationDialogIsKeptInTheUsersPreferencesOnTheServer()
        {
            using (var login = new GrantedLogin())
            {
                ApplicationController controller = null;
                try
                {
                    controller = login.OpenInClientState();
                    var textArea = ZenlaDex.TextArea.Views.ViewRegistry.Instance.TextAreaView;
                    // The text area keeps its child views in a private Hashtable; the highlights
                    // view is the entry under "Highlights".
                    var highlights = ((System.Collections.Hashtable)typeof(TextAreaView).GetField("_childViewCollection", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(textArea))["Highlights"];
                    // Looks up a non-public instance method of TextAreaView by name, for the menu
                    // handlers invoked below.
                    Func<string, MethodInfo> menu = name => typeof(TextAreaView).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance);
                    // "Configure" of the highlights' context menu; in the dialog, the field "Study" unticked; "apply".
                    typeof(TextAreaView).GetField("_viewForWhichTheContextMenuIsShown", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(textArea, highlights);
                    // The configuration dialog is found in OpenForms right after this call
                    // returns, so it is shown without blocking.
                    menu("OnMenuItemConfigClicked").Invoke(textArea, new object[] { null, EventArgs.Empty });
                    var dialog = System.Windows.Forms.Application.OpenForms.OfType<ZenlaDex.TextArea.ViewConfiguration.ViewConfigurationDialog>().Single();
                    // The element bound to the study description is picked by its binding text.
                    // Elements with no DataInfo are skipped first so ToString is never called on
                    // null.
                    var study = All(dialog).OfType<ZenlaDex.TextArea.ViewConfiguration.ViewConfigElement>().Single(e => e.DataInfo != null && e.DataInfo.ToString() == "{content:StudyInfo.StudyDescription}");
                    // Exactly one control in the highlights uses this binding before it is
                    // removed.
                    Assert.Equal(1, study.ControlsWithThisBinding.Count);
                    // SelectionCheckBoxRectangle is non-public; its rectangle is in the element's
                    // own coordinates.
                    var box = (System.Drawing.Rectangle)typeof(ZenlaDex.TextArea.ViewConfiguration.ViewConfigElement).GetProperty("SelectionCheckBoxRectangle", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(study);
                    // A left-button mouse-up 2 pixels inside the box's top-left corner toggles the
                    // element's selection, as a click on the box would.
                    typeof(System.Windows.Forms.Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(study, new object[] { new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, box.X + 2, box.Y + 2, 0) });
                    // Apply is invoked before the definitions are persisted and the preferences
                    // saved. Without it, the saved definition would not reflect the untick.
                    menu("OnMenuItemApplyConfigClicked").Invoke(textArea, new object[] { null, EventArgs.Empty });
                    ((TextAreaModel)textArea.Model).PersistFormDefinitions();
                    ((ApplicationModel)typeof(ApplicationController).GetField("applicationModel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(controller)).SaveUserPreferences("");

                    // The definition of the use context configured (that of a performed study, the view's) without the field.
                    string kept = System.Xml.Linq.XDocument.Load(System.IO.Path.Combine(login.DataFolder, "preferences.xml")).Descendants("TextAreaFormDefinitionSetHighlightsView")
                        .Single().Descendants("FormDefinition").Single(d => (string)d.Attribute("usecontext") == "PerformedStudies").ToString();
                    // The definition's fields are matched by their value attributes, so the
                    // removed field's label "Study" must not appear.
                    Assert.DoesNotContain("value=\"Study\"", kept);
                    Assert.Contains("value=\"Body part\"", kept);
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>
        /// Whether the control shows some of itself in the view: visible, and not cut away by its own size or by a
        /// container between it and the view.
        /// </summary>
        internal static bool Shown(System.Windows.Forms.Control control, System.Windows.Forms.Control view)
        {
            // Starts as the control's own bounds in its own coordinates, then at each step up is
            // moved into the parent's coordinates and clipped to the parent's client area.
            var shown = new System.Drawing.Rectangle(System.Drawing.Point.Empty, control.Size);
            // The walk ends at view without checking the view's own visibility. If view is not an
            // ancestor of control, Parent becomes null and the loop throws.
            for (var c = control; c != view; c = c.Parent)
            {
                // Any hidden control on the path hides the whole control.
                if (!c.Visible)
                    return false;
                shown.Offset(c.Location);
                // For example, a 100×20 control at (50,10) in a parent 120 wide becomes
                // (50,10,100,20) and is clipped to width 70, so it is still shown. With no
                // overlap, Intersect leaves an empty rectangle.
                shown.Intersect(new System.Drawing.Rectangle(System.Drawing.Point.Empty, c.Parent.ClientSize));
            }
            // Only a rectangle with positive width and height counts as shown, so a control cut
            // away entirely, or one of zero size, is not.
            return shown.Width > 0 && shown.Height > 0;
        }

        /// <summary>The controls of the control and of all its children.</summary>
        internal static IEnumerable<System.Windows.Forms.Control> All(System.Windows.Forms.Control control)
        {
            // A lazy depth-first walk: the control itself first, then each child followed by all
            // of that child's descendants, in Controls order.
            return new[] { control }.Concat(control.Controls.Cast<System.Windows.Forms.Control>().SelectMany(All));
        }

        /// <summary>
        /// A1001 of P001 (who has a prior study A1002), or another study of the CT work list with its patient's number of
        /// studies, opened from the CT work list's menu and shown in the text area of the main window.
        /// </summary>
        internal static void OpenCtStudy(ApplicationController controller, int study = 0, int patientsStudies = 2)
        {
            // studies is indexed by the study argument; index 0 is the study whose patient has two
            // studies, as the defaults say.
            var studies = Client.Tests.ImageArea.DisplayTests.CtWorkListStudies(controller);
            // The work list is picked by its ListRef of 101; Single throws if no work list, or
            // more than one, has that ref.
            var ctList = (WorkListContentController)GrantedLogin.ListArea(controller).WorkLists.Single(w => w.WorkListDefinition.ListRef == 101);
            // workListContentView is a private field of the controller, read by reflection to
            // reach its grid.
            var view = (WorkListContentView)typeof(WorkListContentController).GetField("workListContentView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ctList);
            foreach (C1.Win.C1FlexGrid.Row row in view.grid.Rows)
                row.Selected = row.UserData is PacsStudy && ((PacsStudy)row.UserData).GlobalStudyId.StudyUid == studies[study].GlobalStudyId.StudyUid;
            // Opens the selected rows' images through the grid's own menu-item handling, with a
            // null second argument.
            view.grid.HandleMenuItemSelection(WorkListMenuItemSelections.OpenImages, null);
            ((ApplicationView)controller.MainWindow).ShowTextArea();
            // Pumps messages until the study list holds patientsStudies items, for example 2 for
            // the default study and 3 for the enterprise search. The result of the wait is not
            // checked here.
            DisplayTests.PumpUntil(() => ZenlaDex.TextArea.Views.ViewRegistry.Instance.TextAreaView.StudyListView.GetAllItems().Count == patientsStudies);
        }

        /// <summary>
        /// A change of patient after a study whose report the text area showed: MILLER,EVA's CT CHEST (A1005) opened from
        /// the CT work list after DOE,JOHN's CT HEAD (A1001, its report) brings the text area to her study and report.
        /// </summary>
        [Fact]
        public void AnotherPatientsStudyOpenedAfterOneWithAReportBringsTheTextAreaToThatPatient()
        {
            using (var login = new GrantedLogin())
            {
                ApplicationController controller = null;
                try
                {
                    controller = login.OpenInClientState();
                    OpenCtStudy(controller);
                    // The first study is opened with its report; ShownReportInfo must be non-null
                    // here, or the read throws.
                    Assert.Equal("1", TaskData.Instance.ShownReportInfo.ReportUID);
                    // Opens the other patient's study, whose patient has one study, without
                    // closing the first.
                    OpenCtStudy(controller, 1, 1);

                    Assert.Equal("A1005", TaskData.Instance.ShownOrderInfo.AccessionNumber);
                    Assert.Equal("3", TaskData.Instance.ShownReportInfo.ReportUID);
                    var patientBar = All(ZenlaDex.TextArea.Views.ViewRegistry.Instance.TextAreaView).OfType<PatientInfoBarView>().Single();
                    // The patient bar now names the second patient's ID, so the bar was rebuilt
                    // for her.
                    Assert.Contains(All(patientBar), c => c.Text == "P004");
                    // The LR_STUDY panel's image count: her study's three objects (studies.xml).
                    var images = All(All(ZenlaDex.TextArea.Views.ViewRegistry.Instance.TextAreaView).OfType<StudyView>().Single())
                        .OfType<ZenlaDex.TextArea.FormViewer.Controls.NameValueControl>().Single(c => All(c).Any(l => l.Text == "Images"));
                    // The Images field's control tree holds a control whose text is "3".
                    Assert.Contains(All(images), c => c.Text == "3");
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>
        /// A1001's report with no reviewer yet (reports.xml: no Reviewer, so the server gives one without a name): its
        /// report panel's sub-caption is its status's (NL, which the panel does not name).
        /// </summary>
        [Fact]
        public void AReportWithoutAReviewersNameGetsItsReportPanelsSubCaption()
        {
            using (var login = new GrantedLogin())
            {
                ApplicationController controller = null;
                // The reporting context is a singleton, so a model left in it by one test reaches
                // the next; it is restored in finally.
                var reporting = ZenlaDex.TextArea.EmbeddedReporting.ReportStates.EmbeddedReportingContext.Instance;
                // Kept before the try so finally has something to restore even if opening fails;
                // it is replaced below once the study is open.
                var editor = reporting.EmbeddedReportingModel;
                try
                {
                    string reports = System.IO.Path.Combine(login.DataFolder, "reports.xml");
                    var data = System.Xml.Linq.XDocument.Load(reports);
                    // Removes the Reviewer attribute of the report keyed "1" before the client
                    // opens, so the server reads the edited file. If the attribute were absent,
                    // Attribute would return null and Remove would throw.
                    data.Root.Elements("Report").Single(r => (string)r.Attribute("Key") == "1").Attribute("Reviewer").Remove();
                    data.Save(reports);
                    controller = login.OpenInClientState();
                    OpenCtStudy(controller);

                    // The null-conditional read keeps the wait going while no report is shown yet,
                    // instead of throwing.
                    DisplayTests.PumpUntil(() => TaskData.Instance.ShownReportInfo?.ReportUID == "1");
                    // without the embedded report editor (no Word on this station; an earlier test may have left one)
                    editor = reporting.EmbeddedReportingModel;
                    reporting.EmbeddedReportingModel = null;

                    bool mainRequested, subRequested;
                    string main, sub;
                    // The study panel after the report is asked for its caption request; only the
                    // sub-caption is checked.
                    ZenlaDex.TextArea.Views.ViewRegistry.Instance.PostStudyView.GetXPanderCaptionRequest(out mainRequested, out main, out subRequested, out sub);
                    Assert.Equal("LR_UNKNOWN_STATUS", sub);
                }
                finally
                {
                    // Restored before closing, including when an assertion above failed.
                    reporting.EmbeddedReportingModel = editor;
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void TheTextAreaShowsThePatientBarStudyListHighlightsAndTabsOfAStudyOpenedFromAWorkList()
        {
            using (var login = new GrantedLogin())
            {
                ApplicationController controller = null;
                try
                {
                    controller = login.OpenInClientState();
                    var window = (ApplicationView)controller.MainWindow;
                    var textArea = ZenlaDex.TextArea.Views.ViewRegistry.Instance.TextAreaView;
                    // Before any study is opened, the text area is already a direct child of the
                    // main window's text area panel.
                    Assert.Contains(textArea, window.TextAreaPanel.Controls.Cast<System.Windows.Forms.Control>());

                    OpenCtStudy(controller);

                    // A study opened from a work list makes the task a study to read.
                    Assert.Equal(TaskType.StudyToRead, TaskData.Instance.Type);
                    Assert.Equal("A1001", TaskData.Instance.ShownOrderInfo.AccessionNumber);
                    Assert.Equal(new[] { "A1001", "A1002" }, textArea.StudyListView.GetAllItems().Select(i => i.StudyInfo.Order.AccessionNumber).OrderBy(a => a));
                    // Its shown columns share its width (the hidden ones the grid adds take none).
                    var grid = All(textArea.StudyListView).OfType<ZenlaDex.DataGrid.WrappedDataGrid>().First();
                    // The widths of the visible columns add up to the grid's client width exactly;
                    // hidden columns are left out of the sum.
                    Assert.Equal(grid.ClientSize.Width, grid.Cols.Cast<C1.Win.C1FlexGrid.Column>().Where(c => c.Visible).Sum(c => c.Width));
                    // Both grids: each study's LR_STUDY_DATE is its date, as the list area shows it, its LR_STUDY_TIME its time
                    // (studies.xml: A1001 101500, A1002 083000); the shown study's row reads.
                    foreach (var g in All(textArea.StudyListView).OfType<ZenlaDex.DataGrid.WrappedDataGrid>())
                    {
                        // Only rows carrying a StudyListItem are checked; other rows of the grid
                        // are skipped.
                        var rows = g.Rows.Cast<C1.Win.C1FlexGrid.Row>().Where(r => r.UserData is ZenlaDex.Ris.Framework.StudyListItem).ToList();
                        // The grid's study.StudyDate cell holds the date part of the study's
                        // StudyDate, without its time.
                        Assert.All(rows, r => Assert.Equal(((ZenlaDex.Ris.Framework.StudyListItem)r.UserData).StudyInfo.StudyDate.Date, g.GetData(r.Index, "study.StudyDate")));
                        // The expected time is formatted by the same utility the client uses, from
                        // the raw HHmmss value of each study, so the test does not depend on the
                        // display format.
                        Assert.All(rows, r => Assert.Equal(ZenlaDex.Framework.Utilities.FormatTime(((ZenlaDex.Ris.Framework.StudyListItem)r.UserData).StudyInfo.Order.AccessionNumber == "A1001" ? "101500" : "083000"), g.GetData(r.Index, "study.StudyTime")));
                        // Exactly one row per grid has the SynchronizedStudy style: the shown
                        // study's row.
                        var shown = rows.Single(r => r.Style != null && r.Style.Name == "SynchronizedStudy").Style;
                        // The brightness of the foreground and the background must differ by more
                        // than 0.3 on the 0-to-1 scale, so the row stays readable.
                        Assert.True(Math.Abs(shown.ForeColor.GetBrightness() - shown.BackColor.GetBrightness()) > 0.3f);
                        // and is drawn so, selected or not (the text area clears the grid's Highlight style).
                        var cell = g.GetCellRect(rows.Single(r => r.Style == shown).Index, g.Cols.Cast<C1.Win.C1FlexGrid.Column>().First(c => c.Visible && c.Index >= g.Cols.Fixed).Index, false);
                        using (var drawn = new System.Drawing.Bitmap(g.Width, g.Height))
                        {
                            g.DrawToBitmap(drawn, new System.Drawing.Rectangle(0, 0, g.Width, g.Height));
                            // The pixel one in from the cell's top-left corner must be the style's
                            // back colour, so no selection highlight is painted over it.
                            Assert.Equal(shown.BackColor.ToArgb(), drawn.GetPixel(cell.Left + 1, cell.Top + 1).ToArgb());
                        }
                    }
                    var patientBar = All(textArea).OfType<PatientInfoBarView>().Single();
                    Assert.Contains(All(patientBar), c => c.Text == "P001");
                    Assert.Contains(All(patientBar), c => c.Text == "DOE,JOHN");
                    // The highlights (their panel opened): the study's description and body part, shown.
                    var highlights = All(textArea).OfType<HighlightsView>().Single();
                    var panel = (Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPander)highlights.Parent;
                    ((Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPanderList)panel.Parent).MaximizeExpander(panel);
                    // Each highlight control must be visible and not clipped inside the highlights
                    // view.
                    Assert.True(Shown(All(highlights).Single(c => c.Text == "CT HEAD"), highlights));
                    Assert.True(Shown(All(highlights).Single(c => c.Text == "HEAD"), highlights));
                    Assert.True(All(textArea).OfType<PreStudyView>().Single().Visible);
                    Assert.True(All(textArea).OfType<StudyView>().Single().Visible);
                    Assert.True(All(textArea).OfType<PostStudyView>().Single().Visible);

                    // The patient bar's LR_IMAGE shows the image area.
                    ((System.Windows.Forms.Button)All(patientBar).Single(c => c is System.Windows.Forms.Button && c.Text == "LR_IMAGE")).PerformClick();
                    // Clicking the patient bar's button moves the main window's focus to the image
                    // display.
                    Assert.Equal(WhatHasFocusEnum.Display, window.WhatHasFocus);
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>
        /// The patient bar's Configure... (its context menu): the patient ID dragged onto the right half of the birth
        /// date, the field after it, comes right after the birth date and before the sex (the fields' order, INDEX,
        /// which the bar's form definition keeps).
        /// </summary>
        [Fact]
        public void AFieldDroppedOnTheRightHalfOfTheNextFieldOfThePatientBarComesRightAfterIt()
        {
            using (var login = new GrantedLogin())
            {
                ApplicationController controller = null;
                try
                {
                    controller = login.OpenInClientState();
                    OpenCtStudy(controller);
                    var textArea = ZenlaDex.TextArea.Views.ViewRegistry.Instance.TextAreaView;
                    var patientBar = All(textArea).OfType<PatientInfoBarView>().Single();
                    // Makes the patient bar the context menu's target, as opening its context menu
                    // would.
                    typeof(TextAreaView).GetField("_viewForWhichTheContextMenuIsShown", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(textArea, patientBar);
                    typeof(TextAreaView).GetMethod("OnMenuItemConfigClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(textArea, new object[] { null, EventArgs.Empty });
                    var dialog = System.Windows.Forms.Application.OpenForms.OfType<ZenlaDex.TextArea.ViewConfiguration.ViewConfigurationDialog>().Single();
                    // The patient bar's name-value fields, ordered by their INDEX property. The
                    // function re-reads them on each call, so it sees the order after the drop.
                    Func<IEnumerable<Quatenex.FentaRa.ConfigurableGui.Core.Interfaces.IWrapper>> fields = () => All(patientBar).OfType<Quatenex.FentaRa.ConfigurableGui.Core.Interfaces.IWrapper>()
                        .Where(w => w.WrappedControl is ZenlaDex.TextArea.FormViewer.Controls.NameValueControl).OrderBy(w => (int)w.GetProperty("INDEX", typeof(int)));
                    // Matches by label prefix, since labels may end in a colon, as the TrimEnd
                    // below implies.
                    Func<string, Quatenex.FentaRa.ConfigurableGui.Core.Interfaces.IWrapper> field = label => fields().Single(w => ((ZenlaDex.TextArea.FormViewer.Controls.NameValueControl)w.WrappedControl).LabelText.StartsWith(label));
                    var birthDate = field("Birth date");

                    // Dropped (the pointer there) on the birth date's right half.
                    var target = (System.Windows.Forms.Control)birthDate;
                    // The cursor is put on the birth date's right half, at three quarters of its
                    // width and half its height; for a 200×24 field that is (150,12). The drag
                    // event below carries 0,0 as its point.
                    System.Windows.Forms.Cursor.Position = target.PointToScreen(new System.Drawing.Point(target.Width * 3 / 4, target.Height / 2));
                    // An internal drag whose source is the patient ID field, named by its
                    // wrapper's Id.
                    var dragged = new ZenlaDex.TextArea.ViewConfiguration.DragDropInfoEventArgs { DragDropType = ZenlaDex.TextArea.ViewConfiguration.DragDropTypeEnum.Internal, DragDropSourceId = field("Patient ID").Id };
                    var plugin = birthDate.Plugins.OfType<ZenlaDex.TextArea.FormViewer.Plugins.DragDrop.ControlDragDropPlugin>().Single();
                    // The drop is delivered to the target's drag-drop plugin by invoking its
                    // non-public handler, with the drag info wrapped in a DataObject and Move both
                    // allowed and chosen.
                    typeof(ZenlaDex.TextArea.FormViewer.Plugins.DragDrop.ControlDragDropPlugin).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(plugin, new object[] { new System.Windows.Forms.DragEventArgs(new System.Windows.Forms.DataObject(dragged), 0, 0, 0, System.Windows.Forms.DragDropEffects.Move, System.Windows.Forms.DragDropEffects.Move) });

                    // Checks the first three fields in INDEX order: the patient ID now sits
                    // between the birth date and the sex.
                    Assert.Equal(new[] { "Birth date", "Patient ID", "Sex" }, fields().Select(w => ((ZenlaDex.TextArea.FormViewer.Controls.NameValueControl)w.WrappedControl).LabelText.TrimEnd(':', ' ')));
                    // The configuration dialog is modeless and still open, so it is closed here.
                    dialog.Close();
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>
        /// The patient bar's form (its view) finds each of its fields' definitions by the definition's Id, the key its
        /// definitions are looked up by.
        /// </summary>
        [Fact]
        public void ThePatientBarsFormFindsEachFieldsDefinitionByItsId()
        {
            using (var login = new GrantedLogin())
            {
                ApplicationController controller = null;
                try
                {
                    controller = login.OpenInClientState();
                    OpenCtStudy(controller);
                    var patientBar = All(ZenlaDex.TextArea.Views.ViewRegistry.Instance.TextAreaView).OfType<PatientInfoBarView>().Single();
                    var fields = All(patientBar).OfType<Quatenex.FentaRa.ConfigurableGui.Core.Interfaces.IWrapper>()
                        .Where(w => w.WrappedControl is ZenlaDex.TextArea.FormViewer.Controls.NameValueControl).ToList();

                    // Checked to be non-empty so that the assertion below cannot pass vacuously on
                    // no fields.
                    Assert.NotEmpty(fields);
                    // Looking a definition up by its own Id in the parent view's
                    // ControlDefinitions must give back the very same object, not an equal copy.
                    Assert.All(fields, f => Assert.Same(f.ControlDefinition, f.ParentWrapper.View.ControlDefinitions[f.ControlDefinition.Id]));
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>
        /// The highlights' Configure... (its header's context menu): a field ticked in the view configuration dialog
        /// gets its control in the highlights.
        /// </summary>
        [Fact]
        public void AFieldTickedInTheHighlightsConfigurationGetsItsControlInTheHighlights()
        {
            using (var login = new GrantedLogin())
            {
                ApplicationController controller = null;
                try
                {
                    controller = login.OpenInClientState();
                    OpenCtStudy(controller);
                    var textArea = ZenlaDex.TextArea.Views.ViewRegistry.Instance.TextAreaView;
                    var highlights = All(textArea).OfType<HighlightsView>().Single();
                    var panel = (Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPander)highlights.Parent;
                    ((Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPanderList)panel.Parent).MaximizeExpander(panel);
                    // Counts only the wrappers shown before the change; the count after counts
                    // every wrapper, so a hidden wrapper added would also break the equality.
                    int shownBefore = All(highlights).Count(c => c.GetType().Name == "ControlWrapper" && Shown(c, highlights));
                    typeof(TextAreaView).GetField("_viewForWhichTheContextMenuIsShown", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(textArea, highlights);
                    typeof(TextAreaView).GetMethod("OnMenuItemConfigClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(textArea, new object[] { null, EventArgs.Empty });
                    var dialog = System.Windows.Forms.Application.OpenForms.OfType<ZenlaDex.TextArea.ViewConfiguration.ViewConfigurationDialog>().Single();

                    // The first field not in the highlights, ticked on its selection box.
                    var field = All(dialog).OfType<ZenlaDex.TextArea.ViewConfiguration.ViewConfigElement>().First(e => !e.IsGroup && !e.Checked && e.VisInfo != null);
                    var box = (System.Drawing.Rectangle)typeof(ZenlaDex.TextArea.ViewConfiguration.ViewConfigElement).GetProperty("SelectionCheckBoxRectangle", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(field);
                    typeof(System.Windows.Forms.Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(field,
                        new object[] { new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, box.X + 2, box.Y + 2, 0) });

                    Assert.True(field.Checked);
                    // The shown form definition gains a control of the field's type as soon as it
                    // is ticked, before any apply.
                    Assert.Contains("type=\"" + field.VisInfo.ControlName + "\"", ((IConfigurableView)highlights).GetShownFormDefinitionXml());
                    // Shown in the highlights with the fields before it: a field (its wrapper) more than before, each shown.
                    var fields = All(highlights).Where(c => c.GetType().Name == "ControlWrapper").ToList();
                    // Exactly one wrapper more than were shown before: the new field, with none of
                    // the earlier ones lost.
                    Assert.Equal(shownBefore + 1, fields.Count);
                    // Every wrapper, old and new, must be shown within the highlights.
                    Assert.All(fields, f => Assert.True(Shown(f, highlights)));
                    dialog.Close();
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>
        /// A flag field (a check box) ticked in the highlights configuration, for a study the server gives no such flag:
        /// its box shows the value as unknown, not as a flag that is off.
        /// </summary>
        [Fact]
        public void AFlagFieldTheStudyHasNoValueForShowsItsBoxIndeterminate()
        {
            using (var login = new GrantedLogin())
            {
                ApplicationController controller = null;
                try
                {
                    controller = login.OpenInClientState();
                    OpenCtStudy(controller);
                    var textArea = ZenlaDex.TextArea.Views.ViewRegistry.Instance.TextAreaView;
                    var highlights = All(textArea).OfType<HighlightsView>().Single();
                    typeof(TextAreaView).GetField("_viewForWhichTheContextMenuIsShown", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(textArea, highlights);
                    typeof(TextAreaView).GetMethod("OnMenuItemConfigClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(textArea, new object[] { null, EventArgs.Empty });
                    var dialog = System.Windows.Forms.Application.OpenForms.OfType<ZenlaDex.TextArea.ViewConfiguration.ViewConfigurationDialog>().Single();

                    // The first unticked element whose control is a check box.
                    var field = All(dialog).OfType<ZenlaDex.TextArea.ViewConfiguration.ViewConfigElement>().First(e => !e.IsGroup && !e.Checked && e.VisInfo != null && e.VisInfo.ControlName == "CheckBoxControl");
                    var box = (System.Drawing.Rectangle)typeof(ZenlaDex.TextArea.ViewConfiguration.ViewConfigElement).GetProperty("SelectionCheckBoxRectangle", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(field);
                    typeof(System.Windows.Forms.Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(field,
                        new object[] { new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, box.X + 2, box.Y + 2, 0) });

                    // Single requires exactly one check box control in the highlights, so none may
                    // have been there before the tick.
                    var flag = All(highlights).OfType<ZenlaDex.TextArea.FormViewer.Controls.CheckBoxControl>().Single();
                    // The dialog is closed before the assertion, so a failed assertion still
                    // leaves no dialog open.
                    dialog.Close();
                    // With no value from the server, the box is Indeterminate rather than
                    // Unchecked.
                    Assert.Equal(System.Windows.Forms.CheckState.Indeterminate, flag.CheckState);
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }
    }
}
