using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AppServer;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Application;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.ImageDisplay;
using Client.Tests.ImageArea;
using Client.Tests.ListArea;
using Xunit;

namespace Client.Tests.Export
{
    [Collection("Login session")]
    public class ImageExportTests
    {
        /// <summary>
        /// Runs fire, then the step on the form of the type named that it opens (modal), then closes that form.
        /// </summary>
        internal static void OnForm(string formType, Action fire, Action<Form> step)
        {
            var timer = new Timer { Interval = 100 };
            DateTime until = DateTime.Now.AddSeconds(20);
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == formType && f.Visible);
                if (form == null && DateTime.Now < until) return;
                timer.Stop();
                try { if (form != null) step(form); }
                finally { if (form != null && !form.IsDisposed) form.Close(); }
            };
            timer.Start();
            fire();
            DisplayTests.PumpUntil(() => !timer.Enabled);
            timer.Dispose();
        }

        /// <summary>
        /// A right click on the shown study, then the item for the scope given in the strip named (exportStrip,
        /// transmitStrip) of the context menu that opens.
        /// </summary>
        internal static void FromContextMenu(string strip, SelectionModeEnum scope)
        {
            typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(DisplayController.ImageViewer, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 10, 10, 0) });
            var menu = Application.OpenForms.OfType<ZenlaDex.Pacs.ImageDisplay.ContextMenu.DisplayMenuForm>().Single(f => f.Visible);
            var item = (ToolStripMenuItem)((MenuStrip)typeof(ZenlaDex.Pacs.ImageDisplay.ContextMenu.DisplayMenuForm)
                .GetField(strip, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(menu)).Items[0];
            item.DropDownItems.Cast<ToolStripItem>().Single(i => scope.Equals(i.Tag.GetType().GetField("extra").GetValue(i.Tag))).PerformClick();
        }

        /// <summary>A study of the CT work list (0: A1001, CT HEAD, new; 1: A1005, dictated), opened and shown on the display's screen.</summary>
        internal static PacsStudy ShowStudy(ApplicationController controller, int index = 0)
        {
            var study = DisplayTests.CtWorkListStudies(controller)[index];
            var display = DisplayTests.Display(controller);
            DisplayTests.Open(display, study);
            Assert.True(display.ActivateStudyInDisplayWithStudyUid(study.GlobalStudyId.StudyUid, -1));
            DisplayTests.PumpUntil(() => DisplayController.ImageViewer.GetMasterStudyGsid() != null);
            return study;
        }

        /// <summary>
        /// The context menu's export of the image: the dialog offers every page (print and disc too: the user may export
        /// the study), and its OK writes the image of each of the JPEG, AVI and clipboard pages.
        /// </summary>
        [Fact]
        public void TheContextMenusExportOfAnImageOffersEveryPageAndWritesItAsJpegAviAndToTheClipboard()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    var study = ShowStudy(controller);
                    // A folder named as the client names its own (JPEG\ under the program).
                    string folder = Path.Combine(login.DataFolder, "export") + "\\";
                    UserPreferences.Set("zenlaDex-PreferencesImpaxExportDialogSticky", "LastJpegExportDirectory", folder, true);
                    UserPreferences.Set("zenlaDex-PreferencesImpaxExportDialogSticky", "LastAviExportDirectory", folder, true);
                    string[] pages = null;
                    string size = null;
                    var placed = new System.Collections.Generic.List<string>();
                    Clipboard.Clear();

                    OnForm("ExportDlg", () => FromContextMenu("exportStrip", SelectionModeEnum.IMAGE), form =>
                    {
                        var dialog = (ZenlaDex.ExportDlg.ExportDlg)form;
                        pages = ExportDialogTests.Pages(dialog);
                        foreach (string page in new[] { "JPEG", "AVI", "Clipboard" })
                        {
                            ExportDialogTests.Pick(dialog, page);
                            Control shown = dialog.Controls.OfType<ExportOptionDlg>().Single(v => v.Visible);
                            // The page lies in the dialog, where the user sees and clicks it.
                            placed.Add(dialog.PointToScreen(shown.Location) == shown.PointToScreen(Point.Empty) ? page : "");
                            size = size ?? ((Label)ExportDialogTests.Field(shown, "lblImageSize")).Text;
                            ((Button)dialog.Controls["btnOK"]).PerformClick();
                        }
                    });

                    Assert.Equal(new[] { "Print", "CD", "JPEG", "AVI", "Clipboard" }, pages);
                    Assert.Equal(new[] { "JPEG", "AVI", "Clipboard" }, placed);
                    // The size of the image the JPEG page writes (the engine's picture at 100%).
                    Assert.Equal("LR_IMAGE_SIZE: 512 x 512", size);
                    // A folder per study, named after its description and reference.
                    string studyFolder = Path.Combine(folder, "CT HEAD_" + study.GlobalStudyId.StudyRef);
                    Assert.True(File.Exists(Path.Combine(studyFolder, study.GlobalStudyId.StudyUid + ".jpg")));
                    byte[] avi = File.ReadAllBytes(Path.Combine(studyFolder, "study.avi"));
                    Assert.Equal("RIFF", System.Text.Encoding.ASCII.GetString(avi, 0, 4));
                    Assert.Equal(256 * 256 * 4, BitConverter.ToInt32(avi, avi.Length - 4));
                    Assert.True(Clipboard.ContainsImage());
                }
                finally
                {
                    controller.MainWindow.Close();
                }
            }
        }

        /// <summary>
        /// The disc page of the display's export of an image: Prepare has the server make the volume of the shown study
        /// (A1005, CT CHEST), which Burn burns.
        /// </summary>
        [Fact]
        public void TheDiscPageOfTheDisplaysExportOfAnImageBurnsTheShownStudy()
        {
            using (var login = new GrantedLogin())
            {
                var mediaExport = new MediaExportServiceHandler(null, login.DataFolder);
                login.Server.Register("MediaExportService", typeof(ZenlaDex.Pacs.Web.Services.Proxy.MediaExportWebService), mediaExport);
                login.Server.RegisterDownload("ImagePixelDataService", mediaExport.Volume);
                var controller = login.OpenMainWindow();
                try
                {
                    ShowStudy(controller, 1);
                    string[] burnt = null;

                    OnForm("ExportDlg", () => FromContextMenu("exportStrip", SelectionModeEnum.IMAGE),
                        form => burnt = ExportDialogTests.BurnHere((ZenlaDex.ExportDlg.ExportDlg)form, Path.Combine(login.DataFolder, "burn"), mediaExport));

                    // data/studies.xml: the CT CHEST study's two images and its report
                    Assert.Equal(3, Directory.GetFiles(Path.Combine(Assert.Single(burnt), "DICOM")).Length);
                }
                finally
                {
                    controller.MainWindow.Close();
                }
            }
        }

        [Fact]
        public void TransmitFromTheImageAreaSendsTheShownStudyToTheDestinationPicked()
        {
            using (var login = new GrantedLogin())
            {
                var studyOps = new StudyOpsServiceHandler(new DataStore(login.DataFolder));
                login.Server.Register("StudyOpsService", typeof(ZenlaDex.Pacs.Web.Services.Proxy.StudyOpsWebService), studyOps);
                var controller = login.OpenMainWindow();
                try
                {
                    var study = ShowStudy(controller);
                    string[] destinations = null;

                    OnForm("TransmitView", () => FromContextMenu("transmitStrip", SelectionModeEnum.STUDY), view =>
                    {
                        var picked = (ComboBox)view.Controls["transmitLocations"];
                        destinations = picked.Items.Cast<object>().Select(d => d.ToString()).ToArray();
                        picked.SelectedIndex = 0;
                        ((Button)view.Controls["transmitButton"]).PerformClick();
                    });

                    // The destinations of the user's preferences that the network knows.
                    Assert.Equal(new[] { "Remote PACS" }, destinations);
                    StudyOpsServiceHandler.Transmission sent = Assert.Single(studyOps.Transmissions);
                    Assert.Equal(study.GlobalStudyId.StudyUid, sent.StudyUid);
                    Assert.Equal("REMOTE_PACS", sent.Destination);
                }
                finally
                {
                    controller.MainWindow.Close();
                }
            }
        }

        /// <summary>
        /// The image area's transmit of a series of a study the client holds no copy of (so it is not among the studies
        /// to send, but its series is): the user picks the destination and is told the transmit failed; nothing is sent.
        /// </summary>
        [Fact]
        public void TransmitOfASeriesOfAStudyNotInTheCacheSaysItFailedAndSendsNothing()
        {
            using (var login = new GrantedLogin())
            {
                var studyOps = new StudyOpsServiceHandler(new DataStore(login.DataFolder));
                login.Server.Register("StudyOpsService", typeof(ZenlaDex.Pacs.Web.Services.Proxy.StudyOpsWebService), studyOps);
                var controller = login.OpenMainWindow();
                try
                {
                    var transmit = new ZenlaDex.TransmitStudy.TransmitController(controller.MainWindow);
                    transmit.Initialize();
                    string selection = "<IMAGE_SELECTION_DESCRIPTION mode=\"SERIES\"><STUDY gsid_study_uid=\"1.2.840.99.9\" gsid_capability=\"\" gsid_cluster_id=\"\""
                        + " gsid_signature=\"\" gsid_study_ref=\"999\"><SERIES series_ref=\"7\" kosd_ref=\"-1\"/></STUDY></IMAGE_SELECTION_DESCRIPTION>";
                    string message = null;
                    bool failed = false;

                    // An exception shows the client's error dialog; it is closed and counted.
                    using (DisplayTests.OnDialog<ErrorDialog>(error => { failed = true; error.Close(); }))
                        OnForm("TransmitView", () => transmit.TransmitSelection(selection), view =>
                        {
                            ((ComboBox)view.Controls["transmitLocations"]).SelectedIndex = 0;
                            OnForm("GenericDialogBox", ((Button)view.Controls["transmitButton"]).PerformClick,
                                box => message = (string)box.GetType().GetProperty("Message").GetValue(box));
                        });

                    Assert.False(failed);
                    Assert.Equal("LR_TRANSMIT_FAILED", message);
                    Assert.Empty(studyOps.Transmissions);
                }
                finally
                {
                    controller.MainWindow.Close();
                }
            }
        }

        [Fact]
        public void TransmitRefusesAStudyTheUserMayNotSendInItsStatusWithTheCodesMessage()
        {
            using (var login = new GrantedLogin())
            {
                var studyOps = new StudyOpsServiceHandler(new DataStore(login.DataFolder));
                login.Server.Register("StudyOpsService", typeof(ZenlaDex.Pacs.Web.Services.Proxy.StudyOpsWebService), studyOps);
                var controller = login.OpenMainWindow();
                try
                {
                    // The user may send new studies only (preferences: TRANSMIT.STUDY_NEW); A1005 is dictated.
                    ShowStudy(controller, 1);
                    string message = null;

                    // (The menu offers no transmit for it: the transmit as the display fires it.)
                    var display = DisplayTests.Display(controller);
                    OnForm("GenericDialogBox", () => typeof(DisplayController).GetMethod("contextActionOccurred", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(display, new object[] { ContextActionEventArgs.ActionType.Transmit, SelectionModeEnum.STUDY }),
                        box => message = (string)box.GetType().GetProperty("Message").GetValue(box));

                    Assert.Equal("LR_TRANSMIT_STUDIES_REJECTED", message);
                    Assert.Empty(studyOps.Transmissions);
                }
                finally
                {
                    controller.MainWindow.Close();
                }
            }
        }
    }
}
