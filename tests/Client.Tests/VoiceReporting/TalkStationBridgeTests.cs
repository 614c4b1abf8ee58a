/*
 * Tests drive the static Controller bridge end to end: each test hooks LoginComplete, sets
 * ReportingMethod, initializes, logs on and waits for the login event. It then loads or completes
 * studies and checks the order list and user on the application object reached through
 * CConnectorClass. The constructor writes the registry values the bridge reads and forces its
 * cached version; Dispose deletes that registry subtree again. Controller state is static and
 * shared, so every test undoes its hooks, settings, logon and initialization in finally. The last
 * test goes through the full client display and checks the status recorded in studies.xml.
 */
using System;
using System.Collections;
using System.Linq;
using Interop.TalkStation;
using Microsoft.Win32;
using Client.Tests.Messaging;
using ZenlaDex.VoiceReporting.Integration;
using Xunit;

namespace Client.Tests.VoiceReporting
{
    /// <summary>
    /// The client's TalkStation bridge (VoiceReporting.Integration.Controller) against the TalkStation stand-in,
    /// with the registry entries a TalkStation install makes (removed again afterwards).
    /// </summary>
    [Collection("Login session")]
    public class TalkStationBridgeTests : IDisposable
    {
        private const string ServerKey = @"SOFTWARE\Talk Technology\TS_Radiology";
        private const string VersionKey = @"Software\Talk Technology\Talkstation";

        /// <summary>
        /// xUnit makes a new instance per test method, so this runs before each test and Dispose
        /// after each.
        /// </summary>
        public TalkStationBridgeTests()
        {
            // CreateSubKey opens an existing key too, so a key left by an aborted run is reused
            // and its value overwritten.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ServerKey))
                key.SetValue("DBServer", "talkserver");
            // This is the same version forced into the bridge's cached field below, so registry
            // and bridge agree whichever was read first.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(VersionKey))
                key.SetValue("Version", "3.5");
            // The bridge reads the installed version once, when the class is first touched; another test of the
            // run may have touched it before the install above.
            typeof(Controller).GetField("tsVersion", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, "3.5");
        }

        public void Dispose()
        {
            // Registry names are case-insensitive, so this one call removes both ServerKey and
            // VersionKey; false means no exception if the tree is already gone.
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Talk Technology", false);
        }

        [Fact]
        public void TheBridgeLogsOnAndOpensAReportForTheCurrentStudy()
        {
            // Set from the login event; WaitFor polls it, so the test does not rely on Logon
            // raising the event before it returns.
            bool loggedOn = false;
            Controller.LoginCompleteDelegate loginComplete = () => loggedOn = true;
            // Kept in a local so the same delegate instance can be removed in finally; a fresh
            // lambda there would leave this one attached to the static event.
            Controller.LoginComplete += loginComplete;
            Controller.ReportingMethod = "Talk";
            try
            {
                // Failing here stops the test before Logon, rather than letting it time out in
                // WaitFor.
                Assert.True(Controller.Initialize());
                Controller.Logon("anna", "secret");
                ServerMessagesTests.WaitFor(() => loggedOn);

                // The first list holds the loaded accessions, the second the chosen ones; here one
                // study is both.
                Controller.LoadReport(new ArrayList { "ACC1" }, new ArrayList { "ACC1" });

                // The cast exposes CountOrders, get_Order and UserID, which the assertions read.
                var talkStation = (CApplicationClass)new CConnectorClass().TSApp;
                ServerMessagesTests.WaitFor(() => talkStation.CountOrders == 1);
                // get_Order is indexed from 1, as in every call here.
                Assert.Equal("ACC1", talkStation.get_Order(1));
                Assert.Equal("anna", talkStation.UserID);
            }
            finally
            {
                // Unhooked first, so a later test's login cannot set this test's flag; then logoff
                // and uninitialize undo setup in reverse order.
                Controller.LoginComplete -= loginComplete;
                Controller.Logoff();
                Controller.Uninitialize();
            }
        }

        [Fact]
        public void OfSeveralStudiesLoadedTheOneChosenIsOpenedInTalkStation()
        {
            bool loggedOn = false;
            Controller.LoginCompleteDelegate loginComplete = () => loggedOn = true;
            Controller.LoginComplete += loginComplete;
            Controller.ReportingMethod = "Talk";
            try
            {
                Assert.True(Controller.Initialize());
                Controller.Logon("anna", "secret");
                ServerMessagesTests.WaitFor(() => loggedOn);
                var talkStation = (CApplicationClass)new CConnectorClass().TSApp;

                // ACC21 dictated first (its report pending in TalkStation); then ACC21 and ACC22 loaded, ACC22 chosen.
                Controller.LoadReport(new ArrayList { "ACC21" }, new ArrayList { "ACC21" });
                // Waiting makes sure ACC21 is already in place before the second load, so that
                // load really has to replace it.
                ServerMessagesTests.WaitFor(() => talkStation.CountOrders == 1 && talkStation.get_Order(1) == "ACC21");
                // ACC21 and ACC22 loaded, ACC22 chosen: the count stays 1 with ACC22 at index 1,
                // so the chosen study replaces the pending one instead of joining it.
                Assert.True(Controller.LoadReport(new ArrayList { "ACC21", "ACC22" }, new ArrayList { "ACC22" }));
                ServerMessagesTests.WaitFor(() => talkStation.CountOrders == 1 && talkStation.get_Order(1) == "ACC22");
            }
            finally
            {
                Controller.LoginComplete -= loginComplete;
                Controller.Logoff();
                Controller.Uninitialize();
            }
        }

