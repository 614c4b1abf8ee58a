using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AppServer;
using Client.Tests.ImageArea;
using Client.Tests.ListArea;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Application;
using ZenlaDex.WorkList;
using Xunit;

namespace Client.Tests.Export
{
    /// <summary>
    /// The export dialog as the list area opens it: a study selected in the CT work list, LR_EXPORT_IMAGES of the work
    /// list's action menu.
    /// </summary>
    [Collection("Login session")]
    public class ExportDialogTests
    {
        /// <summary>
        /// Picks LR_EXPORT_IMAGES in the action menu of the CT work list with A1005 selected and runs the step on the
        /// export dialog the main controller opens for it (modal), then closes the dialog.
        /// </summary>
        internal static void FromWorkList(ApplicationController controller, Action<ZenlaDex.ExportDlg.ExportDlg> step)
        {
            WorkListContentController ctList;
            StudyOperationsTests.SelectA1005(controller, out ctList);
            FromList(ctList, step);
        }

        /// <summary>Picks LR_EXPORT_IMAGES in the action menu of the list (its selection made) and runs the step on the dialog.</summary>
        private static void FromList(WorkListContentController list, Action<ZenlaDex.ExportDlg.ExportDlg> step)
        {
            bool done = false;
            var closer = DisplayTests.OnDialog<ZenlaDex.ExportDlg.ExportDlg>(dialog =>
            {
                try { step(dialog); }
                finally { dialog.Close(); done = true; }
            });
            try
            {
                ActionMenuTests.ActionMenu(list).MenuItems.Cast<MenuItem>().Single(m => m.Text == LR.GetString("LR_EXPORT_IMAGES")).PerformClick();
                Assert.True(DisplayTests.PumpUntil(() => done), "no export dialog");
            }
            finally
            {
                closer.Dispose();
            }
        }

        /// <summary>The pages the dialog's slide bar offers, in its order.</summary>
        internal static string[] Pages(ZenlaDex.ExportDlg.ExportDlg dialog)
        {
            return Buttons(dialog).Select(b => (string)Field(b, "buttonName")).ToArray();
        }

        private static object[] Buttons(ZenlaDex.ExportDlg.ExportDlg dialog)
        {
            var slideBar = dialog.Controls.OfType<ZenlaDex.SlideBar.SlideBar>().Single();
            return ((IEnumerable)typeof(ZenlaDex.SlideBar.SlideBar).GetField("buttonList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(slideBar)).Cast<object>().ToArray();
        }

        /// <summary>A click on the button of the dialog's slide bar (drawn on its slider) that shows the page named (Print, CD, JPEG, AVI, Clipboard).</summary>
        internal static void Pick(ZenlaDex.ExportDlg.ExportDlg dialog, string page)
        {
            var slideBar = dialog.Controls.OfType<ZenlaDex.SlideBar.SlideBar>().Single();
            // Where a button is, is known once the slide bar has drawn it.
            object button = null;
            DisplayTests.PumpUntil(() => (int)Field(button = Buttons(dialog).Single(b => (string)Field(b, "buttonName") == page), "bottom") > 0);
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Field(slideBar, "lblSlider"), new object[] { new MouseEventArgs(MouseButtons.Left, 1,
                ((int)Field(button, "left") + (int)Field(button, "right")) / 2, ((int)Field(button, "top") + (int)Field(button, "bottom")) / 2, 0) });
        }

        /// <summary>
        /// The disc page's labelling Prepare (no viewer), then Burn of the volume its local burn page lists; the discs burnt.
        /// </summary>
        internal static string[] BurnHere(ZenlaDex.ExportDlg.ExportDlg dialog, string folder, MediaExportServiceHandler mediaExport)
        {
            Pick(dialog, "CD");
            var disc = dialog.Controls.OfType<ZenlaDex.CDDlg.CdDialogView>().Single();
            var labelling = Field(disc, "labellingView");
            ((CheckBox)Field(labelling, "includeViewerCheckBox")).Checked = false;
            ((Button)Field(labelling, "prepareButton")).PerformClick();
            var jobs = (ZenlaDex.CDDlg.LocalJobManagerView)Field(disc, "localJobManagerView");
            var volumes = (ListView)Field(jobs, "lstVolumes");
            Assert.True(DisplayTests.PumpUntil(() => volumes.Items.Count > 0), "no volume prepared");
            volumes.Items[0].Selected = true;
            return LocalBurnTests.Burn(folder, mediaExport, ((Button)Field(jobs, "burnButton")).PerformClick, jobs.SelectedJobRef);
        }

