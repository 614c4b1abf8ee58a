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

        // Upper-case names the priority menu (UpdateStudyPriority) uses for the same priorities
        [XmlIgnore]
        STAT = High,
        [XmlIgnore]
        MEDIUM = Med,
        [XmlIgnore]
        LOW = Low
    }
}
