/*
 * Calls HolidayMaintenanceWebService against a local HttpListener to see what the proxy sends and
 * how it maps failures. The ticket header is taken from the ITicketSource for each request. A
 * plain 404 page becomes a SoapProxyBaseException of type BadURL. Each test starts the listener on
 * a free port before calling, then waits a bounded time for the server task before stopping the
 * listener.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.User.Security.Web.Services.Proxy;
using Xunit;

namespace Client.Tests.Base
{
    public class SoapTicketHeaderTests
    {
        /// <summary>
        /// A ticket source whose value the test changes between calls; GetAuthenticationTicket
        /// returns whatever Current holds at that moment.
        /// </summary>
        private class Tickets : ITicketSource
        {
            public string Current;

            public string GetAuthenticationTicket()
            {
                return Current;
            }
        }

        [Fact]
        public void EachRequestCarriesTheTicketCurrentWhenItIsMade()
        {
            int port = FreePort.Get();

            var http = new HttpListener();
            http.Prefixes.Add("http://127.0.0.1:" + port + "/");
            http.Start();
            var headers = new List<string>();
            var server = Task.Run(() =>
            {
                // Serves exactly the two requests the test makes. Each gets a SOAP fault with
                // status 500, so each client call throws after its ZenlaDex header has been
                // recorded.
                for (int i = 0; i < 2; i++)
                {
                    HttpListenerContext context = http.GetContext();
                    headers.Add(context.Request.Headers["ZenlaDex"]);
                    byte[] fault = Encoding.UTF8.GetBytes(
                        "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><soap:Fault>" +
                        "<faultcode>soap:Server</faultcode><faultstring>no holidays</faultstring></soap:Fault></soap:Body></soap:Envelope>");
                    context.Response.StatusCode = 500;
                    context.Response.ContentType = "text/xml; charset=utf-8";
                    context.Response.OutputStream.Write(fault, 0, fault.Length);
                    context.Response.Close();
                }
            });

            var tickets = new Tickets { Current = "<Ticket>first</Ticket>" };
            var service = new HolidayMaintenanceWebService(tickets) { Url = "http://127.0.0.1:" + port + "/HolidayMaintenance.asmx" };
            Assert.ThrowsAny<System.Exception>(() => service.GetAllHolidays());
            // The ticket changes between the calls, so the second request must carry the new value
            // rather than one kept from the first call.
            tickets.Current = "<Ticket>second</Ticket>";
            Assert.ThrowsAny<System.Exception>(() => service.GetAllHolidays());
            // The bounded wait keeps a request that never arrives from hanging the test; headers
            // is compared only after this.
            server.Wait(10000);
            http.Stop();

            Assert.Equal(new[] { "<Ticket>first</Ticket>", "<Ticket>second</Ticket>" }, headers);
        }

        [Fact]
        public void APageThatIsNotFoundBecomesABadUrlError()
        {
            int port = FreePort.Get();

            var http = new HttpListener();
            http.Prefixes.Add("http://127.0.0.1:" + port + "/");
            http.Start();
            var server = Task.Run(() =>
            {
                HttpListenerContext context = http.GetContext();
                byte[] page = Encoding.ASCII.GetBytes("The resource cannot be found.");
                // A plain-text 404 rather than a SOAP envelope is the case the proxy is expected
                // to report as a bad URL.
                context.Response.StatusCode = 404;
                context.Response.ContentType = "text/plain";
                context.Response.OutputStream.Write(page, 0, page.Length);
                context.Response.Close();
            });

            var service = new HolidayMaintenanceWebService(new Tickets { Current = "<Ticket>first</Ticket>" }) { Url = "http://127.0.0.1:" + port + "/HolidayMaintenance.asmx" };
            var error = Assert.Throws<ZenlaDex.Web.Services.Proxy.SoapProxyBaseException>(() => service.GetAllHolidays());
            server.Wait(10000);
            http.Stop();

            Assert.Equal(ZenlaDex.Web.Services.Proxy.SoapProxyBaseException.ExceptionTypes.BadURL, error.ExceptionType);
        }
    }
}
