namespace ZenlaDex.Framework
{
    /// <summary>
    /// Lets a search status dialog report whether to retry only failed searches, retry all of them,
    /// or close.
    /// </summary>
    public enum SearchStatusDialogResult
    {
        RetryFailed,
        RetryAll,
        Close,

        // Name the text area uses for the same result
        ReSyncAll = RetryAll,
        // Results no member above means
        FindPrior = 3,
        Good = 4,
        Bad = 5
    }
}
