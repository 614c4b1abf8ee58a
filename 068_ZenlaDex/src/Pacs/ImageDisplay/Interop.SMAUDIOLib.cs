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
        // The names the display (054) and the main controller (041) use for the same events.
        Add = AddKeyImage,
        KeyImageAdded = AddKeyImagesSet,
        KeyImageRemoved = RemoveKeyImagesSet,
        KeyImageUpdated = UpdateKeyImageNoteDescription,
        EditKeyImageNote = UpdateKeyImageNoteDescription,
        KeyImageViewDescription = ViewKeyImageNoteDescription,
        ViewKeyImageNote = ViewKeyImageNoteDescription
    }
}
