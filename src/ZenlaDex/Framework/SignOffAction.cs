namespace ZenlaDex.Framework
{
    /// <summary>
    /// Specifies how the report should be opened (after it's been signed off)
    /// </summary>
    public enum SignOffAction
    {
        /// <summary>
        /// Opens the report in read only mode
        /// </summary>
        OpenReport,

        // Actions no member above means
        Activate = 1,
        Complete = 2
    }
}
