// Stand-in for the application server's work list metadata service (WorkListMetaDataWebService.asmx), the
// operations of the client's proxy WorkListMetaDataService that the client calls: the default columns of a
// kind of work list from data/listcolumns.xml, the work lists of data/worklists.xml (saved, one by its ref, several
// by uid or ref, those of groups; a user list deleted), and the data dictionary entries of attributes ("class.name") or of whole classes from
// data/DataDictionary.xml (local CD query, CD import, the finder's queryable fields), and the role tree of data/roles.xml.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Data;

namespace AppServer
{
	public partial class WorkListMetaDataServiceHandler
	{
		private readonly DataStore data;

		public WorkListMetaDataServiceHandler(DataStore data)
		{
			this.data = data;
		}

		/// <summary>
		/// The roles of data/roles.xml as the client's role tree, the directory's: from the top of the roles' DNs down, a
		/// node per part of a DN (named by its value, its id its DN), the roles as CHILD nodes of the part that holds
		/// them, each with its name, DN and id (Guid: the group its work lists name).
		/// </summary>
		public string GetLDAPRoleList()
		{
			lock (data.SyncRoot)
			{
				var roles = new XElement("ROLES");
				foreach (XElement role in data["roles"].Root.Elements("Role"))
				{
					string dn = (string)role.Attribute("Id");
					string[] parts = dn.Split(',');
					XElement parent = roles;
					for (int i = parts.Length - 1; i > 0; i--)
					{
						string partDn = string.Join(",", parts, i, parts.Length - i);
						XElement part = parent.Elements().FirstOrDefault(e => (string)e.Attribute("DN") == partDn);
						if (part == null)
							parent.Add(part = RoleNode(parent == roles, parts[i].Substring(parts[i].IndexOf('=') + 1), partDn, partDn));
						parent = part;
					}
					parent.Add(RoleNode(parent == roles, (string)role.Attribute("Name"), dn, (string)role.Attribute("Guid") ?? dn));
				}
				return new XElement("LDAP", roles).ToString();
			}
		}

		private static XElement RoleNode(bool top, string name, string dn, string id)
		{
			return new XElement(top ? "ROLE" : "CHILD", new XAttribute("NAME", name), new XAttribute("DN", dn), new XAttribute("ID", id));
		}

		/// <summary>
		/// Saves a work list: a new one (list ref 0) gets the next list ref (and a new uid when it brings none); an existing one is replaced
		/// (its rows of every table by the rows sent, without those the client deleted).
		/// </summary>
		public bool UpdateWorkListMetaDataWithListRef(WorkListMetaDataData workList, ref long listRef)
		{
			lock (data.SyncRoot)
			{
				WorkListMetaDataData lists = data.ReadDataSet<WorkListMetaDataData>("worklists");
				workList.AcceptChanges();
				DataRow sent = workList.WorkListMetaData.Rows[0];
				long oldRef = (long)sent["ListRef"];
				long newRef = oldRef;
				if (oldRef <= 0)
				{
					newRef = lists.WorkListMetaData.Rows.Cast<DataRow>().Select(r => (long)r["ListRef"]).DefaultIfEmpty(100).Max() + 1;
					if (string.IsNullOrEmpty(sent["ListUid"] as string))
						sent["ListUid"] = "1.2.826.0.1.3680043.2.9." + newRef;
				}
				else
				{
					foreach (DataTable table in lists.Tables)
						if (table.Columns.Contains("ListRef"))
							foreach (DataRow row in table.Rows.Cast<DataRow>().Where(r => (long)r["ListRef"] == oldRef).ToList())
								row.Delete();
					lists.AcceptChanges();
				}
				workList.EnforceConstraints = false;
				foreach (DataTable table in workList.Tables)
					if (table.Columns.Contains("ListRef"))
						foreach (DataRow row in table.Rows)
							row["ListRef"] = newRef;
				// The list's columns get refs of their own.
				for (int i = 0; i < workList.UserListColumn.Rows.Count; i++)
					workList.UserListColumn.Rows[i]["ListColumnRef"] = newRef * 100 + i;
				lists.EnforceConstraints = false;
				lists.Merge(workList);
				data.WriteDataSet("worklists", lists);
				listRef = newRef;
			}
			return true;
		}

