using System.Xml.Serialization;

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
        LANRATIX,

        // No teaching files at the site: no member above means it
        TeachingFilesNotEnabled = 2,
    }
}
