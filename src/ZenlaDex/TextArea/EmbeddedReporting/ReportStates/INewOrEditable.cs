namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    /// <summary>
    /// Marks a state in which a report or addendum is being created or edited.
    /// </summary>
    public interface INewOrEditable
    {
    }
}
