/*
 * Names key-image events: adding or removing images or sets, and viewing or updating the note
 * description.
 */
namespace ZenlaDex.Pacs.ImageDisplay
{
    public enum KeyImageEventEnum
    {
        AddKeyImage,
        RemoveKeyImage,
        AddKeyImagesSet,
        RemoveKeyImagesSet,
        ViewKeyImageNoteDescription,
        UpdateKeyImageNoteDescription,
    }
}
