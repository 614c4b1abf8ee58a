// Stand-in for the application server's access control administration service (AccessControlAdminWebService.asmx),
// the operations of the client's proxy (036) the config area's access control page calls: the operations (the
// functions of data/preferences.xml), the permissions (data/permissions.xml) and the access control rules
// (data/accesscontrolrules.xml), each kept as the client saves it.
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

		public OperationData GetOperations()
		{
			var operations = new OperationData();
			lock (data.SyncRoot)
			{
				foreach (XElement function in data["preferences"].Descendants("userfunctions").Elements("function"))
					operations.Operation.AddOperationRow((string)function.Attribute("name"), (string)function.Attribute("name"), 0, false, false);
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

		public string[] GetAvailableRuleClassNames()
		{
			return new string[0];
		}

		/// <summary>
		/// Takes the changed permissions; answers no errors.
		/// </summary>
		public PermissionData SavePermission(PermissionData permissions)
		{
			lock (data.SyncRoot)
			{
				PermissionData saved = GetPermissions();
				saved.Merge(permissions);
				saved.AcceptChanges();
				data.WriteDataSet("permissions", saved);
			}
			return new PermissionData();
		}

		/// <summary>
		/// Takes the changed rules; answers no errors.
		/// </summary>
		public AccessControlRuleData SaveAccessControlRule(AccessControlRuleData rules)
		{
			lock (data.SyncRoot)
			{
				AccessControlRuleData saved = GetAccessControlRules();
				saved.Merge(rules);
				saved.AcceptChanges();
				data.WriteDataSet("accesscontrolrules", saved);
			}
			return new AccessControlRuleData();
		}
	}
}
