namespace ZenlaDex.Pacs.Data
{
    /// <summary>
    /// Different levels of studyids requested by a query.
    /// </summary>
    public enum RequestRefTypeEnum
    {
        /// <summary>
        /// The study level is requested.
        /// </summary>
        Study,
        /// <summary>
        /// The series level is requested.
        /// </summary>
        Series,
        /// <summary>
        /// Object level is requested.
        /// </summary>
        Object,

        // No reference kind: no member above means it
        None = 3
    }
}
