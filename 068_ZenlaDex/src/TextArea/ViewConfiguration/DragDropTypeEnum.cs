namespace ZenlaDex.TextArea.ViewConfiguration
{
    public enum DragDropTypeEnum
    {
        /// <summary>
        /// AddNewControl drops a new control in. Internal moves a control that is already shown.
        /// </summary>
        AddNewControl,
        Internal,

        // Kinds no member above means
        External = 2,
        Undefined = 3
    }
}
