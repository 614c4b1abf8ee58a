// Stand-in for the application server's user service (UserWebService.asmx), the operations of the client's
// proxy UserWebService (021) that the client calls after login: the user's preferences from data/preferences.xml
// (the same for every user) with the groups of the ticket's role it has none of, and the groups the client saves back into it.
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
			return PreferencesIn(login != null && RequestContext.Current != null ? login.RoleOfTicket(RequestContext.Current.Ticket) : null);
		}

		/// <summary>
		/// The user's preferences with the groups the role (or a role above it) holds and the user's own preferences lack.
		/// </summary>
		internal XmlNode PreferencesIn(string role)
		{
			var document = new XmlDocument();
			lock (data.SyncRoot)
				document.LoadXml(data["preferences"].ToString());
			XmlNode groups = document.SelectSingleNode("preferences/groups");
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
		/// Each group sent replaces the group of its name.
		/// </summary>
		public int UpdatePreferences(XmlNode preferences)
		{
			lock (data.SyncRoot)
			{
				XElement groups = data["preferences"].Root.Element("groups");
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