        internal static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        [Fact]
        public void TheWorkListsExportItemOpensTheExportDialogOnTheWindowsThreadWithTheStudysPrintAndDiscPages()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    string[] pages = null;
                    bool onWindowsThread = false;

                    FromWorkList(controller, dialog =>
                    {
                        onWindowsThread = !dialog.InvokeRequired && dialog.Owner == controller.MainWindow;
                        pages = new[] { dialog.PrintDlgIsCreated ? "Print" : "", dialog.CdDlgIsCreated ? "CD" : "" };
                        Pick(dialog, "CD");
                        Assert.True(dialog.Controls.OfType<ZenlaDex.CDDlg.CdDialogView>().Single().Visible);
                    });

                    Assert.True(onWindowsThread);
                    // A1005 (dictated): the user may print it and export it to disc here and at a burning station.
                    Assert.Equal(new[] { "Print", "CD" }, pages);
                }
                finally
                {
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }

        /// <summary>
        /// The finder's results have no saved criteria of their own: its export sends its last query with A1005, found by
        /// patient id and selected; the pointer left on the results' header right of their last column ends nothing.
        /// </summary>
        [Fact]
        public void TheFindersExportItemOpensTheExportDialogForTheStudyFound()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    var finder = Assert.IsType<ZenlaDex.AdvancedSearch.AdvancedSearchController>(GrantedLogin.ListArea(controller).WorkLists[0]);
                    finder.SetQueryCriteria(AdvancedSearchTests.Criteria(new ZenlaDex.WorkListConstraints.QueryItemData { attributeClass = "patient", attributeName = "patient_id", valueText = "P004", attributeDataType = "STRING" }));
                    GrantedLogin.RunQuery(finder, finder.PerformSearch);
                    foreach (C1.Win.C1FlexGrid.Row row in ((WorkListContentView)finder.WorkListContentView).Grid.Rows)
                        row.Selected = row.UserData is ZenlaDex.Pacs.Framework.PacsStudy;
                    string[] pages = null;

                    FromList(finder, dialog => pages = new[] { dialog.PrintDlgIsCreated ? "Print" : "", dialog.CdDlgIsCreated ? "CD" : "" });

