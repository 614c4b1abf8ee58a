using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using log4net;
using ZenlaDex.Licensing.Data;
using ZenlaDex.LoginConstraints;
using ZenlaDex.User.Security.Data;
using ZenlaDex.User.Security.Web.Services.Proxy;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// A user's session with the application server: the credentials, the login plug-in that
	/// authenticates them (see <see cref="LoginModuleFactory"/>), the login service proxy, and what
	/// the login returned (ticket, licence ticket, service URLs). The login plug-in asks the
	/// application for credentials and password changes through the two request events.
	/// </summary>
	public class LoginSession : ITicketSource
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(LoginSession));

		/// <summary>
		/// Asks the application for credentials; performModalRequest true means the login plug-in
		/// shows its own dialog.
		/// </summary>
		public delegate void CredentialsRequestedEvent(object sender, ref string userID, ref string password, ref string domain, ref bool performModalRequest, out bool switchRoles);

		/// <summary>
		/// Asks the application for a password change; performModalRequest true means the login
		/// plug-in shows its own dialog.
		/// </summary>
		public delegate void PasswordChangeRequestedEvent(object sender, string userID, ref string oldPassword, ref string newPassword, ref bool performModalRequest);

		public event CredentialsRequestedEvent credentialsRequestedEvent;
		public event PasswordChangeRequestedEvent passwordChangeRequestedEvent;

		private readonly LoginServiceAdapter proxy = new LoginServiceAdapter();
		private ILogin loginModule;
		private LoginInitialization loginInitialization;
		private readonly Dictionary<string, object> sessionData = new Dictionary<string, object>();

		public LoginSession()
		{
			CheckTicketExpiry = true;
			ClientTimeOffset = TimeSpan.Zero;
		}

		#region Request events

		/// <summary>
		/// The handlers of credentialsRequestedEvent, for the login plug-in to call; null when none.
		/// </summary>
		public CredentialsRequestedEvent RequestCredentialsEvent
		{
			get { return credentialsRequestedEvent; }
		}

		/// <summary>
		/// The handlers of passwordChangeRequestedEvent, for the login plug-in to call; null when none.
		/// </summary>
		public PasswordChangeRequestedEvent RequestPasswordChangeEvent
		{
			get { return passwordChangeRequestedEvent; }
		}

		#endregion

		#region Credentials and user

		public string UserId { get; private set; }

		public string Password { get; private set; }

		/// <summary>
		/// The credentials the login service is called with.
		/// </summary>
		public ICredentials Credentials { get; private set; }

		private string userName;

		/// <summary>
		/// The user's name: the one set (an imported session), else the one the server gave at
		/// login, else the user id.
		/// </summary>
		public string UserName
		{
			get
			{
				if (!string.IsNullOrEmpty(userName))
					return userName;
				if (LoginResult != null && !string.IsNullOrEmpty(LoginResult.Name))
					return LoginResult.Name;
				return UserId;
			}
			set { userName = value; }
		}

		public string Domain { get; set; }

		public string Role { get; set; }

		public string RoleDN { get; set; }

		public string Affiliation { get; set; }

		/// <summary>
		/// The credentials also go to the proxy, for callers that call it directly (the role form's roles).
		/// </summary>
		public void SetCredentials(string userId, string password)
		{
			UserId = userId;
			Password = password;
			Credentials = proxy.Credentials = new NetworkCredential(userId, password);
		}

		/// <summary>
		/// Uses the given credentials (for example the Windows process identity); a network
		/// credential also gives the user id.
		/// </summary>
		public void SetCredentials(ICredentials credentials)
		{
			Credentials = proxy.Credentials = credentials;
			NetworkCredential networkCredential = credentials as NetworkCredential;
			UserId = networkCredential != null ? networkCredential.UserName : null;
			Password = networkCredential != null ? networkCredential.Password : null;
		}

		#endregion

		#region Service, plug-in and server data

		/// <summary>
		/// The login service proxy of this session.
		/// </summary>
		public ILoginService Proxy
		{
			get { return proxy; }
		}

		/// <summary>
		/// The login service URL (the proxy's URL).
		/// </summary>
		public string Url
		{
			get { return proxy.Url; }
			set { proxy.Url = value; }
		}

		/// <summary>
		/// The login plug-in of this session: the default one of the login module factory unless set.
		/// </summary>
		public ILogin LoginModule
		{
			get
			{
				if (loginModule == null)
				{
					loginModule = LoginModuleFactory.Instance.Default;
				}
				return loginModule;
			}
			set { loginModule = value; }
		}

		/// <summary>
		/// What the login service tells before login (domains, login message, role switching);
		/// fetched once until reset.
		/// </summary>
		public LoginInitialization LoginInitialization
		{
			get
			{
				if (loginInitialization == null)
				{
					loginInitialization = Proxy.GetInitialization();
				}
				return loginInitialization;
			}
		}

		public void ResetLoginInitialization()
		{
			loginInitialization = null;
		}

		public string[] Domains
		{
			get { return LoginInitialization != null ? LoginInitialization.Domains : null; }
		}

		public string LoginMessage
		{
			get { return LoginInitialization != null ? LoginInitialization.LoginMessage : null; }
		}

		/// <summary>
		/// Data other parts keep for the length of the session (caches).
		/// </summary>
		public Dictionary<string, object> SessionData
		{
			get { return sessionData; }
		}

		#endregion

		#region Login result, ticket and licence

		public LoginResult LoginResult { get; set; }

		/// <summary>
		/// The service URLs the login returned.
		/// </summary>
		public Service[] EnterpriseUrls
		{
			get
			{
				if (LoginResult != null && LoginResult.EnterpriseUrls != null)
					return LoginResult.EnterpriseUrls;
				return loginInitialization != null ? loginInitialization.EnterpriseUrls : null;
			}
		}

		public string AuthenticationTicket
		{
			get { return LoginResult != null ? LoginResult.Ticket : null; }
		}

		public string AuthenticationTicketId
		{
			get { return LoginResult != null ? LoginResult.TicketId : null; }
		}

		public string GetAuthenticationTicket()
		{
			return AuthenticationTicket;
		}

		/// <summary>
		/// Server time minus client time, as of the last login response.
		/// </summary>
		public TimeSpan ClientTimeOffset { get; set; }

		/// <summary>
		/// Whether IsExpired looks at the licence ticket's lifetime.
		/// </summary>
		public bool CheckTicketExpiry { get; set; }

		/// <summary>
		/// The licence workstation id to ask for at login; empty asks for the default licence.
		/// </summary>
		public string LicenseId { get; set; }

		/// <summary>
		/// The checkout status of the licence ticket the login returned.
		/// </summary>
		public LicenseCheckoutStatusType LicenseCheckoutStatus
		{
			get
			{
				if (LoginResult == null || LoginResult.LicenseTicket == null)
					return LicenseCheckoutStatusType.LicenseNotObtained;
				return LoginResult.LicenseTicket.LicenseCheckoutStatus;
			}
		}

		public bool PasswordChanged { get; private set; }

		private bool mandatoryPasswordChangeCleared;

		/// <summary>
		/// True when the server demands a new password before the user may go on, until it is
		/// cleared for the change that is started; a new login answer sets it again.
		/// </summary>
		public bool MandatoryPasswordChange
		{
			get { return !mandatoryPasswordChangeCleared && LoginResult != null && LoginResult.Status == AuthenticationStatus.MustChangePassword; }
			set { mandatoryPasswordChangeCleared = !value; }
		}

		/// <summary>
		/// The licence to ask the server for.
		/// </summary>
		public LicenseInfo GetDefaultLicenseInfo()
		{
			return new LicenseInfo { LwsID = LicenseId };
		}

		/// <summary>
		/// True once a login succeeded and gave a ticket.
		/// </summary>
		public bool IsValid()
		{
			return LoginResult != null
				&& LoginResult.Status == AuthenticationStatus.Success
				&& !string.IsNullOrEmpty(LoginResult.Ticket);
		}

		/// <summary>
		/// True when the licence ticket can no longer be renewed.
		/// </summary>
		public bool IsExpired()
		{
			if (!CheckTicketExpiry || LoginResult == null || LoginResult.LicenseTicket == null)
				return false;
			return LoginResult.LicenseTicket.TicketStatus == TicketStatusType.ExpiredNotRenewable;
		}

		/// <summary>
		/// Takes the login service's answer: the login result and the client's clock offset.
		/// </summary>
		public void setAuthenticationResponse(LoginResult result)
		{
			LoginResult = result;
			mandatoryPasswordChangeCleared = false;
			if (result != null && result.CurrentTime != DateTime.MinValue)
			{
				ClientTimeOffset = DateTime.UtcNow - result.CurrentTime.ToUniversalTime();
			}
			log.DebugFormat("setAuthenticationResponse: status = {0}", result != null ? result.Status.ToString() : "none");
		}

		#endregion

		#region Login through the login plug-in

		/// <summary>
		/// Logs in through the login plug-in (which asks for credentials as needed); false when it
		/// was cancelled. A refused login leaves no login result: the run states read a result as a
		/// login and no result as a failed one (and ask for the credentials again).
		/// </summary>
		public bool Login()
		{
			if (LoginModule == null)
			{
				log.Error("Login: no login module loaded");
				return false;
			}
			bool loggedIn = LoginModule.Login(this);
			if (LoginResult != null && LoginResult.Status == AuthenticationStatus.Failure)
			{
				LoginResult = null;
			}
			return loggedIn;
		}

		/// <summary>
		/// Changes the password through the login plug-in (which asks for the passwords).
		/// </summary>
		public bool ChangePassword()
		{
			if (LoginModule == null)
			{
				log.Error("ChangePassword: no login module loaded");
				return false;
			}
			return LoginModule.ChangePassword(this);
		}

		/// <summary>
		/// Renews the ticket through the login plug-in.
		/// </summary>
		public bool Renew()
		{
			if (LoginModule == null)
			{
				log.Error("Renew: no login module loaded");
				return false;
			}
			return LoginModule.Renew(this);
		}

		/// <summary>
		/// Logs out through the login plug-in, then ends the ticket and gives the licence back on the server.
		/// </summary>
		public void Logout()
		{
			if (LoginModule != null)
			{
				LoginModule.Logout(this);
			}

			if (LoginResult != null && !string.IsNullOrEmpty(AuthenticationTicket))
			{
				try
				{
					Proxy.Credentials = Credentials;
					Proxy.EndLogout(Proxy.BeginLogout(AuthenticationTicketId, AuthenticationTicket, GetDefaultLicenseInfo(), null, null));
				}
				catch (Exception ex)
				{
					log.Error("Logout: the login service did not end the session", ex);
				}
			}
			LoginResult = null;
		}

		#endregion

		#region Calls of the login service

		/// <summary>
		/// Logs in to the domain with the credentials set, asking for the session's licence.
		/// </summary>
		public void LoginUsingCredentials()
		{
			Proxy.Credentials = Credentials;
			LoginResult result = Proxy.EndLoginToDomainWithLicense(Proxy.BeginLoginToDomainWithLicense(Domain, GetDefaultLicenseInfo(), null, null));
			setAuthenticationResponse(result);
		}

		/// <summary>
		/// Logs in to the domain with the credentials set, in the chosen role and affiliation.
		/// </summary>
		public void LoginToDomainWithLicenseAndRole()
		{
			Proxy.Credentials = Credentials;
			setAuthenticationResponse(Proxy.LoginToDomainWithLicenseAndRole(Domain, GetDefaultLicenseInfo(), RoleDN, Affiliation));
		}

		/// <summary>
		/// Logs in with an existing ticket (another program's session).
		/// </summary>
		public void LoginWithTicket(string ticketId, string ticket)
		{
			setAuthenticationResponse(Proxy.LoginWithExistingTicket(ticketId, ticket));
		}

		/// <summary>
		/// Logs in with a client certificate (smart card) instead of a password.
		/// </summary>
		public void LoginWithClientCertificate(X509Certificate certificate, HttpWebRequest webRequest)
		{
			if (webRequest != null)
			{
				webRequest.ClientCertificates.Add(certificate);
			}
			proxy.ClientCertificates.Add(certificate);
			Proxy.Credentials = Credentials;
			setAuthenticationResponse(Proxy.Login());
		}

		/// <summary>
		/// Changes the user's password; on success the session goes on with the new one.
		/// </summary>
		public bool ChangePasswordUsingCredentials(string currentPassword, string newPassword)
		{
			PasswordChanged = false;
			Proxy.Credentials = new NetworkCredential(UserId, currentPassword);
			PasswordChanged = Proxy.ChangePassword(UserId, newPassword, currentPassword);
			if (PasswordChanged)
			{
				SetCredentials(UserId, newPassword);
			}
			return PasswordChanged;
		}

		/// <summary>
		/// The licences the server offers this workstation.
		/// </summary>
		public LicenseInfoData[] GetAvailableLicenses()
		{
			Proxy.Credentials = Credentials;
			return Proxy.GetAvailableLicenses(AuthenticationTicketId, AuthenticationTicket);
		}

		/// <summary>
		/// Asks the server for the licence with the given workstation id by renewing the ticket
		/// with it; true when the server answered with a successful login.
		/// </summary>
		public bool RequestLicense(string lwsid)
		{
			LicenseId = lwsid;
			try
			{
				Proxy.Credentials = Credentials;
				LoginResult result = Proxy.EndRenewWithLicense(Proxy.BeginRenewWithLicense(AuthenticationTicketId, AuthenticationTicket, GetDefaultLicenseInfo(), null, null));
				if (result == null)
					return false;
				setAuthenticationResponse(result);
				return result.Status == AuthenticationStatus.Success;
			}
			catch (Exception ex)
			{
				log.Error("RequestLicense: the licence request failed", ex);
				return false;
			}
		}

		#endregion
	}
}
