/*
 * Lists the two form viewer layouts; ColumnLayout is the default.
 */
namespace ZenlaDex.TextArea.ViewConfiguration
{
    public enum FormViewerLayouts
    {
        ColumnLayout, SingleLine
    }
}
