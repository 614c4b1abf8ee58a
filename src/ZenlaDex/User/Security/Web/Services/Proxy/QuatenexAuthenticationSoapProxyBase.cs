using System;
using System.Net;
using System.Web.Services;

namespace ZenlaDex.User.Security.Web.Services.Proxy
{
	[WebServiceBindingAttribute(Name = "QuatenexAuthenticationSoapProxyBase", Namespace = "http://www.quatenex.com/hc")]
	public class QuatenexAuthenticationSoapProxyBase : ZenlaDex.Web.Services.Proxy.SoapProxyBase
	{
		private ITicketSource ticketSource;

		public QuatenexAuthenticationSoapProxyBase(ITicketSource ticketSource)
		{
			this.ticketSource = ticketSource;
		}

		protected override WebRequest GetWebRequest(Uri uri)
		{
			// The ticket is read on every request rather than at construction, so each call
			// carries the ticket current when its request is built.
			string ticket = ticketSource.GetAuthenticationTicket();

			WebRequest request = base.GetWebRequest(uri);
			// The header is named ZenlaDex, and its value is the ticket text from the source,
			// which may be null.
			request.Headers["ZenlaDex"] = ticket;
			return request;
		}
	}
}
