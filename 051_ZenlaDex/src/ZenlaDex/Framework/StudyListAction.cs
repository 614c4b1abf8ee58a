namespace ZenlaDex.Framework
{
    /// <summary>
    /// Summarizes what actions are available to the user in the StudyList in the Workspace
    /// </summary>
    public enum StudyListAction
    {
        /// <summary>
        /// Each member is one action a user can take in the workspace study list.
        /// </summary>
        OpenImage,
        AddImage,
        CloseImage,
        OpenReport,
        CloseStudy,
        SelectStudy
    }
}
