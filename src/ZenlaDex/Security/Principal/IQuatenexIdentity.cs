using System.Collections.Generic;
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

		/// <summary>
		/// Account name and domain of the user, and the host and address the user works from.
		/// </summary>
		string UserAccount { get; }
		string Domain { get; }
		string UserHostName { get; }
		string UserHostAddress { get; }

		/// <summary>
		/// Extended attributes of the user, keyed by upper-case name.
		/// </summary>
		IDictionary<string, object> Extended { get; }
	}
}
