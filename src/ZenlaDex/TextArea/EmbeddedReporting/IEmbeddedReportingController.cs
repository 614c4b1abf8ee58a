namespace ZenlaDex.TextArea.EmbeddedReporting
{
    /// <summary>
    /// The controller that runs embedded reporting (the typed or online controller), as other areas see it:
    /// while it is registered, embedded reporting is running and a dictation may be in progress.
    /// </summary>
    public interface IEmbeddedReportingController
    {
    }
}
