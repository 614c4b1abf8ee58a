/*
 * Client-side SOAP proxies for a login service and a role-selection service. Each web method packs
 * its arguments into an object array in parameter order and hands it, with the operation name, to
 * the inherited Invoke. It then casts the first element of the returned array to the declared
 * result type. Every Begin method starts the same operation without blocking, and its End partner,
 * given that IAsyncResult, returns the same typed value. LoginServiceBase stamps the local UTC
 * time of each response that passes through GetWebResponse(WebRequest), and LoginService inherits
 * that. RoleSelectionService derives straight from SoapProxyBase, so it gets neither the timestamp
 * nor the constructor setting.
 */
using System;
using ZenlaDex.User.Security.Data;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Web.Services;
using System.Web.Services.Protocols;
using ZenlaDex.Licensing.Data;

namespace ZenlaDex.User.Security.Web.Services.Proxy
{
	/// <summary>
	/// Abstract, so it is used only through subclasses such as LoginService; it adds a response
	/// timestamp and a constructor default on top of SoapProxyBase.
	/// </summary>
	[WebServiceBinding(Name = "LoginServiceBase", Namespace = "http://www.quatenex.com/hc")]
	public abstract class LoginServiceBase : ZenlaDex.Web.Services.Proxy.SoapProxyBase
	{
		/// <summary>
		/// Gets the local UTC time at which the last response was received.
		/// </summary>
		/// <value>The response time.</value>
		public DateTime CurrentTime { get { return currentTime; } }

		/// <summary>
		/// Written only by GetWebResponse. It holds default(DateTime), that is DateTime.MinValue,
		/// until the first response on this instance arrives, and each later response overwrites
		/// it.
		/// </summary>
		private DateTime currentTime;

		/// <summary>
		/// Gets the response that was received from the Web server for a particular web request.
		/// </summary>
		/// <param name="request">The SoapWebRequest object used to request the associated Web resource.</param>
		/// <returns>A WebResponse object.</returns>
		protected override WebResponse GetWebResponse(WebRequest request)
		{
			// The base call runs first so the stamp is taken after a response is in hand; if the
			// base call throws, currentTime keeps its previous value.
			WebResponse response = base.GetWebResponse(request);
			// Read from the local clock in UTC, not from anything carried in the response. Only
			// this overload is overridden here, so CurrentTime follows the responses that pass
			// through it.
			currentTime = DateTime.UtcNow;
			return response;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LoginServiceBase"/> class.
		/// </summary>
		protected LoginServiceBase()
		{
			// Runs before any derived constructor body, so every LoginService instance starts with
			// this property false unless later code changes it.
			LogParametersOnException = false;
		}

	}

	/// <summary>
	/// Proxy for the single SelectRole operation. DebuggerStepThrough makes the debugger step over
	/// its members. It does not inherit LoginServiceBase, so it has no CurrentTime and its
	/// LogParametersOnException is left at whatever SoapProxyBase sets.
	/// </summary>
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Web.Services.WebServiceBindingAttribute(Name="RoleSelectionServiceSoap", Namespace="http://www.quatenex.com/hc")]
	public class RoleSelectionService : ZenlaDex.Web.Services.Proxy.SoapProxyBase {
		
		/// <summary>
		/// Document/literal wrapped: the three arguments travel as child elements of a SelectRole
		/// wrapper element in this namespace, and the reply element is named LoginResult, as the
		/// return attribute below says.
		/// </summary>
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/SelectRole", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("LoginResult")]
		public LoginResult SelectRole(string ticketId, string authenticationTicket, string roleId) {
			// The values are listed in the same order as the method's parameters: ticket id,
			// ticket text, then role id.
			object[] results = this.Invoke("SelectRole", new object[] {
						ticketId,
						authenticationTicket,
						roleId});
			// A null first element gives a null LoginResult; an element of any other type throws
			// InvalidCastException.
			return ((LoginResult)(results[0]));
		}
		
		public System.IAsyncResult BeginSelectRole(string ticketId, string authenticationTicket, string roleId, System.AsyncCallback callback, object asyncState) {
			// Starts the same call without blocking; callback and asyncState are passed through
			// untouched, and the returned IAsyncResult must later be handed to EndSelectRole.
			return this.BeginInvoke("SelectRole", new object[] {
						ticketId,
						authenticationTicket,
						roleId}, callback, asyncState);
		}
		
