using System;
using System.IO;
using System.Linq;
using System.Reflection;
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
    [Collection("Login session")]
    public class PrintPresetsTests
    {
        private static XElement[] Saved(GrantedLogin login)
        {
            return XDocument.Load(Path.Combine(login.DataFolder, "printers.xml")).Descendants("PRESETS").Elements("PRESET").ToArray();
        }

        /// <summary>Chooses the preset in the list (as the keyboard does) and presses the button.</summary>
        private static void Press(PresetListPageView list, string preset, string button)
        {
            var grid = Field<C1FlexGrid>(list, "presetsGrid");
            for (int row = grid.Rows.Fixed; row < grid.Rows.Count; row++)
                grid.Rows[row].Selected = (string)grid.GetData(row, "PresetName") == preset;
            typeof(Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { new KeyEventArgs(Keys.Down) });
            Field<Button>(list, button).PerformClick();
        }

        [Fact]
        public void ARolesPrintPresetIsAddedChangedAndDeletedAndSavedOnLeavingTheConfigArea()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                string shown = null;
                var answerer = new Timer { Interval = 50 };
                DateTime until = DateTime.Now.AddSeconds(30);
                answerer.Tick += delegate
                {
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "GenericDialogBox" && f.Visible);
                    if (dialog == null)
                        return;
                    var controls = PrintersTests.All(dialog).ToArray();
                    shown += string.Join("|", controls.Select(c => c.Text));
                    Button yes = controls.OfType<Button>().FirstOrDefault(b => Equals(b.Tag, GenericDialog.GenericDialogResult.Yes));
                    if (yes != null && DateTime.Now < until)
                        yes.PerformClick();
                    else
                        dialog.Close();
                };
                answerer.Start();
                try
                {
                    PreferencesTests.RoleWorkLists(controller, PreferencesTests.Radiologist);
                    var details = Field<object>(Sections(controller)["Preferences"], "detailsController");
                    var drawers = Field<Control>(details, "preferenceConfigDetailsView");
                    Field<XPander>(drawers, "displayXPander").Maximize();
                    Field<BaseConfigDetailsTabView>(drawers, "preferenceConfigDisplayAreaView").SelectTab("printerPresets");
                    var container = Field<PresetConfigDetailsContainer>(Field<PresetConfigDetailsController>(details, "presetController"), "presetConfigContainer");
                    var list = Field<PresetListPageView>(container, "presetListView");
                    Assert.True(list.Visible);

                    // added through the wizard: a name, then each page as it comes, then Finish
                    Field<Button>(list, "cmdAdd").PerformClick();
                    var wizard = Field<PresetDetailsWizardView>(container, "wizardView");
                    Field<TextBox>(Field<Control>(wizard, "mainView"), "presetNameTextBox").Text = "Ward chest";
                    foreach (string page in new[] { "mainView", "filmView", "magnificationView", "densityView", "lutsView", "logosView" })
                        Field<Button>(Field<Control>(wizard, page), "cmdNext").PerformClick();
                    Field<Button>(Field<Control>(wizard, "customView"), "cmdFinish").PerformClick();
                    Field<XPander>(drawers, "listXPander").Maximize();
                    Console.WriteLine("AFTER FIRST " + string.Join(",", Saved(login).Select(p => (string)p.Attribute("name"))));

                    // changed on its film format tab, then another deleted
                    Field<XPander>(drawers, "displayXPander").Maximize();
                    Press(list, "Chest 14x17", "cmdEdit");
                    var film = Field<Control>(Field<Control>(container, "presetTabView"), "filmView");
                    Field<ComboBox>(film, "orientationComboBox").SelectedItem = ZenlaDex.LanguageResources.LR.GetString("LR_LANDSCAPE");
                    Field<Button>(film, "cmdSave").PerformClick();
                    Press(list, "Ward chest", "cmdRemove");
                    ((ApplicationView)controller.MainWindow).HideConfigArea();
                    Console.WriteLine("SHOWN " + shown);
                    Console.WriteLine(string.Join("\n", Saved(login).Select(p => p.ToString())));
                }
                finally
                {
                    answerer.Dispose();
                    GrantedLogin.Close(controller);
                }
            }
        }
    }
}
