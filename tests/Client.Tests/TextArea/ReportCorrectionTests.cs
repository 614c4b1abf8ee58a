using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Client.Tests.Reporting;
using ZenlaDex.Framework;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using Xunit;

namespace Client.Tests.TextArea
{
    /// <summary>
    /// A correction by its author: the radiologist's validated report on MR KNEE (A1003, shipped), sent back to him by
    /// another physician with a remark, read, corrected and validated again.
    /// </summary>
    [Collection("Login session")]
    public class ReportCorrectionTests
    {
        [Fact]
        public void TheRadiologistReadsTheRemarkOnHisReportSentBackUnvalidatesItCorrectsItAndValidatesItAgain()
        {
            using (var area = new ReportJobTests.ReportingArea(accession: "A1003"))
            {
                Assert.IsType<ViewValidatedReportState>(area.State);
                // The remark window (its Remark button) shows the remark of the physician who sent it back.
                area.State.ToggleReportRemark(new ToggleReportRemarkEvent(this, EventArgs.Empty));
                Form remarks = Application.OpenForms.Cast<Form>().Single(f => f.GetType().Name == "ReportRemarkView");
                var remark = (TextBox)remarks.GetType().GetField("remarkBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(remarks);
                Assert.Contains("Please give the size of the tear.", remark.Text);
                area.State.ToggleReportRemark(new ToggleReportRemarkEvent(this, EventArgs.Empty));

                // Invalidate, its question answered yes: kept unvalidated (IL), its edit button edits the report itself.
                area.Answer = dialog =>
                {
                    if (!dialog.Controls.Find("messageRichTextBox", true).Any(c => c.Text == "LR_UNVALIDATE_CHECK")) return false;
                    new[] { "cmdButton1", "cmdButton2", "cmdButton3" }.SelectMany(n => dialog.Controls.Find(n, true)).Cast<Button>()
                        .Single(b => Equals(b.Tag, GenericDialog.GenericDialogResult.Yes)).PerformClick();
                    return true;
                };
                area.State.UnvalidateReport(new UnvalidateReport(this, EventArgs.Empty));
                Assert.Equal("IL", (string)area.Reports.Single().Attribute("Status"));
                area.ShowRefreshedReport();
                area.NewReport();
                Assert.IsType<EditReportOnTypedOnlyStationState>(area.State);
                area.Type(" Tear 12 mm.");
                area.State.ValidateFully(new FullValidationEvent(this, EventArgs.Empty));

                Assert.IsType<ViewValidatedReportState>(area.State);
                XElement report = area.Reports.Single();
                Assert.Equal(new[] { "VL", "", "11" }, new[] { "Status", "LockedBy", "Author" }.Select(a => (string)report.Attribute(a)));
                Assert.Contains("Tear 12 mm.", (string)report.Element("Body"));
            }
        }
    }
}
