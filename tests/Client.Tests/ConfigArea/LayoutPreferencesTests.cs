/*
 * Tests, run one at a time in the "Login session" xUnit collection, of a role's print layout
 * editor and its configuration option pages in the Preferences section. Each test opens a client
 * state inside a GrantedLogin and closes it in a finally block. It then drives the views by
 * clicking buttons, setting controls or invoking handlers through reflection, and reads
 * printtemplates.xml or roles.xml in the login's data folder to see what was saved. Editor must
 * run before any editor control is looked up, because it selects the role, expands the enclosing
 * panels and picks the editor's tab. The option tests also check IsDirty, saving on
 * HideConfigArea, failure against an unreachable service, and DiscardChanges.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Client.Tests.ListArea;
using ZenlaDex.ConfigArea;
using ZenlaDex.Pacs.Application;
using Xunit;
using static Client.Tests.ConfigArea.ConfigAreaTests;
using static Client.Tests.ConfigArea.PreferencesTests;

namespace Client.Tests.ConfigArea
{
    [Collection("Login session")]
    public class LayoutPreferencesTests
    {
        /// <summary>
        /// Returns the saved template names in file order, each taken as the text of a template
        /// element's first child. An empty root gives an empty array, and a template element with
        /// no children makes First throw; after a copy is saved this reads as {"Two images", copy}.
        /// </summary>
        private static string[] SavedTemplates(GrantedLogin login)
        {
            return XDocument.Load(Path.Combine(login.DataFolder, "printtemplates.xml")).Root.Elements().Select(t => (string)t.Elements().First()).ToArray();
        }

        /// <summary>The layout editor of the Radiologist role's preferences, its panel opened and its tab chosen.</summary>
        private static Control Editor(ApplicationController controller)
        {
            // Selecting the Radiologist node makes the details controller show that role's pages;
            // the work list controller it returns is not needed here.
            RoleWorkLists(controller, Radiologist);
            var layouts = Field<CompositeLayoutEditorController>(Field<object>(Sections(controller)["Preferences"], "detailsController"), "compositeLayoutEditorController");
            var editor = Field<Control>(layouts, "view");
            // Every XPander among the editor's ancestors is maximized, and the tab page holding
            // the editor is made the selected tab of its TabControl. This way the editor is shown
            // before its buttons are clicked or its bounds are checked.
            for (Control c = editor; c != null; c = c.Parent)
                if (c is Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPander)
                    ((Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPander)c).Maximize();
            ((TabControl)editor.Parent.Parent).SelectedTab = (TabPage)editor.Parent;
            // Pumps pending window messages so the maximizing and the tab change are laid out
            // before the caller reads bounds or clicks.
            Application.DoEvents();
            return editor;
        }

        [Fact]
        public void ALayoutEditedInTheEditorIsSavedUnderItsName()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    var editor = Editor(controller);
                    ((Button)Find(editor, "btnEdit")).PerformClick();
                    // The first image frame chosen with the mouse and deleted with the context menu.
                    var frame = editor.Controls.OfType<PictureBox>().First(c => c.Tag != null);
                    // Frame_MouseDown is a non-public instance handler, so it needs explicit
                    // binding flags; the arguments are one left click at point (1, 1) with no
                    // wheel delta. mnuItemDelete_Click is found with the default lookup, which
                    // sees only public members, and it gets a null sender and null arguments.
                    editor.GetType().GetMethod("Frame_MouseDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .Invoke(editor, new object[] { frame, new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0) });
                    editor.GetType().GetMethod("mnuItemDelete_Click").Invoke(editor, new object[] { null, null });
                    ((Button)Find(editor, "btnSave")).PerformClick();

                    // The file must hold exactly one template, or Single throws. The text of that
                    // template's last child element is itself XML, and after the delete it holds
                    // one TEMPLATE_DATA_ELEMENT.
                    XElement saved = XElement.Parse(XDocument.Load(Path.Combine(login.DataFolder, "printtemplates.xml")).Root.Elements().Single().Elements().Last().Value);
                    Assert.Equal(1, saved.Descendants("TEMPLATE_DATA_ELEMENT").Count());
                    // Saving leaves the name list unchanged and enables btnEdit again.
                    Assert.Equal(new[] { "Two images" }, ((ComboBox)Find(editor, "cmbTemplateNames")).Items.Cast<string>());
                    Assert.True(((Button)Find(editor, "btnEdit")).Enabled);
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void ARolesLayoutsLoadAndALayoutCopiedAndDeletedInTheEditorIsSaved()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                // The Timer returned by PrintPresetsTests.Answering, given a callback that ignores
                // its text, lives for the whole test and is disposed in the finally block before
                // the session closes.
                Timer answerer = PrintPresetsTests.Answering(text => { });
                try
                {
                    var editor = Editor(controller);
                    var cancel = Find(editor, "btnCancel");
                    // The Cancel button must lie wholly inside its parent's client area, and that
                    // parent wholly inside the editor's parent, so the maximized panels leave it
                    // unclipped.
                    Assert.True(cancel.Parent.ClientRectangle.Contains(cancel.Bounds) && editor.Parent.ClientRectangle.Contains(cancel.Parent.Bounds));
                    var names = (ComboBox)Find(editor, "cmbTemplateNames");
                    Assert.Equal(new[] { "Two images" }, names.Items.Cast<string>());

                    // A layout is selected before Copy. Copy puts the new name in txtTemplateName,
                    // which is read before Save so the file can be checked for it, listed after
                    // "Two images".
                    names.SelectedIndex = 0;
                    ((Button)Find(editor, "btnCopy")).PerformClick();
                    string copy = Find(editor, "txtTemplateName").Text;
                    ((Button)Find(editor, "btnSave")).PerformClick();
                    Assert.Equal(new[] { "Two images", copy }, SavedTemplates(login));

                    // Delete alone, with no Save, removes the copy from both printtemplates.xml
                    // and the name list.
                    names.SelectedIndex = names.Items.IndexOf(copy);
                    ((Button)Find(editor, "btnDelete")).PerformClick();
                    Assert.Equal(new[] { "Two images" }, SavedTemplates(login));
                    Assert.Equal(new[] { "Two images" }, names.Items.Cast<string>());
                }
                finally
                {
                    answerer.Dispose();
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void ARolesConfigurationOptionsLoadAndTheirChangeIsSavedOnLeavingTheConfigArea()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    RoleWorkLists(controller, Radiologist);
                    var options = Field<ConfigurationOptionsController>(Field<object>(Sections(controller)["Preferences"], "detailsController"), "configurationOptionsController");
                    var assign = (CheckBox)Find(options.ComponentContainer, "assignToReportingRadiologistCheckbox");
                    // The option loads unchecked with the page clean. Checking it marks the page
                    // dirty, and hiding the config area writes "True" to the role's
                    // assignToReportingRadiologist element.
                    Assert.False(assign.Checked || options.IsDirty);

                    assign.Checked = true;
                    Assert.True(options.IsDirty);
                    ((ApplicationView)controller.MainWindow).HideConfigArea();

                    Assert.Equal("True", SavedGroups(login).Descendants("assignToReportingRadiologist").Single().Value);
                    // Unchecking and then discarding brings back true, the saved value rather than
                    // the value first loaded, so DiscardChanges reverts to the last save.
                    assign.Checked = false;
                    options.DiscardChanges();
                    Assert.True(assign.Checked);
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void AConfigurationOptionsChangeThePreferencesServiceDoesNotTakeIsNotReportedAsSaved()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    RoleWorkLists(controller, Radiologist);
                    var details = Field<object>(Sections(controller)["Preferences"], "detailsController");
                    var options = Field<ConfigurationOptionsController>(details, "configurationOptionsController");
                    ((CheckBox)Find(options.ComponentContainer, "assignToReportingRadiologistCheckbox")).Checked = true;
                    var behavior = Field<BehaviorController>(details, "behaviorController");
                    ((RadioButton)Find(behavior.ComponentContainer, "StudyHasNoReportShowSticky")).Checked = true;
                    // The preferences service unreachable (nothing listens on its port), then reached again.
                    var agent = Field<ZenlaDex.ConfigArea.ServiceAgents.PreferencesAgent>(options, "agent");
                    var behaviorAgent = Field<ZenlaDex.ConfigArea.ServiceAgents.PreferencesAgent>(behavior, "agent");
                    // Both agents are pointed at the same local free port before either save. The
                    // results and the dirty flag are captured and the original addresses restored
                    // before anything is asserted, so a failing assertion cannot leave the agents
                    // on the dead port. A failed save returns false and keeps the options dirty,
                    // and the next save against the real service succeeds.
                    System.Uri service = agent.LocationUri, behaviorService = behaviorAgent.LocationUri;
                    agent.LocationUri = behaviorAgent.LocationUri = new System.Uri("http://127.0.0.1:" + FreePort.Get() + "/UserAdminWebService.asmx");
                    bool saved = options.ValidateAndSave();
                    bool behaviorSaved = behavior.ValidateAndSave();
                    bool dirty = options.IsDirty;
                    agent.LocationUri = service;
                    behaviorAgent.LocationUri = behaviorService;
                    Assert.False(saved);
                    Assert.False(behaviorSaved);
                    Assert.True(dirty);
                    Assert.True(options.ValidateAndSave());
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void ARolesStudyCommentsConfigurationLoadsAndItsChangeIsSavedOnLeavingTheConfigArea()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    RoleWorkLists(controller, Radiologist);
                    var comments = Field<StudyCommentsConfigController>(Field<object>(Sections(controller)["Preferences"], "detailsController"), "studyCommentsConfigConfigController");
                    var play = (CheckBox)Find(comments.ComponentContainer, "playReviewClipsCheckBox");
                    // playReviewClipsCheckBox loads checked with the page clean. Unchecking it
                    // marks the page dirty, and hiding the config area writes "False" to
                    // StudyCommentsConfig/PlayReviewClips.
                    Assert.True(play.Checked && !comments.IsDirty);

                    play.Checked = false;
                    Assert.True(comments.IsDirty);
                    ((ApplicationView)controller.MainWindow).HideConfigArea();

                    Assert.Equal("False", SavedGroups(login).Descendants("StudyCommentsConfig").Elements("PlayReviewClips").Single().Value);
                    // Checking it again and discarding restores the saved false and clears
                    // IsDirty.
                    play.Checked = true;
                    comments.DiscardChanges();
                    Assert.False(play.Checked || comments.IsDirty);
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }
    }
}
