using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ZenlaDex.Framework;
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
        /// on the first form of type T the main controller opens for it (a modal dialog), then closes that form.
        /// </summary>
        internal static void OnContextAction<T>(DisplayController display, ContextActionEventArgs.ActionType action, Action<T> step) where T : Form
        {
            var timer = new Timer { Interval = 100 };
            DateTime until = DateTime.Now.AddSeconds(20);
            timer.Tick += (s, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault();
                if (form == null && DateTime.Now < until) return;
                timer.Stop();
                try { if (form != null) step(form); }
                finally { if (form != null) form.Close(); }
            };
            timer.Start();
            typeof(DisplayController).GetMethod("contextActionOccurred", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(display, new object[] { action, SelectionModeEnum.STUDY });
            DisplayTests.PumpUntil(() => !timer.Enabled);
            timer.Dispose();
        }

        [Fact]
        public void TheExportDialogOfTheImageAreaWritesTheShownStudyAsJpegAndAviAndToTheClipboard()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    var study = DisplayTests.CtWorkListStudies(controller)[0];
                    var display = DisplayTests.Display(controller);
                    DisplayTests.Open(display, study);
                    Assert.True(display.ActivateStudyInDisplayWithStudyUid(study.GlobalStudyId.StudyUid, -1));
                    DisplayTests.PumpUntil(() => DisplayController.ImageViewer.GetMasterStudyGsid() != null);
                    string folder = Path.Combine(login.DataFolder, "export") + Path.DirectorySeparatorChar;
                    UserPreferences.Set("zenlaDex-PreferencesImpaxExportDialogSticky", "LastJpegExportDirectory", folder, true);
                    UserPreferences.Set("zenlaDex-PreferencesImpaxExportDialogSticky", "LastAviExportDirectory", folder, true);
                    bool[] exported = null;
                    Clipboard.Clear();

                    // The dialog's OK button exports its current view; each of the three is exported in turn.
                    OnContextAction<ZenlaDex.ExportDlg.ExportDlg>(display, ContextActionEventArgs.ActionType.ExportImages, dialog => exported = new[]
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
    }
}
