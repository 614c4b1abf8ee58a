/*
 * Tests of the print presets and print preferences in the config area, driven through the WinForms
 * controls the way a user would use them. Each test opens a login session and walks to the role's
 * print presets tab through RolePresets, or to the printer preferences tab in the same drawer. It
 * then changes values and leaves the drawer, the user or the config area, and reads printers.xml
 * in the login's data folder to see what was written. Answering runs a timer that replies to
 * message boxes and records their text, so a test can check which messages appeared. Every test's
 * finally block closes the controller and then calls FakeOnAddPrinterWorkCompleted.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;
using C1.Win.C1FlexGrid;
using Client.Tests.ListArea;
using Quatenex.FentaRa.UI.WinForms.CooperControls.XPander;
using ZenlaDex.ConfigArea;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Application;
using Xunit;
using static Client.Tests.ConfigArea.ConfigAreaTests;

namespace Client.Tests.ConfigArea
{
    /// <summary>
    /// xUnit does not run test classes in the same collection in parallel, so these tests never
    /// overlap others that share the login session collection.
    /// </summary>
    [Collection("Login session")]
    public class PrintPresetsTests
    {
        private static XElement[] Saved(GrantedLogin login)
        {
            // The file is loaded again on every call, so the result shows what is on disk at that
            // moment, and includes the PRESET children of every PRESETS element at any depth.
            return XDocument.Load(Path.Combine(login.DataFolder, "printers.xml")).Descendants("PRESETS").Elements("PRESET").ToArray();
        }

        /// <summary>Chooses the preset in the list (as the keyboard does) and presses the button.</summary>
        private static void Press(PresetListPageView list, string preset, string button)
        {
            var grid = Field<C1FlexGrid>(list, "presetsGrid");
            // The range covers only the data rows after the fixed rows; with one fixed row and a
            // Count of 3 it checks rows 1 and 2. Single throws if no row, or more than one row,
            // has that name.
            grid.Select(Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed).Single(row => (string)grid.GetData(row, "PresetName") == preset), grid.Cols.Fixed);
            // OnKeyUp is protected, so it is called by reflection. This raises the grid's KeyUp
            // handlers with a Down key, because Select on its own raises no key event.
            typeof(Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { new KeyEventArgs(Keys.Down) });
            Field<Button>(list, button).PerformClick();
        }

        /// <summary>The print presets tab of the role's image area drawer, as the user opens it; its preset list.</summary>
        private static PresetConfigDetailsContainer RolePresets(ApplicationController controller, out Control drawers, out object details)
        {
            // The order matters: the Radiologist role is selected first, then the details
            // controller is read, then its display drawer is opened before its tab is chosen.
            PreferencesTests.RoleWorkLists(controller, PreferencesTests.Radiologist);
            details = Field<object>(Sections(controller)["Preferences"], "detailsController");
            drawers = Field<Control>(details, "preferenceConfigDetailsView");
            Field<XPander>(drawers, "displayXPander").Maximize();
            Field<BaseConfigDetailsTabView>(drawers, "preferenceConfigDisplayAreaView").SelectTab("printerPresets");
            // The drawer view and the details controller are also passed back so callers can
            // switch tabs and drawers and reach other controllers later.
            return Field<PresetConfigDetailsContainer>(Field<PresetConfigDetailsController>(details, "presetController"), "presetConfigContainer");
        }

        /// <summary>Answers the message boxes shown (Yes where asked, else closed), keeping their texts.</summary>
        internal static Timer Answering(Action<string> shown)
        {
            // This is the Windows Forms timer, so its ticks run on the UI thread's message loop,
            // and they keep running while a modal dialog's own loop is active.
            var answerer = new Timer { Interval = 50 };
            // Once 30 seconds have passed, Yes is no longer clicked and each dialog is closed
            // instead, so a dialog that keeps coming back cannot hold the test forever.
            DateTime until = DateTime.Now.AddSeconds(30);
            answerer.Tick += delegate
            {
                // Only the first visible form whose type is named GenericDialogBox is handled on
                // each tick. A tick with no such form does nothing.
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "GenericDialogBox" && f.Visible);
                if (dialog == null)
                    return;
                var controls = PrintersTests.All(dialog).ToArray();
                // The texts of all the dialog's controls are joined with "|". Callers add each
                // call onto a string that starts as null, and in C# null plus a string gives that
                // string.
                shown(string.Join("|", controls.Select(c => c.Text)));
                // The static Equals also works when a button's Tag is null, so a button without a
                // Tag is just not matched.
                Button yes = controls.OfType<Button>().FirstOrDefault(b => Equals(b.Tag, GenericDialog.GenericDialogResult.Yes));
                if (yes != null && DateTime.Now < until)
                    yes.PerformClick();
                else
                    dialog.Close();
            };
            answerer.Start();
            // The timer is already running when it is returned, and the caller must Dispose it to
            // stop the ticks.
            return answerer;
        }

        [Fact]
        public void ARolesPrintPresetsAndPrintPreferencesAreChangedAndSavedOnLeavingThem()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                string shown = null;
                // shown gathers the text of every dialog answered during the test, one after
                // another.
                Timer answerer = Answering(text => shown += text);
                // where the preset model writes what its save threw
                TextWriter console = Console.Out;
                // Everything written to the console while the test runs ends up here and is
                // checked after the config area is left.
                var thrown = new StringWriter();
                Console.SetOut(thrown);
                try
                {
                    Control drawers;
                    object details;
                    var container = RolePresets(controller, out drawers, out details);
                    var list = Field<PresetListPageView>(container, "presetListView");
                    Assert.True(list.Visible);
                    // Row index 1 is read directly, which is the first data row when the grid has
                    // one fixed row.
                    Assert.Equal("Chest 14x17", Field<C1FlexGrid>(list, "presetsGrid").GetData(1, "PresetName"));

                    // added through the wizard: a name, each page as it comes, Finish; saved on leaving the drawer
                    Field<Button>(list, "cmdAdd").PerformClick();
                    var wizard = Field<PresetDetailsWizardView>(container, "wizardView");
                    Field<TextBox>(Field<Control>(wizard, "mainView"), "presetNameTextBox").Text = "Ward chest";
                    // The wizard pages are passed in this order with Next, leaving every value at
                    // its default apart from the name, and Finish is clicked on the custom page.
                    foreach (string page in new[] { "mainView", "filmView", "magnificationView", "densityView", "lutsView", "logosView" })
                        Field<Button>(Field<Control>(wizard, page), "cmdNext").PerformClick();
                    Field<Button>(Field<Control>(wizard, "customView"), "cmdFinish").PerformClick();
                    // Opening the list drawer leaves the display drawer, and that is the step that
                    // writes the new preset to the file read on the next line.
                    Field<XPander>(drawers, "listXPander").Maximize();
                    // Single throws unless exactly one saved preset is named "Ward chest".
                    Assert.Equal("CR", (string)Saved(login).Single(p => (string)p.Attribute("name") == "Ward chest").Attribute("Modality"));

                    // one changed on its density tab, the new one deleted, the print preferences' split of colour and
                    // grayscale jobs changed; saved on leaving the config area
                    Field<XPander>(drawers, "displayXPander").Maximize();
                    // A NumericUpDown throws if given a value outside its Minimum and Maximum, so
                    // 250 has to be within the range of the density control.
                    Press(list, "Chest 14x17", "cmdEdit");
                    var tabs = Field<BaseConfigDetailsTabView>(container, "presetTabView");
                    tabs.SelectTab("tabPageDensity");
                    Field<NumericUpDown>(Field<Control>(tabs, "densityView"), "maxDensityNumUpDown").Value = 250;
                    Field<Button>(Field<Control>(tabs, "densityView"), "cmdSave").PerformClick();
                    // Removing asks for confirmation, and the timer answers Yes. The dialog's text
                    // is checked against the delete message further down.
                    Press(list, "Ward chest", "cmdRemove");
                    Field<BaseConfigDetailsTabView>(drawers, "preferenceConfigDisplayAreaView").SelectTab("printerPreferences");
                    Field<RadioButton>(Field<Control>(Field<PrinterPreferencesController>(details, "printerPreferencesController"), "view"), "optDifferentPrinter").Checked = true;
                    ((ApplicationView)controller.MainWindow).HideConfigArea();

                    Assert.Contains(ZenlaDex.LanguageResources.LR.GetString("LR_CONFIRM_DELETE_PRESET"), shown);
                    // Single only passes if the deleted preset is gone and one preset is left,
                    // which must be the edited one with its new maximum.
                    Assert.Equal("250", (string)Saved(login).Single().Attribute("DensityMaximum"));
                    Assert.Equal("T", (string)XDocument.Load(Path.Combine(login.DataFolder, "printers.xml")).Root.Element("GLOBAL_PRINT_SETTINGS").Attribute("split_mixed_print_jobs"));
                    // the console held the stand-in server's requests (each after its time), no message of a save that threw
                    Assert.Empty(thrown.ToString().Split('\n').Where(line => line.Trim().Length > 0 && !Regex.IsMatch(line, @"^\d\d:\d\d:\d\d ")));
                }
                finally
                {
                    // The console is restored first so that nothing written later is caught, then
                    // the timer is stopped, then the session is closed.
                    Console.SetOut(console);
                    answerer.Dispose();
                    GrantedLogin.Close(controller);
                    // The preset and printer lists this server gave leave the cache.
                    new ZenlaDex.ConfigArea.ServiceAgents.PrinterConfigAgent(new ZenlaDex.Framework.Services.PrinterService()).FakeOnAddPrinterWorkCompleted();
                }
            }
        }

        [Fact]
        public void PrintPreferencesChangedAndThenDiscardedAreNotSavedOnLeavingThem()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    Control drawers;
                    object details;
                    RolePresets(controller, out drawers, out details);
                    Field<BaseConfigDetailsTabView>(drawers, "preferenceConfigDisplayAreaView").SelectTab("printerPreferences");
                    // The same radio button is changed as in the first test, but DiscardChanges
                    // runs before the config area is left.
                    Field<RadioButton>(Field<Control>(Field<PrinterPreferencesController>(details, "printerPreferencesController"), "view"), "optDifferentPrinter").Checked = true;
                    ((BaseConfigController)Sections(controller)["Preferences"]).DiscardChanges();
                    ((ApplicationView)controller.MainWindow).HideConfigArea();

                    // "F" shows that the discarded change never reached the file.
                    Assert.Equal("F", (string)XDocument.Load(Path.Combine(login.DataFolder, "printers.xml")).Root.Element("GLOBAL_PRINT_SETTINGS").Attribute("split_mixed_print_jobs"));
                }
                finally
                {
                    GrantedLogin.Close(controller);
                    new ZenlaDex.ConfigArea.ServiceAgents.PrinterConfigAgent(new ZenlaDex.Framework.Services.PrinterService()).FakeOnAddPrinterWorkCompleted();
                }
            }
        }

        [Fact]
        public void AUsersOwnDefaultPrinterIsShownForHerAgainAndNotForAnotherUser()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    const string anna = "CN=radiologist,OU=Users,DC=hospital,DC=example", ben = "CN=resident,OU=Users,DC=hospital,DC=example";
                    Choose(controller, "Preferences");
                    var navigator = Field<UserConfigNavigatorController>(Sections(controller)["Preferences"], "navigatorController");
                    // The role node is selected first, then the user node under it, using the
                    // distinguished names above.
                    navigator.SelectNode(PreferencesTests.Radiologist);
                    navigator.SelectNode(PreferencesTests.Radiologist, anna);
                    // Pending window messages are handled here so that anything queued by the node
                    // selection runs before the details controller is read.
                    Application.DoEvents();
                    object details = Field<object>(Sections(controller)["Preferences"], "detailsController");
                    Control drawers = Field<Control>(details, "preferenceConfigDetailsView");
                    Field<XPander>(drawers, "displayXPander").Maximize();
                    Field<BaseConfigDetailsTabView>(drawers, "preferenceConfigDisplayAreaView").SelectTab("printerPreferences");
                    Control view = Field<Control>(Field<PrinterPreferencesController>(details, "printerPreferencesController"), "view");
                    var specify = Field<RadioButton>(view, "optSpecifyGrayscale");
                    var printer = Field<ComboBox>(view, "cboUserGrayscalePrinter");

                    // Anna Berg's own grayscale printer, LASERFILM (the system's is FILMPRINTER), kept on leaving her
                    specify.Checked = true;
                    // FindStringExact returns -1 when no item matches. Setting SelectedIndex to -1
                    // clears the selection, and the later check on the printer text would then
                    // fail.
                    printer.SelectedIndex = printer.FindStringExact("LASERFILM");
                    navigator.SelectNode(PreferencesTests.Radiologist, ben);
                    Application.DoEvents();
                    // Moving to the second user writes the first user's grayscale printer
                    // reference, and the stored value is compared as text.
                    Assert.Equal("12", (string)XDocument.Load(Path.Combine(login.DataFolder, "printers.xml")).Root.Element("USER_DEFAULT_PRINTER").Attribute("grayscale_ae_ref"));
                    // Ben Holm has none of his own; Anna Berg's is shown again
                    Assert.True(Field<RadioButton>(view, "optUseSystemGrayscale").Checked);
                    navigator.SelectNode(PreferencesTests.Radiologist, anna);
                    Application.DoEvents();
                    // Going back to the first user must load her saved choice again, both the
                    // radio button and the printer name.
                    Assert.True(specify.Checked);
                    Assert.Equal("LASERFILM", printer.Text);
                    ((ApplicationView)controller.MainWindow).HideConfigArea();
                }
                finally
                {
                    GrantedLogin.Close(controller);
                    new ZenlaDex.ConfigArea.ServiceAgents.PrinterConfigAgent(new ZenlaDex.Framework.Services.PrinterService()).FakeOnAddPrinterWorkCompleted();
                }
            }
        }

        [Fact]
        public void APresetsLutAndCustomStringEditedOnItsTabsAreSaved()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    Control drawers;
                    object details;
                    var container = RolePresets(controller, out drawers, out details);
                    Press(Field<PresetListPageView>(container, "presetListView"), "Chest 14x17", "cmdEdit");
                    var tabs = Field<BaseConfigDetailsTabView>(container, "presetTabView");
                    tabs.SelectTab("tabPageLuts");
                    Field<RadioButton>(Field<Control>(tabs, "lutsView"), "reversePolarityRadioButton").Checked = true;
                    tabs.SelectTab("tabPageCustom");
                    var custom = Field<Control>(tabs, "customView");
                    Field<CheckBox>(custom, "useConfigStringCheckbox").Checked = true;
                    Field<TextBox>(custom, "customConfigStringTextBox").Text = "SHARPEN=2";
                    Field<Button>(custom, "cmdSave").PerformClick();
                    ((ApplicationView)controller.MainWindow).HideConfigArea();

                    XElement saved = Saved(login).Single();
                    Assert.Equal("REVERSE", (string)saved.Attribute("Polarity"));
                    Assert.Equal("T", (string)saved.Attribute("HasCustomConfig"));
                    Assert.Equal("SHARPEN=2", (string)saved.Attribute("CustomConfig"));
                }
                finally
                {
                    GrantedLogin.Close(controller);
                    new ZenlaDex.ConfigArea.ServiceAgents.PrinterConfigAgent(new ZenlaDex.Framework.Services.PrinterService()).FakeOnAddPrinterWorkCompleted();
                }
            }
        }

        [Fact]
        public void APresetEditedAndSavedOnLeavingTheDrawerLeavesNoUnsavedChanges()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    Control drawers;
                    object details;
                    var container = RolePresets(controller, out drawers, out details);
                    Press(Field<PresetListPageView>(container, "presetListView"), "Chest 14x17", "cmdEdit");
                    var tabs = Field<BaseConfigDetailsTabView>(container, "presetTabView");
                    tabs.SelectTab("tabPageDensity");
                    Field<NumericUpDown>(Field<Control>(tabs, "densityView"), "maxDensityNumUpDown").Value = 250;
                    Field<Button>(Field<Control>(tabs, "densityView"), "cmdSave").PerformClick();
                    Field<XPander>(drawers, "listXPander").Maximize();

                    Assert.Equal("250", (string)Saved(login).Single().Attribute("DensityMaximum"));
                    // After the save on leaving the drawer, the preset controller must report no
                    // unsaved changes.
                    Assert.False(Field<PresetConfigDetailsController>(details, "presetController").IsDirty);
                    ((ApplicationView)controller.MainWindow).HideConfigArea();
                }
                finally
                {
                    GrantedLogin.Close(controller);
                    new ZenlaDex.ConfigArea.ServiceAgents.PrinterConfigAgent(new ZenlaDex.Framework.Services.PrinterService()).FakeOnAddPrinterWorkCompleted();
                }
            }
        }

        /// <summary>
        /// Mono leaves out a caption that does not fit its button: the inside of the button is then all its back colour.
        /// </summary>
        internal static bool ShowsItsCaption(Button button)
        {
            // The button is drawn into a bitmap of its own size. A 5-pixel margin on each side is
            // left out so the border is not counted as ink.
            using (var drawn = new System.Drawing.Bitmap(button.Width, button.Height))
            {
                button.DrawToBitmap(drawn, new System.Drawing.Rectangle(0, 0, button.Width, button.Height));
                int inked = 0;
                for (int x = 5; x < button.Width - 5; x++)
                    for (int y = 5; y < button.Height - 5; y++)
                    {
                        System.Drawing.Color pixel = drawn.GetPixel(x, y);
                        // A pixel counts as ink when its red, green and blue differences from
                        // BackColor add up to more than 200. For example, black text on
                        // (240,240,240) gives 720 and is counted, while a grey of (200,200,200)
                        // gives 120 and is not.
                        if (Math.Abs(pixel.R - button.BackColor.R) + Math.Abs(pixel.G - button.BackColor.G) + Math.Abs(pixel.B - button.BackColor.B) > 200)
                            inked++;
                    }
                // More than 20 inked pixels count as a shown caption. A button 10 pixels or less
                // wide or high has no inner area, so the result is false.
                return inked > 20;
            }
        }

        [Fact]
        public void TheWizardsButtonsShowTheirCaptionsInTheFontTheyAreSizedFor()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    Control drawers;
                    object details;
                    var container = RolePresets(controller, out drawers, out details);
                    Field<Button>(Field<PresetListPageView>(container, "presetListView"), "cmdAdd").PerformClick();
                    var main = Field<Control>(Field<PresetDetailsWizardView>(container, "wizardView"), "mainView");
                    foreach (string name in new[] { "cmdNext", "cmdCancel" })
                    {
                        var button = Field<Button>(main, name);
                        // The failure message gives the caption, font and height, so the size the
                        // button needs can be seen.
                        Assert.True(ShowsItsCaption(button), button.Text + " in " + button.Font + " on a button " + button.Height + " px high shows no caption");
                    }
                    ((ApplicationView)controller.MainWindow).HideConfigArea();
                }
                finally
                {
                    GrantedLogin.Close(controller);
                    new ZenlaDex.ConfigArea.ServiceAgents.PrinterConfigAgent(new ZenlaDex.Framework.Services.PrinterService()).FakeOnAddPrinterWorkCompleted();
                }
            }
        }

        [Fact]
        public void ANewPresetNamedAsAnotherOfItsPrinterIsRefusedWithTheCodesMessage()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                string shown = null;
                Timer answerer = Answering(text => shown += text);
                try
                {
                    Control drawers;
                    object details;
                    var container = RolePresets(controller, out drawers, out details);
                    Field<Button>(Field<PresetListPageView>(container, "presetListView"), "cmdAdd").PerformClick();
                    var wizard = Field<PresetDetailsWizardView>(container, "wizardView");
                    Field<TextBox>(Field<Control>(wizard, "mainView"), "presetNameTextBox").Text = "Chest 14x17";
                    Field<Button>(Field<Control>(wizard, "mainView"), "cmdNext").PerformClick();

                    // The expected text is the two resource strings joined with a newline, and it
                    // must appear somewhere in what the timer gathered.
                    Assert.Contains(ZenlaDex.LanguageResources.LR.GetString("LR_PRESET_NAME_ALREADY_EXISTS", "") + "\n" + ZenlaDex.LanguageResources.LR.GetString("LR_ENTER_UNIQUE_PRESET_NAME"), shown);
                    // After the refusal the wizard must stay on its first page and must not move
                    // on to the film page.
                    Assert.True(Field<Control>(wizard, "mainView").Visible);
                    Assert.False(Field<Control>(wizard, "filmView").Visible);
                    ((ApplicationView)controller.MainWindow).HideConfigArea();
                    // Exactly one preset is still saved, so the refused name added nothing.
                    Assert.Single(Saved(login));
                }
                finally
                {
                    answerer.Dispose();
                    GrantedLogin.Close(controller);
                    new ZenlaDex.ConfigArea.ServiceAgents.PrinterConfigAgent(new ZenlaDex.Framework.Services.PrinterService()).FakeOnAddPrinterWorkCompleted();
                }
            }
        }
    }
}