		/// <summary>
		/// Saves a work list as UpdateWorkListMetaDataWithListRef does (the create-work-list model's save, the personal
		/// cycle list made at login); one sent without a user's row is kept as the caller's.
		/// </summary>
		public bool UpdateWorkListMetaData(WorkListMetaDataData data)
		{
			if (data.UserList.Count == 0)
				data.UserList.AddUserListRow(data.WorkListMetaData[0], RequestContext.Current?.UserName, true, true, DateTime.Now);
			long listRef = 0;
			return UpdateWorkListMetaDataWithListRef(data, ref listRef);
		}

		/// <summary>
		/// Deletes each user work list sent deleted (with its rows of every table); one sent otherwise is saved as
		/// UpdateWorkListMetaDataWithListRef saves it.
		/// </summary>
		public UpdateUserWorkListMetaDataResult UpdateUserWorkListMetaData(WorkListMetaDataData data)
		{
			DataRow sent = data.WorkListMetaData.Rows[0];
			if (sent.RowState != DataRowState.Deleted)
			{
				long listRef = (long)sent["ListRef"];
				return UpdateWorkListMetaDataWithListRef(data, ref listRef) ? UpdateUserWorkListMetaDataResult.Success : UpdateUserWorkListMetaDataResult.Failure;
			}
			lock (this.data.SyncRoot)
			{
				WorkListMetaDataData lists = this.data.ReadDataSet<WorkListMetaDataData>("worklists");
				var deleted = new HashSet<long>(data.WorkListMetaData.Rows.Cast<DataRow>().Select(r => (long)r["ListRef", DataRowVersion.Original]));
				foreach (DataTable table in lists.Tables)
					if (table.Columns.Contains("ListRef"))
						foreach (DataRow row in table.Rows.Cast<DataRow>().Where(r => deleted.Contains((long)r["ListRef"])).ToList())
							row.Delete();
				lists.AcceptChanges();
				this.data.WriteDataSet("worklists", lists);
			}
			return UpdateUserWorkListMetaDataResult.Success;
		}

		/// <summary>
		/// The work lists shared with any of the groups (security ids): the work list library.
		/// </summary>
		public WorkListMetaDataData GetWorkListMetaDataByGuid(string[] guids)
		{
			WorkListMetaDataData lists = data.ReadDataSet<WorkListMetaDataData>("worklists");
			var shared = new HashSet<long>(lists.ListGroup.Rows.Cast<DataRow>()
				.Where(r => (guids ?? new string[0]).Contains((string)r["GroupSecurityID"])).Select(r => (long)r["ListRef"]));
			foreach (DataTable table in lists.Tables)
				foreach (DataRow row in table.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted && table.Columns.Contains("ListRef") && !shared.Contains((long)r["ListRef"])).ToList())
					row.Delete();
			lists.AcceptChanges();
			return lists;
		}

		/// <summary>
		/// The work list with the ref, with its rows of the other tables (null for an unknown ref).
		/// </summary>
		public WorkListMetaDataData GetSingleWorkListMetaData(long listRef)
		{
			DataRow found = data.ReadDataSet<WorkListMetaDataData>("worklists").WorkListMetaData.Rows.Cast<DataRow>().FirstOrDefault(r => (long)r["ListRef"] == listRef);
			return found == null ? null : GetMultipleWorkListMetaDataByUid(new List<string> { (string)found["ListUid"] }).Single();
		}

		/// <summary>
		/// Each work list with one of the refs, with its rows of the other tables (the library's export); unknown refs give nothing.
		/// </summary>
		public WorkListMetaDataData[] GetMultipleWorkListMetaData(long[] listRefs)
		{
			return listRefs.Select(GetSingleWorkListMetaData).Where(l => l != null).ToArray();
		}

