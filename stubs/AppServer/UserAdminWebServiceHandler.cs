// Stand-in for the application server's user administration service (UserAdminWebService.asmx), the operations
// of the client's proxy UserAdminWebService the config area calls: the station tree of data/stations.xml (read and changed), the services and
// storage groups a station container lists, the roles of
// data/roles.xml (each a root of the role tree), the licences handed out and the directory servers to map
// users from (none: the users are the server's own); the preference groups and permissions of a role, kept in its element;
// the users a search finds, and the capability and preferences of a user or role the administrator impersonates.
using System.Collections.Generic;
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
			return GetStationList((string)null);
		}

		/// <summary>
		/// The branch of the tree from the station or container named (its DataSrcName) down; the whole tree for null.
		/// </summary>
		public StationListData GetStationList(string sourceBase)
		{
			var list = new StationListData();
			lock (data.SyncRoot)
			{
				var stations = data["stations"].Root.Elements("station").ToList();
				var branch = stations.Where(s => sourceBase == null ? s.Attribute("ParentID") == null : (string)s.Attribute("DataSrcName") == sourceBase).ToList();
				for (int i = 0; i < branch.Count; i++)
					branch.AddRange(stations.Where(s => (string)s.Attribute("ParentID") == (string)branch[i].Attribute("ID")));
				foreach (XElement station in branch)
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

		/// <summary>
		/// Takes the changed rows of the tree, each station found by its DN (the client's IDs are its own): a new container
		/// under its parent (DN cn=name,parent DN, the next ID), a new name, a new parent (the row and the rows sent below it
		/// take DNs under it), a deleted row; answers the rows as stored, a new one as a change of the row the client sent
		/// (its ID), so that the client's merge finds it.
		/// </summary>
		public StationListData UpdateStationList(StationListData data)
		{
			lock (this.data.SyncRoot)
			{
				XElement root = this.data["stations"].Root;
				foreach (StationListData.StationListRow row in data.StationList.Rows)
				{
					if (row.RowState == System.Data.DataRowState.Deleted)
					{
						root.Elements("station").Where(s => (string)s.Attribute("DataSrcName") == (string)row["DataSrcName", System.Data.DataRowVersion.Original]).Remove();
						continue;
					}
					XElement station = root.Elements("station").FirstOrDefault(s => (string)s.Attribute("DataSrcName") == row.DataSrcName);
					string rdn = station == null ? "cn=" + row.Name : ((string)station.Attribute("DataSrcName")).Split(',')[0];
					if (row.RowState == System.Data.DataRowState.Added)
					{
						station = new XElement("station", new XAttribute("ID", root.Elements("station").Max(s => (int)s.Attribute("ID")) + 1),
							new XAttribute("ObjectClass", row.ObjectClass), new XAttribute("IsConfigured", row.IsConfigured), new XAttribute("IsParentConfig", row.IsParentConfig));
						root.Add(station);
						row.AcceptChanges();
						row.ID = (int)station.Attribute("ID");
					}
					XElement parent = row.IsParentIDNull() ? null : root.Elements("station").FirstOrDefault(s => (int)s.Attribute("ID") == row.ParentID)
						?? root.Elements("station").FirstOrDefault(s => (string)s.Attribute("DataSrcName") == row.ParentDataSrcName);
					station.SetAttributeValue("Name", row.Name);
					if (parent != null)
					{
						station.SetAttributeValue("ParentID", (string)parent.Attribute("ID"));
						station.SetAttributeValue("DataSrcName", rdn + "," + (string)parent.Attribute("DataSrcName"));
						row.ParentID = (int)parent.Attribute("ID");
						row.ParentDataSrcName = (string)parent.Attribute("DataSrcName");
					}
					row.DataSrcName = (string)station.Attribute("DataSrcName");
				}
				this.data.Save("stations");
			}
			return data;
		}

		/// <summary>The services of data/services.xml (name and path) a station container's services access page lists.</summary>
		public ServiceListEntity[] GetServiceList()
		{
			return data.Read<ZenlaDex.User.Security.Data.Service[]>("services").Select(s => new ServiceListEntity("cn=" + s.Name + ",ou=Services", s.Name, s.Url)).ToArray();
		}

		/// <summary>The site's storage groups (data/storagegroups.xml).</summary>
		public StorageGroupData GetStorageGroup()
		{
			return data.ReadDataSet<StorageGroupData>("storagegroups");
		}

		/// <summary>
		/// The roles as the teaching file access dialog reads them, whose top rows stand for the roles under them: those of
		/// GetRolesExcludingUsers, each top role under its directory container (the rest of its DN: OU=Roles,...).
		/// </summary>
		public RoleData GetRoles()
		{
			RoleData roles = GetRolesExcludingUsers();
			foreach (RoleData.RoleRow role in roles.Role.Where(r => r.IsParentIDNull()).ToList())
			{
				string container = role.DataSrcName.Substring(role.DataSrcName.IndexOf(',') + 1);
				RoleData.RoleRow parent = roles.Role.FirstOrDefault(r => r.DataSrcName == container);
				if (parent == null)
				{
					parent = roles.Role.NewRoleRow();
					parent.ID = roles.Role.Max(r => r.ID) + 1;
					parent.Name = container.Substring(3, container.IndexOf(',') - 3);
					parent.DataSrcName = parent.Guid = container;
					roles.Role.AddRoleRow(parent);
				}
				role.ParentID = parent.ID;
				role.Parent = container;
			}
			roles.AcceptChanges();
			return roles;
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
					if (parent != null)
						row.ParentID = roles.IndexOf(parent) + 1;
					row.Parent = parent == null ? null : (string)parent.Attribute("Id");
					row.Name = (string)role.Attribute("Name");
					row.DataSrcName = (string)role.Attribute("Id");
					row.Guid = (string)role.Attribute("Guid") ?? GuidOf(row.DataSrcName);
					row.IsEnterprise = false;
					row.IsPreferenceConfigured = role.Element("groups") != null;
					row.UserCount = UsersOf(row.Name).Count();
					roleData.Role.AddRoleRow(row);
					foreach (XElement permission in role.Elements("Permission"))
						roleData.Permission.AddPermissionRow(row.ID, (string)permission.Attribute("Id"), (string)permission.Attribute("Name"), (string)permission.Attribute("Guid"));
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
						// a role moved under another names its new parent by ID (the sent roles hold every role)
						RoleData.RoleRow parent = row.IsParentIDNull() ? null : roleData.Role.FindByID(row.ParentID);
						string parentId = parent != null ? parent.DataSrcName : row.IsNull("Parent") ? null : row.Parent;
						role.SetAttributeValue("Name", row.Name);
						role.SetAttributeValue("Parent", parentId == (string)role.Attribute("Id") ? null : parentId);
					}
				}
				SavePermissions(roleData);
				data.Save("roles");
				SaveLinks(roleData);
			}
			rc = 0;
			return GetRolesExcludingUsers();
		}

		/// <summary>The role changes sent without an answer (the access control page's save of a role's permission links).</summary>
		public void SaveRole(RoleData roleData)
		{
			int rc = 0;
			SaveRole(roleData, ref rc);
		}

		/// <summary>A permission linked to a role (a row added) or taken from it (a row deleted), kept in the role's element.</summary>
		private void SavePermissions(RoleData roleData)
		{
			foreach (RoleData.PermissionRow link in roleData.Permission.Rows)
			{
				bool added = link.RowState == System.Data.DataRowState.Added;
				if (!added && link.RowState != System.Data.DataRowState.Deleted)
					continue;
				var version = added ? System.Data.DataRowVersion.Current : System.Data.DataRowVersion.Original;
				RoleData.RoleRow role = roleData.Role.FindByID((int)link["RoleID", version]);
				XElement roleElement = role == null || role.RowState == System.Data.DataRowState.Deleted ? null : RoleOf(role.DataSrcName);
				if (roleElement == null)
					continue;
				roleElement.Elements("Permission").Where(p => (string)p.Attribute("Id") == (string)link["DataSrcName", version]).Remove();
				if (added)
					roleElement.Add(new XElement("Permission", new XAttribute("Name", link.Name), new XAttribute("Guid", link.Guid), new XAttribute("Id", link.DataSrcName)));
			}
		}

		/// <summary>
		/// A user added to or taken from a role (a link added or deleted): the role's name joins (first, if it is the
		/// user's default role) or leaves the user's roles.
		/// </summary>
		private void SaveLinks(RoleData roleData)
		{
			foreach (RoleData.RoleUserProfileRow link in roleData.RoleUserProfile.Rows)
			{
				bool added = link.RowState == System.Data.DataRowState.Added;
				if (!added && link.RowState != System.Data.DataRowState.Deleted)
					continue;
				var version = added ? System.Data.DataRowVersion.Current : System.Data.DataRowVersion.Original;
				RoleData.RoleRow role = roleData.Role.FindByID((int)link["RoleID", version]);
				RoleData.UserProfileRow profile = roleData.UserProfile.FindByID((int)link["UserProfileID", version]);
				XElement roleElement = role == null ? null : RoleOf(role.DataSrcName);
				XElement user = profile == null ? null : data["users"].Root.Elements("User").FirstOrDefault(u => string.Equals(ProfileDn(u), profile.DataSrcName, System.StringComparison.OrdinalIgnoreCase));
				if (roleElement == null || user == null)
					continue;
				var names = ((string)user.Attribute("Roles")).Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries).ToList();
				names.Remove((string)roleElement.Attribute("Name"));
				if (added)
					names.Insert((bool)link["IsDefault"] ? 0 : names.Count, (string)roleElement.Attribute("Name"));
				user.SetAttributeValue("Roles", string.Join(";", names));
			}
			data.Save("users");
		}

		/// <summary>The site's licence pool (data/licenses.xml).</summary>
		public ZenlaDex.User.Administration.Data.LicenseData GetAllActiveLicenseInfo()
		{
			var licenses = new ZenlaDex.User.Administration.Data.LicenseData();
			lock (data.SyncRoot)
			{
				foreach (XElement license in data["licenses"].Root.Elements("License"))
				{
					var row = licenses.License.NewLicenseRow();
					row.DataSrcName = (string)license.Attribute("DataSrcName");
					row.Name = (string)license.Attribute("Name");
					row.AdminName = (string)license.Attribute("AdminName");
					row.TotalLicenseCount = (int)license.Attribute("TotalLicenseCount");
					licenses.License.AddLicenseRow(row);
				}
			}
			licenses.AcceptChanges();
			return licenses;
		}

		/// <summary>The role (its row) with its own licences in their order, named as the pool names them.</summary>
		public RoleData GetRoleLicenses(string sourceBase)
		{
			var roleData = new RoleData();
			RoleData.RoleRow role = RoleRowOf(sourceBase);
			if (role == null)
				return roleData;
			roleData.Role.ImportRow(role);
			lock (data.SyncRoot)
			{
				foreach (XElement own in RoleOf(sourceBase).Elements("License"))
				{
					XElement license = data["licenses"].Root.Elements("License").FirstOrDefault(l => (string)l.Attribute("DataSrcName") == (string)own.Attribute("DataSrcName"));
					var row = roleData.License.NewLicenseRow();
					row.DataSrcName = (string)own.Attribute("DataSrcName");
					row.Ordinal = (int)own.Attribute("Ordinal");
					if (license != null)
					{
						row.Name = (string)license.Attribute("Name");
						row.AdminName = (string)license.Attribute("AdminName");
						row.TotalLicenseCount = (int)license.Attribute("TotalLicenseCount");
					}
					roleData.License.AddLicenseRow(row);
				}
			}
			roleData.AcceptChanges();
			return roleData;
		}

		/// <summary>The role's own licences (those with an order) as they now stand, in place of the ones it had.</summary>
		public void SaveRoleLicenses(RoleData data)
		{
			lock (this.data.SyncRoot)
			{
				foreach (RoleData.RoleRow row in data.Role.Rows)
				{
					XElement role = RoleOf(row.DataSrcName);
					if (role == null)
						continue;
					role.Elements("License").Remove();
					role.Add(data.License.Cast<RoleData.LicenseRow>().Where(l => l.RowState != System.Data.DataRowState.Deleted && !l.IsOrdinalNull()).OrderBy(l => l.Ordinal)
						.Select(l => new XElement("License", new XAttribute("DataSrcName", l.DataSrcName), new XAttribute("Ordinal", l.Ordinal))));
				}
				this.data.Save("roles");
			}
		}

		/// <summary>
		/// The named preference groups of the role, or of a user's profile (the users' own preferences of data/preferences.xml).
		/// </summary>
		public XmlNode GetPreferences(string sourceName, string[] preferencesList)
		{
			var preferences = new XElement("preferences", new XElement("groups"));
			lock (data.SyncRoot)
			{
				XElement role = RoleOf(sourceName);
				XElement groups = role != null ? role.Element("groups") : XElement.Parse(new UserWebServiceHandler(data).PreferencesIn(null, sourceName).OuterXml).Element("groups");
				if (groups != null)
					preferences.Element("groups").Add(groups.Elements("group").Where(g => preferencesList.Contains((string)g.Attribute("name"))));
			}
			var document = new XmlDocument();
			document.LoadXml(preferences.ToString());
			return document.DocumentElement;
		}

		/// <summary>
		/// Each group sent replaces the role's (or a user's profile's: data/preferences.xml) group of its name; the count of groups saved.
		/// </summary>
		public int UpdatePreferences(string sourceName, XmlNode preferences)
		{
			lock (data.SyncRoot)
			{
				XElement role = RoleOf(sourceName);
				if (role == null)
				{
					new UserWebServiceHandler(data).UpdatePreferences(sourceName, preferences);
					return preferences.SelectNodes("//group").Count;
				}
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
		/// The group of that name of every role that holds it.
		/// </summary>
		public XmlNode GetAllPreferencesForGroup(string preferenceName)
		{
			lock (data.SyncRoot)
				return Preferences(data["roles"].Root.Elements("Role").SelectMany(r => r.Descendants("group")).Where(g => (string)g.Attribute("name") == preferenceName));
		}

		/// <summary>
		/// The preference groups of the role and of the roles above it.
		/// </summary>
		public XmlNode GetInheritedPreferences(string sourceName)
		{
			var groups = new List<XElement>();
			lock (data.SyncRoot)
				for (XElement role = RoleOf(sourceName); role != null; role = RoleOf((string)role.Attribute("Parent")))
					groups.AddRange(role.Descendants("group"));
			return Preferences(groups);
		}

		private static XmlNode Preferences(IEnumerable<XElement> groups)
		{
			var document = new XmlDocument();
			document.LoadXml(new XElement("preferences", new XElement("groups", groups)).ToString());
			return document.DocumentElement;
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

		/// <summary>
		/// The user profiles of the role (one per user of data/users.xml holding it), each with its one account, and the
		/// accounts' details.
		/// </summary>
		public void GetRoleUserProfiles(string roleSource, out RoleData roleData, out UserData userData)
		{
			roleData = new RoleData();
			userData = new UserData();
			AddRoleUserProfiles(roleSource, roleData, userData);
			roleData.AcceptChanges();
			userData.AcceptChanges();
		}

		/// <summary>
		/// The roles asked for (by distinguished name), each with its user profiles and their accounts.
		/// </summary>
		public RoleData GetRole(RoleData data)
		{
			var roleData = new RoleData();
			foreach (RoleData.RoleRow asked in data.Role.Rows)
				AddRoleUserProfiles(asked.DataSrcName, roleData, new UserData());
			roleData.AcceptChanges();
			return roleData;
		}

		/// <summary>
		/// A new account (its login name unused, else rc -1 and no answer) with its profile in the role; answers the role, the profile,
		/// the link and the account, and gives the sent account its distinguished name and GUID.
		/// </summary>
		public int AddUser(ref UserData newUser, string roleDataSrcName, bool returnRoleData, bool returnUserData, out RoleData roleData, out UserData userData)
		{
			roleData = null;
			userData = null;
			RoleData.RoleRow role = RoleRowOf(roleDataSrcName);
			UserData.UserRow row = newUser.User[0];
			lock (data.SyncRoot)
			{
				if (role == null)
					return -3;
				if (data["users"].Root.Elements("User").Any(u => string.Equals((string)u.Attribute("Id"), row.LoginName, System.StringComparison.OrdinalIgnoreCase)))
					return -1;
				roleData = new RoleData();
				userData = new UserData();
				var user = new XElement("User", new XAttribute("Id", row.LoginName), new XAttribute("Password", row.IsNull("Password") ? "" : row.Password),
					new XAttribute("Name", row.Name), new XAttribute("Domain", "HOSPITAL"), new XAttribute("Roles", role.Name), new XAttribute("Affiliations", ""), new XAttribute("ValidPasswordDays", "90"));
				data["users"].Root.Add(user);
				data.Save("users");
				row.DataSrcName = AccountDn(user);
				row.GUID = GuidOf(row.DataSrcName);
				roleData.Role.ImportRow(role);
				AddProfile(roleData, userData, role, user);
			}
			roleData.AcceptChanges();
			userData.AcceptChanges();
			return 0;
		}

		/// <summary>
		/// The entity's preference groups given to another in place of its own (only roles keep preferences here, so a
		/// user's copy has none to take).
		/// </summary>
		public int CopyAllPreferences(string sourceName, string destName)
		{
			lock (data.SyncRoot)
			{
				XElement source = RoleOf(sourceName), dest = RoleOf(destName);
				if (source != null && dest != null && source.Element("groups") != null)
				{
					dest.Elements("groups").Remove();
					dest.Add(new XElement(source.Element("groups")));
					data.Save("roles");
				}
			}
			return 0;
		}

		/// <summary>
		/// The users whose name or login id holds the expression (any case), each under its roles with its account.
		/// </summary>
		public void SearchUsers(string expression, out RoleData roleData, out UserData userData)
		{
			roleData = new RoleData();
			userData = new UserData();
			lock (data.SyncRoot)
				foreach (RoleData.RoleRow role in GetRolesExcludingUsers().Role)
				{
					var found = UsersOf(role.Name).Where(u => new[] { (string)u.Attribute("Name"), (string)u.Attribute("Id") }.Any(n => n.IndexOf(expression, System.StringComparison.OrdinalIgnoreCase) >= 0)).ToList();
					if (found.Count > 0)
						roleData.Role.ImportRow(role);
					foreach (XElement user in found)
						AddProfile(roleData, userData, role, user);
				}
			roleData.AcceptChanges();
			userData.AcceptChanges();
		}

		/// <summary>
		/// The capability of a user's profile (that of its default role, as its login gets it) or of a role.
		/// </summary>
		public string GetCapability(string sourceBase)
		{
			return new LoginServiceHandler(data).Capability(RoleIdOf(sourceBase));
		}

		/// <summary>
		/// The preferences of a user's profile or a role, as the user gets them at login in that role (UserWebService).
		/// </summary>
		public XmlNode GetPreferences(string sourceName)
		{
			return new UserWebServiceHandler(data).PreferencesIn(RoleIdOf(sourceName), sourceName);
		}

		/// <summary>The role of the distinguished name, or the default role (the first) of the user whose profile it names.</summary>
		private string RoleIdOf(string dn)
		{
			lock (data.SyncRoot)
			{
				XElement user = data["users"].Root.Elements("User").FirstOrDefault(u => string.Equals(ProfileDn(u), dn, System.StringComparison.OrdinalIgnoreCase));
				XElement role = user == null ? RoleOf(dn) : data["roles"].Root.Elements("Role").FirstOrDefault(r => (string)r.Attribute("Name") == ((string)user.Attribute("Roles")).Split(';')[0]);
				return role == null ? null : (string)role.Attribute("Id");
			}
		}

		/// <summary>The stand-in keeps no alternate names.</summary>
		public void SetNameVariations(string userProfileDn, System.Collections.ArrayList names)
		{
		}

		private void AddRoleUserProfiles(string roleSource, RoleData roleData, UserData userData)
		{
			RoleData.RoleRow role = RoleRowOf(roleSource);
			lock (data.SyncRoot)
			{
				if (role == null || roleData.Role.FindByID(role.ID) != null)
					return;
				roleData.Role.ImportRow(role);
				foreach (XElement user in UsersOf(role.Name))
					AddProfile(roleData, userData, role, user);
			}
		}

		/// <summary>The user's profile (one per user, shared by its roles), its link to the role, and its one account.</summary>
		private static void AddProfile(RoleData roleData, UserData userData, RoleData.RoleRow role, XElement user)
		{
			string profileDn = ProfileDn(user);
			RoleData.UserProfileRow profile = roleData.UserProfile.Cast<RoleData.UserProfileRow>().FirstOrDefault(p => p.DataSrcName == profileDn);
			if (profile == null)
			{
				profile = roleData.UserProfile.AddUserProfileRow((string)user.Attribute("Name"), profileDn, ProfileGuid(user), false, (bool?)user.Attribute("Disabled") == true);
				RoleData.UserRow account = roleData.User.NewUserRow();
				account.ID = profile.ID;
				account.Name = (string)user.Attribute("Name");
				account.DataSrcName = AccountDn(user);
				account.DomainName = (string)user.Attribute("Domain");
				account.ProfileId = profile.ID;
				account.Guid = GuidOf(account.DataSrcName);
				account.Type = "Enterprise";
				roleData.User.AddUserRow(account);
				AddUser(userData, user);
			}
			roleData.RoleUserProfile.AddRoleUserProfileRow(role.ID, profile.ID, ((string)user.Attribute("Roles")).Split(';')[0] == role.Name);
		}

		/// <summary>The user's profile: CN=login id, after a rename CN=its name (the directory renames it as the client's RolesEntity does).</summary>
		internal static string ProfileDn(XElement user)
		{
			return (string)user.Attribute("Profile") ?? FirstDn(user);
		}

		/// <summary>The profile's GUID, that of its first distinguished name (CN=login id): a rename keeps it.</summary>
		internal static string ProfileGuid(XElement user)
		{
			return GuidOf(FirstDn(user));
		}

		private static string FirstDn(XElement user)
		{
			return "CN=" + (string)user.Attribute("Id") + ",OU=Users,DC=hospital,DC=example";
		}

		/// <summary>
		/// The account of the distinguished name (no row for an unknown one).
		/// </summary>
		public UserData GetUser(string sourceName)
		{
			var userData = new UserData();
			lock (data.SyncRoot)
			{
				XElement user = AccountOf(sourceName);
				if (user != null)
					AddUser(userData, user);
			}
			userData.AcceptChanges();
			return userData;
		}

		/// <summary>
		/// Keeps the changed accounts' name, details, disabled flag and (when given) password; answers the last one as it
		/// then stands (rc -1 and no answer for an unknown account).
		/// </summary>
		public UserData SaveUser(UserData userData, ref int rc)
		{
			string saved = null;
			lock (data.SyncRoot)
			{
				foreach (UserData.UserRow row in userData.User.Rows.Cast<UserData.UserRow>().Where(r => r.RowState == System.Data.DataRowState.Modified))
				{
					XElement user = AccountOf(row.DataSrcName);
					if (user == null)
					{
						rc = -1;
						return null;
					}
					if (!row.IsNull("Name") && row.Name != (string)user.Attribute("Name"))
						user.SetAttributeValue("Profile", RolesEntity.buildNewDn("OU=Users,DC=hospital,DC=example", row.Name));
					foreach (string column in new[] { "Name", "Email", "Phone", "Company", "Address", "Disabled", "Password" })
						if (!row.IsNull(column) && (column != "Password" || row.Password.Length > 0))
							user.SetAttributeValue(column, column == "Disabled" ? (row.Disabled ? "true" : "false") : (string)row[column]);
					saved = row.DataSrcName;
				}
				data.Save("users");
			}
			rc = 0;
			return saved == null ? new UserData() : GetUser(saved);
		}

		private IEnumerable<XElement> UsersOf(string roleName)
		{
			return data["users"].Root.Elements("User").Where(u => ((string)u.Attribute("Roles")).Split(';').Contains(roleName)).ToList();
		}

		/// <summary>The role's row as GetRolesExcludingUsers answers it (null for an unknown distinguished name).</summary>
		private RoleData.RoleRow RoleRowOf(string dataSrcName)
		{
			return GetRolesExcludingUsers().Role.Cast<RoleData.RoleRow>().FirstOrDefault(r => string.Equals(r.DataSrcName, dataSrcName, System.StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>The user of data/users.xml whose account has the distinguished name (null for none).</summary>
		private XElement AccountOf(string dn)
		{
			return data["users"].Root.Elements("User").FirstOrDefault(u => string.Equals(AccountDn(u), dn, System.StringComparison.OrdinalIgnoreCase));
		}

		private static string AccountDn(XElement user)
		{
			return "CN=" + (string)user.Attribute("Id") + ",OU=Accounts,DC=hospital,DC=example";
		}

		private static void AddUser(UserData userData, XElement user)
		{
			UserData.UserRow row = userData.User.NewUserRow();
			row.ID = userData.User.Count + 1;
			row.Name = (string)user.Attribute("Name");
			row.DataSrcName = AccountDn(user);
			row.GUID = GuidOf(row.DataSrcName);
			row.LoginName = (string)user.Attribute("Id");
			row.Email = (string)user.Attribute("Email") ?? "";
			row.Phone = (string)user.Attribute("Phone") ?? "";
			row.Company = (string)user.Attribute("Company") ?? "";
			row.Address = (string)user.Attribute("Address") ?? "";
			row.Disabled = (bool?)user.Attribute("Disabled") == true;
			userData.User.AddUserRow(row);
		}

		/// <summary>
		/// The same GUID for a distinguished name each time it is asked (roles and users whose data gives none).
		/// </summary>
		internal static string GuidOf(string dn)
		{
			using (var md5 = System.Security.Cryptography.MD5.Create())
				return new System.Guid(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(dn.ToUpperInvariant()))).ToString();
		}

		private XElement RoleOf(string sourceName)
		{
			return data["roles"].Root.Elements("Role").FirstOrDefault(r => string.Equals((string)r.Attribute("Id"), sourceName, System.StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// The site's capability: every function of data/preferences.xml, encoded as a login's capability.
		/// </summary>
		public string GetAllCapabilities()
		{
			lock (data.SyncRoot)
			{
				int count = data["preferences"].Descendants("userfunctions").Elements("function").Count();
				var capability = new ZenlaDex.Security.Client.ClientCapability(count);
				for (int i = 0; i < count; i++)
					capability[i] = true;
				return capability.Encode();
			}
		}

		public ZenlaDex.Xml.Serialization.XmlSerializableHashtable.Entry[] GetServerList()
		{
			return new ZenlaDex.Xml.Serialization.XmlSerializableHashtable.Entry[0];
		}
	}
}
