using System.Xml.Serialization;

namespace ZenlaDex.Pacs.Data
{
    /// <summary>
    /// The different types of search options available.
    /// </summary>
    public enum SearchTypes
    {
        /// <summary>
        /// Pacs options
        /// </summary>
        Pacs,
        /// <summary>
        /// Ris options
        /// </summary>
        Ris,
        /// <summary>
        /// TeachingFiles options
        /// </summary>
        TeachingFiles,

        // Search kinds no member above means
        None = 3,
        QuatenexFreeTextSearch = 4,
        ByUID = 5
    }
}
