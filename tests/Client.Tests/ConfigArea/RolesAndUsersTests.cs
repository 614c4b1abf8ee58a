/*
 * Drives the Users section of the config area. Roles and users are added, renamed, copied, moved
 * and deleted, and given licences, study rules and permissions through the navigator tree, its
 * context menu and the details controls. Private handlers are invoked by reflection in place of
 * mouse and keyboard input. Each test then reads roles.xml, users.xml, permissions.xml,
 * accesscontrolrules.xml or printers.xml from the login's data folder to see what the server
 * stored; several first select another node, because their edits are stored on leaving. Timers
 * from DialogCloser or Answering close or answer dialogs shown meanwhile, and pass their texts to
 * shown for assertions.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Client.Tests.ListArea;
using ZenlaDex.ConfigArea;
using ZenlaDex.LanguageResources;
using Xunit;
using static Client.Tests.ConfigArea.ConfigAreaTests;

namespace Client.Tests.ConfigArea
{
    /// <summary>
    /// Shares the serialized collection with the other config area tests;
    /// UserConfigController.Navigator is static, so tests must not run at the same time.
    /// </summary>
    [Collection("Login session")]
    public class RolesAndUsersTests
    {
        /// <summary>Chooses a command of the Users tree's context menu for the node selected.</summary>
        internal static void Command(string key)
        {
            // The navigator is static, so this is the view of the session currently open.
            UserConfigNavigatorView view = UserConfigController.Navigator.view;
            var menu = (ContextMenuStrip)typeof(UserConfigNavigatorView).GetField("menu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
            // menu_Opening runs first, with a fresh CancelEventArgs, as when the menu opens. The
            // item is then found by its localized text, and Single fails if no item or several
            // have it.
            typeof(UserConfigNavigatorView).GetMethod("menu_Opening", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { menu, new System.ComponentModel.CancelEventArgs() });
            menu.Items.Cast<ToolStripItem>().Single(i => i.Text == LR.GetString(key)).PerformClick();
            // DoEvents lets the command's follow-up messages run before the caller reads the
            // files.
            Application.DoEvents();
        }

        /// <summary>Gives the node selected in the Users tree a new label, as editing it in place does; false when refused.</summary>
        private static bool Rename(string label)
        {
            UserConfigNavigatorView view = UserConfigController.Navigator.view;
            var tree = Field<Crownwood.Magic.Controls.TreeControl>(view, "tree");
            // A LabelEditEventArgs for the selected node carries the new label into
            // tree_AfterLabelEdit.
            var e = new Crownwood.Magic.Controls.LabelEditEventArgs(tree.SelectedNode, label);
            typeof(UserConfigNavigatorView).GetMethod("tree_AfterLabelEdit", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { tree, e });
            // The handler refuses a label by setting Cancel, so true means the label was accepted.
            return !e.Cancel;
        }

        /// <summary>Renames the item chosen in the list from its menu (LR_RENAME): the pointer then moves over the list, which Mono
        /// hands to the list's owner in the owner's coordinates, and Enter in the rename box ends the rename.</summary>
        private static void RenameByEnter(Control owner, ListBox list, string name)
        {
            AccessControlTests.ShowPageOf(list);
            // The owner's lastSelectedIndex is set to the list's selection before the rename
            // handler runs, so both point at the same item.
            owner.GetType().GetField("lastSelectedIndex", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(owner, list.SelectedIndex);
            owner.GetType().GetMethod("miRename_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, new object[] { null, System.EventArgs.Empty });
            // The pointer position is the list's Left and Top plus five pixels.
            typeof(Control).GetMethod("OnMouseMove", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, new object[] { new MouseEventArgs(MouseButtons.None, 0, list.Left + 5, list.Top + 5, 0) });
            var box = Field<TextBox>(owner, "tbox");
            box.Text = name;
            // A carriage return is the key press Enter produces in the box.
            typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { new KeyPressEventArgs('\r') });
            // The box hidden afterwards shows the rename has ended.
            Assert.False(box.Visible);
        }

        private static XElement[] Saved(GrantedLogin login, string file)
        {
            // Every child of the root element of the named file, read fresh on each call so it
            // reflects the latest save.
            return XDocument.Load(Path.Combine(login.DataFolder, file + ".xml")).Root.Elements().ToArray();
        }

        /// <summary>
        /// Adds a role under the radiologist role and finds it in roles.xml by the localized
        /// default name, with Parent set to the chosen role. It then renames the role to Cardiology
        /// in place and deletes it, following it by its Id throughout.
        /// </summary>
        [Fact]
        public void ARoleIsAddedUnderTheRoleChosenRenamedAndDeleted()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    Choose(controller, "Users");
                    UserConfigController.Navigator.SelectNode(PreferencesTests.Radiologist);
                    Command("LR_ADD_ROLE");
                    // Single also proves that only one role carries the default new-role name.
                    XElement added = Saved(login, "roles").Single(r => (string)r.Attribute("Name") == LR.GetString("LR_NEW_ROLE"));
                    Assert.Equal(PreferencesTests.Radiologist, (string)added.Attribute("Parent"));

                    UserConfigController.Navigator.SelectNode((string)added.Attribute("Id"));
                    Assert.True(Rename("Cardiology"));
                    Assert.Equal("Cardiology", (string)Saved(login, "roles").Single(r => (string)r.Attribute("Id") == (string)added.Attribute("Id")).Attribute("Name"));

                    // The new role is still the selected node after the rename, so the delete
                    // command acts on it.
                    Command("LR_DELETE_ROLE");
                    Assert.DoesNotContain(Saved(login, "roles"), r => (string)r.Attribute("Id") == (string)added.Attribute("Id"));
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>
        /// A new child of the radiologist role renamed to its parent's name is refused, and the
        /// duplicate-name error is among the texts shown. An empty name is refused as well, and the
        /// saved name stays the default new-role name.
        /// </summary>
        [Fact]
        public void ARoleNamedAsItsParentIsRefusedWithTheCodesMessageAndAnEmptyNameIsRefused()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                string shown = null;
                var closer = DialogCloser(text => shown += text);
                try
                {
                    Choose(controller, "Users");
                    UserConfigController.Navigator.SelectNode(PreferencesTests.Radiologist);
                    Command("LR_ADD_ROLE");
                    // Single relies on the new role being the only child of the radiologist role
                    // in roles.xml.
                    string added = (string)Saved(login, "roles").Single(r => (string)r.Attribute("Parent") == PreferencesTests.Radiologist).Attribute("Id");
                    UserConfigController.Navigator.SelectNode(added);

                    // Started just before the renames, whose error dialog it must close and
                    // record.
                    closer.Start();
                    Assert.False(Rename("Radiologist"));
                    Assert.Contains(LR.GetString("LR_ROLE_NAME_DUPLICATE_ERROR"), shown);
                    // For the empty name only the refusal and the unchanged saved name are
                    // checked, not a message.
                    Assert.False(Rename(""));
                    Assert.Equal(LR.GetString("LR_NEW_ROLE"), (string)Saved(login, "roles").Single(r => (string)r.Attribute("Id") == added).Attribute("Name"));
                }
                finally
                {
                    closer.Dispose();
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>A timer that closes each error or message box shown, handing on its texts.</summary>
        private static Timer DialogCloser(System.Action<string> shown)
        {
            // Every 50 ms, the first visible error dialog or generic dialog box is recorded and
            // closed, so at most one dialog per tick. The record is the type name, a colon, then
            // the texts of all its controls joined by bars. The timer is returned stopped; callers
            // Start it when dialogs may appear and Dispose it in finally.
            var closer = new Timer { Interval = 50 };
            closer.Tick += delegate
            {
                // GenericDialogBox is matched by type name rather than by type.
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => (f is ZenlaDex.Framework.ErrorDialog || f.GetType().Name == "GenericDialogBox") && f.Visible);
                if (dialog != null)
                {
                    shown(dialog.GetType().Name + ":" + string.Join("|", PrintersTests.All(dialog).Select(c => c.Text)));
                    dialog.Close();
                }
            };
            return closer;
        }

        /// <summary>
        /// Distinguished names: the user profile sits under the Users unit and the two roles under
        /// Roles. Tree node keys and role Ids use these strings, while users.xml keys the user by
        /// the short id.
        /// </summary>
        private const string Anna = "CN=radiologist,OU=Users,DC=hospital,DC=example";
        private const string Referrer = "CN=Referring Physician,OU=Roles,DC=hospital,DC=example";
        private const string Technologist = "CN=Technologist,OU=Roles,DC=hospital,DC=example";

        /// <summary>Chooses the user's node under the role in the Users tree.</summary>
        internal static void SelectUser(string role, string profile)
        {
            // The role is selected first, then the user under it; DoEvents lets the user's details
            // load before a command runs.
            UserConfigController.Navigator.SelectNode(role);
            UserConfigController.Navigator.SelectNode(role, profile);
            Application.DoEvents();
        }

        /// <summary>
        /// Drops the user's node under the first role on the second role's node, as the tree's drop of a dragged node does
        /// (with Ctrl held: the user joins that role).
        /// </summary>
        internal static void Drop(string role, string profile, string onRole, bool ctrl)
        {
            UserConfigNavigatorView view = UserConfigController.Navigator.view;
            var tree = Field<Crownwood.Magic.Controls.TreeControl>(view, "tree");
            // The moving node is found among the role node's children by key; Single fails if the
            // profile is not under that role.
            var moving = tree.GetNodeFromKey(role).Nodes.Cast<Crownwood.Magic.Controls.Node>().Single(n => Equals(n.Key, profile));
            var target = tree.GetNodeFromKey(onRole);
            // The drop point is two pixels in from the target node's left edge at half its height,
            // turned into screen coordinates as DragEventArgs carries them.
            var at = tree.PointToScreen(new System.Drawing.Point(target.Bounds.X + 2, target.Bounds.Y + target.Bounds.Height / 2));
            var data = new DataObject(moving);
            var allowed = DragDropEffects.Move | DragDropEffects.Copy;
            // A key state of 8 is the Ctrl bit of DragEventArgs.KeyState.
            var over = new DragEventArgs(data, ctrl ? 8 : 0, at.X, at.Y, allowed, DragDropEffects.None);
            typeof(UserConfigNavigatorView).GetMethod("tree_DragOver", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { tree, over });
            // tree_DragOver must offer Copy with Ctrl held and Move without it.
            Assert.Equal(ctrl ? DragDropEffects.Copy : DragDropEffects.Move, over.Effect);
            // The drop is handed the same effect the drag-over chose, so it follows what that step
            // allowed.
            typeof(UserConfigNavigatorView).GetMethod("tree_DragDrop", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(view, new object[] { tree, new DragEventArgs(data, ctrl ? 8 : 0, at.X, at.Y, allowed, over.Effect) });
            Application.DoEvents();
        }

        private static string RolesOf(GrantedLogin login, string id)
        {
            // Several roles appear in this attribute separated by semicolons, as a later test
            // asserts.
            return (string)Saved(login, "users").Single(u => (string)u.Attribute("Id") == id).Attribute("Roles");
        }

        /// <summary>
        /// The user profile is first deleted from the referring physician role, leaving only
        /// Radiologist. It is then dropped without Ctrl from the radiologist role onto the
        /// technologist role, which replaces Radiologist by Technologist.
        /// </summary>
        [Fact]
        public void AUserIsTakenFromARoleAndMovedToAnother()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    Choose(controller, "Users");
                    SelectUser(Referrer, Anna);
                    Command("LR_DELETE_USER");
                    // users.xml keys the user by the short id radiologist, while the tree uses the
                    // distinguished name.
                    Assert.Equal("Radiologist", RolesOf(login, "radiologist"));

                    SelectUser(PreferencesTests.Radiologist, Anna);
                    // the user dragged is not the node selected
                    UserConfigController.Navigator.SelectNode(Referrer);
                    Drop(PreferencesTests.Radiologist, Anna, Technologist, false);
                    Assert.Equal("Technologist", RolesOf(login, "radiologist"));
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>
        /// Copying the same user twice gives copies numbered 1 then 2, each named from the user's
        /// name and the localized copy word. The id has no space in it; the display name has a
        /// space after the user's name. Both copies keep the Radiologist role.
        /// </summary>
        [Fact]
        public void AUserIsCopiedIntoTheRoleUnderTheNextFreeName()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    Choose(controller, "Users");
                    SelectUser(PreferencesTests.Radiologist, Anna);
                    Command("LR_COPY_USER");
                    // The original is selected again before the second copy, so both copies are
                    // made from it.
                    SelectUser(PreferencesTests.Radiologist, Anna);
                    Command("LR_COPY_USER");

                    string copy = "AnnaBerg" + LR.GetString("LR_COPY");
                    Assert.Equal("Radiologist", RolesOf(login, copy + "1"));
                    Assert.Equal("Radiologist", RolesOf(login, copy + "2"));
                    Assert.Equal("AnnaBerg " + LR.GetString("LR_COPY") + "2", (string)Saved(login, "users").Single(u => (string)u.Attribute("Id") == copy + "2").Attribute("Name"));
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        private static string[] LicencesOf(GrantedLogin login, string role)
        {
            // The role's License elements in Ordinal order, as data source names.
            return Saved(login, "roles").Single(r => (string)r.Attribute("Id") == role).Elements("License")
                .OrderBy(l => (int)l.Attribute("Ordinal")).Select(l => (string)l.Attribute("DataSrcName")).ToArray();
        }

        /// <summary>
        /// Every licence of the pool is added to the radiologist role through the licensing model.
        /// Leaving for the technologist role must save them all in pool order. Back on the role,
        /// the model must list the same names; after the first is removed, leaving again must save
        /// the rest.
        /// </summary>
        [Fact]
        public void LicencesOfThePoolGivenToARoleAndOneTakenBackAreSavedOnLeavingTheRole()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    Choose(controller, "Users");
                    var users = (UserConfigController)Sections(controller)["Users"];
                    // The licensing model is reached through the details controller and its
                    // licensing controller, all by member name.
                    var licences = Field<LicensingConfigModel>(Field<object>(Field<object>(users, "userConfigDetailsController"), "licensingConfigController"), "model");
                    // The pool is read once from the navigator's model; names keeps its order,
                    // which the saved Ordinal order must match.
                    var pool = UserConfigController.Navigator.model.LicenseInfoData.License.Cast<System.Data.DataRow>().ToArray();
                    string[] names = pool.Select(l => (string)l["DataSrcName"]).ToArray();
                    UserConfigController.Navigator.SelectNode(PreferencesTests.Radiologist);
                    foreach (var licence in pool)
                        licences.AddLicense(licence);
                    UserConfigController.Navigator.SelectNode(Technologist);
                    Assert.Equal(names, LicencesOf(login, PreferencesTests.Radiologist));

                    // Returning to the role reloads it, so the model's rows show what was stored.
                    UserConfigController.Navigator.SelectNode(PreferencesTests.Radiologist);
                    Assert.Equal(names, licences.RoleDataSet.License.Cast<ZenlaDex.User.Data.RoleData.LicenseRow>().Select(l => l.DataSrcName));
                    licences.RemoveLicense(names[0]);
                    UserConfigController.Navigator.SelectNode(Technologist);
                    Assert.Equal(names.Skip(1), LicencesOf(login, PreferencesTests.Radiologist));
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }
    
        /// <summary>
        /// Waits for the role's one rule to appear, renames it in place and leaves the role. The
        /// new name must appear both in accesscontrolrules.xml and in the rule inside the
        /// permission that refers to it, with no dialog shown.
        /// </summary>
        [Fact]
        public void AStudyRuleRenamedForARoleIsKeptByTheServerOnLeavingTheRole()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                string shown = null;
                var closer = DialogCloser(text => shown += text);
                try
                {
                    // The closer starts before the section opens, so dialogs raised while it loads
                    // are recorded too.
                    closer.Start();
                    Choose(controller, "Users");
                    var users = (UserConfigController)Sections(controller)["Users"];
                    UserConfigController.Navigator.SelectNode(PreferencesTests.Radiologist);
                    var rules = PrintersTests.All(Field<BaseConfigController>(users, "userConfigDetailsController").ComponentContainer).OfType<StudyRulesControl>().Single();
                    var list = (ListBox)rules.StudyRulesListBox;
                    // Up to 250 passes of 20 ms each, about five seconds of sleeping; if the list
                    // stays empty, Single below fails.
                    for (int i = 0; list.Items.Count == 0 && i < 250; i++)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(20);
                    }
                    // The role starts with exactly one rule, All studies.
                    Assert.Equal("All studies", list.Items.Cast<StudyRule>().Single().Name);

                    list.SetSelected(0, true);
                    RenameByEnter(rules, list, "Studies of the radiologists");
                    UserConfigController.Navigator.SelectNode(Technologist);

                    // Null means the closer saw no dialog during the rename or the role change.
                    Assert.Null(shown);
                    // The two files put their elements in different XML namespaces, so element
                    // names are built from these.
                    XNamespace rule = "http://tempuri.org/AccessControlRuleData.xsd", permission = "http://tempuri.org/PermissionData.xsd";
                    Assert.Equal("Studies of the radiologists", (string)Saved(login, "accesscontrolrules").Single().Element(rule + "Name"));
                    Assert.Equal("Studies of the radiologists", (string)Saved(login, "permissions").Single(p => p.Element(permission + "Rule") != null).Element(permission + "Rule").Element(permission + "Name"));
                }
                finally
                {
                    GrantedLogin.Close(controller);
                    closer.Dispose();
                }
            }
        }
    
        /// <summary>
        /// One timer plays the whole rule dialog. On a rule dialog with an empty name, it names the
        /// rule, adds a study date and a modality criterion, types the date and CT, and presses OK.
        /// A later rule dialog with a name filled in is recorded in reopened and closed. Any other
        /// error or generic dialog is recorded in shown and closed.
        /// </summary>
        [Fact]
        public void AStudyRuleAddedForARoleThroughTheRuleDialogIsKeptByTheServer()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                string shown = null, reopened = null;
                string[] criteria = null;
                // Formatted with the current culture's short date pattern; the typed text and the
                // reopened dialog's text are both compared with it.
                string december = new System.DateTime(2026, 12, 1).ToShortDateString();
                // After twenty seconds, a rule dialog falls through to the last branch and is
                // recorded in shown, which fails Assert.Null(shown).
                System.DateTime until = System.DateTime.Now.AddSeconds(20);
                var closer = new Timer { Interval = 50 };
                closer.Tick += delegate
                {
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => (f is AccessControlRuleDialog || f is ZenlaDex.Framework.ErrorDialog || f.GetType().Name == "GenericDialogBox") && f.Visible);
                    if (dialog is AccessControlRuleDialog && System.DateTime.Now < until && Field<TextBox>(dialog, "txtName").Text.Length == 0)
                    {
                        var add = Field<ComboBox>(dialog, "cbAddCriteria");
                        // criteria keeps every attribute the add box offers; the test later
                        // demands that modality appears exactly once.
                        criteria = add.Items.OfType<ZenlaDex.Framework.AttributeStruct>().Select(a => a.attributeName).ToArray();
                        Field<TextBox>(dialog, "txtName").Text = "Chest studies";
                        // LR_STUDY_DATE and LR_MODALITY chosen in the open drop-down, the date typed into its box and the box left, CT typed for LR_IS, then OK
                        foreach (string name in new[] { "study_date", "modality" })
                        {
                            // Each criterion is chosen with the drop-down open and
                            // OnSelectionChangeCommitted invoked, because setting SelectedItem in
                            // code does not raise that event.
                            add.DroppedDown = true;
                            add.SelectedItem = add.Items.OfType<ZenlaDex.Framework.AttributeStruct>().Single(a => a.attributeName == name);
                            typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(add, new object[] { System.EventArgs.Empty });
                            add.DroppedDown = false;
                        }
                        // The date box sits inside the study date criterion's DateControl and is
                        // reached through two member reads.
                        var date = Field<TextBox>(Field<ZenlaDex.Framework.DateControl>(PrintersTests.All(dialog).OfType<ZenlaDex.Framework.QueryItem>().Single(q => q.AttributeName == "study_date"), "dateControl"), "dateIsTextBox");
                        date.Text = december;
                        // OnLeave takes the place of moving focus away, so the typed date is taken
                        // up.
                        typeof(Control).GetMethod("OnLeave", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(date, new object[] { System.EventArgs.Empty });
                        PrintersTests.All(dialog).OfType<ZenlaDex.Framework.QueryItem>().Single(q => q.AttributeName == "modality").valueText.Text = "CT";
                        Field<Button>(dialog, "btnOk").PerformClick();
                    }
                    else if (dialog is AccessControlRuleDialog && System.DateTime.Now < until)
                    {
                        // Criteria are ordered by attribute name, modality before study_date. Each
                        // gives its operator text, a space, then its value text and date text run
                        // together, since the expected text shows only one of them per criterion.
                        reopened = Field<TextBox>(dialog, "txtName").Text + ": " + string.Join(", ", PrintersTests.All(dialog).OfType<ZenlaDex.Framework.QueryItem>().OrderBy(q => q.AttributeName)
                            .Select(q => Field<ComboBox>(q, "operatorCombo").Text + " " + q.valueText.Text + Field<TextBox>(Field<ZenlaDex.Framework.DateControl>(q, "dateControl"), "dateIsTextBox").Text));
                        dialog.Close();
                    }
                    else if (dialog != null)
                    {
                        shown += dialog.GetType().Name + ":" + string.Join("|", PrintersTests.All(dialog).Select(c => c.Text));
                        dialog.Close();
                    }
                };
                try
                {
                    closer.Start();
                    Choose(controller, "Users");
                    var users = (UserConfigController)Sections(controller)["Users"];
                    UserConfigController.Navigator.SelectNode(PreferencesTests.Radiologist);
                    var rules = PrintersTests.All(Field<BaseConfigController>(users, "userConfigDetailsController").ComponentContainer).OfType<StudyRulesControl>().Single();
                    var list = (ListBox)rules.StudyRulesListBox;
                    // Waits up to 5000 ms for the role's existing rules before a new one is
                    // requested.
                    Assert.True(Client.Tests.ImageArea.DisplayTests.PumpUntil(() => list.Items.Count > 0, 5000));

                    // The rule dialog that miNew_Click brings up is filled by the timer; choosing
                    // the technologist role then stores the rule.
                    typeof(StudyRulesControl).GetMethod("miNew_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(rules, new object[] { null, System.EventArgs.Empty });
                    UserConfigController.Navigator.SelectNode(Technologist);

                    Assert.Null(shown);
                    XNamespace rule = "http://tempuri.org/AccessControlRuleData.xsd", permission = "http://tempuri.org/PermissionData.xsd";
                    // Assert.Single with a value checks that exactly one offered attribute equals
                    // modality.
                    Assert.Single(criteria, "modality");
                    XElement kept = Saved(login, "accesscontrolrules").Single(r => (string)r.Element(rule + "Name") == "Chest studies");
                    // The rule's criteria are stored as XML text inside the Configuration element,
                    // so they are parsed again to reach the study_date item.
                    XElement studyDate = XElement.Parse((string)kept.Element(rule + "Configuration")).Descendants("QueryItem").Single(q => (string)q.Element("attributeName") == "study_date");
                    // The stored date is midnight of the chosen day in ISO form, whatever culture
                    // was used to type it.
                    Assert.Equal("dateExactMatch 2026-12-01T00:00:00", (string)studyDate.Element("operatorType") + " " + (string)studyDate.Element("dateControlData")?.Element("StaticDate"));
                    // The permission holding rules must list the new rule among them by name.
                    Assert.Contains("Chest studies", Saved(login, "permissions").Single(p => p.Element(permission + "Rule") != null).Elements(permission + "Rule").Select(r => (string)r.Element(permission + "Name")));

                    // Back on the role, its study based page shown: the rule, second in the list, is pressed and double-clicked.
                    UserConfigController.Navigator.SelectNode(PreferencesTests.Radiologist);
                    Assert.True(Client.Tests.ImageArea.DisplayTests.PumpUntil(() => list.Items.Count > 1, 5000));
                    AccessControlTests.ShowPageOf(list);
                    // The rule's index is found by its text; a press and release on that row
                    // choose it before the double-click.
                    AccessControlTests.PressRow(rules, list, list.Items.Cast<object>().Select(r => r.ToString()).ToList().IndexOf("Chest studies"), "OnMouseDown", "OnMouseUp");
                    Application.DoEvents();
                    // The double-click reopens the rule dialog, which the timer records in
                    // reopened.
                    typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(rules, new object[] { System.EventArgs.Empty });
                    Assert.Equal("Chest studies: " + LR.GetString("LR_IS") + " CT, " + LR.GetString("LR_DATE_IS") + " " + december, reopened);
                }
                finally
                {
                    GrantedLogin.Close(controller);
                    closer.Dispose();
                }
            }
        }
    
        /// <summary>
        /// Calls the navigator's OnNodeMoveRequested directly with the new role's row and the
        /// technologist role's row; Answering's timer answers the warning. The warning must be
        /// among the texts shown, and the role must be saved with Technologist as its Parent.
        /// </summary>
        [Fact]
        public void ARoleMovedOntoAnotherAfterTheWarningIsAnsweredYesIsKeptUnderIt()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                string shown = null;
                Timer answerer = PrintPresetsTests.Answering(text => shown += text);
                try
                {
                    Choose(controller, "Users");
                    UserConfigController.Navigator.SelectNode(PreferencesTests.Radiologist);
                    Command("LR_ADD_ROLE");
                    string added = (string)Saved(login, "roles").Single(r => (string)r.Attribute("Parent") == PreferencesTests.Radiologist).Attribute("Id");
                    // Rows come from the navigator's role data and are matched by DataSrcName, the
                    // same id roles.xml uses.
                    var roles = UserConfigController.Navigator.UserRoleData.Role.Cast<ZenlaDex.User.Data.RoleData.RoleRow>().ToArray();
                    typeof(UserConfigNavigatorController).GetMethod("OnNodeMoveRequested", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(UserConfigController.Navigator, new object[] { null, new MoveRequestedEventArgs(roles.Single(r => r.DataSrcName == added), roles.Single(r => r.DataSrcName == Technologist)) });

                    Assert.Contains(LR.GetString("LR_ROLE_MOVE_WARNING"), shown);
                    Assert.Equal(Technologist, (string)Saved(login, "roles").Single(r => (string)r.Attribute("Id") == added).Attribute("Parent"));
                }
                finally
                {
                    GrantedLogin.Close(controller);
                    answerer.Dispose();
                }
            }
        }
    
        /// <summary>
        /// A preset owned by the user is created by calling the print web service directly with one
        /// new preset row. Copying the user must then leave presets of that name in printers.xml
        /// under two different user ids, one of them the original user's GUID.
        /// </summary>
        [Fact]
        public void AUsersCopyGetsTheUsersOwnPrintPresets()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    Choose(controller, "Users");
                    SelectUser(PreferencesTests.Radiologist, Anna);
                    // The user's GUID is what preset rows store as their owner.
                    string anna = UserConfigController.Navigator.UserRoleData.UserProfile.Cast<ZenlaDex.User.Data.RoleData.UserProfileRow>().Single(p => p.DataSrcName == Anna).Guid;
                    var own = new ZenlaDex.Pacs.Data.PrinterConfigInstalledData();
                    var preset = own.Presets.NewPresetsRow();
                    preset.PresetRef = -1;
                    preset.RelatedAeRef = 11;
                    preset.UserID = anna;
                    preset.Name = "Anna's chest";
                    own.Presets.AddPresetsRow(preset);
                    // The proxy uses the default session and the login's server prefix, so the
                    // preset lands in the same data folder the test reads.
                    new ZenlaDex.Pacs.Web.Services.Proxy.PrinterService(ZenlaDex.Framework.LoginSessionManager.GetDefaultSession()) { Url = login.Prefix + "AppServer/PrintWebService.asmx" }.UpdatePrinter(own);

                    Command("LR_COPY_USER");
                    string[] owners = XDocument.Load(Path.Combine(login.DataFolder, "printers.xml")).Descendants("PRESET")
                        .Where(p => (string)p.Attribute("name") == "Anna's chest").Select(p => (string)p.Attribute("user_id")).ToArray();
                    // A distinct count of two means the copy's preset has an owner other than the
                    // original user.
                    Assert.Equal(2, owners.Distinct().Count());
                    Assert.Contains(anna, owners);
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }
    
        /// <summary>
        /// Follows the licence tree's drop step by step: the first pool licence is taken while the
        /// technologist role is chosen, then the radiologist role is chosen and
        /// OnLicenseAddRequested is invoked with that licence. The radiologist role must then hold
        /// exactly that licence.
        /// </summary>
        [Fact]
        public void ALicenceDroppedFromThePoolOntoARoleIsKeptForTheRole()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    Choose(controller, "Users");
                    UserConfigController.Navigator.SelectNode(Technologist);
                    var licence = UserConfigController.Navigator.model.LicenseInfoData.License.Cast<System.Data.DataRow>().First();
                    // as the tree's drop does: the role it is dropped on chosen, then the licence handed on
                    UserConfigController.Navigator.SelectNode(PreferencesTests.Radiologist);
                    typeof(UserConfigNavigatorController).GetMethod("OnLicenseAddRequested", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(UserConfigController.Navigator, new object[] { null, licence });

                    Assert.Equal(new[] { (string)licence["DataSrcName"] }, LicencesOf(login, PreferencesTests.Radiologist));
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }
    
        /// <summary>
        /// Copies the radiologist role's study based permission and pastes it into the technologist
        /// role; roles.xml must then link it by name. It then marks the permission for emergency
        /// access and renames it, each surviving a trip away and back, and checks the saved Type.
        /// Finally it pastes the permission into its own role again, where a second item appears
        /// and a press on either row selects it.
        /// </summary>
        [Fact]
        public void APermissionOfAnotherRolePastedAsALinkIsKeptForTheRoleOnLeavingIt()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                string shown = null;
                var closer = DialogCloser(text => shown += text);
                try
                {
                    closer.Start();
                    Choose(controller, "Users");
                    var users = (UserConfigController)Sections(controller)["Users"];
                    UserConfigController.Navigator.SelectNode(PreferencesTests.Radiologist);
                    var permissions = PrintersTests.All(Field<BaseConfigController>(users, "userConfigDetailsController").ComponentContainer).OfType<PermissionsControl>().ToArray();
                    // Of the PermissionsControl instances in the details, the one listing
                    // Radiologist studies is used; PumpUntil waits up to 5000 ms for one to fill.
                    System.Func<PermissionsControl, bool> studyBased = c => Field<ListBox>(c, "lbPermissions").Items.Cast<object>().Any(p => p.ToString() == "Radiologist studies");
                    Assert.True(Client.Tests.ImageArea.DisplayTests.PumpUntil(() => permissions.Any(studyBased), 5000));
                    var control = permissions.First(studyBased);
                    Field<ListBox>(control, "lbPermissions").SelectedIndex = 0;
                    // lastSelectedIndex is set to the list's selection before miCopy_Click, which
                    // gets no sender.
                    typeof(PermissionsControl).GetField("lastSelectedIndex", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(control, 0);
                    typeof(PermissionsControl).GetMethod("miCopy_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { null, System.EventArgs.Empty });

                    UserConfigController.Navigator.SelectNode(Technologist);
                    // displayedByRole names the role the control currently shows; the paste waits
                    // until that is the technologist role.
                    Assert.True(Client.Tests.ImageArea.DisplayTests.PumpUntil(() => Field<string>(control, "displayedByRole") == Technologist, 5000));
                    typeof(PermissionsControl).GetMethod("miPaste_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { null, System.EventArgs.Empty });
                    UserConfigController.Navigator.SelectNode(PreferencesTests.Radiologist);

                    Assert.Null(shown);
                    // The technologist role holds exactly one Permission element, named as the
                    // copied permission.
                    Assert.Equal(new[] { "Radiologist studies" }, Saved(login, "roles").Single(r => (string)r.Attribute("Id") == Technologist).Elements("Permission").Select(e => (string)e.Attribute("Name")));

                    // Marked for emergency access, then renamed: after another role is chosen and back, the permission shows its
                    // mark and new name and keeps its type when saved.
                    var list = Field<ListBox>(control, "lbPermissions");
                    AccessControlTests.ShowPageOf(list);
                    // Visits the technologist role and returns, waiting each time until the
                    // control reports that role, so each edit is saved on leaving and read again
                    // on return.
                    System.Action awayAndBack = () =>
                    {
                        foreach (string role in new[] { Technologist, PreferencesTests.Radiologist })
                        {
                            UserConfigController.Navigator.SelectNode(role);
                            Assert.True(Client.Tests.ImageArea.DisplayTests.PumpUntil(() => Field<string>(control, "displayedByRole") == role, 5000));
                        }
                    };
                    typeof(PermissionsControl).GetMethod("miEmergency_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { null, System.EventArgs.Empty });
                    awayAndBack();
                    // After the round trip, the first item's type shows the emergency mark was
                    // kept.
                    Assert.Equal(ZenlaDex.Security.AccessControl.Data.PermissionType.Emergency, ((Permission)list.Items[0]).PermissionType);
                    RenameByEnter(control, list, "Studies read");
                    awayAndBack();
                    Assert.Equal("Studies read", list.Items[0].ToString());
                    XNamespace permission = "http://tempuri.org/PermissionData.xsd";
                    Assert.Equal("2", (string)Saved(login, "permissions").Single(p => (string)p.Element(permission + "Name") == "Studies read").Element(permission + "Type"));

                    // Pasted again into its own role, shown on its study based page, the permission comes as a copy after it, and a
                    // press at each one's place chooses it.
                    AccessControlTests.ShowPageOf(list);
                    typeof(PermissionsControl).GetMethod("miCopy_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { null, System.EventArgs.Empty });
                    typeof(PermissionsControl).GetMethod("miPaste_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { null, System.EventArgs.Empty });
                    // The original and its copy.
                    Assert.Equal(2, list.Items.Count);
                    // Each row is pressed with OnMouseDown alone, and the list's selection must
                    // follow the press.
                    foreach (int i in new[] { 0, 1 })
                    {
                        AccessControlTests.PressRow(control, list, i, "OnMouseDown");
                        Assert.Equal(list.Items[i], list.SelectedItem);
                    }
                    // Index 1 is still selected after the loop, so this rename applies to the
                    // copy.
                    RenameByEnter(control, list, "Radiologist studies kept");
                    Assert.Equal("Radiologist studies kept", list.Items[1].ToString());
                    Assert.Null(shown);
                }
                finally
                {
                    GrantedLogin.Close(controller);
                    closer.Dispose();
                }
            }
        }

        /// <summary>
        /// Runs twice: true answers the leave prompt with OK, false with Cancel. Both runs first
        /// rename CD import, then add a Film print permission with no operation ticked, show the
        /// study based tab, and choose the technologist role with the answer prepared.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void LeavingARoleWithANewPermissionWithoutOperationsKeepsItsEditsOnContinueAndDropsThemOnCancel(bool continued)
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    Choose(controller, "Users");
                    var users = (UserConfigController)Sections(controller)["Users"];
                    UserConfigController.Navigator.SelectNode(PreferencesTests.Radiologist);
                    var details = Field<BaseConfigController>(users, "userConfigDetailsController").ComponentContainer;
                    var permissions = PrintersTests.All(details).OfType<PermissionsControl>().ToArray();
                    // The general control is the one whose list shows CD import; PumpUntil waits
                    // up to 5000 ms for it.
                    System.Func<PermissionsControl, bool> general = c => Field<ListBox>(c, "lbPermissions").Items.Cast<object>().Any(p => p.ToString() == "CD import");
                    Assert.True(Client.Tests.ImageArea.DisplayTests.PumpUntil(() => permissions.Any(general), 5000));
                    var control = permissions.First(general);
                    var list = Field<ListBox>(control, "lbPermissions");
                    list.SelectedIndex = 0;
                    RenameByEnter(control, list, "CD import checked");
                    // LR_NEW, named Film print with no operation ticked; the study based page shown, then another role chosen
                    typeof(PermissionsControl).GetMethod("miNew_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { null, System.EventArgs.Empty });
                    // The new permission is named through the same rename box and Enter key as a
                    // rename.
                    var box = Field<TextBox>(control, "tbox");
                    box.Text = "Film print";
                    typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { new KeyPressEventArgs('\r') });
                    var view = PrintersTests.All(details).OfType<AccessControlView>().Single();
                    Field<TabControl>(view, "tabControl").SelectedTab = Field<TabPage>(view, "studyBasedTab");
                    // Answer prepares the result of the generic dialog that leaving raises, and is
                    // disposed once the node change returns.
                    using (CreateWorkListTests.Answer(continued ? ZenlaDex.Framework.GenericDialog.GenericDialogResult.OK : ZenlaDex.Framework.GenericDialog.GenericDialogResult.Cancel))
                        UserConfigController.Navigator.SelectNode(Technologist);

                    XNamespace permission = "http://tempuri.org/PermissionData.xsd";
                    // Reads the permission names from permissions.xml each time it is called.
                    System.Func<string[]> stored = () => Saved(login, "permissions").Select(p => (string)p.Element(permission + "Name")).ToArray();
                    // Nothing stored. LR_CANCEL: on to the role chosen, and back on the role both edits are gone.
                    Assert.Equal(new[] { "Radiologist studies", "CD import" }, stored());
                    // OK keeps the radiologist role selected; Cancel moves on to the technologist
                    // role.
                    Assert.Equal(continued ? "Radiologist" : "Technologist", UserConfigController.Navigator.CurrentNodeName);
                    if (!continued)
                    {
                        UserConfigController.Navigator.SelectNode(PreferencesTests.Radiologist);
                        // The list refills after the role is chosen, so PumpUntil waits up to 5000
                        // ms for it to match.
                        Assert.True(Client.Tests.ImageArea.DisplayTests.PumpUntil(() => list.Items.Cast<object>().Select(p => p.ToString()).SequenceEqual(new[] { "CD import" }), 5000));
                        return;
                    }
                    // LR_CONTINUE: still on the role, its general page (with the error) shown, both edits kept; an operation ticked
                    // for the new permission and the role left again: both are stored
                    Assert.Equal(new[] { "CD import checked", "Film print" }, list.Items.Cast<object>().Select(p => p.ToString()));
                    // The general tab being selected shows the leave was stopped there.
                    Assert.Same(Field<TabPage>(view, "generalTab"), Field<TabControl>(view, "tabControl").SelectedTab);
                    // The general page's operations grid is found by its FunctionType.
                    var grid = Field<C1.Win.C1FlexGrid.C1FlexGrid>(PrintersTests.All(details).OfType<OperationsControl>().Single(c => c.FunctionType == FunctionType.General), "operationsGrid");
                    // Rows are searched from 1 on, skipping the header row, for the print
                    // operation in column 1; the cell taken is column 0 of that row.
                    var check = grid.GetCellRect(Enumerable.Range(1, grid.Rows.Count - 1).Single(r => ((Operation)grid[r, 1]).Name == "ZENLADEX.PACS_CLIENT.PRINT"), 0, true);
                    // A mouse press two pixels inside that cell ticks the operation.
                    AccessControlTests.Mouse(grid, "OnMouseDown", check.X + 2, check.Y + 2);
                    UserConfigController.Navigator.SelectNode(Technologist);
                    // With an operation ticked, leaving succeeds and both edits are stored
                    // alongside the study based permission.
                    Assert.Equal(new[] { "Radiologist studies", "CD import checked", "Film print" }, stored());
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>Adds a user under the role through the Users tree's menu and fills the new user's form.</summary>
        private static UserConfigEditUser NewUser(ZenlaDex.Pacs.Application.ApplicationController controller, string role, string name, string login)
        {
            // The role is selected before LR_ADD_USER so the user is added under it. Single
            // requires exactly one edit form in the Users section. Name and login name are typed
            // into it but not saved here; the caller leaves the form or validates it.
            UserConfigController.Navigator.SelectNode(role);
            Command("LR_ADD_USER");
            var form = PrintersTests.All(((UserConfigController)Sections(controller)["Users"]).ComponentContainer).OfType<UserConfigEditUser>().Single();
            Field<TextBox>(form, "nameText").Text = name;
            Field<TextBox>(form, "loginNameText").Text = login;
            return form;
        }

        /// <summary>
        /// The typed user is saved once another role is chosen. users.xml must then hold the login
        /// name as Id, the display name and the Radiologist role, and the navigator's profile data
        /// must include the user.
        /// </summary>
        [Fact]
        public void ANewUserFilledInUnderARoleIsAddedToItOnLeavingTheForm()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    Choose(controller, "Users");
                    NewUser(controller, PreferencesTests.Radiologist, "Nils Ek", "nek");
                    UserConfigController.Navigator.SelectNode(Technologist);

                    Assert.Equal("Radiologist", RolesOf(login, "nek"));
                    Assert.Equal("Nils Ek", (string)Saved(login, "users").Single(u => (string)u.Attribute("Id") == "nek").Attribute("Name"));
                    // The navigator's own profile data is updated too, not only the file.
                    Assert.Contains(UserConfigController.Navigator.UserRoleData.UserProfile.Cast<ZenlaDex.User.Data.RoleData.UserProfileRow>(), p => p.Name == "Nils Ek");
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>
        /// Creates a user, leaves, returns, and renames it through the same form. The tree must
        /// then show the new name once and keep the licences node last, and the profile must be
        /// found under its new distinguished name. A refresh must keep one node. A Ctrl drop then
        /// adds the technologist role, and deleting the user from that role leaves only
        /// Radiologist.
        /// </summary>
        [Fact]
        public void ANewUserIsRenamedAndDeletedFromASecondRole()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    Choose(controller, "Users");
                    var form = NewUser(controller, PreferencesTests.Radiologist, "Nils Ek", "nek");
                    UserConfigController.Navigator.SelectNode(Technologist);
                    // The key built from the login name, under which the new profile is first
                    // found in the tree.
                    const string nils = "CN=nek,OU=Users,DC=hospital,DC=example";
                    SelectUser(PreferencesTests.Radiologist, nils);
                    // The form returned by NewUser is edited again after the user is chosen once
                    // more.
                    Field<TextBox>(form, "nameText").Text = "Nils Berg";
                    UserConfigController.Navigator.SelectNode(Technologist);

                    // Leaving for the technologist role saves the new display name.
                    Assert.Equal("Nils Berg", (string)Saved(login, "users").Single(u => (string)u.Attribute("Id") == "nek").Attribute("Name"));
                    // the profile renamed as the directory names it: shown once in its role, the licences keep their node's name
                    const string renamed = "CN=Nils Berg,OU=Users,DC=hospital,DC=example";
                    var tree = Field<Crownwood.Magic.Controls.TreeControl>(UserConfigController.Navigator.view, "tree");
                    // Exactly one node under the role carries the new name, so the rename did not
                    // add a second node.
                    Assert.Single(tree.GetNodeFromKey(PreferencesTests.Radiologist).Nodes.Cast<Crownwood.Magic.Controls.Node>(), n => n.Text == "Nils Berg");
                    Assert.Equal(LR.GetString("LR_LICENSES"), tree.Nodes.Cast<Crownwood.Magic.Controls.Node>().Last().Text);
                    SelectUser(PreferencesTests.Radiologist, renamed);
                    Assert.Equal("Nils Berg", UserConfigController.Navigator.CurrentNodeName);
                    // and once after the role is read again (LR_REFRESH): the profile keeps its GUID
                    UserConfigController.Navigator.SelectNode(PreferencesTests.Radiologist);
                    // LR_REFRESH reads the role again; the tree is fetched afresh before counting.
                    Command("LR_REFRESH");
                    tree = Field<Crownwood.Magic.Controls.TreeControl>(UserConfigController.Navigator.view, "tree");
                    Assert.Single(tree.GetNodeFromKey(PreferencesTests.Radiologist).Nodes.Cast<Crownwood.Magic.Controls.Node>(), n => n.Text == "Nils Berg");

                    // dropped on another role with Ctrl held: the user joins it and keeps its own
                    Drop(PreferencesTests.Radiologist, renamed, Technologist, true);
                    // Joining keeps the old role first, separated by a semicolon.
                    Assert.Equal("Radiologist;Technologist", RolesOf(login, "nek"));
                    SelectUser(Technologist, renamed);
                    Command("LR_DELETE_USER");
                    // Deleting from the second role leaves the first.
                    Assert.Equal("Radiologist", RolesOf(login, "nek"));
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>
        /// A new user with an existing login name makes ValidateAndSave fail, with the
        /// duplicate-value error on the login name box and no dialog shown. users.xml gains no such
        /// user.
        /// </summary>
        [Fact]
        public void ANewUserWithTheLoginNameOfAnotherIsRefusedWithTheCodesMessage()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                string shown = null;
                var closer = DialogCloser(text => shown += text);
                try
                {
                    closer.Start();
                    Choose(controller, "Users");
                    var form = NewUser(controller, PreferencesTests.Radiologist, "Anna Again", "radiologist");

                    Assert.False(((UserConfigController)Sections(controller)["Users"]).ValidateAndSave());
                    // errorProvider is a private field of BaseConfigDetailsPageView, so it is read
                    // through that type rather than through the form's own.
                    Assert.Equal(LR.GetString("LR_VALUE_ALREADY_EXISTS"), ((ErrorProvider)typeof(BaseConfigDetailsPageView).GetField("errorProvider", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).GetError(Field<TextBox>(form, "loginNameText")));
                    // The refusal appears only on the form's error provider, not in a dialog.
                    Assert.Null(shown);
                    Assert.DoesNotContain(Saved(login, "users"), u => (string)u.Attribute("Name") == "Anna Again");
                }
                finally
                {
                    GrantedLogin.Close(controller);
                    closer.Dispose();
                }
            }
        }
    }
}
