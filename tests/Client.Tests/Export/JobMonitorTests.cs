using System;
using System.Threading;
using AppServer;
using Xunit;

namespace Client.Tests.Export
{
    [Collection("Login session")]
    public class JobMonitorTests
    {
        [Fact]
        public void TheJobMonitorCountsTheServersRunningAndFailedJobs()
        {
            SoapServer server = ExportTestServer.StartLoggedIn(new MediaExportServiceHandler(null));
            try
            {
                var model = new ZenlaDex.ImpaxClientJobMonitor.JobMonitorModel();
                int happy = -2, sad = -2;
                var both = new ManualResetEvent(false);
                model.updateHappyCounts += n => happy = n;
                model.updateSadCounts += n => { sad = n; both.Set(); };
                model.Initialize();

                model.GetCurrentCounts();

                Assert.True(both.WaitOne(TimeSpan.FromSeconds(20)));
                // data/jobs.xml: a job in progress and a done one; one in error.
                Assert.Equal(2, happy);
                Assert.Equal(1, sad);
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
