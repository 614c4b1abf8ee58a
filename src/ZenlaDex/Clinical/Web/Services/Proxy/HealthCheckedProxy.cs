/*
 * SOAP proxy for a health-check service that returns a HealthCheckReport, either by a blocking
 * call or by a Begin/End pair. It passes its ITicketSource to the base class and serves as the
 * base for other service proxies.
 */
using System;
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Protocols;
using ZenlaDex.User.Security.Web.Services.Proxy;

namespace ZenlaDex.Clinical.Web.Services.Proxy
{
    [WebServiceBindingAttribute(Name = "HealthCheckWebServiceSoap", Namespace = "http://services.example/hc")]
    public class HealthCheckedProxy : QuatenexAuthenticationSoapProxyBase
    {
        public HealthCheckedProxy(ITicketSource ticketSource) : base(ticketSource) {}
        /// <summary>
        /// Without an argument, a new CurrentTicketSource is used.
        /// </summary>
        public HealthCheckedProxy() : this(new CurrentTicketSource()) {}

        [SoapDocumentMethodAttribute("http://services.example/hc/GetStatus", RequestNamespace = "http://services.example/hc", ResponseNamespace = "http://services.example/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public HealthCheckReport GetStatus()
        {
            // No exceptions are caught, so faults reach the caller. Element 0 of the result array
            // is the return value.
            return (HealthCheckReport)this.Invoke("GetStatus", new object[0])[0];
        }

        public System.IAsyncResult BeginGetStatus(System.AsyncCallback callback, object asyncState)
        {
            return BeginInvoke("GetStatus", new object[0], callback, asyncState);
        }

        public HealthCheckReport EndGetStatus(System.IAsyncResult asyncResult)
        {
            return (HealthCheckReport)EndInvoke(asyncResult)[0];
        }
    }
}
