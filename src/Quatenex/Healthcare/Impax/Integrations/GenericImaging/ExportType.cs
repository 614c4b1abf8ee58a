namespace Quatenex.Healthcare.Impax.Integrations.GenericImaging
{
    /// <summary>
    /// What an export returns: the DICOM headers, the pixel frames, or both.
    /// </summary>
    public enum ExportType
    {
        Headers,
        Frames,
        HeadersAndFrames
    }
}
