namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    /// <summary>
    /// Marks a dialog-like state: leaving it does not enter the state beneath it again.
    /// </summary>
    public interface IDialogExitNoEnter
    {
    }
}
