// Stand-in for the application server's work list metadata service, its scheduled work list operations
// (WorkListMetaDataService) that the work list library and the at-a-glance drawer call: the
// scheduled work lists of data/scheduledworklists.xml and the dates of the holidays of data/holidays.xml.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using ZenlaDex.Pacs.Data;

namespace AppServer
{
	public partial class WorkListMetaDataServiceHandler
	{
		/// <summary>
		/// All scheduled work lists, with the holidays that fall from the start to the end date.
		/// </summary>
		public ScheduledWorkListLibraryMetaDataData GetScheduledWorkListMetaData(DateTime startDate, DateTime endDate)
		{
			ScheduledWorkListLibraryMetaDataData lists = data.ReadDataSet<ScheduledWorkListLibraryMetaDataData>("scheduledworklists");
			foreach (KeyValuePair<DateTime, string> holiday in new HolidayMaintenanceServiceHandler(data).HolidayDates(startDate, endDate))
				lists.HOLIDAYS.AddHOLIDAYSRow(holiday.Value, holiday.Key.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
			return lists;
		}

		/// <summary>
		/// The scheduled work lists shared with any of the groups (security ids).
		/// </summary>
		public ScheduledWorkListLibraryMetaDataData GetScheduledWorkListMetaDataByGuid(string[] guids)
		{
			ScheduledWorkListLibraryMetaDataData lists = data.ReadDataSet<ScheduledWorkListLibraryMetaDataData>("scheduledworklists");
			var shared = new HashSet<long>(lists.ScheduledListGroup.Where(g => (guids ?? new string[0]).Contains(g.GroupSecurityID)).Select(g => g.ScheduledListRef));
			foreach (ScheduledWorkListLibraryMetaDataData.ScheduledListRow list in lists.ScheduledList.Where(l => !shared.Contains(l.ScheduledListRef)).ToList())
				DeleteList(list);
			lists.AcceptChanges();
			return lists;
		}

		/// <summary>
		/// The scheduled work list's instance on the date, as a work list of the group it is shared with first.
		/// </summary>
		public WorkListMetaDataData GetSingleScheduledWorkListMetaData(string scheduledListUid, DateTime workListDate)
		{
			ScheduledWorkListLibraryMetaDataData lists = data.ReadDataSet<ScheduledWorkListLibraryMetaDataData>("scheduledworklists");
			ScheduledWorkListLibraryMetaDataData.ScheduledListRow list = lists.ScheduledList.FirstOrDefault(l => l.ScheduledListUid == scheduledListUid);
			if (list == null)
				return null;
			var instance = new WorkListMetaDataData();
			long listRef = long.Parse(list.ScheduledListRef + workListDate.ToString("yyyyMMdd"));
			WorkListMetaDataData.WorkListMetaDataRow row = instance.WorkListMetaData.NewWorkListMetaDataRow();
			row.ListRef = listRef;
			row.ListUid = scheduledListUid + "." + workListDate.ToString("yyyyMMdd");
			row.ListType = (int)ZenlaDex.Clinical.Data.WorkListTypes.Scheduled;
			row.Caption = list.Caption;
			row.Criteria = list.Criteria;
			row.ActiveSort = false;
			row.DefaultSortColumnsXml = list.IsDefaultSortColumnsXmlNull() ? "" : list.DefaultSortColumnsXml;
			row.LastUpdated = list.LastUpdated;
			row.LastUpdatedUser = list.LastUpdatedUser;
			row.ScheduledListRef = list.ScheduledListRef;
			row.ScheduledListUid = scheduledListUid;
			row.ScheduledDate = workListDate;
			instance.WorkListMetaData.AddWorkListMetaDataRow(row);
			instance.UserList.Rows.Add(listRef, (object)RequestContext.Current?.UserName ?? DBNull.Value, true, true, list.LastUpdated);
			instance.ListGroup.Rows.Add(listRef, list.GetScheduledListGroupRows().First().GroupSecurityID);
			return instance;
		}

		/// <summary>
		/// The scheduled work list with its groups, days and columns (no list for an unknown ref).
		/// </summary>
		public ScheduledWorkListLibraryMetaDataData GetScheduledWorkListMetaDataByRef(long scheduledListRef)
		{
			ScheduledWorkListLibraryMetaDataData lists = data.ReadDataSet<ScheduledWorkListLibraryMetaDataData>("scheduledworklists");
			foreach (ScheduledWorkListLibraryMetaDataData.ScheduledListRow list in lists.ScheduledList.Where(l => l.ScheduledListRef != scheduledListRef).ToList())
				DeleteList(list);
			lists.AcceptChanges();
			return lists;
		}

		/// <summary>
		/// Saves the scheduled work lists sent: a deleted list goes with its rows; any other replaces the kept one
		/// (a new one, with a ref below 1, gets the next ref, as do the rows that name it or ref 0, the list being made:
		/// its priority grouping rule set; a new day gets the next day ref, a new column the next column ref).
		/// </summary>
		public bool UpdateScheduledWorkListMetaData(ScheduledWorkListLibraryMetaDataData data)
		{
			lock (this.data.SyncRoot)
			{
				ScheduledWorkListLibraryMetaDataData lists = this.data.ReadDataSet<ScheduledWorkListLibraryMetaDataData>("scheduledworklists");
				foreach (DataRow sent in data.ScheduledList.Rows.Cast<DataRow>().ToList())
				{
					bool deleted = sent.RowState == DataRowState.Deleted;
					long listRef = (long)sent["ScheduledListRef", deleted ? DataRowVersion.Original : DataRowVersion.Current];
					ScheduledWorkListLibraryMetaDataData.ScheduledListRow kept = lists.ScheduledList.FindByScheduledListRef(listRef);
					if (kept != null)
						DeleteList(kept);
					if (!deleted && listRef < 1)
					{
						long next = lists.ScheduledList.Rows.Cast<DataRow>().Select(r => (long)r["ScheduledListRef", r.RowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Current]).DefaultIfEmpty(200).Max() + 1;
						foreach (DataTable table in data.Tables)
							foreach (DataRow row in table.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted))
								foreach (string column in new[] { "ScheduledListRef", "SchedListRef", "ListRef" }.Where(c => table.Columns.Contains(c) && (Equals(row[c], listRef) || Equals(row[c], 0L))))
									row[column] = next;
					}
				}
				// A new day (the client numbers each save's new days from -1) and a new column (each sent with ref 0).
				NumberNewRows(lists.ScheduledDay, data.ScheduledDay, "ScheduledDayRef");
				NumberNewRows(lists.ScheduledListColumn, data.ScheduledListColumn, "ScheduledListColumnRef");
				lists.AcceptChanges();
				data.AcceptChanges();
				data.HOLIDAYS.Clear();
				lists.EnforceConstraints = false;
				lists.Merge(data);
				// The rule set rows sent with a deleted list go with it.
				foreach (ScheduledWorkListLibraryMetaDataData.PriorityRuleSetRow rule in lists.PriorityRuleSet.Where(r => lists.ScheduledList.FindByScheduledListRef(r.ListRef) == null).ToList())
					lists.PriorityRuleSet.RemovePriorityRuleSetRow(rule);
				this.data.WriteDataSet("scheduledworklists", lists);
			}
			return true;
		}

