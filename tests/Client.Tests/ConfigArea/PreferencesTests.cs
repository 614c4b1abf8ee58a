/*
 * Tests that a role's Preferences pages load and that changes to them are saved, plus helpers that
 * LayoutPreferencesTests also imports. Most tests follow one path. RoleWorkLists chooses the
 * Preferences section and selects a role node, and a page controller is taken from the details
 * controller. A control on that page is changed, IsDirty is checked, and HideConfigArea saves.
 * SavedGroups then reads the group elements written to roles.xml. Relevancy rule tests edit a
 * C1FlexGrid and click its context menu by raising the menu's popup through reflection. One test
 * turns on the site's enterprise mode and turns it off again in finally. Another checks that a
 * refused polling interval raises ValidationFailed and writes nothing.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Client.Tests.ListArea;
using ZenlaDex.ConfigArea;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Application;
using Xunit;
using static Client.Tests.ConfigArea.ConfigAreaTests;

namespace Client.Tests.ConfigArea
{
    [Collection("Login session")]
    public class PreferencesTests
    {
        /// <summary>
        /// Role keys are distinguished names, used to select tree nodes and compared with
        /// EntityKey. Radiologist is internal so LayoutPreferencesTests can use it; Technologist is
        /// the role whose relevancy rules start with a CT/PEDIATRICS row.
        /// </summary>
        internal const string Radiologist = "CN=Radiologist,OU=Roles,DC=hospital,DC=example";
        private const string Technologist = "CN=Technologist,OU=Roles,DC=hospital,DC=example";

        /// <summary>
        /// Searches all descendants, not only direct children. Single throws when no control or
        /// more than one control has the name, so a renamed or duplicated control fails the test
        /// here.
        /// </summary>
        internal static Control Find(Control parent, string name)
        {
            return parent.Controls.Find(name, true).Single();
        }

        /// <summary>The work list preferences of the role chosen in the Preferences section's tree.</summary>
        internal static WorklistController RoleWorkLists(ApplicationController controller, string role)
        {
            // The section is chosen before the node is selected, and the work list controller is
            // read afterwards, so it shows the selected role.
            Choose(controller, "Preferences");
            var preferences = Sections(controller)["Preferences"];
            Field<UserConfigNavigatorController>(preferences, "navigatorController").SelectNode(role);
            return Field<WorklistController>(Field<object>(preferences, "detailsController"), "worklistController");
        }

        private static ErrorProvider Errors(Control container)
        {
            // Only direct children are searched for a type named WorklistView. errProvider is read
            // with the default lookup, so it must be a public field.
            Control view = container.Controls.Cast<Control>().Single(c => c.GetType().Name == "WorklistView");
            return (ErrorProvider)view.GetType().GetField("errProvider").GetValue(view);
        }

        internal static XElement[] SavedGroups(GrantedLogin login)
        {
            // Only the first Role element of roles.xml is read, and every group below it at any
            // depth is returned. The name checks therefore hold for whichever role that file lists
            // first.
            return XDocument.Load(Path.Combine(login.DataFolder, "roles.xml")).Root.Elements("Role").First().Descendants("group").ToArray();
        }

        /// <summary>Opening the Preferences section shows the tree's first role: a reporting change made before choosing one is its own, saved on leaving the config area.</summary>
        [Fact]
        public void WithNoRoleChosenTheFirstRolesReportingChangeIsSavedOnLeavingTheConfigArea()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    // Preferences is opened without selecting a role, yet the reporting page
                    // already belongs to Radiologist.
                    Choose(controller, "Preferences");
                    var details = Field<object>(Sections(controller)["Preferences"], "detailsController");
                    var reporting = Field<ReportingController>(details, "reportingController");
                    Assert.Equal(Radiologist, reporting.EntityKey);

                    ((RadioButton)Find(reporting.ComponentContainer, "optTalkstation")).Checked = true;
                    Assert.True(reporting.IsDirty);
                    ((ApplicationView)controller.MainWindow).HideConfigArea();

                    Assert.Contains("zenlaDex-PreferencesImpaxReports", SavedGroups(login).Select(g => (string)g.Attribute("name")));
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void ARolesWorkListPreferencesLoadAndTheirChangeIsSavedOnLeavingTheConfigArea()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    var worklists = RoleWorkLists(controller, Radiologist);
                    Assert.Equal(Radiologist, worklists.EntityKey);

                    var rounds = (CheckBox)Find(worklists.ComponentContainer, "chkIncludeRonds");
                    // Toggling rather than setting guarantees a change whatever value was loaded.
                    rounds.Checked = !rounds.Checked;
                    Assert.True(worklists.IsDirty);
                    ((ApplicationView)controller.MainWindow).HideConfigArea();

                    Assert.Contains("zenlaDex-PreferencesImpaxWorklistBehaviour", SavedGroups(login).Select(g => (string)g.Attribute("name")));
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void ARolesFormatsReportingAndBehaviourPreferencesAreSavedOnLeavingTheConfigArea()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    RoleWorkLists(controller, Radiologist);
                    var details = Field<object>(Sections(controller)["Preferences"], "detailsController");
                    var formats = Field<PatientDataFormatsController>(details, "patientDataFormatsController");
                    var reporting = Field<ReportingController>(details, "reportingController");

                    var phonetic = (RadioButton)Find(formats.ComponentContainer, "optPhonetic");
                    phonetic.Checked = !phonetic.Checked;
                    var singleClick = (CheckBox)Find(reporting.ComponentContainer, "chkSingleClickDictate");
                    singleClick.Checked = !singleClick.Checked;
                    var behavior = Field<BehaviorController>(details, "behaviorController");
                    ((RadioButton)Find(behavior.ComponentContainer, "StudyHasNoReportShowSticky")).Checked = true;
                    // All three pages are dirty before the hide. Afterwards the formats and
                    // reporting groups are written and both pages are clean, while the behaviour
                    // change is checked through its saved studyHasNoReport value.
                    Assert.True(formats.IsDirty && reporting.IsDirty && behavior.IsDirty);
                    ((ApplicationView)controller.MainWindow).HideConfigArea();

                    var saved = SavedGroups(login).Select(g => (string)g.Attribute("name")).ToArray();
                    Assert.Contains("zenlaDex-PreferencesImpaxDisplayFormat", saved);
                    Assert.Contains("zenlaDex-PreferencesImpaxReports", saved);
                    Assert.False(formats.IsDirty || reporting.IsDirty);
                    Assert.Equal("ShowSticky", SavedGroups(login).Descendants("studyHasNoReport").Single().Value);
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void ARolesSearchAndTransmitLocationsAreSavedOnLeavingTheConfigArea()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    RoleWorkLists(controller, Radiologist);
                    var details = Field<object>(Sections(controller)["Preferences"], "detailsController");
                    foreach (string area in new[] { "searchController", "transmitController" })
                    {
                        var locations = Field<LocationsController>(details, area);
                        var grid = (C1.Win.C1FlexGrid.C1FlexGrid)Find(locations.ComponentContainer, "LocationsDataGrid");
                        // Rows.Fixed is the count of header rows, so it is also the index of the
                        // first data row. Starting an edit in its Enabled cell is enough to make
                        // each page dirty.
                        grid.StartEditing(grid.Rows.Fixed, grid.Cols.IndexOf("Enabled"));
                        Assert.True(locations.IsDirty);
                    }
                    ((ApplicationView)controller.MainWindow).HideConfigArea();

                    var saved = SavedGroups(login).Select(g => (string)g.Attribute("name")).ToArray();
                    Assert.Contains("zenlaDex-PreferencesImpaxSearchLocations", saved);
                    Assert.Contains("zenlaDex-PreferencesImpaxTransmitLocations", saved);
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>The relevancy rules grid of the role chosen in the Preferences section's tree.</summary>
        private static C1.Win.C1FlexGrid.C1FlexGrid RoleRelevancyRules(ApplicationController controller, string role)
        {
            RoleWorkLists(controller, role);
            var priors = Field<RelevantPriorsController>(Field<object>(Sections(controller)["Preferences"], "detailsController"), "priorsController");
            return (C1.Win.C1FlexGrid.C1FlexGrid)Find(priors.ComponentContainer, "priorsDataGrid");
        }

        /// <summary>Clicks an item of the grid's context menu as the menu shown over the grid builds it.</summary>
        private static void ClickMenu(Control grid, string item)
        {
            // ContextMenu's private src_control is set to the grid as if the menu had been shown
            // over it. The protected OnPopup then raises Popup, so the menu's handlers build the
            // items. The item is matched on its localized text, and Single throws unless exactly
            // one matches.
            var menu = grid.ContextMenu;
            typeof(ContextMenu).GetField("src_control", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(menu, grid);
            typeof(ContextMenu).GetMethod("OnPopup", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(menu, new object[] { System.EventArgs.Empty });
            menu.MenuItems.Cast<MenuItem>().Single(m => m.Text == LR.GetString(item)).PerformClick();
        }

        internal static void Edit(C1.Win.C1FlexGrid.C1FlexGrid grid, int row, string column, string text)
        {
            // Start, set text, finish: the value passes through the grid's own commit, where
            // conversions such as "-30" becoming 0 take place.
            grid.StartEditing(row, grid.Cols.IndexOf(column));
            grid.Editor.Text = text;
            grid.FinishEditing();
        }

        [Fact]
        public void ARolesRelevancyRulesLoadAndARuleAddedFromTheGridsMenuChangedAndDeletedIsSavedOnLeavingTheConfigArea()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    var grid = RoleRelevancyRules(controller, Technologist);
                    // Row 0 is the header, so row 1 is the Technologist's first rule; column 0
                    // shows the role, and MaxDaysOld is held as a short. Starting and finishing an
                    // edit with no text change leaves "PEDIATRICS" in place.
                    Assert.Equal(new object[] { "Technologist", "CT", "PEDIATRICS", (short)365 }, new[] { grid[1, 0], grid[1, "Modality"], grid[1, "Specialty"], grid[1, "MaxDaysOld"] });
                    grid.StartEditing(1, grid.Cols.IndexOf("Specialty"));
                    grid.FinishEditing();
                    Assert.Equal("PEDIATRICS", grid[1, "Specialty"]);

                    // LR_ADD appends row 2 for the same role with the any-specialty text. Its
                    // Modality editor is a ComboBox listing the any-modality text, then CR, CT, MR
                    // and US.
                    ClickMenu(grid, "LR_ADD");
                    Assert.Equal(new object[] { "Technologist", LR.GetString("LR_ANY_SPECIALTY") }, new[] { grid[2, 0], grid[2, "Specialty"] });
                    grid.StartEditing(2, grid.Cols.IndexOf("Modality"));
                    var modalities = (ComboBox)grid.Editor;
                    Assert.Equal(new[] { LR.GetString("LR_ANY_MODALITY"), "CR", "CT", "MR", "US" }, modalities.Items.Cast<string>());
                    // MR is chosen from the list and committed. The later typed "XA", which is not
                    // in the list, is not kept, since the saved rule still reads MR. Selecting row
                    // 1 before LR_DELETE removes the original rule, so Single finds only the new
                    // rule in roles.xml.
                    modalities.SelectedItem = "MR";
                    grid.FinishEditing();
                    Edit(grid, 2, "Modality", "XA");
                    Edit(grid, 2, "Specialty", "NEUROLOGY");
                    Edit(grid, 2, "MaxStudies", "5");
                    grid.Select(1, 1);
                    ClickMenu(grid, "LR_DELETE");
                    ((ApplicationView)controller.MainWindow).HideConfigArea();

                    var rule = XDocument.Load(Path.Combine(login.DataFolder, "roles.xml")).Descendants("RelevantPriorRule").Single();
                    Assert.Equal(new[] { "MR", "NEUROLOGY", "5" }, new[] { "Modality", "Specialty", "MaxStudies" }.Select(e => (string)rule.Element(e)));
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void ANegativeOrNonNumericCountOfARelevancyRuleBecomesZero()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    var grid = RoleRelevancyRules(controller, Technologist);
                    // "-30" in MaxDaysOld and the non-number "many" in MaxStudies both read back
                    // as (short)0.
                    Edit(grid, 1, "MaxDaysOld", "-30");
                    Edit(grid, 1, "MaxStudies", "many");
                    Assert.Equal(new object[] { (short)0, (short)0 }, new[] { grid[1, "MaxDaysOld"], grid[1, "MaxStudies"] });
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void ARolesVirtualSearchLocationsOfAnEnterpriseSiteLoadAndALocationEnabledIsSavedOnLeavingTheConfigArea()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                // ApplicationConfiguration.Current is reached statically, so EnterpriseEnabled is
                // set inside try and reset to false in finally, keeping it off for the tests that
                // follow.
                var site = ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.SiteInformation;
                try
                {
                    site.EnterpriseEnabled = true;
                    RoleWorkLists(controller, Radiologist);
                    var locations = Field<VirtualLocationsController>(Field<object>(Sections(controller)["Preferences"], "detailsController"), "virtualSearchController");
                    var grid = Field<C1.Win.C1FlexGrid.C1FlexGrid>(Field<object>(locations, "view"), "physicalLocationsGrid");
                    // Rows 1 to Count - 1 skip the header. The titles are sorted before the
                    // comparison, so the grid's own order is not checked; the saved Location
                    // elements are checked in the order SYSTEM, ARCHIVE2.
                    Assert.Equal(new object[] { "ARCHIVE2", "SYSTEM" }, Enumerable.Range(1, grid.Rows.Count - 1).Select(r => grid[r, "AeTitle"]).OrderBy(t => t));
                    // Single requires ARCHIVE2 to appear exactly once; its row index is kept for
                    // the check after reloading.
                    int archive = Enumerable.Range(1, grid.Rows.Count - 1).Single(r => (string)grid[r, "AeTitle"] == "ARCHIVE2");
                    grid.StartEditing(archive, grid.Cols.IndexOf("Enabled"));
                    Assert.True(locations.IsDirty);
                    ((ApplicationView)controller.MainWindow).HideConfigArea();

                    var saved = SavedGroups(login).Where(g => (string)g.Attribute("name") == "zenlaDex-PreferencesImpaxVirtualSearchLocations").Descendants("Location");
                    Assert.Equal(new[] { "SYSTEM", "ARCHIVE2" }, saved.Select(l => (string)l.Attribute("aeTitle")));
                    // Selecting another role and then Radiologist again reloads the page into the
                    // same grid object, whose ARCHIVE2 row must then show Enabled as true.
                    RoleWorkLists(controller, Technologist);
                    RoleWorkLists(controller, Radiologist);
                    Assert.Equal(true, grid[archive, "Enabled"]);
                }
                finally
                {
                    site.EnterpriseEnabled = false;
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void APollingIntervalUnderAMinuteIsRefusedWithTheCodesMessageAndNotSaved()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    var worklists = RoleWorkLists(controller, Radiologist);
                    var keepUpToDate = (CheckBox)Find(worklists.ComponentContainer, "chkKeepUpToDate");
                    // With chkKeepUpToDate checked, a polling frequency of 30 is refused while 60
                    // is accepted.
                    keepUpToDate.Checked = true;
                    var polling = Find(worklists.ComponentContainer, "txtPollingFrequency");
                    polling.Text = "30";
                    string failed = null;
                    // The handler keeps only the third argument, the name of the preference that
                    // failed, here "worklists".
                    worklists.ValidationFailed += (sender, reason, preference) => failed = preference;

                    Assert.False(worklists.ValidateAndSave());
                    Assert.Equal("worklists", failed);
                    // The error set on the polling text box must begin with the localized
                    // invalid-number text; more text may follow.
                    Assert.StartsWith(ZenlaDex.LanguageResources.LR.GetString("LR_VIEW_ERROR_INVALID_NUMBER"), Errors(worklists.ComponentContainer).GetError(polling));
                    // Nothing saved: the role holds no work list preferences.
                    Assert.DoesNotContain("zenlaDex-PreferencesImpaxWorklistBehaviour", SavedGroups(login).Select(g => (string)g.Attribute("name")));

                    polling.Text = "60";
                    Assert.True(worklists.ValidateAndSave());
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }
    }
}