		public LoginResult EndSelectRole(System.IAsyncResult asyncResult) {
			// Waits for the call begun by BeginSelectRole and reads the first result element
			// exactly as the synchronous form does.
			object[] results = this.EndInvoke(asyncResult);
			return ((LoginResult)(results[0]));
		}
	}

	/// <summary>
	/// Inherits the response timestamp from LoginServiceBase. It meets ILoginService through its
	/// public LoginToDomainWithLicense, RenewWithLicense and Logout methods plus an explicit
	/// Credentials property.
	/// </summary>
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[WebServiceBindingAttribute(Name="LoginServiceSoap", Namespace="http://www.quatenex.com/hc")]
	public class LoginService : LoginServiceBase, ILoginService
	{
		/// <summary>
		/// The return attribute names each returned item Domain, so the string array is read from
		/// repeated Domain elements.
		/// </summary>
		[SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetDomains", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("Domain")]
		public string[] GetDomains() {
			// An empty argument array, because this operation has no parameters.
			object[] results = this.Invoke("GetDomains", new object[0]);
			// A null first element gives a null array, not an empty one, so callers iterating the
			// result must allow for null.
			return ((string[])(results[0]));
		}
		
		public System.IAsyncResult BeginGetDomains(System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("GetDomains", new object[0], callback, asyncState);
		}
		
		public string[] EndGetDomains(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((string[])(results[0]));
		}
		
		/// <summary>
		/// This operation has no return attribute, so its reply element keeps the serializer's
		/// default name rather than a chosen one.
		/// </summary>
		[SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetLoginMessage", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public string GetLoginMessage() {
			object[] results = this.Invoke("GetLoginMessage", new object[0]);
			return ((string)(results[0]));
		}
		
		public System.IAsyncResult BeginGetLoginMessage(System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("GetLoginMessage", new object[0], callback, asyncState);
		}
		
		public string EndGetLoginMessage(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((string)(results[0]));
		}
		
		/// <summary>
		/// The arguments are sent in this order: domain, currentPassword, newPassword; swapping the
		/// two password values changes their meaning on the server.
		/// </summary>
		[SoapDocumentMethodAttribute("http://www.quatenex.com/hc/ChangePassword", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public bool ChangePassword(string domain, string currentPassword, string newPassword) {
			object[] results = this.Invoke("ChangePassword", new object[] {
						domain,
						currentPassword,
						newPassword});
			// This is an unboxing conversion: a null first element throws NullReferenceException
			// rather than yielding false, and a non-bool element throws InvalidCastException.
			return ((bool)(results[0]));
		}
		
		public System.IAsyncResult BeginChangePassword(string domain, string currentPassword, string newPassword, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("ChangePassword", new object[] {
						domain,
						currentPassword,
						newPassword}, callback, asyncState);
		}
		
		public bool EndChangePassword(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			// Same unboxing rule as ChangePassword: null or a non-bool value throws instead of
			// returning false.
			return ((bool)(results[0]));
		}
		
		/// <summary>
		/// Takes no arguments, so the request body carries only the empty Login wrapper; unlike the
		/// other login calls, its reply element keeps the default name.
		/// </summary>
		[SoapDocumentMethodAttribute("http://www.quatenex.com/hc/Login", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public LoginResult Login() {
			object[] results = this.Invoke("Login", new object[0]);
			return ((LoginResult)(results[0]));
		}
		
		public System.IAsyncResult BeginLogin(System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("Login", new object[0], callback, asyncState);
		}
		
		public LoginResult EndLogin(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((LoginResult)(results[0]));
		}
		
		[SoapDocumentMethodAttribute("http://www.quatenex.com/hc/LoginToDomain", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("LoginResult")]
		public LoginResult LoginToDomain(string domain) {
			// The domain string is the only argument; the license and role variants below add
			// arguments after it in the same position.
			object[] results = this.Invoke("LoginToDomain", new object[] {
						domain});
			return ((LoginResult)(results[0]));
		}
		
		public System.IAsyncResult BeginLoginToDomain(string domain, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("LoginToDomain", new object[] {
						domain}, callback, asyncState);
		}
		
		public LoginResult EndLoginToDomain(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((LoginResult)(results[0]));
		}
		
		/// <summary>
		/// One of the three ILoginService members; the interface reaches this public method by its
		/// signature, so renaming it or changing its parameters breaks the interface.
		/// </summary>
		[SoapDocumentMethodAttribute("http://www.quatenex.com/hc/LoginToDomainWithLicense", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("LoginResult")]
		public LoginResult LoginToDomainWithLicense(string domain, LicenseInfo licenseInfo) {
			// licenseInfo is serialized as an element of the request, after domain.
			object[] results = this.Invoke("LoginToDomainWithLicense", new object[] {
						domain,
						licenseInfo});
			return ((LoginResult)(results[0]));
		}
		
		public System.IAsyncResult BeginLoginToDomainWithLicense(string domain, LicenseInfo licenseInfo, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("LoginToDomainWithLicense", new object[] {
						domain,
						licenseInfo}, callback, asyncState);
		}
		
		public LoginResult EndLoginToDomainWithLicense(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((LoginResult)(results[0]));
		}
		
		/// <summary>
		/// Extends LoginToDomainWithLicense with role and affiliation strings, sent after the
		/// license in that order.
		/// </summary>
		[SoapDocumentMethodAttribute("http://www.quatenex.com/hc/LoginToDomainWithLicenseAndRole", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("LoginResult")]
		public LoginResult LoginToDomainWithLicenseAndRole(string domain, LicenseInfo licenseInfo, string role, string affiliation) {
			object[] results = this.Invoke("LoginToDomainWithLicenseAndRole", new object[] {
						domain,
						licenseInfo,
						role,
						affiliation});
			return ((LoginResult)(results[0]));
		}
		
		public System.IAsyncResult BeginLoginToDomainWithLicenseAndRole(string domain, LicenseInfo licenseInfo, string role, string affiliation, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("LoginToDomainWithLicenseAndRole", new object[] {
						domain,
						licenseInfo,
						role,
						affiliation}, callback, asyncState);
		}
		
		public LoginResult EndLoginToDomainWithLicenseAndRole(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((LoginResult)(results[0]));
		}
		
		/// <summary>
		/// Returns a single UserSessionMembership, read from the element named by the return
		/// attribute, for the given domain.
		/// </summary>
		[SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetRolesAndAffiliations", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("UserSessionMembership")]
		public UserSessionMembership GetRolesAndAffiliations(string domain) {
			object[] results = this.Invoke("GetRolesAndAffiliations", new object[] {
						domain});
			return ((UserSessionMembership)(results[0]));
		}
		
		public System.IAsyncResult BeginGetRolesAndAffiliations(string domain, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("GetRolesAndAffiliations", new object[] {
						domain}, callback, asyncState);
		}
		
		public UserSessionMembership EndGetRolesAndAffiliations(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((UserSessionMembership)(results[0]));
		}
		
		/// <summary>
		/// In the wrapped style, parameter names become element names in the request, so renaming
		/// ticketId or ticket here changes what is sent.
		/// </summary>
		[SoapDocumentMethodAttribute("http://www.quatenex.com/hc/LoginWithExistingTicket", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("LoginResult")]
		public LoginResult LoginWithExistingTicket(string ticketId, string ticket) {
			object[] results = this.Invoke("LoginWithExistingTicket", new object[] {
						ticketId,
						ticket});
			return ((LoginResult)(results[0]));
		}
		
		public System.IAsyncResult BeginLoginWithExistingTicket(string ticketId, string ticket, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("LoginWithExistingTicket", new object[] {
						ticketId,
						ticket}, callback, asyncState);
		}
		
		public LoginResult EndLoginWithExistingTicket(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((LoginResult)(results[0]));
		}
		
		/// <summary>
		/// Sends the ticket id and ticket text together; the reply is read as a LoginResult like
		/// the login calls.
		/// </summary>
		[SoapDocumentMethodAttribute("http://www.quatenex.com/hc/Renew", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("LoginResult")]
		public LoginResult Renew(string ticketId, string authenticationTicket) {
			object[] results = this.Invoke("Renew", new object[] {
						ticketId,
						authenticationTicket});
			return ((LoginResult)(results[0]));
		}
		
		public System.IAsyncResult BeginRenew(string ticketId, string authenticationTicket, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("Renew", new object[] {
						ticketId,
						authenticationTicket}, callback, asyncState);
		}
		
		public LoginResult EndRenew(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((LoginResult)(results[0]));
		}
		
		/// <summary>
		/// The ILoginService renewal member: like Renew, but with licenseInfo appended as the third
		/// argument.
		/// </summary>
		[SoapDocumentMethodAttribute("http://www.quatenex.com/hc/RenewWithLicense", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("LoginResult")]
		public LoginResult RenewWithLicense(string ticketId, string authenticationTicket, LicenseInfo licenseInfo) {
			object[] results = this.Invoke("RenewWithLicense", new object[] {
						ticketId,
						authenticationTicket,
						licenseInfo});
			return ((LoginResult)(results[0]));
		}
		
		public System.IAsyncResult BeginRenewWithLicense(string ticketId, string authenticationTicket, LicenseInfo licenseInfo, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("RenewWithLicense", new object[] {
						ticketId,
						authenticationTicket,
						licenseInfo}, callback, asyncState);
		}
		
		public LoginResult EndRenewWithLicense(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((LoginResult)(results[0]));
		}
		
		/// <summary>
		/// The ILoginService logout member; it returns nothing, so Invoke's result array is ignored
		/// and failures show up only as exceptions.
		/// </summary>
		[SoapDocumentMethodAttribute("http://www.quatenex.com/hc/Logout", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public void Logout(string ticketId, string authenticationTicket, LicenseInfo licenseInfo) {
			// Same three arguments, in the same order, as RenewWithLicense.
			this.Invoke("Logout", new object[] {
						ticketId,
						authenticationTicket,
						licenseInfo});
		}
		
		public System.IAsyncResult BeginLogout(string ticketId, string authenticationTicket, LicenseInfo licenseInfo, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("Logout", new object[] {
						ticketId,
						authenticationTicket,
						licenseInfo}, callback, asyncState);
		}
		
		public void EndLogout(System.IAsyncResult asyncResult) {
			// The result array is discarded, but EndLogout must still be called to finish the call
			// and surface any exception it raised.
			this.EndInvoke(asyncResult);
		}

		/// <summary>
		/// Returns a LoginInitialization read from the default-named reply element; no arguments
		/// are sent.
		/// </summary>
		[SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetInitialization", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public LoginInitialization GetInitialization()
		{
			object[] results = Invoke("GetInitialization", new object[0]);
			return ((LoginInitialization)(results[0]));
		}

		public System.IAsyncResult BeginGetInitialization(System.AsyncCallback callback, object asyncState)
		{
			return this.BeginInvoke("GetInitialization", new object[0], callback, asyncState);
		}

		public LoginInitialization EndGetInitialization(System.IAsyncResult asyncResult)
		{
			object[] results = this.EndInvoke(asyncResult);
			return ((LoginInitialization)(results[0]));
		}
		
		/// <summary>
		/// The result items are LicenseInfoData from the licensing namespace, not the LicenseInfo
		/// type that the login, renew and logout calls send.
		/// </summary>
		[SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetAvailableLicenses", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public LicenseInfoData[] GetAvailableLicenses(string ticketId, string authenticationTicket) {
			// Sends the ticket id and ticket text in the same order as Renew.
			object[] results = this.Invoke("GetAvailableLicenses", new object[] {
						ticketId,
						authenticationTicket});
			// A null first element gives a null array.
			return ((LicenseInfoData[])(results[0]));
		}
		
		public System.IAsyncResult BeginGetAvailableLicenses(string ticketId, string authenticationTicket, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("GetAvailableLicenses", new object[] {
						ticketId,
						authenticationTicket}, callback, asyncState);
		}
		
		public LicenseInfoData[] EndGetAvailableLicenses(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((LicenseInfoData[])(results[0]));
		}

		/// <summary>
		/// An explicit implementation that forwards to the inherited Credentials, so code holding
		/// only an ILoginService can set what the proxy sends.
		/// </summary>
		ICredentials ILoginService.Credentials
		{
			get { return base.Credentials; }
			// Writes straight through to the base property; nothing is stored in this class.
			set { base.Credentials = value; }
		}

	}
}
