namespace ZenlaDex.Pacs.Data
{
    /// <summary>
    /// Index constants for our worklist meta array literal.
    /// </summary>
    public enum WorkListArrayStructure
    {
        /// <summary>
        /// Fixed row positions in the worklist meta array; data rows start after the three header
        /// rows.
        /// </summary>
        MetaInfoRow,
        NameRow,
        TypeRow,
        FirstDataRow
    }

    /// <summary>
    /// ListReference
    /// DateTime
    /// EmergencyAccessRequired
    /// MaximumResultsExceeded
    /// </summary>
    public enum WorkList_MetaInfoArrayStructure
    {
        /// <summary>
        /// Positions of the values inside the meta info row.
        /// </summary>
        ListReference,
        DateTime,
        EmergencyAccessRequired,
        MaximumResultsExceeded
    }
}
