/*
 * Supplies the authentication ticket text, or null, for outgoing requests.
 */
namespace ZenlaDex.User.Security.Web.Services.Proxy
{
	public interface ITicketSource
	{
		string GetAuthenticationTicket();
	}
}
