/*
 * Holds a list of per-study cache records that XmlSerializer can read and write, each with a study
 * id, a job status and object copy counts.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Pacs.Data
{
    public class CacheStudyData
    {
        public CacheStudyData()
        {
            // A new instance starts with an empty list rather than null.
            CacheStudyItems = new List<CacheStudyItem>();
        }

        [XmlArray]
        public List<CacheStudyItem> CacheStudyItems { get; set; }
    }

    public class CacheStudyItem
    {
        /// <summary>
        /// With no XML attribute, XmlSerializer writes this as a child element, unlike the
        /// attribute-mapped fields below.
        /// </summary>
        public long ListCachedStudyRef { get; set; }        
        [XmlAttribute]
        public bool WasEverCached { get; set; }
        [XmlElement]
        public GlobalStudyId GlobalStudyId { get; set; }
        [XmlAttribute]
        public string JobStatus { get; set; }
        [XmlAttribute]
        public int ObjectsCopied { get; set; }
        [XmlAttribute]
        public int TotalObjects { get; set; }
    }
}
