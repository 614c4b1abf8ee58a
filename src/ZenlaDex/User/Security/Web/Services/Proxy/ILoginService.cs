/*
 * Contract for licensed domain login, renewal and logout plus settable credentials; LoginService
 * implements it by forwarding each to its SOAP operation.
 */
using System.Net;
using ZenlaDex.User.Security.Data;

namespace ZenlaDex.User.Security.Web.Services.Proxy
{
	public interface ILoginService
	{
		LoginResult LoginToDomainWithLicense(string domain, LicenseInfo licenseInfo);
		LoginResult RenewWithLicense(string ticketId, string authenticationTicket, LicenseInfo licenseInfo);
		void Logout(string ticketId, string authenticationTicket, LicenseInfo licenseInfo);
		ICredentials Credentials { get; set; }
	}

}
