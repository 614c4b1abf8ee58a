// Stand-in for the application server's login service (LoginService.asmx) and role selection service,
// the operations of the client's proxies LoginService and RoleSelectionService. Users, their passwords
// and roles come from data/users.xml and data/roles.xml, domains and the login message from
// data/LoginInitialization.xml, the service list of the login answer from data/services.xml, the user functions the
// session's role holds (its capability) from data/preferences.xml and data/permissions.xml.
// It also stands in for the licence server: the licence part of every answer refuses, always.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZenlaDex.Licensing.Data;
using ZenlaDex.User.Administration.Data;
using ZenlaDex.LoginConstraints;
using ZenlaDex.User.Security.Data;

namespace AppServer
{
	public class LoginServiceHandler
	{
		private class Session
		{
			public string UserId;
			public string Ticket;
			public string RoleId;
			public string Domain;
			// The user's name its login answered: the client keeps it for the session, a rename in users.xml aside.
			public string Name;
		}

		private readonly DataStore data;

		/// <summary>
		/// Tickets handed out by login, by ticket id; they end with logout or when the server stops.
		/// </summary>
		private readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();

		public LoginServiceHandler(DataStore data)
		{
			this.data = data;
		}

		#region Before login

		public LoginInitialization GetInitialization()
		{
			LoginInitialization initialization = data.Read<LoginInitialization>("LoginInitialization");
			initialization.CurrentTime = DateTime.Now;
			return initialization;
		}

		public string[] GetDomains()
		{
			return data.Read<LoginInitialization>("LoginInitialization").Domains;
		}

		public string GetLoginMessage()
		{
			return data.Read<LoginInitialization>("LoginInitialization").LoginMessage;
		}

		#endregion

		#region Login with the caller's credentials

		public LoginResult Login()
		{
			return LoginToDomainWithLicenseAndRole(RequestContext.Current.Domain, null, null, null);
		}

		public LoginResult LoginToDomain(string domain)
		{
			return LoginToDomainWithLicenseAndRole(domain, null, null, null);
		}

		public LoginResult LoginToDomainWithLicense(string domain, LicenseInfo licenseInfo)
		{
			return LoginToDomainWithLicenseAndRole(domain, licenseInfo, null, null);
		}

		/// <summary>
		/// Checks the caller's credentials in the domain; a role, when given, must be one of the user's.
		/// </summary>
		public LoginResult LoginToDomainWithLicenseAndRole(string domain, LicenseInfo licenseInfo, string role, string affiliation)
		{
			XElement user = Authenticate(domain);
			if (user == null)
				return Failure();
			if (!string.IsNullOrEmpty(role) && !RoleIds(user).Contains(role))
				return Failure();
			if ((bool?)user.Attribute("MustChangePassword") == true)
				return new LoginResult { Status = AuthenticationStatus.MustChangePassword, Name = (string)user.Attribute("Name"), CurrentTime = DateTime.Now };

			var session = new Session { UserId = (string)user.Attribute("Id"), Ticket = Convert.ToBase64String(Guid.NewGuid().ToByteArray()), RoleId = role, Domain = domain, Name = (string)user.Attribute("Name") };
			string ticketId = Guid.NewGuid().ToString();
			lock (sessions)
				sessions[ticketId] = session;
			return Success(user, ticketId, session, licenseInfo);
		}

