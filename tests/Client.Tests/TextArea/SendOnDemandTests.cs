using System;
using System.Linq;
using System.Xml.Linq;
using Client.Tests.ListArea;
using ZenlaDex.TextArea;
using Xunit;

namespace Client.Tests.TextArea
{
    [Collection("Login session")]
    public class SendOnDemandTests
    {
        /// <summary>
        /// The post-study view's send on demand (its dialog opens from embedded reporting's print): the report sent to
        /// an address through the text area's model reaches the RIS distribution service, which keeps the request.
        /// </summary>
        [Fact]
        public void AReportSentOnDemandIsKeptByTheRisDistributionService()
        {
            using (var login = new GrantedLogin())
            {
                new PostStudyModel("doctor").SendOnDemand("1.2.826.0.1.3680043.2.1.1.7.1", "FAX", "+1 555 0100");

                XElement sent = null;
                for (DateTime end = DateTime.Now.AddSeconds(15); sent == null && DateTime.Now < end; System.Threading.Thread.Sleep(50))
                    sent = login.Stored("distributions")?.Root.Elements("Distribution").SingleOrDefault();
                Assert.NotNull(sent);
                Assert.Equal(new[] { "1.2.826.0.1.3680043.2.1.1.7.1", "FAX", "+1 555 0100" },
                    new[] { "ReportUID", "Carrier", "Destination" }.Select(a => (string)sent.Attribute(a)));
            }
        }
    }
}
