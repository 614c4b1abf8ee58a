using System.Security.Principal;
using ZenlaDex.Security.TicketMgt;

namespace ZenlaDex.Security.Principal
{
	/// <summary>
	/// An identity authenticated by the login server.
	/// </summary>
	public interface IQuatenexIdentity : IIdentity
	{
		/// <summary>
		/// Distinguished name of the user.
		/// </summary>
		string Dn { get; }

		/// <summary>
		/// The ticket issued at login, or null when there is none.
		/// </summary>
		ITicket AuthenticationTicket { get; }
	}
}
