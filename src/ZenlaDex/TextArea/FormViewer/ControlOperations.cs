/*
 * Bit flags that combine, for example Select | StartEditMode gives 9; None is 0.
 */
using System;

namespace ZenlaDex.TextArea.FormViewer
{
    [Flags]
    public enum ControlOperations
    {
        None = 0,
        StartEditMode = 1,
        StopEditMode = 2,
        CancelEditMode = 4,
        Select = 8,
        Unselect = 16
    }
}
