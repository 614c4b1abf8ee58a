namespace ZenlaDex.Pacs.Data
{
    /// <summary>
    /// The different types of search options available.
    /// </summary>
    public enum SearchTypes
    {
        /// <summary>
        /// Pacs options
        /// </summary>
        Pacs,
        /// <summary>
        /// Ris options
        /// </summary>
        Ris,
        /// <summary>
        /// TeachingFiles options
        /// </summary>
        TeachingFiles
    }
}
