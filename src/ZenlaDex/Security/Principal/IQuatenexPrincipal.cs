using System.Security.Principal;

namespace ZenlaDex.Security.Principal
{
	/// <summary>
	/// A thread principal that carries a Quatenex identity; proxies read the authentication
	/// ticket from it.
	/// </summary>
	public interface IQuatenexPrincipal : IPrincipal
	{
		/// <summary>
		/// The identity of the principal, with its distinguished name and ticket.
		/// </summary>
		new IQuatenexIdentity Identity { get; }
	}
}
