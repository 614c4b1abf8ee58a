using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Client.Tests.Reporting;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using Xunit;

namespace Client.Tests.TextArea
{
    /// <summary>
    /// The report remark of embedded reporting (its Remark button and remark window) on the radiologist's report saved
    /// before (CT HEAD, shipped) or the stand-in's report 7 of exam 104, kept by the server's RIS sign-off service.
    /// </summary>
    [Collection("Login session")]
    public class ReportRemarkTests
    {
        private static Action<XElement> Report(string status, int author = 12)
        {
            return reports => reports.Add(new XElement("Report", new XAttribute("Key", 7), new XAttribute("ExamKeys", "104"),
                new XAttribute("Author", author), new XAttribute("Reviewer", 11), new XAttribute("Template", 1), new XAttribute("TemplateType", 1), new XAttribute("Status", status),
                new XAttribute("LockedBy", ""), new XAttribute("LastChange", "2026-12-10T09:00:00.000"), new XElement("Body", new XAttribute("Format", "RTF"), @"{\rtf1\ansi Liver normal.}")));
        }

        /// <summary>The remark window (a form of its own, kept by the remark controller).</summary>
        private static Form RemarkWindow
        {
            get { return Application.OpenForms.Cast<Form>().Single(f => f.GetType().Name == "ReportRemarkView"); }
        }

        private static T Part<T>(Form window, string name)
        {
            return (T)window.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
        }

        [Fact]
        public void ARemarkAddedToTheShownReportIsKeptByTheServer()
        {
            using (var area = new ReportJobTests.ReportingArea(accession: "A1001"))
            {
                Form window = null;
                try
                {
                    area.State.ToggleReportRemark(new ToggleReportRemarkEvent(this, EventArgs.Empty));
                    window = RemarkWindow;
                    Part<TextBox>(window, "newRemarkBox").Text = "Compare with last CT.";
                    Part<Button>(window, "addButton").PerformClick();

                    Assert.Contains("Compare with last CT.", (string)area.Reports.Single().Attribute("Comment"));
                }
                finally
                {
                    window?.Dispose();
                }
            }
        }
    
        [Fact]
        public void AResidentsSignedReportSentBackForCorrectionAsksForARemarkThatTheServerKeepsAndTheResidentCorrectsAndSigns()
        {
            // Report 7 of the resident (13), partly validated, sent back by the radiologist with a remark.
            XElement sentBack;
            using (var area = new ReportJobTests.ReportingArea(Report("PV", 13)))
            {
                Form remarks = null;
                area.Answer = window =>
                {
                    if (window.GetType().Name != "ReportRemarkView") return false;
                    remarks = window;
                    Part<TextBox>(window, "newRemarkBox").Text = "Please add the liver size.";
                    Part<Button>(window, "addButton").PerformClick();
                    Part<Button>(window, "closeButton").PerformClick();
                    return true;
                };
                try
                {
                    area.State.SendBackReport(new SendBackReportEvent(this, EventArgs.Empty));

                    XElement report = area.Reports.Single();
                    Assert.Contains("Please add the liver size.", (string)report.Attribute("Comment"));
                    // Its signature taken off: kept as invalidated (IL).
                    Assert.Equal("IL", (string)report.Attribute("Status"));
                    // The main window takes input again.
                    Assert.True(ZenlaDex.TextArea.Views.ViewRegistry.Instance.ApplicationForm.Enabled);
                    sentBack = report;
                }
                finally
                {
                    remarks?.Dispose();
                }
            }
            // The resident, at the study again, edits the report sent back, corrects it and signs it to the radiologist.
            using (var area = new ReportJobTests.ReportingArea(reports => reports.Add(sentBack), user: "resident"))
            {
                area.NewReport();
                Assert.IsType<EditReportOnTypedOnlyStationState>(area.State);
                area.Type("Liver 14 cm. ");
                area.State.SignReport(new SignReportEvent(this, EventArgs.Empty));

                Assert.IsType<ViewReportState>(area.State);
                XElement report = area.Reports.Single();
                Assert.Equal(new[] { "PV", "", "13", "11" }, new[] { "Status", "LockedBy", "Author", "Reviewer" }.Select(a => (string)report.Attribute(a)));
                Assert.Contains("Liver 14 cm.", (string)report.Element("Body"));
            }
        }
    }
}
