namespace ZenlaDex.Pacs.Data
{
    /// <summary>
    /// Enumerates the supported CNM Teaching Files Systems.
    /// </summary>
    public enum TeachingFiles
    {
        /// <summary>
        /// IMPAX
        /// </summary>
        IMPAX,

        /// <summary>
        /// LANRATIX
        /// </summary>
        LANRATIX
    }
}
