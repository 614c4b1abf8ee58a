namespace ZenlaDex.Pacs.Data
{
    /// <summary>
    /// Fixup Result Identifiers
    /// </summary>
    public enum FixUpStudyStatus
    {
        /// <summary>
        /// Bad Results, handled as failure, NoOfObject / SeriesCount = Zero
        /// </summary>
        Failed = 0,

        /// <summary>
        /// Acceptable good results, NoOfObject / SeriesCount > 0 or 
        /// PATIENT/STUDY Level query
        /// </summary>
        Success = -1,

        /// <summary>
        /// Not So good Results, since Roundtrip_Timeout_Exceeded, but validated Object Count retrieved.
        /// Acceptable for further processing
        /// </summary>
        TimedOut = 2,

        // Result no member above means
        WebServiceInvalidInput = 3
    }
}
