/*
 * Lists drag-drop kinds; the default zero value is AddNewControl, not Undefined.
 */
namespace ZenlaDex.TextArea.ViewConfiguration
{
    public enum DragDropTypeEnum
    {
        AddNewControl,
        Internal,
        External,
        Undefined
    }
}
