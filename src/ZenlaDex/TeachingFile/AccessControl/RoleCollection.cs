using System.Windows.Forms;
using System.Data;
using System.Collections;
using log4net;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;
using ZenlaDex.User.Data;

namespace ZenlaDex.TeachingFile.AccessControl
{
	#region RoleCollection Class

	/// <summary>
	/// Collection class for the Role objects in the data set
	/// </summary>
	internal class RoleCollection : DictionaryBase
	{
		public RoleCollection()
		{
		}

		public Role Add(string roleProfileDN, Role role)
		{
			// Hashtable.Add throws ArgumentException when the key already exists, so two roles
			// with the same ProfileDN cannot both be added.
			this.InnerHashtable.Add(roleProfileDN, role);
			return role;
		}

		/// <summary>
		/// Accesesor method for dictionary values
		/// </summary>
		public ICollection Values
		{
			get
			{
				if (this.InnerHashtable == null)
					return null;
				return this.InnerHashtable.Values;
			}
		}
		/// <summary>
		/// Converts a data set into a RoleCollection holding the top level roles, each with its child roles.
		/// </summary>
		public static RoleCollection FromRoleData(RoleData roleData)
		{
			if (roleData == null)
				return null;

			RoleCollection demographicCollection = new RoleCollection();
			Role role;
			

			foreach (RoleData.RoleRow roleRow in roleData.Role.Rows)
			{
				// Only rows without a parent become top-level entries. Every other row is reached
				// through the recursion in PopulateChildren.
				if (roleRow.IsParentIDNull())
				{
					role = new Role(roleRow.DataSrcName, roleRow.Name);

					PopulateChildren(ref role, roleRow.ID, roleData);
					demographicCollection.Add(role.ProfileDN, role);
				}
			}

			return demographicCollection;
		}

		private static void PopulateChildren(ref Role role, int roleID, RoleData flatData)
		{
			if (role == null)
				return;

			// Children are found by their ParentID column, so a row whose parent is missing from
			// the data set never appears anywhere in the result.
			DataRow[] rows = flatData.Role.Select("ParentID='" + roleID + "'");
			
			if (rows == null || rows.Length == 0)
				return;

			for (int i = 0; i< rows.Length; i++)
			{
				Role child = new Role(((RoleData.RoleRow)rows[i]).DataSrcName, ((RoleData.RoleRow)rows[i]).Name);
				PopulateChildren(ref child,((RoleData.RoleRow)rows[i]).ID, flatData);
				// Children are keyed by ProfileDN within their parent, so sibling roles with the
				// same ProfileDN make Add throw.
				role.Children.Add(child.ProfileDN, child);
			}
		}
	}

	#endregion
}
