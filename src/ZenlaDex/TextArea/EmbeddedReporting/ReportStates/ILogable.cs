namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    /// <summary>
    /// Marks a state whose transitions and events are written to the state log.
    /// </summary>
    public interface ILogable
    {
    }
}
