using ZenlaDex.Security.Principal;

namespace ZenlaDex.User.Security.Web.Services.Proxy
{
	public class CurrentTicketSource : ITicketSource
	{
		public string GetAuthenticationTicket()
		{
			IQuatenexPrincipal pal = System.Threading.Thread.CurrentPrincipal as IQuatenexPrincipal;
			if (pal != null)
			{
				IQuatenexIdentity identity = pal.Identity;
				if (identity != null && identity.AuthenticationTicket != null)
				{
					return identity.AuthenticationTicket.ToXml();
				}
			}

			// Null when the thread principal is not an IQuatenexPrincipal, has no identity, or its
			// identity carries no ticket.
			return null;
		}
	}
}
