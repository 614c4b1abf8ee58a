/*
 * Exercises the client's config area end to end under a granted login. Sections are opened from
 * the main menu, and which ones open depends on the user's rights. Station settings are loaded and
 * then saved to the server, or to stations.xml in the login's data folder, when the user leaves a
 * station or the area. Modal dialogs are answered by WinForms timers, and private fields and mouse
 * handlers are reached by reflection through Field and Click. Each UI test opens the client state
 * and closes it in finally.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Client.Tests.ListArea;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.ConfigArea;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Application;
using ZenlaDex.Pacs.Framework;
using Xunit;

namespace Client.Tests.ConfigArea
{
    /// <summary>
    /// The Login session collection keeps these tests from running in parallel with the other tests
    /// that use the logged-in session.
    /// </summary>
    [Collection("Login session")]
    public class ConfigAreaTests
    {
        /// <summary>
        /// Reads a non-public instance field by name. GetField returns null for a missing name,
        /// including a private field declared on a base class, and the call then throws
        /// NullReferenceException; a wrong T throws InvalidCastException.
        /// </summary>
        internal static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>The config area's controllers by section, as they were opened.</summary>
        internal static Hashtable Sections(ApplicationController controller)
        {
            // configAreasHT holds a controller only for a section that opened, keyed by the text
            // chosen in the menu, so tests use its keys to see which sections the rights allowed.
            return Field<Hashtable>(Field<ConfigAreaController>(controller, "configAreaController"), "configAreasHT");
        }

        /// <summary>Chooses a section from the main window's menu of the config area.</summary>
        internal static void Choose(ApplicationController controller, string section)
        {
            ((Form)controller.MainWindow).Menu.MenuItems.Cast<MenuItem>().SelectMany(m => m.MenuItems.Cast<MenuItem>())
                .SelectMany(m => m.MenuItems.Cast<MenuItem>()).Single(m => m.Text == section).PerformClick();
            // The search above goes three menu levels deep, and Single throws unless exactly one
            // item has the section's text. DoEvents then lets the work queued by the click run
            // before the caller looks at the sections.
            Application.DoEvents();
        }

        [Fact]
        public void TheConfigAreaOpensTheSectionsTheUsersRightsAllow()
        {
            // With this login the test expects Clients to open and Users to be refused.
            using (var login = new GrantedLogin("ZENLADEX.PACS_CLIENT.CONFIG_AREA.USER_MANAGEMENT"))
            {
                var controller = login.OpenInClientState();
                try
                {
                    Choose(controller, "Clients");
                    // Opening a section shows the config area's panel in place of the list area.
                    Assert.True(((ApplicationView)controller.MainWindow).ConfigAreaPanel.Visible);
                    Assert.IsType<StationConfigController>(Sections(controller)["Clients"]);
                    Choose(controller, "Users");
                    // A refused section leaves no entry in the section table.
                    Assert.False(Sections(controller).ContainsKey("Users"));
                }
                finally
                {
                    // Close ends the client state even when an assertion fails, so the next test
                    // of the collection can log in.
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void AfterASectionTheUserMayNotOpenAnotherSectionStillOpens()
        {
            using (var login = new GrantedLogin("ZENLADEX.PACS_CLIENT.CONFIG_AREA.USER_MANAGEMENT"))
            {
                var controller = login.OpenInClientState();
                try
                {
                    Choose(controller, "Clients");
                    Choose(controller, "Users");
                    // Choosing a refused section must not block the ones chosen after it: Services
                    // still opens after Users was refused.
                    Choose(controller, "Services");
                    Assert.True(Sections(controller).ContainsKey("Services"));
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void TheServicesSectionShowsTheServicePortalOfThisServer()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    Choose(controller, "Services");
                    // PrintersTests.All lists the section container's controls, and exactly one
                    // ServicePortalView is expected among them.
                    var portal = PrintersTests.All(((BaseConfigController)Sections(controller)["Services"]).ComponentContainer)
                        .OfType<ZenlaDex.ConfigArea.impax_client_config_services.ServicePortalView>().Single();
                    Assert.True(portal.Visible);
                    // The portal address is read from the view's private url field.
                    Assert.Equal("https://127.0.0.1/portal/Default.aspx", Field<string>(portal, "url"));
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void TheStationOfThisComputerLoadsAndItsChangeIsSavedOnLeavingTheConfigArea()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    Choose(controller, "Clients");
                    var model = Field<StationConfigDetailsModel>(Field<object>(Sections(controller)["Clients"], "stationConfigDetailsController"), "stationConfigDetailsModel");
                    // The Clients section starts on this computer's station, whose stored log-off
                    // time is 20 minutes.
                    Assert.Equal(ApplicationConfiguration.Current.StationDN, model.NodeID);
                    Assert.Equal(20, model.SecurityAutomaticLogoffMins);

                    // Only the model changes here. Leaving the area with HideConfigArea must write
                    // the change to the server, which is then asked for the station through a new
                    // StationWebService.
                    model.SecurityAutomaticLogoffMins = 45;
                    var window = (ApplicationView)controller.MainWindow;
                    window.HideConfigArea();
                    Assert.True(window.ListAreaPanel.Visible);

                    var stations = new ZenlaDex.User.Web.Services.Proxy.StationWebService(LoginSessionManager.GetDefaultSession()) { Url = login.Prefix + "AppServer/StationWebService.asmx" };
                    // StationConfig parses the CommonConfigXml; its first StationConfigData row
                    // holds the saved settings.
                    var saved = new StationConfig { XmlString = stations.GetStation(model.NodeID).CommonConfigXml };
                    Assert.Equal(45, saved.StationConfigData[0].SecurityAutomaticLogoffMins);
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void AStationWithoutSettingsShowsItsPagesAndTheMonitorChosenIsSavedOnGoingToTheListArea()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    Choose(controller, "Clients");
                    var pages = PrintersTests.All(((BaseConfigController)Sections(controller)["Clients"]).ComponentContainer).ToList();
                    // A station with no stored settings still gets its tab pages and these
                    // defaults: barcode action StudyID and list-area monitor 1.
                    Assert.NotEmpty(pages.OfType<StationConfigGeneralAreaView>().Single().Controls.OfType<Crownwood.Magic.Controls.TabControl>().Single().TabPages);
                    var action = (ConfigListItem)Field<ConfigComboBox>(pages.OfType<GeneralBarcodePageView>().Single(), "barcodeActionCombo").SelectedItem;
                    Assert.Equal("StudyID", action.ValueMember);
                    var listMonitor = Field<ConfigNumUpDownItem>(pages.OfType<GeneralMonitorPageView>().Single(), "listAreaMonitor");
                    Assert.Equal(1, listMonitor.ConfigValue);

                    listMonitor.ConfigValue = 2;
                    ((Form)controller.MainWindow).Menu.MenuItems.Cast<MenuItem>().SelectMany(m => m.MenuItems.Cast<MenuItem>())
                        .Single(m => m.Text == ZenlaDex.LanguageResources.LR.GetString("LR_LIST_AREA")).PerformClick();
                    // Choosing List Area from the menu is the step that leaves the config area
                    // before the server is asked for the station.
                    Assert.True(((ApplicationView)controller.MainWindow).ListAreaPanel.Visible);
                    var stations = new ZenlaDex.User.Web.Services.Proxy.StationWebService(LoginSessionManager.GetDefaultSession()) { Url = login.Prefix + "AppServer/StationWebService.asmx" };
                    var saved = new StationConfig { XmlString = stations.GetStation(ApplicationConfiguration.Current.StationDN).CommonConfigXml };
                    Assert.Equal(1, saved.StationConfigData[0].MonitorListArea);
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void TheGammaValuesOfTheSecondAndThirdMonitorGoIntoTheStationAsTheyChange()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    Choose(controller, "Clients");
                    var model = Field<StationConfigDetailsModel>(Field<object>(Sections(controller)["Clients"], "stationConfigDetailsController"), "stationConfigDetailsModel");
                    var container = ((BaseConfigController)Sections(controller)["Clients"]).ComponentContainer;
                    // The calibration tab is selected so that its page can be found and used
                    // below.
                    PrintersTests.All(container).OfType<StationConfigGeneralAreaView>().Single().SelectTab("tabPageCalibration");
                    var page = PrintersTests.All(container).OfType<GeneralCalibrationPageView>().Single();
                    // The gamma calibration chosen, which shows the monitors' gamma values.
                    Field<ConfigComboBox>(page, "calibrationConfigComboBox").ConfigSelectedIndex = 1;
                    // DoEvents lets the combo's change take effect before the gamma fields are
                    // set.
                    Application.DoEvents();
                    Field<ConfigNumUpDownItem>(page, "gamma2ConfigNumUpDown").ConfigValue = 2.4m;
                    Field<ConfigNumUpDownItem>(page, "gamma3ConfigNumUpDown").ConfigValue = 1.8m;
                    // The model holds doubles, so the decimal values 2.4m and 1.8m are expected
                    // back as 2.4 and 1.8.
                    Assert.Equal(new[] { 2.4, 1.8 }, new[] { model.GammaValueMonitor2, model.GammaValueMonitor3 });
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>A click on a tree node as Mono gives it: the press, then the tree's own selection on the release.</summary>
        internal static void Click(Control tree, TreeNode node)
        {
            // Both events use a point 2 pixels inside the node's bounds, so the hit test lands on
            // that node.
            var click = new MouseEventArgs(MouseButtons.Left, 1, node.Bounds.X + 2, node.Bounds.Y + 2, 0);
            foreach (string raise in new[] { "OnMouseDown", "OnMouseUp" })
            {
                typeof(Control).GetMethod(raise, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree, new object[] { click });
            }
            // Lets the work queued by the selection run before the caller reads the views or
            // stations.xml.
            Application.DoEvents();
        }

        [Fact]
        public void ClickingAnotherStationSavesTheChangedOneIntoItAndShowsTheChosenOnesSettings()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    Choose(controller, "Clients");
                    var container = ((BaseConfigController)Sections(controller)["Clients"]).ComponentContainer;
                    var tree = Field<TreeviewMS>(PrintersTests.All(container).OfType<StationConfigNavigatorView>().Single(), "treeView");
                    // node finds a station by name one level below the tree's roots; Single throws
                    // if there is none or more than one.
                    System.Func<string, TreeNode> node = name => tree.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).Single(n => n.Text == name);
                    // station is the node after Reading room, which gives the test two stations to
                    // switch between.
                    string station = node("Reading room").NextNode.Text;
                    var pixelSize = Field<ConfigNumUpDownItem>(PrintersTests.All(container).OfType<DisplayPixelSizePageView>().Single(), "pixelSizeConfigNumUpDown");
                    // These edits go to the station shown first: monitor 2 and pixel size 0.28.
                    Field<ConfigNumUpDownItem>(PrintersTests.All(container).OfType<GeneralMonitorPageView>().Single(), "listAreaMonitor").ConfigValue = 2;
                    pixelSize.ConfigValue = 0.28m;
                    // saved rereads stations.xml on each call and returns one station's element.
                    // The settings inside it are stored as escaped text and searched with &lt; and
                    // &gt;, while Description is a plain element.
                    System.Func<string, string> saved = name => XDocument.Load(System.IO.Path.Combine(login.DataFolder, "stations.xml")).Root.Elements("station").Single(s => (string)s.Attribute("Name") == name).ToString();

                    // Leaving the first station for Reading room: the room's stored XML has no
                    // PixelSize yet, and its name shows in the details.
                    Click(tree, node("Reading room"));
                    Assert.DoesNotContain("PixelSize", saved("Reading room"));
                    Assert.Equal("Reading room", Field<Label>(PrintersTests.All(container).OfType<StationConfigDetailsView>().Single(), "stationNameLabel").Text);
                    // The station just left is marked as configured in its node's tag.
                    Assert.True(((NodeItemArgs)node(station).Tag).IsItemConfigured);
                    pixelSize.ConfigValue = 0.31m;
                    var description = Field<TextBox>(PrintersTests.All(container).OfType<GeneralDescriptionPageView>().Single(), "stationDescriptionTextBox");
                    description.Text = "North wing";
                    Click(tree, node(station));
                    // Back on the first station, its own 0.28 is shown. Its stored XML holds
                    // list-area monitor 1 and pixel size 0.28, while Reading room now holds 0.31.
                    Assert.Equal("0.28", Field<NumericUpDown>(pixelSize, "configNumericUpDown").Text);
                    Assert.Contains("&lt;MonitorListArea&gt;1&lt;", saved(station));
                    Assert.Contains("&lt;PixelSize&gt;0.28&lt;", saved(station));
                    Assert.Contains("&lt;PixelSize&gt;0.31&lt;", saved("Reading room"));

                    // The room again after its container: the description page, out of the tabs while the container was shown, shows and keeps the room's own.
                    Click(tree, tree.Nodes.Cast<TreeNode>().Single(n => n.Text.StartsWith("Workstations")));
                    Click(tree, node("Reading room"));
                    // The description typed before the container was shown is still the room's
                    // own, and it reaches stations.xml when the room is left again.
                    Assert.Equal("North wing", description.Text);
                    Click(tree, node(station));
                    Assert.Contains("<Description>North wing</Description>", saved("Reading room"));
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void AStationsJlCooperAndDictationPortsThisComputerLacksAreKeptWhenAnotherOfItsSettingsIsSaved()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    Choose(controller, "Clients");
                    var container = ((BaseConfigController)Sections(controller)["Clients"]).ComponentContainer;
                    var model = Field<StationConfigDetailsModel>(Field<object>(Sections(controller)["Clients"], "stationConfigDetailsController"), "stationConfigDetailsModel");
                    var tree = Field<TreeviewMS>(PrintersTests.All(container).OfType<StationConfigNavigatorView>().Single(), "treeView");
                    System.Func<string, TreeNode> node = name => tree.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).Single(n => n.Text == name);
                    string station = node("Reading room").NextNode.Text;
                    // saved reads only the Reading room element.
                    System.Func<string> saved = () => XDocument.Load(System.IO.Path.Combine(login.DataFolder, "stations.xml")).Root.Elements("station").Single(s => (string)s.Attribute("Name") == "Reading room").ToString();

                    // Ports stored on another computer (COM7, COM8: none here), then the room opened again and its log-off time changed.
                    Click(tree, node("Reading room"));
                    model.JlCooperComPort = "COM7";
                    model.SerialComPort = "COM8";
                    Click(tree, node(station));
                    Click(tree, node("Reading room"));
                    // The second visit changes only the log-off time, and the two ports must
                    // survive that save.
                    model.SecurityAutomaticLogoffMins = 45;
                    Click(tree, node(station));

                    // All three values must be in the room's stored XML after the second save.
                    Assert.Contains("&lt;SecurityAutomaticLogoffMins&gt;45&lt;", saved());
                    Assert.Contains("&lt;JLCooperJog&gt;COM7&lt;", saved());
                    Assert.Contains("&lt;SerialCOMPort&gt;COM8&lt;", saved());
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void ExitingWithAStationContainerShownAsksNothingAndStoresItAsLeavingItDoes()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                // saved returns the stored Workstations container element, so it can be compared
                // before and after the exit.
                System.Func<string> saved = () => XDocument.Load(System.IO.Path.Combine(login.DataFolder, "stations.xml")).Root.Elements("station").Single(s => (string)s.Attribute("Name") == "Workstations").ToString();
                string left;
                int asked = 0;
                // A dialog asking on exit is counted and closed.
                var timer = new Timer { Interval = 100 };
                // Each tick closes and counts every visible GenericDialogBox, so asked stays 0 if
                // exiting asks nothing.
                timer.Tick += delegate
                {
                    foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Name == "GenericDialogBox" && f.Visible).ToList())
                    {
                        asked++;
                        dialog.Close();
                    }
                };
                try
                {
                    Choose(controller, "Clients");
                    var container = ((BaseConfigController)Sections(controller)["Clients"]).ComponentContainer;
                    var tree = Field<TreeviewMS>(PrintersTests.All(container).OfType<StationConfigNavigatorView>().Single(), "treeView");
                    System.Func<TreeNode> workstations = () => tree.Nodes.Cast<TreeNode>().Single(n => n.Text.StartsWith("Workstations"));
                    // The container shown, left for a station (which stores it) and shown again, nothing changed: then LR_EXIT.
                    Click(tree, workstations());
                    Click(tree, workstations().Nodes.Cast<TreeNode>().Single(n => n.Text == "Reading room"));
                    // left is the container as it was stored when it was left for the station.
                    left = saved();
                    Click(tree, workstations());
                    // The timer starts just before Close, so any dialog raised on exit is caught.
                    timer.Start();
                }
                finally
                {
                    GrantedLogin.Close(controller);
                    timer.Dispose();
                }
                // These checks run after Close, once the client state is gone.
                Assert.Equal(0, asked);
                Assert.Equal(left, saved());
            }
        }

        [Fact]
        public void TheOwnPreferencesDialogClosedGivesTheConfigAreaItsPreferencesBackAtTheirWidth()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    Choose(controller, "Preferences");
                    // The Preferences section's view; its splitter is moved 150 pixels to give a
                    // width that differs from the start.
                    var view = Field<BaseConfigView>(Sections(controller)["Preferences"], "view");
                    // The navigator widened by its splitter, as a drag does.
                    view.Controls.OfType<Splitter>().Single().SplitPosition = view.SplitterPosition + 150;
                    int width = view.SplitterPosition;
                    // Cancel first, then OK: either way of closing the own-preferences dialog must
                    // leave the section's view visible and at the width set.
                    foreach (DialogResult result in new[] { DialogResult.Cancel, DialogResult.OK })
                    {
                        var timer = new Timer { Interval = 200 };
                        // The menu click shows the dialog modally, so the timer answers it. The
                        // timer stops on its first tick so it answers once.
                        timer.Tick += delegate
                        {
                            timer.Stop();
                            // Setting DialogResult on a modal form closes it, which lets
                            // PerformClick return.
                            Application.OpenForms.OfType<StandaloneConfigurationDialog>().Single().DialogResult = result;
                        };
                        timer.Start();
                        ((Form)controller.MainWindow).Menu.MenuItems.Cast<MenuItem>().SelectMany(m => m.MenuItems.Cast<MenuItem>())
                            .Single(m => m.Text == ZenlaDex.LanguageResources.LR.GetString("LR_PREFERENCES")).PerformClick();
                        timer.Dispose();
                        Assert.True(view.Visible);
                        // Choosing Preferences again must show the view with its splitter where it
                        // was.
                        Choose(controller, "Preferences");
                        Assert.Equal(width, view.SplitterPosition);
                    }
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void TheStandaloneStationDialogSavesTheStationOnOk()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    // model is set inside the tick and read after the modal dialog has returned.
                    StationConfigDetailsModel model = null;
                    var timer = new Timer { Interval = 200 };
                    timer.Tick += delegate
                    {
                        timer.Stop();
                        var dialog = Application.OpenForms.OfType<StandaloneConfigurationDialog>().Single();
                        try
                        {
                            // The dialog opens its own Standalone Client section, and that
                            // section's model is changed before OK.
                            model = Field<StationConfigDetailsModel>(Field<object>(Sections(controller)["Standalone Client"], "stationConfigDetailsController"), "stationConfigDetailsModel");
                            model.SecurityAutomaticLogoffMins = 30;
                            dialog.DialogResult = DialogResult.OK;
                        }
                        finally
                        {
                            // If anything above threw, the dialog is cancelled so that
                            // PerformClick still returns. The checks below then fail on model or
                            // on the saved value.
                            if (dialog.DialogResult != DialogResult.OK)
                                dialog.DialogResult = DialogResult.Cancel;
                        }
                    };
                    timer.Start();
                    ((Form)controller.MainWindow).Menu.MenuItems.Cast<MenuItem>().SelectMany(m => m.MenuItems.Cast<MenuItem>())
                        .Single(m => m.Text == ZenlaDex.LanguageResources.LR.GetString("LR_STATION_CONFIGURATION")).PerformClick();

                    var stations = new ZenlaDex.User.Web.Services.Proxy.StationWebService(LoginSessionManager.GetDefaultSession()) { Url = login.Prefix + "AppServer/StationWebService.asmx" };
                    // The station saved on OK is read back from the server by the NodeID of the
                    // model the dialog used.
                    var saved = new StationConfig { XmlString = stations.GetStation(model.NodeID).CommonConfigXml };
                    Assert.Equal(30, saved.StationConfigData[0].SecurityAutomaticLogoffMins);
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        [Fact]
        public void ADataSetWrittenToAFolderThatIsNotThereIsNotTakenAsWritten()
        {
            // A GUID-named folder under the temp path is never created, so the write cannot
            // succeed.
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "no-such-folder-" + System.Guid.NewGuid().ToString("N"), "data.xml");
            // SerializeDataSet is expected to let DirectoryNotFoundException through rather than
            // return as if the file was written.
            Assert.Throws<System.IO.DirectoryNotFoundException>(() => ConfigAreaHelper.SerializeDataSet(new System.Data.DataSet("Printers"), file));
        }
    }
}
