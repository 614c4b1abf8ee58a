namespace ZenlaDex.TextArea.EmbeddedReporting
{
    /// <summary>
    /// The watermark a report document shows, as the number the reporting component's ChangeWatermark takes:
    /// it shows the PRELIMINARY (1), VALIDATED (2) or NOTVALIDATED (3) header shapes.
    /// </summary>
    public enum WatermarkIndexes
    {
        WatermarkPreliminary = 1,
        WatermarkValidated = 2,
        WatermarkUnvalidated = 3
    }
}