		public UserSessionMembership GetRolesAndAffiliations(string domain)
		{
			XElement user = Authenticate(domain);
			if (user == null)
				return null;
			return new UserSessionMembership
			{
				Roles = RoleIds(user).ToArray(),
				Affiliations = ((string)user.Attribute("Affiliations") ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
			};
		}

		/// <summary>
		/// The caller's credentials and currentPassword carry the current password; the new password is kept
		/// in the data folder.
		/// </summary>
		public bool ChangePassword(string domain, string currentPassword, string newPassword)
		{
			XElement user = Authenticate(null);
			if (user == null)
				return false;
			string changed = newPassword;
			if (currentPassword != RequestContext.Current.Password || string.IsNullOrEmpty(changed))
				return false;
			lock (data.SyncRoot)
			{
				user.SetAttributeValue("Password", changed);
				user.SetAttributeValue("MustChangePassword", null);
				data.Save("users");
			}
			return true;
		}

		#endregion

		#region With a ticket

		public LoginResult LoginWithExistingTicket(string ticketId, string ticket)
		{
			return Renew(ticketId, ticket);
		}

		public LoginResult Renew(string ticketId, string authenticationTicket)
		{
			return RenewWithLicense(ticketId, authenticationTicket, null);
		}

		public LoginResult RenewWithLicense(string ticketId, string authenticationTicket, LicenseInfo licenseInfo)
		{
			Session session = Find(ticketId, authenticationTicket);
			XElement user = session != null ? User(session.UserId) : null;
			return user != null ? Success(user, ticketId, session, licenseInfo) : Failure();
		}

		/// <summary>
		/// Role selection service: the ticket's session goes on in the chosen role, one of the user's.
		/// </summary>
		public LoginResult SelectRole(string ticketId, string authenticationTicket, string roleId)
		{
			Session session = Find(ticketId, authenticationTicket);
			XElement user = session != null ? User(session.UserId) : null;
			if (user == null || !RoleIds(user).Contains(roleId))
				return Failure();
			session.RoleId = roleId;
			return Success(user, ticketId, session, null);
		}

		public void Logout(string ticketId, string authenticationTicket, LicenseInfo licenseInfo)
		{
			lock (sessions)
			{
				if (Find(ticketId, authenticationTicket) != null)
					sessions.Remove(ticketId);
			}
		}

		/// <summary>
		/// The licence server has no licence to offer.
		/// </summary>
		public LicenseInfoData[] GetAvailableLicenses(string ticketId, string authenticationTicket)
		{
			return new LicenseInfoData[0];
		}

		#endregion

		#region Answers

		private static LoginResult Failure()
		{
			return new LoginResult { Status = AuthenticationStatus.Failure, CurrentTime = DateTime.Now };
		}

		private LoginResult Success(XElement user, string ticketId, Session session, LicenseInfo licenseInfo)
		{
			string defaultRole = session.RoleId ?? RoleIds(user).FirstOrDefault();
			return new LoginResult
			{
				Status = AuthenticationStatus.Success,
				Name = session.Name,
				UserAccount = (string)user.Attribute("Id"),
				ProfileDn = UserAdminWebServiceHandler.ProfileDn(user),
				ProfileGuid = UserAdminWebServiceHandler.ProfileGuid(user),
				Capability = Capability(defaultRole),
				Ticket = session.Ticket,
				TicketId = ticketId,
				CurrentTime = DateTime.Now,
				ValidPasswordDays = (int?)user.Attribute("ValidPasswordDays") ?? 0,
				ValidPasswordDaysSpecified = user.Attribute("ValidPasswordDays") != null,
				Roles = RoleIds(user).Select(id => new Role { Id = id, Name = RoleName(id), DefaultRole = id == defaultRole }).ToArray(),
				// The user's groups: the role the session is in first (the smart-card plug-in's renewal compares it), then the rest.
				Groups = new[] { defaultRole }.Concat(RoleIds(user).Where(id => id != defaultRole)).ToArray(),
				EnterpriseUrls = ServiceUrls(),
				LicenseTicket = RefusedLicense(licenseInfo)
			};
		}

		/// <summary>
		/// The user functions of data/preferences.xml the role holds, in their order: a function that a permission of
		/// data/permissions.xml names is held by that permission's roles only, any other by every user.
		/// </summary>
		internal string Capability(string roleId)
		{
			PermissionData permissions = data.ReadDataSet<PermissionData>("permissions");
			string[] functions;
			lock (data.SyncRoot)
				functions = data["preferences"].Descendants("userfunctions").Elements("function").Select(f => (string)f.Attribute("name")).ToArray();
			var capability = new ZenlaDex.Security.Client.ClientCapability(functions.Length);
			for (int i = 0; i < functions.Length; i++)
			{
				PermissionData.PermissionRow[] naming = permissions.Operation.Where(o => o.Key == functions[i]).Select(o => o.PermissionRow).ToArray();
				capability[i] = naming.Length == 0 || naming.Any(p => p.GetRoleRows().Any(r => r.Key == roleId));
			}
			return capability.Encode();
		}

		/// <summary>
		/// The licence part of the answer: refused. Nothing (data, setting, date, request) makes it grant one.
		/// </summary>
		private static LicenseTicket RefusedLicense(LicenseInfo licenseInfo)
		{
			return new LicenseTicket
			{
				TicketStatus = TicketStatusType.Invalid,
				LicenseCheckoutStatus = LicenseCheckoutStatusType.FloatingLicenseNotAvailable,
				LicenseCheckoutStatusMsg = "No licence is available.",
				LicenseName = licenseInfo != null ? licenseInfo.LicenseName : null,
				LwsID = licenseInfo != null ? licenseInfo.LwsID : null
			};
		}

		/// <summary>
		/// The services of data/services.xml, at this server as the client reached it.
		/// </summary>
		internal Service[] ServiceUrls()
		{
			Service[] services = data.Read<Service[]>("services");
			foreach (Service service in services)
				service.Url = service.Url.Contains("://") ? service.Url.Replace("{host}", RequestContext.Current.Host.Split(':')[0]) : "http://" + RequestContext.Current.Host + service.Url;
			return services;
		}

		#endregion

		#region Users and sessions

		/// <summary>
		/// The user of the caller's credentials, when the password is right and the domain (if one is named)
		/// is the user's; asks for credentials when the request came without them.
		/// </summary>
		private XElement Authenticate(string domain)
		{
			RequestContext request = RequestContext.Current;
			request.RequireCredentials();
			if (request.UserName.StartsWith("<"))
				return AgentTicketUser(request.UserName + ":" + request.Password);
			XElement user = User(request.UserName);
			if (user == null || (string)user.Attribute("Password") != request.Password)
				return null;
			if (!string.IsNullOrEmpty(domain) && !string.Equals(domain, (string)user.Attribute("Domain"), StringComparison.OrdinalIgnoreCase))
				return null;
			return user;
		}

		/// <summary>
		/// The smart-card login sends an ImpaxToken (XML) as the user name, with an empty password, and carries the
		/// identity agent's ticket in it: the stand-in agent (stubs/native/TicketApiDll.c) signs in the card's user
		/// and hands out "IA-TICKET:user". The ticket's user must be the user the token names (the card's certificate).
		/// The agent stands for the domain, so the login's domain is not compared with the user's.
		/// </summary>
		private XElement AgentTicketUser(string credentials)
		{
			string xml = credentials.Substring(0, credentials.LastIndexOf(':'));
			XElement token;
			try
			{
				token = XDocument.Parse(xml).Root;
			}
			catch (System.Xml.XmlException)
			{
				return null;
			}
			string ticket = token.Descendants().Where(e => e.Name.LocalName == "Token").Select(e => e.Value).FirstOrDefault();
			string userId = token.Descendants().Where(e => e.Name.LocalName == "UserId").Select(e => e.Value).FirstOrDefault();
			const string prefix = "IA-TICKET:";
			if (ticket == null || !ticket.StartsWith(prefix) || !string.Equals(ticket.Substring(prefix.Length), userId, StringComparison.OrdinalIgnoreCase))
				return null;
			return User(userId);
		}

		internal XElement User(string id)
		{
			lock (data.SyncRoot)
				return data["users"].Root.Elements("User").FirstOrDefault(u => string.Equals((string)u.Attribute("Id"), id, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// The distinguished names of the user's roles (names in users.xml, looked up in roles.xml); the first is the default.
		/// </summary>
		private List<string> RoleIds(XElement user)
		{
			lock (data.SyncRoot)
			{
				List<XElement> roles = data["roles"].Root.Elements("Role").ToList();
				return ((string)user.Attribute("Roles") ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
					.Select(name => roles.FirstOrDefault(r => (string)r.Attribute("Name") == name.Trim()))
					.Where(r => r != null)
					.Select(r => (string)r.Attribute("Id"))
					.ToList();
			}
		}

		private string RoleName(string id)
		{
			lock (data.SyncRoot)
				return data["roles"].Root.Elements("Role").Where(r => (string)r.Attribute("Id") == id).Select(r => (string)r.Attribute("Name")).FirstOrDefault();
		}

		/// <summary>
		/// The user id of a ticket login handed out (the messaging server authenticates its connections so), or null.
		/// </summary>
		public string UserOfTicket(string ticket)
		{
			lock (sessions)
				return sessions.Values.Where(s => s.Ticket == ticket).Select(s => s.UserId).FirstOrDefault();
		}

		/// <summary>
		/// The user id of the request being answered: its ticket's login (given a login handler), else its credentials' user
		/// name, else "".
		/// </summary>
		public static string UserOfRequest(LoginServiceHandler login)
		{
			return (login == null ? null : login.UserOfTicket(RequestContext.Current.Ticket)) ?? RequestContext.Current.UserName ?? "";
		}

		/// <summary>
		/// The name of the user of a ticket login handed out (the name its login answered, the client's user name), or null.
		/// </summary>
		public string NameOfTicket(string ticket)
		{
			lock (sessions)
				return sessions.Values.Where(s => s.Ticket == ticket).Select(s => s.Name).FirstOrDefault();
		}

		/// <summary>
		/// The domain a ticket's login went to (the client's session's domain), or null.
		/// </summary>
		public string DomainOfTicket(string ticket)
		{
			lock (sessions)
				return sessions.Values.Where(s => s.Ticket == ticket).Select(s => s.Domain).FirstOrDefault();
		}

		/// <summary>
		/// The role a ticket login handed out works in (the one chosen, else the user's default), or null.
		/// </summary>
		public string RoleOfTicket(string ticket)
		{
			Session session;
			lock (sessions)
				session = sessions.Values.FirstOrDefault(s => s.Ticket == ticket);
			return session == null ? null : session.RoleId ?? RoleIds(User(session.UserId)).FirstOrDefault();
		}

		private Session Find(string ticketId, string ticket)
		{
			Session session;
			lock (sessions)
				return ticketId != null && sessions.TryGetValue(ticketId, out session) && session.Ticket == ticket ? session : null;
		}

		#endregion
	}
}
