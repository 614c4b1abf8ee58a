using System.Xml.Serialization;

namespace ZenlaDex.User.Security.Data
{
	/// <summary>
	/// Outcome of a login attempt, carried in LoginResult.Status. The parts of the client name the
	/// same outcome in several ways; those names are aliases of one value, and only the first name
	/// of each value goes over the wire.
	/// </summary>
	public enum AuthenticationStatus
	{
		/// <summary>
		/// The login failed; a new LoginResult starts with this value.
		/// </summary>
		Failure = 0,

		/// <summary>
		/// The user is logged in.
		/// </summary>
		Success = 1,

		/// <summary>
		/// The credentials were accepted, but the password has to be changed before going on.
		/// </summary>
		MustChangePassword = 2,

		/// <summary>
		/// The server asks for an offline ticket before it grants the login (smart card login).
		/// </summary>
		DemandOfflineTicket = 3,
	} // AuthenticationStatus
}
