/*
 * Runs the disc burner two ways against a SOAP server started in the test process. The first runs
 * it as a separate mono process given a CD_BURN_STARTUP request; the second runs it in process
 * through CDWriter. Both burn into Recorder, a folder under the temp path passed as the burn
 * drive. Each subfolder found there after a burn and not before is one burnt disc. The media
 * export handler records the jobs the burner asks the server to remove, so a finished burn shows
 * job 42 removed and a cancelled one shows none.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AppServer;
using ZenlaDex.MediaExportClient;
using Xunit;

namespace Client.Tests.Export
{
    public class DiscBurnTests
    {
        internal static readonly string Recorder = Path.Combine(Path.GetTempPath(), "IMAPI2DiscRecorder");

        private static string[] Discs()
        {
            // A missing recorder folder counts as no discs, so the before/after comparison also
            // works on the first burn.
            return Directory.Exists(Recorder) ? Directory.GetDirectories(Recorder) : new string[0];
        }

        /// <summary>
        /// Runs the burner as the export dialog starts it: its own process, the request as its one argument,
        /// the settings file of the client's public folder in place.
        /// </summary>
        private static int RunBurner(string request)
        {
            // Each run gets its own public folder holding a copy of the settings template; the
            // PUBLIC variable below points the burner at it.
            string publicFolder = Path.Combine(Path.GetTempPath(), "impax-public-" + Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(publicFolder, "Impax"));
            File.Copy("ImpaxSettings.template", Path.Combine(publicFolder, "Impax", "ImpaxSettings.config"));
            // The request is wrapped in double quotes with its own quotes backslash-escaped, so
            // the burner receives the whole XML as one argument.
            var start = new ProcessStartInfo("mono", "IMPAXCDBurn.exe \"" + request.Replace("\"", "\\\"") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardError = true,
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory
            };
            start.EnvironmentVariables["PUBLIC"] = publicFolder;
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process burner = Process.Start(start))
            {
                // Standard error is read to its end before the wait, so the burner cannot block on
                // a full error pipe; the text becomes the message of both assertions.
                string errors = burner.StandardError.ReadToEnd();
                Assert.True(burner.WaitForExit(60000), errors);
                Assert.True(burner.ExitCode == 0, errors);
                // Always 0 when reached, since the assertion above throws on any other exit code.
                return burner.ExitCode;
            }
        }

        [Fact]
        public void TheBurnerWritesTheRequestsFolderToTheRecorderAndHasTheServerDropTheJob()
        {
            var mediaExport = new MediaExportServiceHandler(null);
            string baseUrl;
            SoapServer server = ExportTestServer.Start(mediaExport, out baseUrl);
            try
            {
                string job = Path.Combine(Path.GetTempPath(), "impax-burn-" + Path.GetRandomFileName(), "job");
                string volume = Path.Combine(job, "A0");
                Directory.CreateDirectory(volume);
                File.WriteAllText(Path.Combine(volume, "DICOMDIR"), "dicomdir");
                File.WriteAllText(Path.Combine(volume, "IM000001"), "image");
                string[] before = Discs();

                // job_ref 42 is the value looked for in RemovedBurnJobs. burn_drive is the
                // recorder folder with a trailing separator, and temp_dir is the job folder the
                // burn is expected to remove. DIR names the one volume to burn.
                string request =
                    "<CD_BURN_STARTUP><CONFIG_SETTINGS webServiceUri=\"" + baseUrl + "AppServer/MediaExportService.asmx\" ticket=\"T\" ticket_id=\"1\" />" +
                    "<BURN_REQUEST job_ref=\"42\" burn_drive=\"" + Recorder + Path.DirectorySeparatorChar + "\" copies=\"1\" temp_dir=\"" + job + "\">" +
                    "<DIR cd_dir=\"" + volume + "\" /></BURN_REQUEST></CD_BURN_STARTUP>";

                Assert.Equal(0, RunBurner(request));

                // Single fails unless exactly one new disc folder appeared.
                string disc = Discs().Except(before).Single();
                Assert.Equal(new[] { "DICOMDIR", "IM000001" }, Directory.GetFiles(disc).Select(Path.GetFileName).OrderBy(n => n).ToArray());
                Assert.Equal("image", File.ReadAllText(Path.Combine(disc, "IM000001")));
                Assert.Equal(new long[] { 42 }, mediaExport.RemovedBurnJobs.ToArray());
                // The prepared export folder under the temp folder is cleaned up after the burn.
                Assert.False(Directory.Exists(job));
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void CancellingTheBlankDiscForTheSecondCopyEndsTheBurnAsCancelledAndKeepsTheJob()
        {
            var mediaExport = new MediaExportServiceHandler(null);
            string baseUrl;
            SoapServer server = ExportTestServer.Start(mediaExport, out baseUrl);
            // The burner's prompt for the next copy's blank disc, answered with Cancel.
            var closer = new Timer { Interval = 200 };
            closer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) f.Close(); };
            string job = Path.Combine(Path.GetTempPath(), "impax-burn-" + Path.GetRandomFileName());
            try
            {
                string volume = Path.Combine(job, "job", "A0");
                Directory.CreateDirectory(volume);
                File.WriteAllText(Path.Combine(volume, "DICOMDIR"), "dicomdir");
                // Stays null unless burnOperationCompleted fires, so the assertion separates a
                // missing event from a burn that was not cancelled.
                bool? cancelled = null;

                // Two copies of the one disc, as the burner program runs its writer.
                var writer = new CDWriter();
                writer.burnOperationCompleted += (sender, c) => cancelled = c;
                closer.Start();
                // Arguments: the recorder as drive, the one volume, 2 copies, job reference 42 and
                // the media export service URI.
                writer.Burn(Recorder + Path.DirectorySeparatorChar, new[] { new DirectoryInfo(volume) }, 2, 42, new Uri(baseUrl + "AppServer/MediaExportService.asmx"));

                Assert.Equal(true, cancelled);
                // No removal request: a cancelled burn leaves the job on the server.
                Assert.Empty(mediaExport.RemovedBurnJobs);
            }
            finally
            {
                // The timer is disposed first so it stops closing forms before the server and the
                // job folder are removed.
                closer.Dispose();
                server.Stop();
                Directory.Delete(job, true);
            }
        }
    }
}
