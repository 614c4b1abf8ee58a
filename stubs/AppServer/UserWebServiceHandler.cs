// Stand-in for the application server's user service (UserWebService.asmx), the operations of the client's
// proxy UserWebService that the client calls after login: the user's preferences from data/preferences.xml
// (the groups every user starts from, under them the groups the user saved) with the groups of the ticket's role it has
// none of, and the groups the client saves back, kept for the user.
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace AppServer
{
	public class UserWebServiceHandler
	{
		private readonly DataStore data;
		private readonly LoginServiceHandler login;

		public UserWebServiceHandler(DataStore data, LoginServiceHandler login = null)
		{
			this.data = data;
			this.login = login;
		}

		public XmlNode GetPreferences()
		{
			return PreferencesIn(login != null && RequestContext.Current != null ? login.RoleOfTicket(RequestContext.Current.Ticket) : null, ProfileOfTicket());
		}

		/// <summary>The profile of the ticket's user, or null.</summary>
		private string ProfileOfTicket()
		{
			if (login == null || RequestContext.Current == null)
				return null;
			XElement user = login.User(login.UserOfTicket(RequestContext.Current.Ticket));
			return user == null ? null : UserAdminWebServiceHandler.ProfileDn(user);
		}

		/// <summary>
		/// The user's preferences (the common groups, each the user saved in its place) with the groups the role (or a role
		/// above it) holds and these lack.
		/// </summary>
		internal XmlNode PreferencesIn(string role, string profile)
		{
			var document = new XmlDocument();
			lock (data.SyncRoot)
				document.LoadXml(data["preferences"].ToString());
			XmlNode groups = document.SelectSingleNode("preferences/groups");
			foreach (XmlElement user in document.SelectNodes("preferences/user").Cast<XmlElement>().ToList())
			{
				if (string.Equals(user.GetAttribute("dn"), profile, System.StringComparison.OrdinalIgnoreCase))
					foreach (XmlElement saved in user.SelectNodes("group").Cast<XmlElement>().ToList())
					{
						foreach (XmlElement common in groups.SelectNodes("group").Cast<XmlElement>().Where(g => g.GetAttribute("name") == saved.GetAttribute("name")).ToList())
							groups.RemoveChild(common);
						groups.AppendChild(saved);
					}
				user.ParentNode.RemoveChild(user);
			}
			if (role != null)
				foreach (XmlElement group in new UserAdminWebServiceHandler(data).GetInheritedPreferences(role).SelectNodes("groups/group"))
					if (groups.SelectNodes("group").Cast<XmlElement>().All(g => g.GetAttribute("name") != group.GetAttribute("name")))
						groups.AppendChild(document.ImportNode(group, true));
			return document.DocumentElement;
		}

		/// <summary>
		/// The preferences with only the named groups.
		/// </summary>
		public XmlNode GetPreferences(string[] preferencesList)
		{
			XmlNode preferences = GetPreferences();
			foreach (XmlElement group in preferences.SelectNodes("groups/group").Cast<XmlElement>().ToList())
			{
				if (!preferencesList.Contains(group.GetAttribute("name")))
					group.ParentNode.RemoveChild(group);
			}
			return preferences;
		}

		/// <summary>
		/// Each group sent replaces the group of its name the ticket's user saved.
		/// </summary>
		public int UpdatePreferences(XmlNode preferences)
		{
			return UpdatePreferences(ProfileOfTicket(), preferences);
		}

		/// <summary>
		/// Each group sent replaces the group of its name the user of the profile saved (without a profile: the common one).
		/// </summary>
		internal int UpdatePreferences(string profile, XmlNode preferences)
		{
			lock (data.SyncRoot)
			{
				XElement root = data["preferences"].Root;
				XElement groups = profile == null ? root.Element("groups")
					: root.Elements("user").FirstOrDefault(u => string.Equals((string)u.Attribute("dn"), profile, System.StringComparison.OrdinalIgnoreCase));
				if (groups == null)
					root.Add(groups = new XElement("user", new XAttribute("dn", profile)));
				foreach (XmlElement sent in preferences.SelectNodes("//group").Cast<XmlElement>())
				{
					XElement group = XElement.Parse(sent.OuterXml);
					groups.Elements("group").Where(g => (string)g.Attribute("name") == (string)group.Attribute("name")).Remove();
					groups.Add(group);
				}
				data.Save("preferences");
			}
			return 0;
		}
	}
}
