using System;
using System.Diagnostics;
using System.Threading;
using AppServer;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework.Services;
using ZenlaDex.Pacs.Application;
using ZenlaDex.Pacs.Framework;
using Xunit;

namespace Client.Tests.Export
{
    [Collection("Login session")]
    public class RemoteBurnTests
    {
        [Fact]
        public void ARemoteBurnSendsTheStudyWithItsMediaParametersToTheBurningStation()
        {
            var studyOps = new StudyOpsServiceHandler(null);
            SoapServer server = ExportTestServer.StartLoggedIn(new MediaExportServiceHandler(null), studyOps);
            try
            {
                var model = new ApplicationModel(new Lazy<IAsyncEnterpriseStudyInfoService>(() => null));
                var study = new PacsStudy { GlobalStudyId = new GlobalStudyId { ClusterId = "C1", StudyRef = 7, StudyUid = "1.2.3.1" } };

                // What the export dialog's remote burn (048 BurnRemote) has the main controller do for each study.
                Assert.True(model.TransmitStudyForMediaExport(study, "CDBURNER", "CD_EXPORT^DICOM^english"));

                var wait = Stopwatch.StartNew();
                while (studyOps.Transmissions.Count == 0 && wait.Elapsed < TimeSpan.FromSeconds(20))
                    Thread.Sleep(50);
                StudyOpsServiceHandler.Transmission sent = Assert.Single(studyOps.Transmissions);
                Assert.Equal("1.2.3.1", sent.StudyUid);
                Assert.Equal("CDBURNER", sent.Destination);
                Assert.Equal("CD_EXPORT^DICOM^english", sent.MediaParameters);
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
