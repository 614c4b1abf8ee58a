using ZenlaDex.User.Security.Web.Services.Proxy;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// Holds the login session and checks authorizations.
	/// </summary>
	public interface ILoginSessionStore
	{
		/// <summary>
		/// Checks a function without a study.
		/// </summary>
		bool IsAuthorized(string function);

		/// <summary>
		/// The two overloads check a study given either as an ID or as a study object.
		/// </summary>
		bool IsAuthorizedForStudy(string function, GlobalStudyId gsid);

		bool IsAuthorizedForStudy(string function, PacsStudy study);

		/// <summary>
		/// The default session's ticket source.
		/// </summary>
		ITicketSource DefaultSession
		{ get; }
	}
}
