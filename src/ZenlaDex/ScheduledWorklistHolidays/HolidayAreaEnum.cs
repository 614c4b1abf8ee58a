using ZenlaDex.Pacs.Data;

namespace ZenlaDex.ScheduledWorklistHolidays
{
    /// <summary>
    /// The area a holiday (a row of HolidayData's AGFAHCE_HOLIDAY table, column AREA) applies to;
    /// the holiday editor shows and writes work list holidays only (the server's HolidayArea value).
    /// </summary>
    public enum HolidayAreaEnum
    {
        WORKLIST = HolidayArea.ScheduledWorklists
    }
}
