using System.IO;
using System.Linq;
using System.Threading;
using ZenlaDex.LocalCDImport;
using Client.Tests.ImageArea;
using Client.Tests.ListArea;
using Xunit;

namespace Client.Tests.Export
{
    [Collection("Login session")]
    public class CDImportTests
    {
        [Fact]
        public void CDImportWalksTheDicomdirAndStoresEachImageOfTheStudyOnTheServer()
        {
            string disc = Path.Combine(Path.GetTempPath(), "impax-cd-" + Path.GetRandomFileName());
            DicomFiles.WriteImage(Path.Combine(disc, "DICOM", "A0", "IM1"), "P1", "DOE^JANE", "1.2.3.1", "ACC1", "1.2.3.1.1", "CT", "1.2.3.1.1.1");
            DicomFiles.WriteImage(Path.Combine(disc, "DICOM", "A0", "IM2"), "P1", "DOE^JANE", "1.2.3.1", "ACC1", "1.2.3.1.1", "CT", "1.2.3.1.1.2");
            DicomFiles.WriteImage(Path.Combine(disc, "DICOM", "A1", "IM1"), "P2", "ROE^JOHN", "1.2.3.2", "ACC2", "1.2.3.2.1", "MR", "1.2.3.2.1.1");
            Assert.Equal(0, DicomFiles.WriteDicomdir(disc));

            using (var login = new GrantedLogin())
            using (var progress = new CDImportProgressForm())
            {
                // As the list area's import does: the progress window shown, the import on a thread of its own.
                progress.Show();
                bool initialized = false, sent = false;
                var import = new Thread(() =>
                {
                    using (var cd = new ImportController())
                    {
                        initialized = cd.Initialize(disc, progress);
                        sent = initialized && cd.TransmitStudyFromCD("1.2.3.1");
                    }
                });
                import.Start();
                DisplayTests.PumpUntil(() => !import.IsAlive);

                Assert.True(initialized && sent);
                // beside the objects the store ships
                string[] shipped = Directory.GetFiles(Path.Combine(ExportTestServer.DataFolder, "dicomstore")).Select(Path.GetFileName).ToArray();
                string[] stored = Directory.GetFiles(Path.Combine(login.DataFolder, "dicomstore")).Select(Path.GetFileName).Except(shipped).OrderBy(n => n).ToArray();
                Assert.Equal(new[] { "1.2.3.1.1.1.dcm", "1.2.3.1.1.2.dcm" }, stored);
            }
        }
    }
}
