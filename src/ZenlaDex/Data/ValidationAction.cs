namespace ZenlaDex.Data
{
    /// <summary>
    /// What a failed column rule does: ask the user, reject the value, or mark the column in error.
    /// </summary>
    public enum ValidationAction
    {
        Prompt,
        Reject,
        Alert
    }
}
