namespace ZenlaDex.Pacs.Framework
{
    /// <summary>
    /// Original is 0, so an unset field means Original.
    /// </summary>
    public enum CompressionTypes
    {
        Original = 0,
        Web = 1,

        // Names the preferences, application and display code use for the same two settings
        None = Original,
        NO_COMPRESSION = Original,
        Lossy = Web,
        WEB_COMPRESSION = Web,
        OPTIMIZED = Web,

        // Name the start code and embeddable viewer use for original images
        UNCOMPRESSED = Original
    }
}
