namespace ZenlaDex.Pacs.Data
{
    /// <summary>
    /// Defines the levels of precision we can use on a date range constraint
    /// </summary>
    public enum DateRangeGranularity
    {
        /// <summary>
        /// Ordered from coarsest to finest precision.
        /// </summary>
        YEAR,
        MONTH,
        DAY,
        HOUR,
        MINUTE,
        SECOND
    }
}
