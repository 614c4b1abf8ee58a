/*
 * Runs the export dialog's local burn path against a media export handler that works in a
 * temporary folder holding a copy of the export server's DICOM store. The constructor starts the
 * logged-in server, loads the user's preferences the dialog reads and writes, and starts a timer
 * that closes every modal box and keeps its text in modal, so a test that hits an error does not
 * block. Tests then pass that text as their assertion message. Each test builds a controller with
 * Dialog, prepares volumes, downloads the burn job and stages or checks its files, reading the
 * viewer databases with Query. Dispose stops the timer, the server and the preferences, then
 * deletes the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AppServer;
using Microsoft.Data.Sqlite;
using ZenlaDex.CDDlg;
using ZenlaDex.Clinical.Data;
using ZenlaDex.MediaExportClient;
using Xunit;

namespace Client.Tests.Export
{
    [Collection("Login session")]
    public class LocalBurnTests : IDisposable
    {
        private const string Eva = "1.2.826.0.1.3680043.2.1.5", Rose = "1.2.826.0.1.3680043.2.1.8";
        /// <summary>
        /// A random name under the temp path gives each test instance a folder of its own, which
        /// Dispose deletes with everything in it.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "impax-mediaexport-" + Path.GetRandomFileName());
        private readonly MediaExportServiceHandler mediaExport;
        private readonly SoapServer server;
        private readonly Panel container = new Panel();
        private readonly System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 200 };
        private string modal;

        /// <summary>
        /// The stand-in server's media export with the DICOM store it ships; modal boxes the dialog opens are closed and
        /// their text kept.
        /// </summary>
        public LocalBurnTests()
        {
            // The store is copied rather than used in place, so whatever the handler writes stays
            // inside the folder that Dispose deletes.
            Directory.CreateDirectory(Path.Combine(folder, "dicomstore"));
            foreach (string file in Directory.GetFiles(Path.Combine(ExportTestServer.DataFolder, "dicomstore")))
                File.Copy(file, Path.Combine(folder, "dicomstore", Path.GetFileName(file)));
            mediaExport = new MediaExportServiceHandler(null, folder);
            server = ExportTestServer.StartLoggedIn(mediaExport);
            // The user's preferences as the program loads them after login (the dialog keeps its sticky choices there).
            var preferences = new ZenlaDex.User.Web.Services.Proxy.UserWebService(ZenlaDex.Framework.LoginSessionManager.GetDefaultSession())
                { Url = ZenlaDex.Pacs.Framework.ApplicationConfiguration.GetServiceUri("UserWebService").ToString() };
            ZenlaDex.Framework.UserPreferences.SetPreferences(new ZenlaDex.Framework.Preferences(preferences.GetPreferences()));
            // The open forms are copied with ToList before any is closed, because closing a form
            // while Application.OpenForms is being enumerated would change the collection. When
            // several boxes are open at one tick, modal keeps the text of the last one.
            closer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) { modal = Texts(f); f.Close(); } };
            closer.Start();
        }

        /// <summary>
        /// Joins a control's text with the texts of all its descendants, depth first, each child's
        /// part starting with a bar. A form "Error" holding a label "Failed" and a button "OK"
        /// gives "Error|Failed|OK".
        /// </summary>
        private static string Texts(Control control)
        {
            return control.Text + string.Concat(control.Controls.Cast<Control>().Select(c => "|" + Texts(c)));
        }

        /// <summary>
        /// The export dialog's controller (with its view) as the export dialog makes it for studies to burn here.
        /// </summary>
        private CDDlgController Dialog(params string[] studyUids)
        {
            // Each study UID becomes a GlobalStudyId in cluster "C1". The view is hosted in the
            // shared panel, which Dispose releases.
            return new CDDlgController(studyUids.Select(uid => new GlobalStudyId { ClusterId = "C1", StudyUid = uid }).ToArray(),
                new GlobalStudyId[0], container, new CDDlgModel());
        }

        /// <summary>
        /// The disc page's Burn, run with the burner started from the program's folder (with the program's public
        /// folder, under the folder given); the discs it burnt, once it has had the server drop the job.
        /// </summary>
        internal static string[] Burn(string folder, MediaExportServiceHandler mediaExport, Action burn, long jobRef)
        {
            // ImpaxSettings.config is built from the template in the public folder's Impax
            // subfolder, where the burner looks once PUBLIC points to publicFolder.
            string publicFolder = Path.Combine(folder, "public");
            Directory.CreateDirectory(Path.Combine(publicFolder, "Impax"));
            File.Copy("ImpaxSettings.template", Path.Combine(publicFolder, "Impax", "ImpaxSettings.config"));
            // Both values are saved so the finally block can restore them even when burn throws,
            // and later tests see the process unchanged.
            string oldPublic = Environment.GetEnvironmentVariable("PUBLIC"), oldDirectory = Environment.CurrentDirectory;
            // The recorder's existing folders are noted first so that only the discs this burn
            // creates are returned. A missing recorder folder counts as none.
            string[] before = Directory.Exists(DiscBurnTests.Recorder) ? Directory.GetDirectories(DiscBurnTests.Recorder) : new string[0];
            try
            {
                Environment.SetEnvironmentVariable("PUBLIC", publicFolder);
                Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
                burn();
            }
            finally
            {
                Environment.SetEnvironmentVariable("PUBLIC", oldPublic);
                Environment.CurrentDirectory = oldDirectory;
            }
            // Polls every 100 ms for up to 60 seconds until the handler records a removed job. The
            // next assertion requires exactly one removal, and it must be jobRef.
            var wait = Stopwatch.StartNew();
            while (mediaExport.RemovedBurnJobs.Count == 0 && wait.Elapsed < TimeSpan.FromSeconds(60))
                Thread.Sleep(100);
            Assert.Equal(new[] { jobRef }, mediaExport.RemovedBurnJobs.ToArray());
            return Directory.GetDirectories(DiscBurnTests.Recorder).Except(before).ToArray();
        }

        private static string Query(string database, string sql)
        {
            // With pooling off, disposing the connection closes the database file instead of
            // keeping it pooled and open, and read-only mode leaves the file unchanged.
            // Convert.ToString turns a null scalar into an empty string.
            using (var db = new SqliteConnection("Data Source=" + database + ";Mode=ReadOnly;Pooling=False"))
            {
                db.Open();
                SqliteCommand command = db.CreateCommand();
                command.CommandText = sql;
                return Convert.ToString(command.ExecuteScalar());
            }
        }

        public void Dispose()
        {
            // The timer goes first so no box is closed during teardown, and the server is stopped
            // before its folder is deleted.
            closer.Dispose();
            container.Dispose();
            ZenlaDex.Framework.UserPreferences.CleanUp();
            server.Stop();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void WithTheDownloadedViewerEachPatientGetsADiscWhoseViewerDatabaseHoldsOnlyThatPatientsStudyAndTheViewerSettings()
        {
            // Where the download puts the server's viewer package.
            string viewer = Path.Combine(Path.GetTempPath(), "ImpaxViewer");
            try
            {
                // The labelling page's Prepare with the viewer, the job list's download of the job.
                CDDlgController controller = Dialog(Eva, Rose);
                controller.PrepareLocalVolumes(true, false, true, "Site", "", "", "", "", "", "", "", 699000, "english", "DICOM");
                // Assert.Single requires that both studies end up in one burn job.
                RootNode disc = controller.DownloadVolume(Assert.Single(controller.GetBurnExportJobs()).BurnJobRef);
                Assert.True(disc != null, modal);

                // The staging of the Burn (a second disc would have the burner wait for a blank disc to be inserted).
                var request = typeof(CDDlgController).GetField("request", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(controller);
                // CopyFiles is private, so it is invoked by reflection with the controller's
                // private request, as the Burn would call it. It reports success as a bool.
                Assert.True((bool)typeof(CDDlgController).GetMethod("CopyFiles", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(controller, new[] { disc, request }), modal);

                string download = CDBurnUtilities.GetInstance().TempDir.TrimEnd('\\');
                // Each "CD *" folder's MVF.DAT is queried for four values joined by '/': the
                // patient IDs of its studies, its object count, the configured language, and the
                // number of tables whose names match 'tmp_%'. The results are sorted, so disc
                // order does not matter. Eva's disc, for example, gives "P004/3/english/0": one
                // patient, three objects, English, no such tables.
                string[] discs = Directory.GetDirectories(download, "CD *").Select(d => Query(Path.Combine(d, "BIN", "MVF.DAT"),
                    "select (select group_concat(patient_id) from dosr_study) || '/' || (select count(*) from dosr_object) || '/' || " +
                    "(select language_of_choice from mitra_ae_config) || '/' || (select count(*) from sqlite_master where name like 'tmp_%')")).OrderBy(d => d).ToArray();
                // data/studies.xml: each study's two images and its report
                Assert.Equal(new[] { "P004/3/english/0", "P007/3/english/0" }, discs);
                Assert.True(File.Exists(Path.Combine(download, "CD 1", "BIN", "LR32_ENGLISHU.DLL")));
                // The download's own database keeps every object for the next disc.
                Assert.Equal("6", Query(Path.Combine(download, "MVF.MDB"), "select count(*) from dosr_object"));
            }
            finally
            {
                if (Directory.Exists(viewer))
                    Directory.Delete(viewer, true);
            }
        }

        [Fact]
        public void BurningADownloadedJobAgainWithTheViewerKeepsOneViewerSettingsRow()
        {
            // Where the download puts the server's viewer package.
            string viewer = Path.Combine(Path.GetTempPath(), "ImpaxViewer");
            try
            {
                CDDlgController controller = Dialog(Eva);
                controller.PrepareLocalVolumes(true, false, true, "Site", "", "", "", "", "", "", "", 699000, "english", "DICOM");
                long jobRef = Assert.Single(controller.GetBurnExportJobs()).BurnJobRef;
                MethodInfo copyFiles = typeof(CDDlgController).GetMethod("CopyFiles", BindingFlags.NonPublic | BindingFlags.Instance);
                var request = typeof(CDDlgController).GetField("request", BindingFlags.NonPublic | BindingFlags.Instance);

                // The Burn's staging, then a second Burn of the same job, which reopens its download.
                RootNode disc = controller.DownloadVolume(jobRef);
                Assert.True(disc != null, modal);
                Assert.True((bool)copyFiles.Invoke(controller, new[] { disc, request.GetValue(controller) }), modal);
                // Downloading the same jobRef again reopens the download that the first staging
                // used, and the second CopyFiles writes into the same disc folder.
                disc = controller.DownloadVolume(jobRef);
                Assert.True(disc != null, modal);
                Assert.True((bool)copyFiles.Invoke(controller, new[] { disc, request.GetValue(controller) }), modal);

                string download = CDBurnUtilities.GetInstance().TempDir.TrimEnd('\\');
                // After two stagings, the viewer settings table must still hold a single row.
                Assert.Equal("1", Query(Path.Combine(download, "CD 1", "BIN", "MVF.DAT"), "select count(*) from mitra_ae_config"));
            }
            finally
            {
                if (Directory.Exists(viewer))
                    Directory.Delete(viewer, true);
            }
        }

        [Fact]
        public void AVolumeTheServerNoLongerHasGetsTheDownloadErrorAndNothingToBurn()
        {
            CDDlgController controller = Dialog(Eva);
            controller.PrepareLocalVolumes(false, false, true, "Site", "", "", "", "", "", "", "", 699000, "english", "DICOM");
            long jobRef = Assert.Single(controller.GetBurnExportJobs()).BurnJobRef;
            // Removing every zip from the handler's mediaexport folder leaves the job on the
            // server with no volume to fetch.
            foreach (string zip in Directory.GetFiles(Path.Combine(folder, "mediaexport"), "*.zip"))
                File.Delete(zip);

            // The failed download returns null and raises the error box that the timer closes and
            // records in modal.
            Assert.Null(controller.DownloadVolume(jobRef));
            Assert.Contains(ZenlaDex.LanguageResources.LR.GetString("LR_ERROR_DOWNLOADING_VOLUME_FOR_EXPORT"), modal);
        }

        [Fact]
        public void AStudyTheServerCannotPrepareGetsAnErrorAndTheLabellingPageStays()
        {
            // Study 1 of data/studies.xml: the server's DICOM store holds none of its objects, so it makes no job.
            CDDlgController controller = Dialog("1.2.826.0.1.3680043.2.1.1");
            object labelling = ExportDialogTests.Field(controller.View, "labellingView");
            ((CheckBox)ExportDialogTests.Field(labelling, "includeViewerCheckBox")).Checked = false;
            ((Button)ExportDialogTests.Field(labelling, "prepareButton")).PerformClick();

            Assert.Contains(ZenlaDex.LanguageResources.LR.GetString("LR_ERROR_OCCURRED"), modal);
            // The burn tab must stay on the labelling page, and no job may be listed.
            Assert.Equal("labellingPage", ((Crownwood.DotNetMagic.Controls.TabControl)ExportDialogTests.Field(controller.View, "burnTab")).SelectedTab.Name);
            Assert.Empty(controller.GetBurnExportJobs());
        }
    }
}
