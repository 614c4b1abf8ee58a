// Stand-in for the application server's holiday service (HolidayMaintenanceWebService.asmx), the operations of the
// client's proxy HolidayMaintenanceWebService that the holiday editor calls, on data/holidays.xml; and
// the dates the holidays fall on, which the scheduled work lists' answer carries.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using ZenlaDex.Pacs.Data;

namespace AppServer
{
	public class HolidayMaintenanceServiceHandler
	{
		private readonly DataStore data;

		public HolidayMaintenanceServiceHandler(DataStore data)
		{
			this.data = data;
		}

		public HolidayData GetAllHolidays()
		{
			return data.ReadDataSet<HolidayData>("holidays");
		}

		/// <summary>
		/// Keeps the new holidays, each with the next holiday ref.
		/// </summary>
		public HolidayData AddHolidays(HolidayData holidaysToAdd)
		{
			lock (data.SyncRoot)
			{
				HolidayData holidays = GetAllHolidays();
				long next = holidays.AGFAHCE_HOLIDAY.Select(h => h.HOLIDAY_REF).DefaultIfEmpty(0).Max();
				foreach (HolidayData.AGFAHCE_HOLIDAYRow row in holidaysToAdd.AGFAHCE_HOLIDAY)
					holidays.AGFAHCE_HOLIDAY.AddAGFAHCE_HOLIDAYRow(++next, row.NAME, row.AREA, row.TYPE, row.ORIGINAL_DATE, row.ACTIVE, row.HOLIDAY_UID, row.LAST_UPDATED);
				data.WriteDataSet("holidays", holidays);
				return holidays;
			}
		}

		/// <summary>
		/// Applies the changed rows (by holiday ref): deleted ones go, the others replace the kept row.
		/// </summary>
		public HolidayData UpdateHolidays(HolidayData holidaysToUpdate)
		{
			lock (data.SyncRoot)
			{
				HolidayData holidays = GetAllHolidays();
				foreach (DataRow row in holidaysToUpdate.AGFAHCE_HOLIDAY.Rows)
				{
					bool deleted = row.RowState == DataRowState.Deleted;
					DataRow kept = holidays.AGFAHCE_HOLIDAY.FindByHOLIDAY_REF((long)row["HOLIDAY_REF", deleted ? DataRowVersion.Original : DataRowVersion.Current]);
					if (kept != null && deleted)
						kept.Delete();
					else if (kept != null)
						kept.ItemArray = row.ItemArray;
				}
				holidays.AcceptChanges();
				data.WriteDataSet("holidays", holidays);
				return holidays;
			}
		}

		/// <summary>
		/// The dates from start to end (days) on which an active holiday falls, with its name: a date every year,
		/// a date once, or the weekday of the original date in the same week (1st..4th) of its month every year.
		/// </summary>
		public IEnumerable<KeyValuePair<DateTime, string>> HolidayDates(DateTime start, DateTime end)
		{
			foreach (HolidayData.AGFAHCE_HOLIDAYRow row in GetAllHolidays().AGFAHCE_HOLIDAY.Where(h => h.ACTIVE == "Y"))
			{
				DateTime original = DateTime.ParseExact(row.ORIGINAL_DATE, "yyyyMMdd", CultureInfo.InvariantCulture);
				for (int year = start.Year; year <= end.Year; year++)
				{
					DateTime date = original;
					if (row.TYPE == (int)HolidayTypes.SameDateEveryYear)
						date = new DateTime(year, original.Month, Math.Min(original.Day, DateTime.DaysInMonth(year, original.Month)));
					else if (row.TYPE == (int)HolidayTypes.DayOfWeekInSpecificMonth)
					{
						date = new DateTime(year, original.Month, 1);
						date = date.AddDays(((int)original.DayOfWeek - (int)date.DayOfWeek + 7) % 7 + 7 * ((original.Day - 1) / 7));
					}
					if (date.Date >= start.Date && date.Date <= end.Date && date.Year == year)
						yield return new KeyValuePair<DateTime, string>(date, row.NAME);
				}
			}
		}
	}
}