		/// <summary>
		/// Each named work list (by uid) with its rows of the other tables; unknown uids give nothing.
		/// </summary>
		public WorkListMetaDataData[] GetMultipleWorkListMetaDataByUid(List<string> listUids)
		{
			var lists = new List<WorkListMetaDataData>();
			foreach (string uid in listUids ?? new List<string>())
			{
				WorkListMetaDataData list = data.ReadDataSet<WorkListMetaDataData>("worklists");
				DataRow found = list.WorkListMetaData.Rows.Cast<DataRow>().FirstOrDefault(r => (string)r["ListUid"] == uid);
				if (found == null)
					continue;
				long listRef = (long)found["ListRef"];
				foreach (DataTable table in list.Tables)
					foreach (DataRow row in table.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted && table.Columns.Contains("ListRef") && (long)r["ListRef"] != listRef).ToList())
						row.Delete();
				list.AcceptChanges();
				lists.Add(list);
			}
			return lists.ToArray();
		}

		/// <summary>
		/// The default columns of the kind of work list (none for a kind the data does not name).
		/// </summary>
		public WorkListTypeMetaDataData GetUserColumnsByListType(WorkListTypes workListType)
		{
			WorkListTypeMetaDataData columns = data.ReadDataSet<WorkListTypeMetaDataData>("listcolumns");
			foreach (DataRow row in columns.DefaultListColumn.Rows.Cast<DataRow>().Where(r => (int)r["ListType"] != (int)workListType).ToList())
				row.Delete();
			foreach (DataRow row in columns.ListType.Rows.Cast<DataRow>().Where(r => (int)r["ListType"] != (int)workListType).ToList())
				row.Delete();
			columns.AcceptChanges();
			return columns;
		}

		/// <summary>
		/// One data dictionary per named attribute ("class.name") that the dictionary knows, in the order asked.
		/// </summary>
		public DataDictionaryData[] GetEntityInformation(string[] attributeClassNames)
		{
			var answer = new List<DataDictionaryData>();
			foreach (string name in attributeClassNames)
			{
				XElement[] rows = Attributes().Where(a => string.Equals((string)a.Attribute("Class") + "." + (string)a.Attribute("Name"), name, StringComparison.OrdinalIgnoreCase)).ToArray();
				if (rows.Length > 0)
					answer.Add(Dictionary(rows));
			}
			return answer.ToArray();
		}

		/// <summary>
		/// One data dictionary per class asked, with all of its attributes.
		/// </summary>
		public DataDictionaryData[] GetEntityInformationByClass(string[] attributeClasses)
		{
			return attributeClasses
				.Select(c => Dictionary(Attributes().Where(a => string.Equals((string)a.Attribute("Class"), c, StringComparison.OrdinalIgnoreCase))))
				.ToArray();
		}

		/// <summary>
		/// The queryable fields: one data dictionary per attribute of the dictionary, with its constraint separator (the
		/// advanced finder's further value lines of a criterion).
		/// </summary>
		public DataDictionaryData[] GetQueryableDataDictionaryItems()
		{
			return Attributes().Select(a => Dictionary(new[] { a })).ToArray();
		}

		private IEnumerable<XElement> Attributes()
		{
			lock (data.SyncRoot)
				return data["DataDictionary"].Root.Elements("Attribute").ToArray();
		}

		private static DataDictionaryData Dictionary(IEnumerable<XElement> attributes)
		{
			var dictionary = new DataDictionaryData();
			foreach (XElement attribute in attributes)
			{
				DataDictionaryData.DataDictionaryRow row = dictionary.DataDictionary.NewDataDictionaryRow();
				row.Class = (string)attribute.Attribute("Class");
				row.Name = (string)attribute.Attribute("Name");
				row.DataFormat = (string)attribute.Attribute("DataFormat");
				row.Type = (string)attribute.Attribute("Type");
				row.DicomTag = (int)attribute.Attribute("DicomTag");
				if (attribute.Attribute("ConstraintSeperator") != null)
					row.ConstraintSeperator = (string)attribute.Attribute("ConstraintSeperator");
				dictionary.DataDictionary.AddDataDictionaryRow(row);
			}
			return dictionary;
		}
	}
}
