namespace ZenlaDex.ScheduledWorklistHolidays
{
    /// <summary>
    /// The area a holiday (a row of HolidayData's AGFAHCE_HOLIDAY table, column AREA) applies to;
    /// the holiday editor shows and writes work list holidays only.
    /// </summary>
    public enum HolidayAreaEnum
    {
        WORKLIST = 0
    }
}
