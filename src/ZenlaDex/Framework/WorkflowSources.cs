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
        SetAside,

        // Sources no member above means
        StudyList = 4,
        CycleOpen = 5,
        ExportBatch = 6,
        TEACHING_FILE = 7,
        DisplayTeachingFile = 8,
        Pacs = 9,
        PrivateMessage = 10
    };

}
