using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using ZenlaDex.Clinical.Data.Report;
using ZenlaDex.TextArea;
using ZenlaDex.TextArea.EmbeddedReporting.BackgroundReporting;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.Services.BackgroundService;
using ZenlaDex.TextArea.Services.Service;
using Client.Tests.ImageArea;
using Xunit;

namespace Client.Tests.Reporting
{
    /// <summary>
    /// Background reporting: the text service host's services (hosted in this process: its WPF window does not
    /// run under Mono) reached through the client's service client over TCP, signing against the stand-in's RIS.
    /// </summary>
    [Collection("Login session")]
    public class BackgroundReportingTests
    {
        [Fact]
        public void AReportHandedToTheBackgroundServiceIsSignedThroughTheServiceClientAndKeptSignedByTheServer()
        {
            using (var area = new ReportJobTests.ReportingArea())
            using (new InProcessHost())
            {
                BackgroundReportingServiceClientController client = ControllerRegistry.Instance.BackgroundServiceClientController;
                Assert.Equal(BackgroundReportingServiceStatus.Idle, client.ServiceStatus);
                // Subscribed at the host's notifier, as the controller's start does once the host runs.
                BackgroundReportingServiceWcfClient.InitializeCallback(client);
                area.NewReport();
                area.Type("Normal kidneys. ");
                area.State.SaveReport(new SaveReportEvent(this, EventArgs.Empty));
                DisplayTests.PumpUntil(() => TaskData.Instance.ShownReportInfo != null);
                int reportKey = (int)TaskData.Instance.ShownReportInfo.ReportRef;

                // Signed in the background, as the view state's sign hands it over with background reporting on.
                client.ProcessByBRS(ValidationMode.Validation, null, TaskData.Instance.ShownReportInfo);
                Assert.IsType<SentForBackgroundReportingServiceState>(area.State);
                // Signed by the service; its outcome back through the host's notifier (the report no longer held as sent).
                var sent = (System.Collections.IDictionary)typeof(BackgroundReportingServiceClientController)
                    .GetProperty("CachedBRSItems", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(client);
                XElement report = null;
                // Where it did not come back signed, what the server holds and what the client showed say where it stopped.
                if (!DisplayTests.PumpUntil(() => (report = Signed(area)) != null && sent.Count == 0, 60000))
                    Assert.Fail("not signed: " + area.Reports.SingleOrDefault(r => (int)r.Attribute("Key") == reportKey) + "; held as sent: " + sent.Count + "; dialogs: " + string.Join(" | ", area.Dialogs));
                Assert.Equal(reportKey, (int)report.Attribute("Key"));
                Assert.Equal("PV", (string)report.Attribute("Status"));
                Assert.Equal("", (string)report.Attribute("LockedBy"));
                Assert.Contains("Normal kidneys.", (string)report.Element("Body"));
            }
        }

        [Fact]
        public void AReportTheServiceFailsToSignIsListedInTheFailedReportsDialog()
        {
            // A saved report of the study that another station has taken since.
            using (var area = new ReportJobTests.ReportingArea(reports => reports.Add(new XElement("Report", new XAttribute("Key", 7), new XAttribute("ExamKeys", "104"),
                new XAttribute("Author", 11), new XAttribute("Reviewer", 12), new XAttribute("Template", 1), new XAttribute("TemplateType", 1), new XAttribute("Status", "NL"),
                new XAttribute("LockedBy", "OTHER-STATION"), new XAttribute("LastChange", "2026-12-10T09:00:00.000"), new XElement("Body", new XAttribute("Format", "RTF"), @"{\rtf1\ansi Liver normal.}")))))
            using (new InProcessHost())
            {
                Assert.Empty(FailedReportsDialogController.GetFailedBRSItems());
                BackgroundReportingServiceWcfClient.Current.UploadAndSign(new BackgroundReportingServiceItem
                {
                    StudyUid = "1.2.826.0.1.3680043.2.1.4", StudyKey = 104, ReportKey = 7, ReportInfo = TaskData.Instance.ShownReportInfo,
                    ValidationMode = ValidationMode.Validation, Progress = BackgroundReportingProgress.ValidatingReport
                });

                List<ZenlaDex.Pacs.Framework.PacsStudy> failed = null;
                DisplayTests.PumpUntil(() => (failed = FailedReportsDialogController.GetFailedBRSItems()).Count > 0);
                var study = Assert.Single(failed);
                Assert.Equal("1.2.826.0.1.3680043.2.1.4", study.GlobalStudyId.StudyUid);
                Assert.Equal("SMITHERS^PAUL", study.Attributes["brs.patient_name"]);
                Assert.Equal("A1004", study.Attributes["brs.accession_number"]);
                Assert.Equal("NL", (string)area.Reports.Single().Attribute("Status"));

                // The dialog (as the main window's error button opens it, over the main window's work list model) shows
                // the report's patient; closed.
                ZenlaDex.Framework.MainWorkListModel.Create(new ZenlaDex.Pacs.Application.WorkListModel(ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current, new ZenlaDex.Framework.EventAggregator()));
                var dialogController = new FailedReportsDialogController { ReportList = failed };
                string shown = null;
                area.Answer = dialog =>
                {
                    var grid = ((ZenlaDex.WorkList.WorkListContentView)dialogController.WorkListContentView).Grid;
                    shown = grid.GetDataDisplay(grid.FindRowForItem(study), grid.GetColIndex("brs.patient_name"));
                    dialog.Close();
                    return dialog is FailedReportsDialog;
                };
                try
                {
                    dialogController.ShowFailedReportDialog();
                }
                finally
                {
                    ZenlaDex.Framework.MainWorkListModel.Create(null);
                }
                Assert.Equal("SMITHERS,PAUL", shown);
            }
        }

        /// <summary>
        /// The text service host's services, in this process; when they close, the client's connection to them goes
        /// too (under Mono a channel to a closed host does not fault: the next host gets a new client).
        /// </summary>
        private sealed class InProcessHost : IDisposable
        {
            private readonly BackgroundReportingServiceHost host = new BackgroundReportingServiceHost(immediately => { });

            public void Dispose()
            {
                host.Dispose();
                typeof(ZenlaDex.TextArea.Services.SingletonAskForNewOne<BackgroundReportingServiceWcfClient>)
                    .GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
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

    }
}
