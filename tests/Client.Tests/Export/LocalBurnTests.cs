using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AppServer;
using ZenlaDex.CDDlg;
using ZenlaDex.MediaExportClient;
using ZenlaDex.Clinical.Data;
using Xunit;

namespace Client.Tests.Export
{
    [Collection("Login session")]
    public class LocalBurnTests
    {
        private const string StudyUid = "1.2.826.0.1.3680043.2.1.1";

        /// <summary>
        /// The export dialog's controller as the export dialog makes it for one study to burn here, with the study's two
        /// images in the server's DICOM store; modal boxes it opens are closed and their text kept.
        /// </summary>
        private static CDDlgController Dialog(Control container)
        {
            var study = new GlobalStudyId { ClusterId = "C1", StudyRef = 1, StudyUid = StudyUid };
            return new CDDlgController(new[] { study }, new GlobalStudyId[0], container, new CDDlgModel());
        }

        private static string DataFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "impax-mediaexport-" + Path.GetRandomFileName());
            for (int i = 1; i <= 2; i++)
            {
                string image = Path.Combine(folder, "dicomstore", "img" + i + ".dcm");
                DicomFiles.WriteImage(image, "P001", "DOE^JOHN", StudyUid, "A1001", StudyUid + ".1", "CT", StudyUid + ".1." + i);
                // 2 KB of pixel data (7FE0,0010 OB): the dialog leaves out objects under 1 KB.
                using (var file = new FileStream(image, FileMode.Append))
                    file.Write(new byte[] { 0xE0, 0x7F, 0x10, 0x00, (byte)'O', (byte)'B', 0, 0, 0, 8, 0, 0 }.Concat(new byte[2048]).ToArray(), 0, 2060);
            }
            return folder;
        }

        [Fact]
        public void TheLocalBurnPreparesTheStudyDownloadsItsVolumeAndStartsTheBurnerWhichBurnsIt()
        {
            string folder = DataFolder();
            var mediaExport = new MediaExportServiceHandler(null, folder);
            SoapServer server = ExportTestServer.StartLoggedIn(mediaExport);
            string publicFolder = Path.Combine(folder, "public");
            Directory.CreateDirectory(Path.Combine(publicFolder, "Impax"));
            File.Copy("ImpaxSettings.template", Path.Combine(publicFolder, "Impax", "ImpaxSettings.config"));
            string oldPublic = Environment.GetEnvironmentVariable("PUBLIC"), oldDirectory = Environment.CurrentDirectory;
            string modal = null;
            var closer = new System.Windows.Forms.Timer { Interval = 200 };
            closer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) { modal = f.Text; f.Close(); } };
            closer.Start();
            try
            {
                using (var container = new Panel())
                {
                    CDDlgController controller = Dialog(container);
                    // The labelling page's Prepare, then the job list's Burn: the job's volume downloaded, staged, the burner started.
                    controller.PrepareLocalVolumes(false, false, true, "Site", "", "", "", "", "", "", "", 699000, "english", "DICOM");
                    BurnExportJob job = Assert.Single(controller.GetBurnExportJobs());
                    RootNode disc = controller.DownloadVolume(job.BurnJobRef);
                    Assert.True(disc != null, modal);
                    Assert.Equal(2, NodeUtil.Collect(disc.ChildAt(0), NodeUtil.ObjectLevel).Count);

                    // The burner is started by name from the program's folder, with the program's public folder.
                    Environment.SetEnvironmentVariable("PUBLIC", publicFolder);
                    Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
                    string[] before = Directory.Exists(DiscBurnTests.Recorder) ? Directory.GetDirectories(DiscBurnTests.Recorder) : new string[0];
                    Assert.True(controller.BurnLocal(disc, DiscBurnTests.Recorder + Path.DirectorySeparatorChar, job.BurnJobRef, 1), modal);

                    // The burner (its own process) burns the staged disc and has the server drop the job.
                    var wait = Stopwatch.StartNew();
                    while (mediaExport.RemovedBurnJobs.Count == 0 && wait.Elapsed < TimeSpan.FromSeconds(60))
                        Thread.Sleep(100);
                    Assert.Equal(new[] { job.BurnJobRef }, mediaExport.RemovedBurnJobs.ToArray());
                    string burnt = Directory.GetDirectories(DiscBurnTests.Recorder).Except(before).Single();
                    Assert.True(File.Exists(Path.Combine(burnt, "DICOMDIR")));
                    Assert.Equal(2, Directory.GetFiles(Path.Combine(burnt, "DICOM")).Length);
                }
            }
            finally
            {
                closer.Dispose();
                Environment.SetEnvironmentVariable("PUBLIC", oldPublic);
                Environment.CurrentDirectory = oldDirectory;
                server.Stop();
                Directory.Delete(folder, true);
            }
        }
    }
}
