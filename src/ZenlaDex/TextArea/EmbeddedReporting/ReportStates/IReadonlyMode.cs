namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    /// <summary>
    /// Marks a state that shows a report read-only.
    /// </summary>
    public interface IReadonlyMode
    {
    }
}
