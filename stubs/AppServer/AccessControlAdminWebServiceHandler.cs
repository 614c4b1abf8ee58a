// Stand-in for the application server's access control administration service (AccessControlAdminWebService.asmx),
// the operations of the client's proxy AccessControlAdminWebService the config area's access control page calls: the operations (the
// functions of data/preferences.xml), the permissions (data/permissions.xml) and the access control rules
// (data/accesscontrolrules.xml), each kept as the client saves it.
using System;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using ZenlaDex.User.Administration.Data;

namespace AppServer
{
	public class AccessControlAdminWebServiceHandler
	{
		private readonly DataStore data;

		public AccessControlAdminWebServiceHandler(DataStore data)
		{
			this.data = data;
		}

		/// <summary>
		/// The user functions of data/preferences.xml as client operations, the study functions as study based (web) ones.
		/// </summary>
		public OperationData GetOperations()
		{
			var operations = new OperationData();
			lock (data.SyncRoot)
			{
				foreach (XElement function in data["preferences"].Descendants("userfunctions").Elements("function"))
					operations.Operation.AddOperationRow((string)function.Attribute("name"), (string)function.Attribute("name"), 1, false, false);
				foreach (XElement function in data["preferences"].Descendants("studyfunctions").Elements("function"))
					operations.Operation.AddOperationRow((string)function.Attribute("name"), (string)function.Attribute("name"), 2, false, false);
			}
			operations.AcceptChanges();
			return operations;
		}

		public PermissionData GetPermissions()
		{
			return data.ReadDataSet<PermissionData>("permissions");
		}

		public AccessControlRuleData GetAccessControlRules()
		{
			return data.ReadDataSet<AccessControlRuleData>("accesscontrolrules");
		}

		/// <summary>The classes of the site's rules.</summary>
		public string[] GetAvailableRuleClassNames()
		{
			return GetAccessControlRules().Rule.Select(r => r.ClassName).Distinct().ToArray();
		}

		/// <summary>
		/// Takes the changed permissions: a deleted one goes; a new one gets its key and GUID; each sent permission
		/// keeps the operations and rules sent with it (the client sends all of them) and the role links added or
		/// deleted. Answers the sent permissions with their keys.
		/// </summary>
		public PermissionData SavePermission(PermissionData permissions)
		{
			lock (data.SyncRoot)
			{
				PermissionData saved = GetPermissions();
				foreach (PermissionData.PermissionRow row in permissions.Permission.Rows)
				{
					if (row.RowState == DataRowState.Deleted)
					{
						Find(saved.Permission, (string)row["Key", DataRowVersion.Original])?.Delete();
						continue;
					}
					if (row.IsKeyNull())
						row.Key = "CN=" + row.Name + ",OU=Permissions,DC=hospital,DC=example";
					if (row.IsGUIDNull() || row.GUID.Length == 0)
						row.GUID = Guid.NewGuid().ToString();
					var kept = (PermissionData.PermissionRow)Find(saved.Permission, row.Key) ?? saved.Permission.AddPermissionRow(row.Key, row.Name, row.GUID, row.Type, row.FunctionType);
					kept.Name = row.Name;
					kept.Type = row.Type;
					kept.FunctionType = row.FunctionType;
					foreach (PermissionData.OperationRow operation in kept.GetOperationRows())
						operation.Delete();
					foreach (PermissionData.OperationRow operation in row.GetOperationRows().Where(o => o.RowState != DataRowState.Deleted))
						saved.Operation.AddOperationRow(operation.Key, operation.Name, operation.FunctionType, operation.Disabled, kept);
					foreach (PermissionData.RuleRow rule in kept.GetRuleRows())
						rule.Delete();
					foreach (PermissionData.RuleRow rule in row.GetRuleRows().Where(r => r.RowState != DataRowState.Deleted))
						saved.Rule.AddRuleRow(rule.Key, rule.Name, rule.GUID, null, null, null, kept);
					foreach (DataRow role in row.RowState == DataRowState.Added ? new DataRow[0] : row.GetChildRows("Permission_Role", DataRowVersion.Original).Where(r => r.RowState == DataRowState.Deleted))
						kept.GetRoleRows().FirstOrDefault(r => r.Key == (string)role["Key", DataRowVersion.Original])?.Delete();
					foreach (PermissionData.RoleRow role in row.GetRoleRows().Where(r => r.RowState == DataRowState.Added))
						saved.Role.AddRoleRow(role.Key, role.Name, role.GUID, kept);
				}
				saved.AcceptChanges();
				data.WriteDataSet("permissions", saved);
			}
			permissions.AcceptChanges();
			return permissions;
		}

		/// <summary>
		/// Takes the changed rules (a new one gets its key and GUID, a changed one is found by the key it had); answers
		/// the sent rules with their keys.
		/// </summary>
		public AccessControlRuleData SaveAccessControlRule(AccessControlRuleData rules)
		{
			lock (data.SyncRoot)
			{
				AccessControlRuleData saved = GetAccessControlRules();
				foreach (AccessControlRuleData.RuleRow row in rules.Rule.Rows)
				{
					if (row.RowState == DataRowState.Added)
					{
						row.Key = "CN=" + row.Name + ",OU=Rules,DC=hospital,DC=example";
						row.GUID = Guid.NewGuid().ToString();
						saved.Rule.ImportRow(row);
						continue;
					}
					var kept = (AccessControlRuleData.RuleRow)Find(saved.Rule, (string)row["Key", DataRowVersion.Original]);
					if (row.RowState == DataRowState.Deleted)
					{
						kept?.Delete();
						continue;
					}
					if (row.IsKeyNull())
						row.Key = kept.Key;
					if (row.IsGUIDNull())
						row.GUID = kept.GUID;
					kept.ItemArray = row.ItemArray;
				}
				saved.AcceptChanges();
				data.WriteDataSet("accesscontrolrules", saved);
			}
			rules.AcceptChanges();
			return rules;
		}

		private static DataRow Find(DataTable table, string key)
		{
			return table.Rows.Cast<DataRow>().FirstOrDefault(r => r.RowState != DataRowState.Deleted && (string)r["Key"] == key);
		}
	}
}
