namespace ZenlaDex.TextArea.ViewConfiguration
{
    public enum FormViewerLayouts
    {
        /// <summary>
        /// ColumnLayout is zero and so is the default.
        /// </summary>
        ColumnLayout, SingleLine,

        // Name the text area uses for the same layout
        SingleColumn = ColumnLayout
    }
}
