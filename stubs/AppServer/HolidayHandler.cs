// Stand-in for the application server's holiday service (HolidayMaintenanceWebService.asmx), the operations of the
// client's proxy HolidayMaintenanceWebService (014) that the scheduled work lists' holiday dialog (073) calls: the
// holidays of data/holidays.xml (the client's HolidayData), which the server keeps: add, update and delete.
using System.Data;
using System.Linq;
using ZenlaDex.Pacs.Data;

namespace AppServer
{
	public class HolidayHandler
	{
		private readonly DataStore data;

		public HolidayHandler(DataStore data)
		{
			this.data = data;
		}

		public HolidayData GetAllHolidays()
		{
			return data.ReadDataSet<HolidayData>("holidays");
		}

		public HolidayData GetActiveHolidays()
		{
			HolidayData holidays = GetAllHolidays();
			foreach (HolidayData.AGFAHCE_HOLIDAYRow row in holidays.AGFAHCE_HOLIDAY.Where(r => r.ACTIVE != "Y").ToList())
				row.Delete();
			holidays.AcceptChanges();
			return holidays;
		}

		/// <summary>
		/// The holidays sent, each under a new reference.
		/// </summary>
		public HolidayData AddHolidays(HolidayData holidaysToAdd)
		{
			lock (data.SyncRoot)
			{
				HolidayData holidays = GetAllHolidays();
				long next = holidays.AGFAHCE_HOLIDAY.Select(r => r.HOLIDAY_REF).DefaultIfEmpty(0).Max();
				foreach (HolidayData.AGFAHCE_HOLIDAYRow row in holidaysToAdd.AGFAHCE_HOLIDAY)
				{
					row.HOLIDAY_REF = ++next;
					holidays.AGFAHCE_HOLIDAY.ImportRow(row);
				}
				data.WriteDataSet("holidays", holidays);
				return holidaysToAdd;
			}
		}

		/// <summary>
		/// The changed holidays (by reference): changed rows replace the server's, deleted rows go.
		/// </summary>
		public HolidayData UpdateHolidays(HolidayData holidaysToUpdate)
		{
			lock (data.SyncRoot)
			{
				HolidayData holidays = GetAllHolidays();
				foreach (HolidayData.AGFAHCE_HOLIDAYRow row in holidaysToUpdate.AGFAHCE_HOLIDAY)
				{
					long reference = row.RowState == DataRowState.Deleted ? (long)row["HOLIDAY_REF", DataRowVersion.Original] : row.HOLIDAY_REF;
					HolidayData.AGFAHCE_HOLIDAYRow kept = holidays.AGFAHCE_HOLIDAY.FirstOrDefault(r => r.HOLIDAY_REF == reference);
					if (kept != null)
						holidays.AGFAHCE_HOLIDAY.RemoveAGFAHCE_HOLIDAYRow(kept);
					if (row.RowState != DataRowState.Deleted)
						holidays.AGFAHCE_HOLIDAY.ImportRow(row);
				}
				data.WriteDataSet("holidays", holidays);
				return holidaysToUpdate;
			}
		}

		public bool DeleteHoliday(long holidayRef)
		{
			lock (data.SyncRoot)
			{
				HolidayData holidays = GetAllHolidays();
				HolidayData.AGFAHCE_HOLIDAYRow kept = holidays.AGFAHCE_HOLIDAY.FirstOrDefault(r => r.HOLIDAY_REF == holidayRef);
				if (kept == null)
					return false;
				holidays.AGFAHCE_HOLIDAY.RemoveAGFAHCE_HOLIDAYRow(kept);
				data.WriteDataSet("holidays", holidays);
				return true;
			}
		}
	}
}