                    Assert.Equal(new[] { "Print", "CD" }, pages);
                    // The pointer, back from the action menu, rests on the header right of the last column: no cell, no tip.
                    var grid = ((WorkListContentView)finder.WorkListContentView).Grid;
                    int right = grid.Cols.Cast<C1.Win.C1FlexGrid.Column>().Where(c => c.Visible).Sum(c => c.WidthDisplay) + 10;
                    typeof(Control).GetMethod("OnMouseMove", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.None, 0, right, grid.Rows[0].HeightDisplay / 2, 0) });
                    Assert.True(controller.MainWindow.Visible);
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>
        /// Print: the dialog's print page loads the server's printers and presets; OK prints the study to the preset shown.
        /// </summary>
        [Fact]
        public void ThePrintPagesOKPrintsTheStudyToTheServersPreset()
        {
            using (var login = new GrantedLogin())
            {
                var printer = new PrinterServiceHandler(new DataStore(login.DataFolder));
                login.Server.Register("PrintWebService", typeof(ZenlaDex.Pacs.Web.Services.Proxy.PrinterService), printer);
                var controller = login.OpenMainWindow();
                try
                {
                    string told = null;
                    FromWorkList(controller, dialog =>
                    {
                        var ok = (Button)dialog.Controls["btnOK"];
                        DisplayTests.PumpUntil(() => ok.Enabled);
                        // The message box it tells the outcome in (Mono's, its text in msgbox_text).
                        ImageExportTests.OnForm("MessageBoxForm", ok.PerformClick, box => told = (string)Field(box, "msgbox_text"));
                    });

                    Assert.Equal("LR_PRINT_JOB_SUCCESS", told);
                    PrinterServiceHandler.PrintRequest request = Assert.Single(printer.Requests);
                    Assert.Equal(new[] { "1.2.826.0.1.3680043.2.1.5" }, request.StudyUids);
                    // data/printers.xml: the first printer (11) and its first preset (21), one copy.
                    Assert.Equal(new long[] { 11, 21, 1 }, new[] { request.PrinterAeRef, request.PresetRef, request.Copies });
                }
                finally
                {
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }

        /// <summary>
        /// Remote burn: the disc page's remote burn tab offers the network's destinations; Burn has the server send the
        /// study there with the burn's media parameters.
        /// </summary>
        [Fact]
        public void TheDiscPagesRemoteBurnSendsTheStudyToTheStationPicked()
        {
            using (var login = new GrantedLogin())
            {
                var studyOps = new StudyOpsServiceHandler(new DataStore(login.DataFolder));
                login.Server.Register("StudyOpsService", typeof(ZenlaDex.Pacs.Web.Services.Proxy.StudyOpsWebService), studyOps);
                var controller = login.OpenMainWindow();
                try
                {
                    string[] stations = null;
                    FromWorkList(controller, dialog =>
                    {
                        Pick(dialog, "CD");
                        var disc = dialog.Controls.OfType<ZenlaDex.CDDlg.CdDialogView>().Single();
                        var tabs = (TabControl)Field(disc, "burnTab");
                        tabs.SelectedTab = tabs.TabPages["remoteBurnPage"];
                        var remote = (ZenlaDex.CDDlg.RemoteBurnLocationView)Field(disc, "remoteBurnLocationView");
                        stations = remote.RemoteCombo.Items.Cast<object>().Select(i => i.ToString()).ToArray();
                        remote.RemoteCombo.SelectedIndex = 0;
                        ((Button)Field(remote, "burnButton")).PerformClick();
                        DisplayTests.PumpUntil(() => studyOps.Transmissions.Count > 0);
                    });

                    // The destinations of data/searchlocations.xml.
                    Assert.Equal(new[] { "Remote PACS" }, stations);
                    StudyOpsServiceHandler.Transmission sent = Assert.Single(studyOps.Transmissions);
                    Assert.Equal(new[] { "1.2.826.0.1.3680043.2.1.5", "REMOTE_PACS", "CD_EXPORT^DICOM^english" }, new[] { sent.StudyUid, sent.Destination, sent.MediaParameters });
                }
                finally
                {
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }

        /// <summary>
        /// Local burn of a shipped study: the disc page's labelling Prepare has the server make the study's volume of the
        /// objects it holds, which its local burn page lists with the recorder; Burn downloads it and starts the burner,
        /// which burns it.
        /// </summary>
        [Fact]
        public void TheDiscPagesLocalBurnHasTheBurnerBurnTheStudysVolume()
        {
            using (var login = new GrantedLogin())
            {
                string folder = Path.Combine(login.DataFolder, "burn");
                // the server's media export over its shipped data (the study's objects in its DICOM store)
                var mediaExport = new MediaExportServiceHandler(null, login.DataFolder);
                login.Server.Register("MediaExportService", typeof(ZenlaDex.Pacs.Web.Services.Proxy.MediaExportWebService), mediaExport);
                login.Server.RegisterDownload("ImagePixelDataService", mediaExport.Volume);
                var controller = login.OpenMainWindow();
                try
                {
                    string[] burnt = null;
                    FromWorkList(controller, dialog => burnt = BurnHere(dialog, folder, mediaExport));

                    string burntDisc = Assert.Single(burnt);
                    Assert.True(File.Exists(Path.Combine(burntDisc, "DICOMDIR")));
                    // data/studies.xml: the CT CHEST study's two images and its report
                    Assert.Equal(3, Directory.GetFiles(Path.Combine(burntDisc, "DICOM")).Length);
                }
                finally
                {
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }
    }
}
