using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using ZenlaDex.Clinical.Data.Report;
using ZenlaDex.TextArea;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.Services.BackgroundService;
using ZenlaDex.TextArea.Services.Service;
using Xunit;

namespace Client.Tests.Reporting
{
    /// <summary>
    /// Background reporting: the text service host's services (069, hosted in this process: its WPF window does not
    /// run under Mono) reached through the client's service client over TCP, signing against the stand-in's RIS.
    /// </summary>
    [Collection("Login session")]
    public class BackgroundReportingTests
    {
        [Fact]
        public void AReportHandedToTheBackgroundServiceIsSignedThroughTheServiceClientAndKeptSignedByTheServer()
        {
            using (var area = new ReportJobTests.ReportingArea())
            using (new BackgroundReportingServiceHost(immediately => { }))
            {
                BackgroundReportingServiceClientController client = ControllerRegistry.Instance.BackgroundServiceClientController;
                Assert.Equal(BackgroundReportingServiceStatus.Idle, client.ServiceStatus);
                // The post-study view's "sent for background reporting" label, as it makes it for embedded reporting.
                var label = typeof(PostStudyView).GetField("lblSentForBRS", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                label.SetValue(ZenlaDex.TextArea.Views.ViewRegistry.Instance.PostStudyView, Activator.CreateInstance(label.FieldType));
                // Subscribed at the host's notifier, as the controller's start does once the host runs.
                BackgroundReportingServiceWcfClient.InitializeCallback(client);
                area.NewReport();
                area.Type("Normal kidneys. ");
                area.State.SaveReport(new SaveReportEvent(this, EventArgs.Empty));
                Pump(() => TaskData.Instance.ShownReportInfo != null);
                int reportKey = (int)TaskData.Instance.ShownReportInfo.ReportRef;

                // Signed in the background, as the view state's sign hands it over with background reporting on.
                client.ProcessByBRS(ValidationMode.Validation, null, TaskData.Instance.ShownReportInfo);
                Assert.IsType<SentForBackgroundReportingServiceState>(area.State);
                // Signed by the service; its outcome back through the host's notifier (the report no longer held as sent).
                var sent = (System.Collections.IDictionary)typeof(BackgroundReportingServiceClientController)
                    .GetProperty("CachedBRSItems", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(client);
                XElement report = null;
                Pump(() => (report = Signed(area)) != null && sent.Count == 0);

                Assert.NotNull(report);
                Assert.Empty(sent);
                Assert.Equal(reportKey, (int)report.Attribute("Key"));
                Assert.Equal("PV", (string)report.Attribute("Status"));
                Assert.Equal("", (string)report.Attribute("LockedBy"));
                Assert.Contains("Normal kidneys.", (string)report.Element("Body"));
            }
        }

        /// <summary>The server's report once signed (null before, or while the server writes its file).</summary>
        private static XElement Signed(ReportJobTests.ReportingArea area)
        {
            try
            {
                return area.Reports.SingleOrDefault(r => (string)r.Attribute("Status") == "PV");
            }
            catch (System.Xml.XmlException)
            {
                return null;
            }
        }

        private static void Pump(Func<bool> until)
        {
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!until() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }
    }
}
