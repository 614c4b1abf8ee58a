namespace ZenlaDex.ScheduledWorklistHolidays
{
    /// <summary>
    /// How a holiday's date is given (column TYPE of HolidayData's AGFAHCE_HOLIDAY table): a date
    /// every year, a date this year only, or a day relative to a month (e.g. first Monday).
    /// </summary>
    public enum HolidayTypeEnum
    {
        DATE = 0,
        DATE_ONCE = 1,
        RELATIVE = 2
    }
}
