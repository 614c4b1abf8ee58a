/*
 * Tests the relabelling grid of a role in the Preferences section. The Administrator role's
 * mappings are loaded into a grid, then edited cell by cell or through context-menu handlers
 * invoked by reflection. The results are checked in roles.xml after the config area is hidden or
 * ValidateAndSave runs. Each test saves LR.RelabeledStrings first and restores it in finally,
 * because saving or logging in changes what LR.GetString returns for every later test.
 */
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using C1.Win.C1FlexGrid;
using Client.Tests.ListArea;
using ZenlaDex.ConfigArea;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Application;
using Xunit;
using static Client.Tests.ConfigArea.ConfigAreaTests;
using static Client.Tests.ConfigArea.PreferencesTests;

namespace Client.Tests.ConfigArea
{
    [Collection("Login session")]
    public class RelabellingTests
    {
        /// <summary>
        /// The role's distinguished name: it chooses the role in the tree and finds its Role
        /// element by Id in roles.xml.
        /// </summary>
        private const string Administrator = "CN=Administrator,OU=Roles,DC=hospital,DC=example";

        /// <summary>The relabelling tab of the role chosen in the Preferences section's tree, and its grid.</summary>
        private static LRMappingsController Relabelling(ApplicationController controller, out C1FlexGrid grid)
        {
            // RoleWorkLists chooses the role first; the mappings controller is then reached
            // through the Preferences section's detailsController.
            RoleWorkLists(controller, Administrator);
            var mappings = Field<LRMappingsController>(Field<object>(Sections(controller)["Preferences"], "detailsController"), "lrMappingsController");
            grid = (C1FlexGrid)Find(mappings.ComponentContainer, "lrMappingsDataGrid");
            return mappings;
        }

        private static int RowOf(C1FlexGrid grid, string constantName)
        {
            // The search starts at the first row below the fixed header rows and looks only in the
            // ConstantName column.
            return grid.FindRow(constantName, grid.Rows.Fixed, grid.Cols.IndexOf("ConstantName"), false);
        }

        private static void Type(C1FlexGrid grid, string constantName, string mapping)
        {
            // The cell is found by constant name, not by position, so the test does not depend on
            // the grid's row order.
            PreferencesTests.Edit(grid, RowOf(grid, constantName), "Mapping", mapping);
        }

        /// <summary>A command of the view's context menu.</summary>
        private static void Click(Control view, string handler)
        {
            // Context-menu handlers are private instance methods taking sender and event args;
            // both are passed null here.
            view.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { null, null });
        }

        private static string[] Saved(GrantedLogin login)
        {
            // Each mapping of the Administrator role becomes ConstantName=Mapping, in document
            // order; a missing child element casts to null and adds nothing to the text.
            return XDocument.Load(Path.Combine(login.DataFolder, "roles.xml")).Root.Elements("Role").Single(r => (string)r.Attribute("Id") == Administrator)
                .Descendants("LRMapping").Select(m => (string)m.Element("ConstantName") + "=" + (string)m.Element("Mapping")).ToArray();
        }

