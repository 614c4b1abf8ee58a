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
        SelectStudy,

        // Actions no member above means
        Open = 6,
        OpenInContext = 7,
        OpenInTextAreaContext = 8,
        Reading = 9,
        Remove = 10,
        UpdatePreview = 11,
        UpdateTextArea = 12,
        ViewReport = 13,
        Viewing = 14
    }
}
