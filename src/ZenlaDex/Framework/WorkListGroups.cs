namespace ZenlaDex.Framework
{
    /// <summary>
    /// Groups of worklists.
    /// </summary>
    public enum WorkListGroups
    {
        /// <summary>
        /// Worklists contain scheduled studies.
        /// </summary>
        Scheduled,
        /// <summary>
        /// Worklist for other physicians.
        /// </summary>
        Signature,
        /// <summary>
        /// Standard worklist.
        /// </summary>
        Standard,
        /// <summary>
        /// Personalized worklists from other physicians.
        /// </summary>
        Personal,
        /// <summary>
        /// Worklist stored on the client.
        /// </summary>
        LocalCache,

        // Groups no member above means
        CdImport = 6,
        CdPrepared = 7,
        CdSearch = 8,
        WorklistSearchResults = 9
    }
}
