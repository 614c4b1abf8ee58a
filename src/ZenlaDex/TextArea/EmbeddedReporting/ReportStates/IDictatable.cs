namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    /// <summary>
    /// Marks a state in which dictation is running or can be started (the audio wizard is then unavailable).
    /// </summary>
    public interface IDictatable
    {
    }
}
