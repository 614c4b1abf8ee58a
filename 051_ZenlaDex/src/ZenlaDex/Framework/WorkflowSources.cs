namespace ZenlaDex.Framework
{
    /// <summary>
    /// Indicates how the patient was selected in Workspace
    /// </summary>
    public enum WorkflowSources
    {
        /// <summary>
        /// Unknown is the first member and therefore the default value of a WorkflowSources
        /// variable.
        /// </summary>
        Unknown,
        Worklist,
        Prior,
        SetAside
    };

}
