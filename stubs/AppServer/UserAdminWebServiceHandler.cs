// Stand-in for the application server's user administration service (UserAdminWebService.asmx), the operations
// of the client's proxy (036) the config area calls: the station tree of data/stations.xml, the roles of
// data/roles.xml (each a root of the role tree), the licences handed out and the directory servers to map
// users from (none: the users are the server's own); the preference groups of a role, kept in its element.
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using ZenlaDex.User.Data;

namespace AppServer
{
	public class UserAdminWebServiceHandler
	{
		private readonly DataStore data;

		public UserAdminWebServiceHandler(DataStore data)
		{
			this.data = data;
		}

		/// <summary>
		/// The tree of containers and stations.
		/// </summary>
		public StationListData GetStationList()
		{
			var list = new StationListData();
			lock (data.SyncRoot)
			{
				var stations = data["stations"].Root.Elements("station").ToList();
				foreach (XElement station in stations)
				{
					StationListData.StationListRow row = list.StationList.NewStationListRow();
					row.ID = (int)station.Attribute("ID");
					row.Name = (string)station.Attribute("Name");
					row.DataSrcName = (string)station.Attribute("DataSrcName");
					row.ObjectClass = (string)station.Attribute("ObjectClass");
					row.IsConfigured = (bool)station.Attribute("IsConfigured");
					row.IsParentConfig = (bool)station.Attribute("IsParentConfig");
					row.IsDefaultStationContainer = (bool?)station.Attribute("IsDefaultStationContainer") == true;
					XElement parent = stations.FirstOrDefault(s => (string)s.Attribute("ID") == (string)station.Attribute("ParentID"));
					if (parent != null)
					{
						row.ParentID = (int)parent.Attribute("ID");
						row.ParentDataSrcName = (string)parent.Attribute("DataSrcName");
					}
					list.StationList.AddStationListRow(row);
				}
			}
			list.AcceptChanges();
			return list;
		}

		public RoleData GetRolesExcludingUsers()
		{
			var roleData = new RoleData();
			lock (data.SyncRoot)
			{
				var roles = data["roles"].Root.Elements("Role").ToList();
				foreach (XElement role in roles)
				{
					RoleData.RoleRow row = roleData.Role.NewRoleRow();
					row.ID = roles.IndexOf(role) + 1;
					XElement parent = roles.FirstOrDefault(r => (string)r.Attribute("Id") == (string)role.Attribute("Parent"));
					row.ParentID = parent == null ? row.ID : roles.IndexOf(parent) + 1;
					row.Parent = parent == null ? null : (string)parent.Attribute("Id");
					row.Name = (string)role.Attribute("Name");
					row.DataSrcName = (string)role.Attribute("Id");
					row.Guid = (string)role.Attribute("Guid") ?? System.Guid.Empty.ToString();
					row.IsEnterprise = false;
					row.IsPreferenceConfigured = role.Element("groups") != null;
					row.UserCount = 0;
					roleData.Role.AddRoleRow(row);
				}
			}
			roleData.AcceptChanges();
			return roleData;
		}

		/// <summary>
		/// Takes the role changes: a new role under its parent (its name the first part of its distinguished name),
		/// a new name or parent, a deleted role; answers the roles as they then stand.
		/// </summary>
		public RoleData SaveRole(RoleData roleData, ref int rc)
		{
			lock (data.SyncRoot)
			{
				XElement root = data["roles"].Root;
				foreach (RoleData.RoleRow row in roleData.Role.Rows)
				{
					if (row.RowState == System.Data.DataRowState.Added)
					{
						string parent = row.IsNull("Parent") ? null : row.Parent;
						string id = "CN=" + row.Name + "," + (parent ?? "OU=Roles,DC=hospital,DC=example");
						root.Add(new XElement("Role", new XAttribute("Name", row.Name), new XAttribute("Id", id), new XAttribute("Guid", System.Guid.NewGuid().ToString()),
							parent == null ? null : new XAttribute("Parent", parent)));
						continue;
					}
					var version = row.RowState == System.Data.DataRowState.Deleted ? System.Data.DataRowVersion.Original : System.Data.DataRowVersion.Current;
					XElement role = RoleOf((string)row["DataSrcName", version]);
					if (role == null)
						continue;
					if (row.RowState == System.Data.DataRowState.Deleted)
					{
						role.Remove();
					}
					else if (row.RowState == System.Data.DataRowState.Modified)
					{
						role.SetAttributeValue("Name", row.Name);
						role.SetAttributeValue("Parent", row.IsNull("Parent") || row.Parent == (string)role.Attribute("Id") ? null : row.Parent);
					}
				}
				data.Save("roles");
			}
			rc = 0;
			return GetRolesExcludingUsers();
		}

		public ZenlaDex.User.Administration.Data.LicenseData GetAllActiveLicenseInfo()
		{
			return new ZenlaDex.User.Administration.Data.LicenseData();
		}

		/// <summary>
		/// The named preference groups of the role (none for any other entity).
		/// </summary>
		public XmlNode GetPreferences(string sourceName, string[] preferencesList)
		{
			var preferences = new XElement("preferences", new XElement("groups"));
			lock (data.SyncRoot)
			{
				XElement role = RoleOf(sourceName);
				if (role != null && role.Element("groups") != null)
					preferences.Element("groups").Add(role.Element("groups").Elements("group").Where(g => preferencesList.Contains((string)g.Attribute("name"))));
			}
			var document = new XmlDocument();
			document.LoadXml(preferences.ToString());
			return document.DocumentElement;
		}

		/// <summary>
		/// Each group sent replaces the role's group of its name; the count of groups saved (0: no such role).
		/// </summary>
		public int UpdatePreferences(string sourceName, XmlNode preferences)
		{
			lock (data.SyncRoot)
			{
				XElement role = RoleOf(sourceName);
				if (role == null)
					return 0;
				if (role.Element("groups") == null)
					role.Add(new XElement("groups"));
				int count = 0;
				foreach (XmlElement sent in preferences.SelectNodes("//group").Cast<XmlElement>())
				{
					role.Element("groups").Elements("group").Where(g => (string)g.Attribute("name") == sent.GetAttribute("name")).Remove();
					role.Element("groups").Add(XElement.Parse(sent.OuterXml));
					count++;
				}
				data.Save("roles");
				return count;
			}
		}

		/// <summary>
		/// The roles that hold the preference group.
		/// </summary>
		public string[] GetConfiguredPreferenceNodes(string preferenceName)
		{
			lock (data.SyncRoot)
				return data["roles"].Root.Elements("Role").Where(r => r.Descendants("group").Any(g => (string)g.Attribute("name") == preferenceName))
					.Select(r => (string)r.Attribute("Id")).ToArray();
		}

		private XElement RoleOf(string sourceName)
		{
			return data["roles"].Root.Elements("Role").FirstOrDefault(r => string.Equals((string)r.Attribute("Id"), sourceName, System.StringComparison.OrdinalIgnoreCase));
		}

		public ZenlaDex.Xml.Serialization.XmlSerializableHashtable.Entry[] GetServerList()
		{
			return new ZenlaDex.Xml.Serialization.XmlSerializableHashtable.Entry[0];
		}
	}
}
