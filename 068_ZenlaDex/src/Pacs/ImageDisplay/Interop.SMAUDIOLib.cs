namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// Kinds of key-image changes raised as events from the image display.
    /// </summary>
    public enum KeyImageEventEnum
    {
        AddKeyImage,
        RemoveKeyImage,
        AddKeyImagesSet,
        RemoveKeyImagesSet,
        ViewKeyImageNoteDescription,
        UpdateKeyImageNoteDescription,

        // Names the display and main controller use for the same events
        Add = AddKeyImage,
        KeyImageAdded = AddKeyImage,
        KeyImageRemoved = RemoveKeyImage,
        KeyImageUpdated = UpdateKeyImageNoteDescription,
        EditKeyImageNote = UpdateKeyImageNoteDescription,
        KeyImageViewDescription = ViewKeyImageNoteDescription,
        ViewKeyImageNote = ViewKeyImageNoteDescription
    }
}
