using ZenlaDex.Pacs.Data;

namespace ZenlaDex.ScheduledWorklistHolidays
{
    /// <summary>
    /// How a holiday's date is given (column TYPE of HolidayData's AGFAHCE_HOLIDAY table): a date
    /// every year, a date this year only, or a day relative to a month (e.g. first Monday); the
    /// values the server keeps (HolidayTypes).
    /// </summary>
    public enum HolidayTypeEnum
    {
        DATE = HolidayTypes.SameDateEveryYear,
        DATE_ONCE = HolidayTypes.OneTimeOccurence,
        RELATIVE = HolidayTypes.DayOfWeekInSpecificMonth
    }
}
