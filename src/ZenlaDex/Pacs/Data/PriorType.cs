namespace ZenlaDex.Pacs.Data
{
    /// <summary>
    /// Type of Prior
    /// </summary>
    public enum PriorType
    {
        /// <summary>
        /// Relevant to current Request , as gathered from RIS
        /// </summary>
        PriorityRelevant = 0,

        /// <summary>
        /// Addition Prior &quot;relevant&quot;, from PACS
        /// </summary>
        RemainingRelevant = 1,
    }
}
