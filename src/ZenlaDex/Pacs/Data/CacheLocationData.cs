/*
 * Holds a cluster id, an AE title and a numeric AE reference for one cache location as a
 * serializable, mutable bag with no logic or validation.
 */
using System;

namespace ZenlaDex.Pacs.Data
{
    [Serializable]
    public class CacheLocationData
    {
        private string clusterId;
        public string ClusterId
        {
            get { return clusterId; }
            set { clusterId = value; }
        }

        private string aeTitle;
        public string AeTitle
        {
            get { return aeTitle; }
            set { aeTitle = value; }
        }

        private long aeRef;
        public long AeRef
        {
            get { return aeRef; }
            set { aeRef = value; }
        }
    }
}
