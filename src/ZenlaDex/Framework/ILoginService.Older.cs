/*
 * Declares a login web service client with a URL, credentials and the server's current time. Its
 * calls list domains, fetch the login message and initialization, change passwords, log in in
 * several ways, renew, log out and list available licenses. All calls except
 * GetRolesAndAffiliations and LoginToDomainWithLicenseAndRole come as a synchronous method plus a
 * Begin/End pair in the .NET asynchronous pattern. In that pattern, End takes the IAsyncResult
 * that Begin returned and yields the synchronous method's result type.
 */
using System;
using System.Net;
using ZenlaDex.User.Security.Data;
using ZenlaDex.Licensing.Data;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// Login web service interface.
	/// </summary>
	public interface ILoginService
	{
		string Url
		{ get; set; }

		ICredentials Credentials
		{ get; set; }

		DateTime CurrentTime
		{ get; }

		string[] GetDomains();

		/// <summary>
		/// Each Begin method takes its synchronous counterpart's arguments plus an AsyncCallback
		/// and a state object, which comes back as the IAsyncResult's AsyncState.
		/// </summary>
		IAsyncResult BeginGetDomains(AsyncCallback callback, object asyncState);

		string[] EndGetDomains(IAsyncResult asyncResult);

		string GetLoginMessage();

		IAsyncResult BeginGetLoginMessage(AsyncCallback callback, object asyncState);

		string EndGetLoginMessage(IAsyncResult asyncResult);

		bool ChangePassword(string domain, string currentPassword, string newPassword);

		IAsyncResult BeginChangePassword(string domain, string currentPassword, string newPassword, AsyncCallback callback, object asyncState);

		bool EndChangePassword(IAsyncResult asyncResult);

		LoginResult Login();

		IAsyncResult BeginLogin(AsyncCallback callback, object asyncState);

		LoginResult EndLogin(IAsyncResult asyncResult);

		LoginResult LoginToDomain(string domain);

		IAsyncResult BeginLoginToDomain(string domain, AsyncCallback callback, object asyncState);

		LoginResult EndLoginToDomain(IAsyncResult asyncResult);

		LoginResult LoginToDomainWithLicense(string domain, LicenseInfo licenseInfo);

		IAsyncResult BeginLoginToDomainWithLicense(string domain, LicenseInfo licenseInfo, AsyncCallback callback, object asyncState);

		LoginResult EndLoginToDomainWithLicense(IAsyncResult asyncResult);

		/// <summary>
		/// Logs in with an existing ticket id and ticket instead of a domain.
		/// </summary>
		LoginResult LoginWithExistingTicket(string ticketId, string ticket);

		IAsyncResult BeginLoginWithExistingTicket(string ticketId, string ticket, AsyncCallback callback, object asyncState);

		LoginResult EndLoginWithExistingTicket(IAsyncResult asyncResult);

		/// <summary>
		/// Renew and its variants take the ticket id and authentication ticket. Logout takes these
		/// plus the license.
		/// </summary>
		LoginResult Renew(string ticketId, string authenticationTicket);

		IAsyncResult BeginRenew(string ticketId, string authenticationTicket, AsyncCallback callback, object asyncState);

		LoginResult EndRenew(IAsyncResult asyncResult);

		LoginResult RenewWithLicense(string ticketId, string authenticationTicket, LicenseInfo licenseInfo);

		IAsyncResult BeginRenewWithLicense(string ticketId, string authenticationTicket, LicenseInfo licenseInfo, AsyncCallback callback, object asyncState);

		LoginResult EndRenewWithLicense(IAsyncResult asyncResult);

		void Logout(string ticketId, string authenticationTicket, LicenseInfo license);

		IAsyncResult BeginLogout(string ticketId, string authenticationTicket, LicenseInfo license, AsyncCallback callback, object asyncState);

		void EndLogout(IAsyncResult asyncResult);

		LoginInitialization GetInitialization();

		IAsyncResult BeginGetInitialization(AsyncCallback callback, object asyncState);

		LoginInitialization EndGetInitialization(IAsyncResult asyncResult);

		LicenseInfoData[] GetAvailableLicenses(string ticketId, string authenticationTicket);

		IAsyncResult BeginGetAvailableLicenses(string ticketId, string authenticationTicket, AsyncCallback callback, object asyncState);

		LicenseInfoData[] EndGetAvailableLicenses(IAsyncResult asyncResult);

		UserSessionMembership GetRolesAndAffiliations(string domain);

		/// <summary>
		/// Unlike the other login calls it has no Begin/End pair, and it adds a role and
		/// affiliation to the domain and license.
		/// </summary>
		LoginResult LoginToDomainWithLicenseAndRole(string domain, LicenseInfo licenseInfo, string role, string affiliation);
	}
}
