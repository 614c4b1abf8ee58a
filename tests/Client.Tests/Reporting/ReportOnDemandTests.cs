using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using ZenlaDex.TextArea;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using Client.Tests.ImageArea;
using Xunit;

namespace Client.Tests.Reporting
{
    [Collection("Login session")]
    public class ReportOnDemandTests
    {
        /// <summary>
        /// The radiologist's report on CT HEAD (A1001) printed from the report view (the shipped RIS has QBRIDGE.INSTALLED):
        /// LR_REPORT_ON_DEMAND lists the distribution service's carriers; Fax chosen, its number typed, OK: the service
        /// keeps the request for the report.
        /// </summary>
        [Fact]
        public void AReportPrintedOnDemandToAFaxIsKeptByTheDistributionService()
        {
            using (var area = new ReportJobTests.ReportingArea(accession: "A1001"))
            {
                string[] listed = null;
                area.Answer = dialog =>
                {
                    if (!(dialog is SendOnDemand))
                        return false;
                    if (listed != null)
                        return true;
                    var carriers = (ComboBox)dialog.Controls.Find("cmbCarriers", true).Single();
                    listed = carriers.Items.Cast<object>().Select(carriers.GetItemText).ToArray();
                    carriers.SelectedIndex = Array.IndexOf(listed, "Fax");
                    dialog.Controls.Find("txtAddress", true).Single().Text = "+1 555 0199";
                    var ok = (Button)dialog.Controls.Find("okButton", true).Single();
                    // (OK stays disabled without a carrier: then the dialog is closed.)
                    dialog.BeginInvoke(new Action(ok.Enabled ? (Action)ok.PerformClick : dialog.Close));
                    return true;
                };
                Assert.IsType<ViewReportState>(area.State);
                area.State.PrintReport(new PrintReportEvent(this, EventArgs.Empty));

                Assert.Equal(new[] { "Printer", "Fax", "E-mail" }, listed);
                XElement sent = null;
                DisplayTests.PumpUntil(() => (sent = area.Login.Stored("distributions")?.Root.Elements("Distribution").SingleOrDefault()) != null);
                Assert.Equal(new[] { (string)area.Reports.Single().Attribute("Key"), "FAX", "+1 555 0199" },
                    new[] { "ReportUID", "Carrier", "Destination" }.Select(a => (string)sent.Attribute(a)));
            }
        }
    }
}
