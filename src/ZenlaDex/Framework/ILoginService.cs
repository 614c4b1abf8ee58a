/*
 * Declares ILoginService, a set of login, renewal, logout, password, domain and licence calls,
 * each offered as a blocking call, an asynchronous Begin/End pair, or both. LoginServiceAdapter
 * implements it on the client by inheriting the web service proxy. Every interface member is
 * implemented explicitly and forwards to the proxy member of the same name. Only ChangePassword
 * and BeginChangePassword alter their arguments, reordering the two passwords. Callers written
 * against the interface do not depend on the proxy type.
 */
using System;
using System.Net;
using ZenlaDex.User.Security.Data;
using ZenlaDex.Licensing.Data;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// Summary description for ILoginService.
	/// </summary>
	public interface ILoginService
	{
		/// <summary>
		/// Settable through the interface; in the adapter, both forward to the proxy's own Url and
		/// Credentials, so the interface and the proxy see one value.
		/// </summary>
		string Url{ get; set; }
		ICredentials Credentials{ get; set; } 
		/// <summary>
		/// Read-only; the adapter returns the proxy's CurrentTime.
		/// </summary>
		DateTime CurrentTime { get; }
		string[] GetDomains();
		/// <summary>
		/// Begin/End pairs follow the .NET asynchronous pattern: each EndX takes the IAsyncResult
		/// returned by the matching BeginX and yields what the blocking call returns.
		/// </summary>
		IAsyncResult BeginGetDomains(AsyncCallback cb, object state);
		string[] EndGetDomains(IAsyncResult asyncResult);
		string GetLoginMessage();
		IAsyncResult BeginGetLoginMessage(AsyncCallback cb, object state);
		string EndGetLoginMessage(IAsyncResult asyncResult);
		/// <summary>
		/// Interface order is Id, NewPwd, OldPwd; the adapter passes the two passwords to the proxy
		/// in the opposite order.
		/// </summary>
		bool ChangePassword(string Id, string NewPwd, string OldPwd);
		IAsyncResult BeginChangePassword(string Id, string NewPwd, string OldPwd, AsyncCallback cb, object state);
		bool EndChangePassword(IAsyncResult asyncResult);
		LoginResult Login();
		IAsyncResult BeginLogin(AsyncCallback cb, object state);
		LoginResult EndLogin(IAsyncResult asyncResult);
		LoginResult LoginToDomain(string Domain);
		IAsyncResult BeginLoginToDomain(string Domain, AsyncCallback cb, object state);
		LoginResult EndLoginToDomain(IAsyncResult asyncResult);
		/// <summary>
		/// Licensed domain login is declared only as a Begin/End pair; the blocking licensed call
		/// is LoginToDomainWithLicenseAndRole, declared further down.
		/// </summary>
		IAsyncResult BeginLoginToDomainWithLicense(string Domain, LicenseInfo license, AsyncCallback cb, object state);
		LoginResult EndLoginToDomainWithLicense(IAsyncResult asyncResult);

		LoginResult LoginWithExistingTicket(string Domain, string TicketID);
		IAsyncResult BeginLoginWithExistingTicket(string Domain, string TicketID, AsyncCallback cb, object state);
		LoginResult EndLoginWithExistingTicket(IAsyncResult asyncResult);
		LoginResult Renew(string Domain, string TicketID);
		IAsyncResult BeginRenew(string Domain, string TicketID, AsyncCallback cb, object state);
		LoginResult EndRenew(IAsyncResult asyncResult);
		/// <summary>
		/// Renewal with a licence: the blocking form (used by LoginModuleBase.Renew) and a Begin/End pair.
		/// </summary>
		LoginResult RenewWithLicense(string Domain, string TicketID, LicenseInfo License);
		IAsyncResult BeginRenewWithLicense(string Domain, string TicketID, LicenseInfo  License, AsyncCallback cb, object state);
		LoginResult EndRenewWithLicense(IAsyncResult asyncResult);
		/// <summary>
		/// Logout is declared only as a Begin/End pair, and EndLogout returns nothing.
		/// </summary>
		IAsyncResult BeginLogout(string Domain, string TicketID, LicenseInfo license, AsyncCallback cb, object state);
		void EndLogout(IAsyncResult asyncResult);
		LoginInitialization  GetInitialization();
		IAsyncResult BeginGetInitialization(AsyncCallback cb, object state);
		LoginInitialization EndGetInitialization(IAsyncResult asyncResult);
		LicenseInfoData[] GetAvailableLicenses(string sServiceName, string sFacility);
		IAsyncResult BeginGetAvailableLicenses(string sServiceName, string sFacility, AsyncCallback cb, object state);
		LicenseInfoData[] EndGetAvailableLicenses(IAsyncResult asyncResult);
		/// <summary>
		/// Both this call and the role-and-affiliation login are declared only in blocking form,
		/// with no Begin/End pair.
		/// </summary>
		UserSessionMembership GetRolesAndAffiliations(string TicketID);
		LoginResult LoginToDomainWithLicenseAndRole(string Domain, LicenseInfo license, string role, string affiliation);				
	}

	#region Client side LoginService

	/// <summary>
	/// Because every member is an explicit implementation, it is reached only through an
	/// ILoginService reference; code holding the adapter type itself calls the proxy's public
	/// members directly.
	/// </summary>
	public class LoginServiceAdapter : ZenlaDex.User.Security.Web.Services.Proxy.LoginService, ILoginService
	{
		public LoginServiceAdapter()
		{
		}

		string ILoginService.Url
		{
			get { return base.Url; }
			set { base.Url = value; }
		}

		ICredentials ILoginService.Credentials
		{
			get { return base.Credentials; }
			set { base.Credentials = value; }
		}

		DateTime ILoginService.CurrentTime
		{
			get { return base.CurrentTime; }
		}

		string[] ILoginService.GetDomains()
		{
			return base.GetDomains();
		}

		IAsyncResult ILoginService.BeginGetDomains(AsyncCallback cb, object state)
		{
			return base.BeginGetDomains(cb, state);
		}

		string[] ILoginService.EndGetDomains(IAsyncResult asyncResult)
		{
			return base.EndGetDomains(asyncResult);
		}

		string ILoginService.GetLoginMessage()
		{
			return base.GetLoginMessage();
		}

		IAsyncResult ILoginService.BeginGetLoginMessage(AsyncCallback cb, object state)
		{
			return base.BeginGetLoginMessage(cb, state);
		}

		string ILoginService.EndGetLoginMessage(IAsyncResult asyncResult)
		{
			return base.EndGetLoginMessage(asyncResult);
		}

		bool ILoginService.ChangePassword(string Id, string NewPwd, string OldPwd)
		{
			// Example: the interface call (id, "new", "old") reaches the proxy as (id, "old",
			// "new").
			return base.ChangePassword(Id, OldPwd, NewPwd);
		}

		IAsyncResult ILoginService.BeginChangePassword(string Id, string NewPwd, string OldPwd, AsyncCallback cb, object state)
		{
			// Applies the same password reordering as the blocking call, with the callback and
			// state passed on unchanged.
			return base.BeginChangePassword(Id, OldPwd, NewPwd, cb, state);
		}

		bool ILoginService.EndChangePassword(IAsyncResult asyncResult)
		{
			return base.EndChangePassword(asyncResult);
		}

		/// <summary>
		/// Takes no arguments and passes none; any identity the proxy needs is not supplied here.
		/// </summary>
		LoginResult ILoginService.Login()
		{
			return base.Login();
		}

		IAsyncResult ILoginService.BeginLogin(AsyncCallback cb, object state)
		{
			return base.BeginLogin(cb, state);
		}

		LoginResult ILoginService.EndLogin(IAsyncResult asyncResult)
		{
			return base.EndLogin(asyncResult);
		}

		LoginResult ILoginService.LoginToDomain(string Domain)
		{
			return base.LoginToDomain(Domain);
		}

		IAsyncResult ILoginService.BeginLoginToDomain(string Domain, AsyncCallback cb, object state)
		{
			return base.BeginLoginToDomain(Domain, cb, state);
		}

		LoginResult ILoginService.EndLoginToDomain(IAsyncResult asyncResult)
		{
			return base.EndLoginToDomain(asyncResult);
		}

		IAsyncResult ILoginService.BeginLoginToDomainWithLicense(string Domain, LicenseInfo license, AsyncCallback cb, object state)
		{
			return base.BeginLoginToDomainWithLicense(Domain, license, cb, state);
		}

		LoginResult ILoginService.EndLoginToDomainWithLicense(IAsyncResult asyncResult)
		{
			return base.EndLoginToDomainWithLicense(asyncResult);
		}

		LoginResult ILoginService.LoginWithExistingTicket(string Domain, string TicketID)
		{
			return base.LoginWithExistingTicket(Domain, TicketID);
		}

		IAsyncResult ILoginService.BeginLoginWithExistingTicket(string Domain, string TicketID, AsyncCallback cb, object state)
		{
			return base.BeginLoginWithExistingTicket(Domain, TicketID, cb, state);
		}

		LoginResult ILoginService.EndLoginWithExistingTicket(IAsyncResult asyncResult)
		{
			return base.EndLoginWithExistingTicket(asyncResult);
		}

		LoginResult ILoginService.Renew(string Domain, string TicketID)
		{
			return base.Renew(Domain, TicketID);
		}

		IAsyncResult ILoginService.BeginRenew(string Domain, string TicketID, AsyncCallback cb, object state)
		{
			return base.BeginRenew(Domain, TicketID, cb, state);
		}

		LoginResult ILoginService.EndRenew(IAsyncResult asyncResult)
		{
			return base.EndRenew(asyncResult);
		}

		/// <summary>
		/// Forwards all three arguments in their interface order, unlike ChangePassword.
		/// </summary>
		LoginResult ILoginService.RenewWithLicense(string Domain, string TicketID, LicenseInfo License)
		{
			return base.RenewWithLicense(Domain, TicketID, License);
		}

		IAsyncResult ILoginService.BeginRenewWithLicense(string Domain, string TicketID, LicenseInfo License, AsyncCallback cb, object state)
		{
			return base.BeginRenewWithLicense(Domain, TicketID, License, cb, state);
		}

		LoginResult ILoginService.EndRenewWithLicense(IAsyncResult asyncResult)
		{
			return base.EndRenewWithLicense(asyncResult);
		}

		IAsyncResult ILoginService.BeginLogout(string Domain, string TicketID, LicenseInfo license, AsyncCallback cb, object state)
		{
			return base.BeginLogout(Domain, TicketID, license, cb, state);
		}

		void ILoginService.EndLogout(IAsyncResult asyncResult)
		{
			// No result is returned, but the call is still made so that the asynchronous operation
			// is completed through the proxy.
			base.EndLogout(asyncResult);
		}

		LoginInitialization ILoginService.GetInitialization()
		{
			return base.GetInitialization();
		}

		IAsyncResult ILoginService.BeginGetInitialization(AsyncCallback cb, object state)
		{
			return base.BeginGetInitialization(cb, state);
		}

		LoginInitialization ILoginService.EndGetInitialization(IAsyncResult asyncResult)
		{
			return base.EndGetInitialization(asyncResult);
		}

		LicenseInfoData[] ILoginService.GetAvailableLicenses(string sServiceName, string sFacility)
		{
			return base.GetAvailableLicenses(sServiceName, sFacility);
		}

		IAsyncResult ILoginService.BeginGetAvailableLicenses(string sServiceName, string sFacility, AsyncCallback cb, object state)
		{
			return base.BeginGetAvailableLicenses(sServiceName, sFacility, cb, state);
		}

		LicenseInfoData[] ILoginService.EndGetAvailableLicenses(IAsyncResult asyncResult)
		{
			return base.EndGetAvailableLicenses(asyncResult);
		}

		UserSessionMembership ILoginService.GetRolesAndAffiliations(string TicketID)
		{
			return base.GetRolesAndAffiliations(TicketID);
		}

		/// <summary>
		/// Forwards domain, licence, role and affiliation to the proxy in their interface order.
		/// </summary>
		LoginResult ILoginService.LoginToDomainWithLicenseAndRole(string Domain, LicenseInfo license, string role, string affiliation)
		{
			return base.LoginToDomainWithLicenseAndRole(Domain, license, role, affiliation);
		}
	}

	#endregion Client side Login service


}
