using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Client.Tests.ImageArea;
using Client.Tests.Reporting;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using Xunit;

namespace Client.Tests.TextArea
{
    /// <summary>
    /// The report remark of embedded reporting (its Remark button and remark window) on the radiologist's report saved
    /// before (CT HEAD, shipped), and on the resident's report signed to the radiologist (CT CHEST, shipped) sent back from
    /// the radiologist's Reports to sign off list, kept by the server's RIS sign-off service.
    /// </summary>
    [Collection("Login session")]
    public class ReportRemarkTests
    {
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
            // The resident's report (13) of CT CHEST, partly validated, signed to the radiologist: opened from the radiologist's
            // Reports to sign off list and sent back with a remark.
            XElement sentBack;
            using (var area = new ReportJobTests.ReportingArea(accession: "A1005", list: 103))
            {
                Form remarks = null;
                area.Answer = window =>
                {
                    if (window.GetType().Name != "ReportRemarkView") return false;
                    remarks = window;
                    Part<TextBox>(window, "newRemarkBox").Text = "Please measure the nodule.";
                    Part<Button>(window, "addButton").PerformClick();
                    Part<Button>(window, "closeButton").PerformClick();
                    return true;
                };
                try
                {
                    Assert.IsType<ZenlaDex.Ris.Framework.Report>(ZenlaDex.TextArea.TaskData.Instance.WorkListItem);
                    var view = ZenlaDex.TextArea.Views.ViewRegistry.Instance.EmbeddedReportingView;
                    Assert.True(view.SendBackButtonVisible && view.SendBackButtonEnabled);
                    var sendBack = (Button)typeof(ZenlaDex.TextArea.EmbeddedReporting.EmbeddedReportingView).GetField("sendBackButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
                    ReportJobTests.ReportingArea.ChooseTabOf(sendBack);
                    sendBack.PerformClick();

                    XElement report = area.Reports.Single();
                    Assert.Contains("Please measure the nodule.", (string)report.Attribute("Comment"));
                    // Its signature taken off: kept as invalidated (IL).
                    Assert.Equal("IL", (string)report.Attribute("Status"));
                    // The main window takes input again.
                    Assert.True(ZenlaDex.TextArea.Views.ViewRegistry.Instance.ApplicationForm.Enabled);
                    sentBack = report;

                    // CT HEAD opened next: its report pane maximised (as without a send back). Folded by its header, its report
                    // edited, maximised again: the standard text tree has its height beside the report.
                    area.OpenText("A1001");
                    var controllers = ZenlaDex.TextArea.EmbeddedReporting.Controllers.ControllerRegistry.Instance;
                    DisplayTests.PumpUntil(() => area.State is ViewReportState && controllers.TypedOrOnlineController.ReportEditControl.ActiveDocument?.Content.Text.Contains("No intracranial abnormality.") == true);
                    var standardTexts = controllers.StandardTextController.StandardTextControl;
                    Control pane = standardTexts;
                    while (!(pane is Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPander)) pane = pane.Parent;
                    var reportPane = (Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPander)pane;
                    Assert.True(reportPane.IsMaximised);
                    reportPane.Minimize();
                    area.NewReport();
                    reportPane.Maximize();
                    Assert.InRange(standardTexts.Height, 100, int.MaxValue);
                }
                finally
                {
                    remarks?.Dispose();
                }
            }
            // The resident, at the study again (kept at the server as the radiologist sent it back), edits the report,
            // corrects it and signs it to the radiologist.
            using (var area = new ReportJobTests.ReportingArea(reports => reports.Elements("Report").Single(r => (string)r.Attribute("Key") == (string)sentBack.Attribute("Key")).ReplaceWith(sentBack),
                user: "resident", accession: "A1005", list: 101))
            {
                area.NewReport();
                Assert.IsType<EditReportOnTypedOnlyStationState>(area.State);
                area.Type("Nodule 6 mm. ");
                area.State.SignReport(new SignReportEvent(this, EventArgs.Empty));

                Assert.IsType<ViewReportState>(area.State);
                XElement report = area.Reports.Single();
                Assert.Equal(new[] { "PV", "", "13", "11" }, new[] { "Status", "LockedBy", "Author", "Reviewer" }.Select(a => (string)report.Attribute(a)));
                Assert.Contains("Nodule 6 mm.", (string)report.Element("Body"));
            }
        }
    }
}
