using System.Xml.Serialization;

namespace ZenlaDex.Pacs.Data
{
    /// <summary>
    /// Priority value of a particular study.
    /// </summary>
    public enum StudyPriority
    {
        /// <summary>
        /// High priority
        /// </summary>
        High,

        /// <summary>
        /// Service Level Agreement priority
        /// </summary>
        SLA,

        /// <summary>
        /// Medium priority
        /// </summary>
        Med,

        /// <summary>
        /// Low priority
        /// </summary>
        Low,
    }
}