        /// <summary>
        /// On a VA site (worklist numbers carry a 3-character prefix that TalkStation's do not), completing the two studies
        /// of the worklist loaded in TalkStation completes those two; no bare copy of either is added to them.
        /// </summary>
        [Fact]
        public void OnAVaSiteCompletingTheStudiesLoadedInTalkStationAddsNoBareCopy()
        {
            bool loggedOn = false;
            Controller.LoginCompleteDelegate loginComplete = () => loggedOn = true;
            Controller.LoginComplete += loginComplete;
            Controller.ReportingMethod = "Talk";
            try
            {
                Assert.True(Controller.Initialize());
                Controller.Logon("anna", "secret");
                ServerMessagesTests.WaitFor(() => loggedOn);
                var talkStation = (CApplicationClass)new CConnectorClass().TSApp;
                Controller.LoadReport(new ArrayList { "A1001", "A1002" }, new ArrayList { "A1001", "A1002" });
                // The orders carry no prefix; the VA settings below are set only after they are in
                // place.
                ServerMessagesTests.WaitFor(() => talkStation.CountOrders == 2);
                Controller.VASite = true;
                Controller.VAStripLength = 3;

                // Each entry is a loaded accession with a three-character prefix, matching the
                // strip length of 3: "VA-A1001" less three characters is "A1001".
                var studies = new[] { "VA-A1001", "VA-A1002" }.Select(accession =>
                {
                    var study = new ZenlaDex.Pacs.Framework.PacsStudy();
                    study.ColumnData["study.accession_number"] = accession;
                    return study;
                }).ToList();
                // The dictation controller gets its own VASite and VAStringLength, set to match
                // the bridge, with a new EventAggregator and null as second argument.
                new ZenlaDex.Pacs.Application.DictationControllers.TalkDictationController(new ZenlaDex.Framework.EventAggregator(), null) { VASite = true, VAStringLength = 3 }
                    .CompleteDictation(this, studies);
                // Equal compares the whole sequence, so an extra unprefixed entry appended to the
                // list would fail here.
                Assert.Equal(new[] { "VA-A1001", "VA-A1002" }, studies.Select(s => (string)s.ColumnData["study.accession_number"]));
            }
            finally
            {
                // The static VA settings are reset, including VACharsStripped, so later tests see
                // a bridge without them.
                Controller.VASite = false;
                Controller.VAStripLength = 0;
                Controller.VACharsStripped = "";
                Controller.LoginComplete -= loginComplete;
                Controller.Logoff();
                Controller.Uninitialize();
            }
        }

        [Fact]
        public void AStudyATalkStationUserDictatesFromTheDisplayAndSignsInTalkStationIsDictatedAtTheServer()
        {
            // Disposing GrantedLogin at the end of the using block follows the finally below.
            using (var login = new Client.Tests.ListArea.GrantedLogin())
            {
                login.LogIn("talk", "talk");
                ZenlaDex.Pacs.Application.ApplicationController controller = null;
                try
                {
                    // Assigned inside try, so if opening throws, finally gets null and skips the
                    // dictation controller.
                    controller = login.OpenInClientState();
                    // CT HEAD (A1001) opened in the display, its dictate button clicked: the study goes to TalkStation,
                    // which the client logged on as the user; the report signed there.
                    var display = Client.Tests.ImageArea.DisplayTests.Display(controller);
                    Client.Tests.ImageArea.DisplayTests.Open(display, Client.Tests.ImageArea.DisplayTests.CtWorkListStudies(controller)[0]);
                    ZenlaDex.Pacs.ImageDisplay.DisplayToolbarButtonDictation dictate = null;
                    // The assignment sits inside the predicate so the button found by the last
                    // poll is kept for the click.
                    Assert.True(Client.Tests.ImageArea.DisplayTests.PumpUntil(() => (dictate = ((ZenlaDex.Pacs.ImageDisplay.DisplayView)ZenlaDex.Pacs.ImageDisplay.DisplayController.DisplayViewControl).GetActiveDictationButton()) != null));
                    // OnClick is protected on Control, so it is invoked by reflection to raise the
                    // button's Click.
                    typeof(System.Windows.Forms.Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(dictate, new object[] { EventArgs.Empty });
                    var talkStation = (CApplicationClass)new CConnectorClass().TSApp;
                    // Checked without waiting, so the user must already be set when the click
                    // returns.
                    Assert.Equal("talk", talkStation.UserID);
                    // A1001 is the first CT worklist study opened above.
                    Assert.True(Client.Tests.ImageArea.DisplayTests.PumpUntil(() => talkStation.CountOrders == 1 && talkStation.get_Order(1) == "A1001"));
                    talkStation.SignCurrentReport();

                    // Each call reloads studies.xml, so PumpUntil sees new writes; Single throws
                    // if A1001 is missing or listed twice.
                    Func<string> status = () => (string)System.Xml.Linq.XDocument.Load(System.IO.Path.Combine(login.DataFolder, "studies.xml")).Root.Elements("Study")
                        .Single(s => (string)s.Attribute("study.accession_number") == "A1001").Attribute("study.status");
                    // "D" is the status this test expects once the report is signed.
                    Assert.True(Client.Tests.ImageArea.DisplayTests.PumpUntil(() => status() == "D"));
                }
                finally
                {
                    Client.Tests.ListArea.GrantedLogin.Close(controller);
                    // The program's talk dictation controller (left on the bridge's events when the main window shuts
                    // down) unhooked, TalkStation logged off.
                    if (controller != null)
                        ((ZenlaDex.Framework.BaseController)typeof(ZenlaDex.Pacs.Application.ApplicationController).GetField("dictationController", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(controller))?.ShutDown();
                    // Logoff and Uninitialize run after the dictation controller is shut down,
                    // leaving the static bridge idle for the next test.
                    Controller.Logoff();
                    Controller.Uninitialize();
                }
            }
        }
    }
}
