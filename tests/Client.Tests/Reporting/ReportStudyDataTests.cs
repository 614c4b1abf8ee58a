using System.IO;
using System.Linq;
using System.Xml.Linq;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.EmbeddedReporting.Views;
using Xunit;

namespace Client.Tests.Reporting
{
    /// <summary>
    /// What reporting keeps in and reads from the RIS of the stand-in server, as its shipped settings ask.
    /// </summary>
    [Collection("Login session")]
    public class ReportStudyDataTests
    {
        [Fact]
        public void ANewReportMakesItsAuthorTheStudysPerformingAndItsReviewerItsInvoicingPhysician()
        {
            using (var area = new ReportJobTests.ReportingArea())
            {
                area.Reviewer = "12";
                area.NewReport();
                Assert.IsType<NewTypedReportState>(area.State);
                XElement study = XDocument.Load(Path.Combine(area.Login.DataFolder, "studies.xml")).Root.Elements("Study").Single(s => (string)s.Attribute("RisStudyKey") == "104");
                Assert.Equal("11", (string)study.Attribute("PerformingPhysician"));
                Assert.Equal("12", (string)study.Attribute("InvoicingPhysician"));
            }
        }

        /// <summary>
        /// The interactive editor (the Administrator's SpeechInterActive reporting) on a SpeechMagic station where the admin's
        /// speech user CDIAZ has its profile: its set-up loads the RIS's grammars, actions, fill-in fields and navigation
        /// commands; a standard text spoken (its grammar's key) is fetched from the RIS.
        /// </summary>
        [Fact]
        public void TheInteractiveEditorLoadsItsListsAndASpokenStandardTextFromTheRis()
        {
            using (new ReportJobTests.SpeechProfile("CDIAZ"))
            using (new AudioWizardTests.SpeechMagicStation())
            using (var area = new ReportJobTests.ReportingArea(user: "admin"))
            {
                Assert.IsType<IAReportEditControl>(ControllerRegistry.Instance.TypedOrOnlineController.ReportEditControl);
                var model = EmbeddedReportingContext.Instance.EmbeddedReportingModel;
                Assert.Equal(new[] { "Insert date", "Bold" }, model.CustomComandsList.Select(a => a.Name));
                Assert.Equal(new[] { "Findings", "Impression" }, model.FillInFieldsList.Select(f => f.Name));
                // A standard text spoken (its grammar's semantic value, the standard report's key), as the editor fetches it.
                var spoken = ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.getStandardReport(1);
                Assert.Equal("No abnormality detected.", System.Text.Encoding.UTF8.GetString(spoken.Text));
            }
        }
    }
}
