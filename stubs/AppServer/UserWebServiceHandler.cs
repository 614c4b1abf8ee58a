// Stand-in for the application server's user service (UserWebService.asmx), the operations of the client's
// proxy UserWebService (021) that the client calls after login: the user's preferences from data/preferences.xml
// (the same for every user), and the groups the client saves back into it.
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace AppServer
{
	public class UserWebServiceHandler
	{
		private readonly DataStore data;

		public UserWebServiceHandler(DataStore data)
		{
			this.data = data;
		}

		public XmlNode GetPreferences()
		{
			var document = new XmlDocument();
			lock (data.SyncRoot)
				document.LoadXml(data["preferences"].ToString());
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
