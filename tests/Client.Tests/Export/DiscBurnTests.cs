using System;
using System.IO;
using System.Linq;
using AppServer;
using ZenlaDex.MediaExportClient;
using Xunit;

namespace Client.Tests.Export
{
    [Collection("Login session")]
    public class DiscBurnTests
    {
        private static readonly string Recorder = Path.Combine(Path.GetTempPath(), "IMAPI2DiscRecorder");

        private static string[] Discs()
        {
            return Directory.Exists(Recorder) ? Directory.GetDirectories(Recorder) : new string[0];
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

                string request =
                    "<CD_BURN_STARTUP><CONFIG_SETTINGS webServiceUri=\"" + baseUrl + "AppServer/MediaExportService.asmx\" ticket=\"T\" ticket_id=\"1\" />" +
                    "<BURN_REQUEST job_ref=\"42\" burn_drive=\"" + Recorder + Path.DirectorySeparatorChar + "\" copies=\"1\" temp_dir=\"" + job + "\">" +
                    "<DIR cd_dir=\"" + volume + "\" /></BURN_REQUEST></CD_BURN_STARTUP>";

                using (var burner = new IMPAXCDBurn())
                {
                    Assert.True(burner.Initialize(request));
                }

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
    }
}
