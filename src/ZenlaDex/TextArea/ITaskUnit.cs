namespace ZenlaDex.TextArea
{
    /// <summary>
    /// Interface for communication with TaskUnit
    /// </summary>
    public interface ITaskUnit
    {
        event TaskUnit.SearchCompleteDelegate searchComplete;
        event TaskUnit.SearchStartedDelegate searchStarted;
        /// <summary>
        /// Add and Remove are counted per request; ResetRequest clears the count after an aborted
        /// search.
        /// </summary>
        void AddRequest();
        void RemoveRequest();
        void ResetRequest();
    }
}
