namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    /// <summary>
    /// Marks a state whose report can be saved.
    /// </summary>
    public interface ISaveable
    {
    }
}
