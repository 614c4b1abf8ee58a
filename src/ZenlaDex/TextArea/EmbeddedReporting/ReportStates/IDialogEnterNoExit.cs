namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    /// <summary>
    /// Marks a dialog-like state: entering it does not exit the state beneath it.
    /// </summary>
    public interface IDialogEnterNoExit
    {
    }
}
