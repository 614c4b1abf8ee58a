using System;

namespace ZenlaDex.Pacs.Data
{
    /// <summary>
    /// Indicates which system a holiday will apply to
    /// </summary>
    [Flags]
    public enum HolidayArea
    {
        /// <summary>
        /// Means the holiday should be honored wherever it appears
        /// </summary>
        Everywhere = 0,

        /// <summary>
        /// Means this holiday occurs in selecting new dynamic worklist dates.
        /// </summary>
        ScheduledWorklists = 1
    }
}
