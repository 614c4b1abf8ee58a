// Stand-in for the application server's work list meta-data service (WorkListMetaDataWebService.asmx), the
// operation of the client's proxy WorkListMetaDataService (014) that the scheduled work lists (073 library and
// calendar, 043 at a glance) call for a span of days: the holidays they skip, from the active work list holidays
// of data/holidays.xml, each on the days it falls on in the span (the stand-in has no scheduled lists).
using System;
using System.Linq;
using ZenlaDex.Pacs.Data;

namespace AppServer
{
	public class ScheduledWorkListsHandler
	{
		private readonly DataStore data;

		public ScheduledWorkListsHandler(DataStore data)
		{
			this.data = data;
		}

		public ScheduledWorkListLibraryMetaDataData GetScheduledWorkListMetaData(DateTime startDate, DateTime endDate)
		{
			var scheduled = new ScheduledWorkListLibraryMetaDataData();
			foreach (HolidayData.AGFAHCE_HOLIDAYRow holiday in new HolidayHandler(data).GetActiveHolidays().AGFAHCE_HOLIDAY.Where(h => h.AREA == 0))
			{
				DateTime original = DateTime.ParseExact(holiday.ORIGINAL_DATE, "yyyyMMdd", null);
				for (int year = startDate.Year; year <= endDate.Year; year++)
				{
					// Type 1 falls once; type 0 on its date every year; type 2 on the same weekday of the same week of its month.
					DateTime day = holiday.TYPE == 1 ? original : holiday.TYPE == 0 ? new DateTime(year, original.Month, Math.Min(original.Day, DateTime.DaysInMonth(year, original.Month))) : NthWeekday(year, original);
					if (day >= startDate.Date && day <= endDate.Date && !scheduled.HOLIDAYS.Any(h => h.NAME == holiday.NAME && h.DATE == day.ToString("yyyyMMdd")))
						scheduled.HOLIDAYS.AddHOLIDAYSRow(holiday.NAME, day.ToString("yyyyMMdd"));
				}
			}
			return scheduled;
		}

		private static DateTime NthWeekday(int year, DateTime original)
		{
			DateTime day = new DateTime(year, original.Month, 1);
			while (day.DayOfWeek != original.DayOfWeek)
				day = day.AddDays(1);
			return day.AddDays(7 * ((original.Day - 1) / 7));
		}
	}
}
