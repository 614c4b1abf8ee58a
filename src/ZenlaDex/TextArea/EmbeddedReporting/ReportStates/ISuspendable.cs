namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    /// <summary>
    /// Marks a state whose dictation can be suspended.
    /// </summary>
    public interface ISuspendable
    {
    }
}
