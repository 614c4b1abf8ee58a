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

        // Results no member above means
        FindPrior = 3,
        Good = 4,
        Bad = 5
    }
}
