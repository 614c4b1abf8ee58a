namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// Feature ids of the image area's own buttons (the ones the display handles itself rather than passing them to the
    /// viewer), as the toolbar definitions name them. They follow the selection scope button (IDC_SELECTION, 2417).
    /// </summary>
    public enum ImageAreaFeature
    {
        ToggleOverlays = 2418,
        Dictation,
        DicomHelp,
        ResetTextSizeBars,
        Histogram,
        SnapShot,
        SnapshotEdit,
        SendEmail,
        BrainLabIntegration,
        UserChat
    }
}
