namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// Designates the type of toolbar in a situation where clinicians work 
    /// with more than one toolbar.
    /// </summary>
    public enum ToolbarType
    {
        /// <summary>
        /// Values are explicit and listed in descending order; declaration order does not matter.
        /// </summary>
        CONTEXT_TOOLBAR = 3,
        STANDARD_TOOLBAR = 2,
        TOP_TOOLBAR = 1,
        STUDY_NAVIGATION_TOOLBAR = 0
    }
}
