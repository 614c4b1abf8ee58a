using System;

namespace ZenlaDex.Pacs.Data
{
    /// <summary>
    /// Holiday Types , as used in Holidays.
    /// </summary>
    [Flags]
    public enum HolidayTypes
    {
        /// <summary>
        /// This is a really common one, the holiday always falls on a single date.
        /// </summary>
        SameDateEveryYear = 1,

        /// <summary>
        /// This is a common one, a holiday that falls on a particular day of the week. i.e - Third Tuesday of March or whatever.
        /// </summary>
        DayOfWeekInSpecificMonth = 2,

        /// <summary>
        /// A holiday that occurs only once.
        /// </summary>
        OneTimeOccurence = 3,

        /// <summary>
        /// The system doesn't know how to calculate the date of this holiday, instead you must manually enter the date.
        /// </summary>
        NoSimpleFormula = 4,
    }

}
