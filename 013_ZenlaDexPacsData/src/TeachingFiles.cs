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

        // Names the application, text and image areas use for the teaching files kept in the PACS
        [XmlIgnore]
        InAPacsDb = IMPAX,
        [XmlIgnore]
        Internal_TFS = IMPAX,
        [XmlIgnore]
        Quatenex = IMPAX,
        [XmlIgnore]
        On = IMPAX,

        // No teaching files at the site: no member above means it
        TeachingFilesNotEnabled = 2,
        [XmlIgnore]
        Off = TeachingFilesNotEnabled
    }
}
