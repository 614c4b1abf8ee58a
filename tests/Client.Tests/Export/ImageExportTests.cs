using System;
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
        /// Fires the display's context action on the shown study as its context menu does, and runs the given step
        /// on the form (of the type named) the main controller opens for it as a modal dialog, then closes that form.
        /// </summary>
        internal static void OnContextAction(DisplayController display, ContextActionEventArgs.ActionType action, string formType, Action<Form> step)
        {
            var timer = new Timer { Interval = 100 };
            DateTime until = DateTime.Now.AddSeconds(20);
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == formType);
                if (form == null && DateTime.Now < until) return;
                timer.Stop();
                try { if (form != null) step(form); }
                finally { if (form != null && !form.IsDisposed) form.Close(); }
            };
            timer.Start();
            typeof(DisplayController).GetMethod("contextActionOccurred", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(display, new object[] { action, SelectionModeEnum.STUDY });
            DisplayTests.PumpUntil(() => !timer.Enabled);
            timer.Dispose();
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

        [Fact]
        public void TheExportDialogOfTheImageAreaWritesTheShownStudyAsJpegAndAviAndToTheClipboard()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    var study = ShowStudy(controller);
                    var display = DisplayTests.Display(controller);
                    string folder = Path.Combine(login.DataFolder, "export") + Path.DirectorySeparatorChar;
                    UserPreferences.Set("zenlaDex-PreferencesImpaxExportDialogSticky", "LastJpegExportDirectory", folder, true);
                    UserPreferences.Set("zenlaDex-PreferencesImpaxExportDialogSticky", "LastAviExportDirectory", folder, true);
                    bool[] exported = null;
                    Clipboard.Clear();

                    // The dialog's OK button exports its current view; each of the three is exported in turn.
                    OnContextAction(display, ContextActionEventArgs.ActionType.ExportImages, "ExportDlg", dialog => exported = new[]
                    {
                        dialog.Controls.OfType<ZenlaDex.JPEGDlg.JPEGDlgView>().Single().Export(),
                        dialog.Controls.OfType<ZenlaDex.AVIDlg.AVIDlgView>().Single().Export(),
                        dialog.Controls.OfType<ZenlaDex.ClipboardDlg.ClipboardDlgView>().Single().Export()
                    });

                    Assert.Equal(new[] { true, true, true }, exported);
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

                    OnContextAction(DisplayTests.Display(controller), ContextActionEventArgs.ActionType.Transmit, "TransmitView", view =>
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

                    OnContextAction(DisplayTests.Display(controller), ContextActionEventArgs.ActionType.Transmit, "GenericDialogBox",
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
