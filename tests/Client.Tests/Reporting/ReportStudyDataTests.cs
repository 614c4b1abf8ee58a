using System.IO;
using System.Linq;
using System.Xml.Linq;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using Xunit;

namespace Client.Tests.Reporting
{
    /// <summary>
    /// What reporting keeps of and reads from the RIS's studies, as the shipped RIS settings ask, on the stand-in server.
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
    }
}
