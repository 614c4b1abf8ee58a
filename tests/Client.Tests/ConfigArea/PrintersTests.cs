/*
 * Checks how the printer configuration section handles failures and round trips. A printer service
 * whose every call throws is used to check that the agent reports failed removals. A server
 * handler registered as a bare object is used to check a failed update. The other tests drive the
 * real views in a GrantedLogin session: they click buttons, walk the add-printer wizard and the
 * navigator tree, then read printers.xml in the login's data folder to see what was stored. The
 * views finish their work on later messages, so the tests pump with DoEvents or PumpUntil before
 * reading. Each UI test's finally block closes the controller and then calls
 * FakeOnAddPrinterWorkCompleted, before the next test of the collection runs.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Client.Tests.ListArea;
using ZenlaDex.ConfigArea;
using ZenlaDex.Pacs.Data;
using Xunit;
using static Client.Tests.ConfigArea.ConfigAreaTests;

namespace Client.Tests.ConfigArea
{
    /// <summary>
    /// xUnit runs tests of one collection one after another, never in parallel. The tests here
    /// therefore never overlap with others that share the login session and the static state behind
    /// it.
    /// </summary>
    [Collection("Login session")]
    public class PrintersTests
    {
        /// <summary>
        /// Walks the control tree depth first, yielding each child before its own descendants and
        /// leaving the parent itself out; a form holding a panel with a button gives panel, then
        /// button. Other test classes call it to search a whole view with OfType or to gather every
        /// control's Text.
        /// </summary>
        internal static IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        /// <summary>A printer service whose every call fails, as when the server cannot be reached.</summary>
        private class UnreachablePrinterService : ZenlaDex.Framework.Services.IPrinterService
        {
            /// <summary>
            /// The one exception every member throws, built fresh for each call so no two failures
            /// share a stack trace.
            /// </summary>
            private static System.Exception Fails() { return new System.Net.WebException("Unable to connect to the remote server"); }
            public PrinterConfigInstalledData GetListOfInstalledPrintersById(string srcProfileId) { throw Fails(); }
            public PrinterConfigInstalledData GetListOfPresets(string srcProfileId) { throw Fails(); }
            public PrinterConfigSupportedData GetListOfSupportedPrinters() { throw Fails(); }
            public PrinterConfigDataSets GetPrinterDetailsByAERef(long printerAeRef) { throw Fails(); }
            public PrinterConfigSupportedData GetPrinterDetailsByType(string printerType) { throw Fails(); }
            public bool CreatePrinter(string printerXml) { throw Fails(); }
            public bool DeletePrinter(long printerAeRef) { throw Fails(); }
            public bool DeletePreset(long presetRef) { throw Fails(); }
            public bool UpdatePrinter(PrinterConfigInstalledData printerConfigInstalledData) { throw Fails(); }
            public bool UpdatePrinterDetails(PrinterConfigInstalledData pciData) { throw Fails(); }
            public void UpdateUserDefaultPrinter(string destProfileId, long defaultColourPrinterAeRef, long defaultGreyScalePrinterAeRef) { throw Fails(); }
            public bool PrintTestPages(long printerAeRef, string filmSize) { throw Fails(); }
            /// <summary>
            /// The only member that returns instead of throwing.
            /// </summary>
            public string Url { get { return "http://127.0.0.1:1/PrintWebService.asmx"; } }
        }

        /// <summary>
        /// The agent is built directly on the failing stub, so no login session is needed.
        /// Anonymous objects with the same members compare by value, so the assertion checks that
        /// both completion events fired in call order, each with false and its single ref as text:
        /// "7" for the printer, "9" for the preset.
        /// </summary>
        [Fact]
        public void PrintersAndPresetsTheServerFailsToRemoveAreReportedAsNotRemoved()
        {
            var agent = new ZenlaDex.ConfigArea.ServiceAgents.PrinterConfigAgent(new UnreachablePrinterService());
            var reported = new List<object>();
            // The failed refs are joined with commas, so the single ref 7 becomes the string "7"
            // in the recorded object.
            agent.removedPrinterWorkCompleted += (sender, result, failed) => reported.Add(new { result, failed = string.Join(",", failed) });
            agent.removedPresetWorkCompletedHandler += (sender, result, failed) => reported.Add(new { result, failed = string.Join(",", failed) });
            // The assertion follows at once without pumping messages, so it passes only if both
            // completion events have fired by the time these two calls return.
            agent.RemovePrinters(new long[] { 7 });
            agent.RemovePresets(new long[] { 9 });
            Assert.Equal(new object[] { new { result = false, failed = "7" }, new { result = false, failed = "9" } }, reported);
        }

        /// <summary>
        /// UpdatePrinter is given an empty data set and ShutDown runs before the assertion; the
        /// expected list holds one false, so the completion event must have fired exactly once,
        /// reporting failure, by then.
        /// </summary>
        [Fact]
        public void APrinterUpdateTheServerDoesNotTakeIsReportedAsNotUpdated()
        {
            using (var login = new GrantedLogin())
            {
                // A printer service that answers none of its calls.
                login.Server.Register("PrintWebService", typeof(ZenlaDex.Pacs.Web.Services.Proxy.PrinterService), new object());
                var model = new PrinterConfigDetailsModel();
                model.Initialize();
                var reported = new List<bool>();
                model.updatePrinterWorkCompletedEvent += (sender, updated, printerRef) => reported.Add(updated);
                model.UpdatePrinter(new PrinterConfigInstalledData());
                model.ShutDown();
                Assert.Equal(new[] { false }, reported);
            }
        }

        /// <summary>
        /// Walks the add-printer wizard end to end. A 300 ms timer cancels any modal form that
        /// appears and stores its texts in refused, which ends the loop early and fails
        /// Assert.Null. Afterwards printers.xml must hold the new printer under its alias with the
        /// typed name and host. The export dialog's grey printer list must then offer only
        /// FILMPRINTER.
        /// </summary>
        [Fact]
        public void APrinterAddedThroughTheWizardIsKeptByTheServerAndPrintingGoesOn()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                string refused = null;
                // A Windows Forms timer ticks on the UI thread whenever messages are pumped,
                // including inside the modal loop of a dialog opened by a click. This is how a
                // dialog that blocks PerformClick still gets cancelled.
                var timer = new Timer { Interval = 300 };
                timer.Tick += delegate
                {
                    // ToList copies the open modal forms first, because setting DialogResult
                    // closes the form and would change Application.OpenForms during the loop. When
                    // several are open, refused keeps the texts of the last one.
                    foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    {
                        refused = string.Join(" ", All(dialog).Select(c => c.Text));
                        dialog.DialogResult = DialogResult.Cancel;
                    }
                };
                try
                {
                    timer.Start();
                    Choose(controller, "Printers");
                    // The section's controller is cast to BaseConfigController to reach its
                    // ComponentContainer, the root under which All finds every printer view.
                    Control printers = ((BaseConfigController)Sections(controller)["Printers"]).ComponentContainer;
                    // Clicking Add on the list page brings up the wizard whose main page is looked
                    // up next.
                    Field<Button>(All(printers).OfType<PrinterListPageView>().Single(), "cmdAdd").PerformClick();

                    var main = All(printers).OfType<PrinterDetailsMainPageView>().Single();
                    // data/supportedprinters.xml: the one type offered, by the name it shows
                    Assert.Equal("Dry film printer", Field<ComboBox>(main, "cbPrinterType").Text);
                    // The alias set here is what later finds the saved PRINTER element; name and
                    // host are read back from it.
                    Field<ConfigTextItem>(main, "aeTitleText").ConfigValue = "WARDPRINTER";
                    Field<ConfigTextItem>(main, "aliasText").ConfigValue = "Ward printer";
                    Field<ConfigTextItem>(main, "hostText").ConfigValue = "printhost";
                    Field<ConfigTextItem>(main, "portText").ConfigValue = "104";
                    // The wizard's eight pages, each with the user's choice where one is needed, then Finish.
                    for (int step = 0; step < 8 && refused == null; step++)
                    {
                        // Exactly one wizard page must be visible at each step; Single throws if
                        // none or two are, failing the test at that step.
                        var page = All(printers).OfType<BasicConfigDetailsPageView>().Single(p => p.Visible);
                        // Each non-empty list with nothing ticked gets its first item ticked, so a
                        // page that needs a choice can advance; lists that already hold a choice
                        // are left alone.
                        foreach (var list in All(page).OfType<CheckedListBox>().Where(l => l.Items.Count > 0 && l.CheckedItems.Count == 0))
                            list.SetItemChecked(0, true);
                        // On the magnification page, the first entry of pciData's
                        // SelectedMagnifications is marked directly instead of through a control.
                        if (page is PrinterDetailsMagnificationPageView)
                            Field<PrinterConfigInstalledData>(page, "pciData").SelectedMagnifications[0].SelectedB = true;
                        // Step 7 is the eighth and last page, where Finish is clicked instead of
                        // Next. DoEvents lets the next page become visible before the following
                        // step looks for it.
                        Field<Button>(page, step == 7 ? "cmdFinish" : "cmdNext").PerformClick();
                        Application.DoEvents();
                    }

                    // Null means no modal form was cancelled anywhere in the wizard.
                    Assert.Null(refused);
                    // Single throws if no PRINTER element, or more than one, carries the alias.
                    var saved = XDocument.Load(Path.Combine(login.DataFolder, "printers.xml")).Descendants("PRINTER").Single(p => (string)p.Attribute("alias") == "Ward printer");
                    Assert.Equal("WARDPRINTER", (string)saved.Attribute("name"));
                    Assert.Equal("printhost", (string)saved.Attribute("host"));

                    // The export dialog's print page then offers the printers that have presets.
                    timer.Stop();
                    // The timer was stopped just before, so it no longer cancels modal forms while
                    // the export dialog is open. offered stays null if the callback never runs,
                    // which fails the assertion below.
                    string[] offered = null;
                    Client.Tests.Export.ExportDialogTests.FromWorkList(controller, dialog =>
                    {
                        var ok = (Button)dialog.Controls["btnOK"];
                        // The OK button is awaited before the printer list is read.
                        Client.Tests.ImageArea.DisplayTests.PumpUntil(() => ok.Enabled);
                        // Only FILMPRINTER is expected, so WARDPRINTER, just added, must not be
                        // among the items.
                        offered = All(dialog).OfType<ComboBox>().Single(c => c.Name == "cmbGrayPrinter").Items.Cast<object>().Select(i => i.ToString()).ToArray();
                    });
                    Assert.Equal(new[] { "FILMPRINTER" }, offered);
                }
                finally
                {
                    // Disposing the timer first stops its ticks before the controller is closed.
                    timer.Dispose();
                    GrantedLogin.Close(controller);
                    // The printer lists this server gave leave the cache, as after an added printer.
                    new ZenlaDex.ConfigArea.ServiceAgents.PrinterConfigAgent(new ZenlaDex.Framework.Services.PrinterService()).FakeOnAddPrinterWorkCompleted();
                }
            }
        }

        /// <summary>
        /// A PrinterServiceHandler over the login's DataStore records each request, so the test
        /// page request can be inspected. The first printer's details must show colour unchecked,
        /// and a print test from the border page must send exactly one request with film size
        /// 14INX17IN. Removing the second grid row from the root list must then leave one child
        /// node and only LASERFILM in printers.xml, with no unexpected-error text shown.
        /// </summary>
        [Fact]
        public void APrintersDetailsShowAndPrintItsTestPagesAndTheRootListsThePrintersOneOfWhichIsRemoved()
        {
            using (var login = new GrantedLogin())
            {
                var printer = new AppServer.PrinterServiceHandler(new AppServer.DataStore(login.DataFolder));
                login.Server.Register("PrintWebService", typeof(ZenlaDex.Pacs.Web.Services.Proxy.PrinterService), printer);
                var controller = login.OpenInClientState();
                string shown = "";
                // The timer from PrintPresetsTests.Answering hands every dialog text it sees to
                // shown, which the last assertion searches.
                Timer answerer = PrintPresetsTests.Answering(text => shown += text);
                try
                {
                    Choose(controller, "Printers");
                    Control printers = ((BaseConfigController)Sections(controller)["Printers"]).ComponentContainer;
                    var tree = Field<TreeView>(All(printers).OfType<PrinterNavigatorView>().Single(), "treeView");
                    // Nodes[0] is the root and its first child is the first printer. DoEvents lets
                    // the details views load before they are read.
                    tree.SelectedNode = tree.Nodes[0].Nodes[0];
                    Application.DoEvents();
                    Assert.False(Field<CheckBox>(All(printers).OfType<PrinterDetailsMainPageView>().Single(), "acceptsColorCheckBox").Checked);
                    // Selecting the print area tab makes the border page, which holds
                    // cmdPrintTest, the one shown.
                    All(printers).OfType<PrinterDetailsTabView>().Single().SelectTab("tabPagePrintArea");
                    Field<Button>(All(printers).OfType<PrinterDetailsBorderPageView>().Single(), "cmdPrintTest").PerformClick();
                    // The request may arrive after the click returns, so PumpUntil waits for the
                    // handler to record one; Single then demands exactly one.
                    Assert.True(Client.Tests.ImageArea.DisplayTests.PumpUntil(() => printer.Requests.Count > 0));
                    Assert.Equal("14INX17IN", printer.Requests.Single().FilmSize);

                    // the root node lists the printers; FILMPRINTER chosen there, LR_REMOVE, LR_YES
                    tree.SelectedNode = tree.Nodes[0];
                    Application.DoEvents();
                    var list = All(printers).OfType<PrinterListPageView>().Single();
                    Assert.True(list.Visible);
                    var grid = Field<C1.Win.C1FlexGrid.C1FlexGrid>(list, "printersGrid");
                    // the list box grid's row chosen, then a key as the user's
                    grid.Rows[1].Selected = true;
                    // OnKeyUp is protected, so it is invoked through reflection. The grid's key-up
                    // handling then runs with the row already selected, as if the user had
                    // released Down.
                    typeof(Control).GetMethod("OnKeyUp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(grid, new object[] { new KeyEventArgs(Keys.Down) });
                    Field<Button>(list, "cmdRemove").PerformClick();
                    // The removal finishes later, so PumpUntil waits for the root to have one
                    // printer node left; it returns false if that never happens.
                    Assert.True(Client.Tests.ImageArea.DisplayTests.PumpUntil(() => tree.Nodes[0].Nodes.Count == 1));
                    Assert.Equal(new[] { "LASERFILM" }, XDocument.Load(Path.Combine(login.DataFolder, "printers.xml")).Descendants("PRINTER").Select(p => (string)p.Attribute("name")));
                    Assert.DoesNotContain("LR_UNEXPECTED_ERROR", shown);
                }
                finally
                {
                    // Same order as above: the answering timer is disposed before the controller
                    // closes.
                    answerer.Dispose();
                    GrantedLogin.Close(controller);
                    new ZenlaDex.ConfigArea.ServiceAgents.PrinterConfigAgent(new ZenlaDex.Framework.Services.PrinterService()).FakeOnAddPrinterWorkCompleted();
                }
            }
        }

        /// <summary>
        /// Takes the same route to the root list as the previous test, first choosing a printer
        /// node and then the root, but the confirmation is answered Cancel. The tree and
        /// printers.xml must keep both printers.
        /// </summary>
        [Fact]
        public void APrinterChosenInTheRootListIsKeptWhenItsRemovalIsCancelled()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    Choose(controller, "Printers");
                    Control printers = ((BaseConfigController)Sections(controller)["Printers"]).ComponentContainer;
                    var tree = Field<TreeView>(All(printers).OfType<PrinterNavigatorView>().Single(), "treeView");
                    tree.SelectedNode = tree.Nodes[0].Nodes[0];
                    Application.DoEvents();
                    tree.SelectedNode = tree.Nodes[0];
                    Application.DoEvents();
                    var list = All(printers).OfType<PrinterListPageView>().Single();
                    var grid = Field<C1.Win.C1FlexGrid.C1FlexGrid>(list, "printersGrid");
                    grid.Rows[1].Selected = true;
                    typeof(Control).GetMethod("OnKeyUp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(grid, new object[] { new KeyEventArgs(Keys.Down) });
                    // LR_REMOVE, then LR_CANCEL in the confirmation
                    using (Client.Tests.ListArea.CreateWorkListTests.Answer(ZenlaDex.Framework.GenericDialog.GenericDialogResult.Cancel))
                        Field<Button>(list, "cmdRemove").PerformClick();

                    // Here PumpUntil must time out after 3000 ms; had the removal gone on, the
                    // root would have dropped to one child within that time.
                    Assert.False(Client.Tests.ImageArea.DisplayTests.PumpUntil(() => tree.Nodes[0].Nodes.Count == 1, 3000));
                    // Both names must remain, in file order.
                    Assert.Equal(new[] { "FILMPRINTER", "LASERFILM" }, XDocument.Load(Path.Combine(login.DataFolder, "printers.xml")).Descendants("PRINTER").Select(p => (string)p.Attribute("name")));
                }
                finally
                {
                    GrantedLogin.Close(controller);
                    new ZenlaDex.ConfigArea.ServiceAgents.PrinterConfigAgent(new ZenlaDex.Framework.Services.PrinterService()).FakeOnAddPrinterWorkCompleted();
                }
            }
        }
    }
}