        /// <summary>
        /// The seeded mapping shows Submit as Send. The test changes it to Sign, deletes the row
        /// for Set abnormal flag, adds WADO URL: through the search view and labels it. Hiding the
        /// config area must then save exactly the two remaining mappings and put the new label in
        /// force.
        /// </summary>
        [Fact]
        public void ARolesRelabellingLoadsAndItsAddedChangedAndRemovedMappingsAreSavedOnLeavingTheConfigArea()
        {
            Hashtable relabelled = LR.RelabeledStrings;
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    C1FlexGrid grid;
                    var mappings = Relabelling(controller, out grid);
                    Assert.Equal("Send", grid[RowOf(grid, "Submit"), "Mapping"]);
                    Assert.Equal(LR.GetOriginalString("Submit"), grid[RowOf(grid, "Submit"), "Original"]);

                    Type(grid, "Submit", "Sign");
                    grid.Rows[RowOf(grid, "Set abnormal flag")].Selected = true;
                    Control view = grid.Parent;
                    Click(view, "Delete_OnClick");
                    // The timer checks on each tick for the search view; once it is open, the
                    // timer stops itself so it acts only once, then searches for wado and confirms
                    // the first result.
                    var timer = new Timer { Interval = 200 };
                    timer.Tick += delegate
                    {
                        var search = Application.OpenForms.OfType<LRMappingsSearchView>().SingleOrDefault();
                        if (search == null)
                            return;
                        timer.Stop();
                        try
                        {
                            Find(search, "txtSearchCriteria").Text = "wado";
                            ((Button)Find(search, "cmdSearch")).PerformClick();
                            var results = (C1FlexGrid)Find(search, "resultsDataGrid");
                            // The Return cell of the first row below the header is put into edit
                            // mode before OK is clicked.
                            results.StartEditing(results.Rows.Fixed, results.Cols.IndexOf("Return"));
                            ((Button)Find(search, "cmdOk")).PerformClick();
                        }
                        finally
                        {
                            // Closes the view only if OK left it open, so a failure inside the try
                            // does not leave it showing.
                            if (search.Visible)
                                search.Close();
                        }
                    };
                    timer.Start();
                    Click(view, "RequestSearch_OnClick");
                    timer.Dispose();
                    // The row added from the search is then labelled like any other row.
                    Type(grid, "WADO URL:", "Image link:");
                    // IsDirty must be set before hiding, since the save on leaving is what the
                    // next assertions check.
                    Assert.True(mappings.IsDirty);
                    ((ApplicationView)controller.MainWindow).HideConfigArea();

                    // OrderBy makes the check independent of the order the elements are written
                    // in; the deleted row is absent and Submit carries its new value.
                    Assert.Equal(new[] { "Submit=Sign", "WADO URL:=Image link:" }, Saved(login).OrderBy(m => m));
                    Assert.Equal("Image link:", LR.GetString("WADO URL:"));
                }
                finally
                {
                    GrantedLogin.Close(controller);
                    LR.RelabeledStrings = relabelled;
                }
            }
        }

        /// <summary>
        /// A fresh ticket from the login web service is put into the default session before the
        /// main window opens. The Administrator role's saved mapping must then be what LR.GetString
        /// returns.
        /// </summary>
        [Fact]
        public void TheRelabellingOfTheUsersRoleIsInForceAfterLogin()
        {
            Hashtable relabelled = LR.RelabeledStrings;
            using (var login = new GrantedLogin())
            {
                // The session of a user the server knows, in the default role Administrator.
                var service = new ZenlaDex.User.Security.Web.Services.Proxy.LoginService { Url = login.Prefix + "AppServer/LoginService.asmx", Credentials = new System.Net.NetworkCredential("admin", "admin") };
                ZenlaDex.Framework.LoginSessionManager.GetDefaultSession().LoginResult.Ticket = service.Login().Ticket;
                ApplicationController controller = null;
                try
                {
                    controller = login.OpenMainWindow();
                    Assert.Equal("Flag as abnormal", LR.GetString("Set abnormal flag"));
                }
                finally
                {
                    GrantedLogin.Close(controller);
                    LR.RelabeledStrings = relabelled;
                }
            }
        }

        /// <summary>
        /// A mapping holding a replace token its original lacks makes ValidateAndSave return false.
        /// ValidationFailed is then raised with the original in brackets followed by the two token
        /// messages, and roles.xml keeps its seeded mappings. Typing a plain label back then lets
        /// the save succeed.
        /// </summary>
        [Fact]
        public void AMappingWithoutTheTokensOfItsOriginalIsRefusedWithTheCodesMessageAndNotSaved()
        {
            Hashtable relabelled = LR.RelabeledStrings;
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    C1FlexGrid grid;
                    var mappings = Relabelling(controller, out grid);
                    string failed = null;
                    // The handler joins preference and reason with a colon, so the expected text
                    // starts with the preference name lrMappings.
                    mappings.ValidationFailed += (sender, reason, preference) => failed = preference + ": " + reason;

                    Type(grid, "Submit", "Send <%1>");
                    Assert.False(mappings.ValidateAndSave());
                    Assert.Equal("lrMappings: [" + LR.GetOriginalString("Submit") + "]\r\n\r\n" + LR.GetString("LR_INVALID_REPLACE_TOKENS")
                        + "\r\n\r\n" + LR.GetString("LR_INVALID_REPLACE_TOKENS_HINT"), failed);
                    // Unchanged from the seeded file, in the order it is written.
                    Assert.Equal(new[] { "Submit=Send", "Set abnormal flag=Flag as abnormal" }, Saved(login));

                    Type(grid, "Submit", "Send");
                    Assert.True(mappings.ValidateAndSave());
                }
                finally
                {
                    GrantedLogin.Close(controller);
                    LR.RelabeledStrings = relabelled;
                }
            }
        }
    }
}
