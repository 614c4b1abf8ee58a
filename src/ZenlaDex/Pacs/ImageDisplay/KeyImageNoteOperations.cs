/*
 * Names the operations on a key image note, and whether a study change made no change, succeeded
 * or failed.
 */
namespace ZenlaDex.Pacs.ImageDisplay
{
    public enum KeyImageNoteOperations
    {
        AddKeyImages,
        EditKeyImageNoteDescription,
        RemoveKeyImages,
        RemoveKeyImageNote
    }

    public enum KeyImageStudyChangeStatus
    {
        NoChange,
        SuccessfulChange,
        UnsuccessfulChange
    }
}