		/// <summary>
		/// Each new row sent (a ref below 1) gets the next ref after the highest kept.
		/// </summary>
		private static void NumberNewRows(DataTable kept, DataTable sent, string refColumn)
		{
			long next = kept.Rows.Cast<DataRow>().Select(r => (long)r[refColumn, r.RowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Current]).DefaultIfEmpty(0).Max();
			foreach (DataRow row in sent.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted && (long)r[refColumn] < 1).ToList())
				row[refColumn] = ++next;
		}

		/// <summary>
		/// Saves each scheduled work list sent (the library's new order of the lists, in their criteria).
		/// </summary>
		public bool UpdateScheduledWorkListMetaDataItems(ScheduledWorkListLibraryMetaDataData[] metaDataItems)
		{
			return metaDataItems.Select(UpdateScheduledWorkListMetaData).ToList().All(saved => saved);
		}

		/// <summary>
		/// Saves the scheduled work list sent, and gives back its ref.
		/// </summary>
		public bool UpdateScheduledWorkListMetaDataWithListRef(ScheduledWorkListLibraryMetaDataData data, ref long scheduledListRef)
		{
			bool saved = UpdateScheduledWorkListMetaData(data);
			scheduledListRef = data.ScheduledList.Select(l => l.ScheduledListRef).FirstOrDefault();
			return saved;
		}

		private static void DeleteList(ScheduledWorkListLibraryMetaDataData.ScheduledListRow list)
		{
			// Its priority grouping rule set names it by ListRef (no relation).
			var ruleSet = ((ScheduledWorkListLibraryMetaDataData)list.Table.DataSet).PriorityRuleSet.Where(r => r.RowState != DataRowState.Deleted && r.ListRef == list.ScheduledListRef);
			foreach (DataRow row in list.GetChildRows("ScheduledListScheduledListGroup").Concat(list.GetChildRows("ScheduledListScheduledDay")).Concat(list.GetChildRows("ScheduledListScheduledListColumn")).Concat(ruleSet).ToList())
				row.Delete();
			list.Delete();
		}
	}
}
