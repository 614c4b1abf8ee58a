using System;

namespace ZenlaDex.Pacs.Data
{
    /// <summary>
    /// Identifies an application entity (a search location / archive) across clusters: its ref
    /// is unique only together with the cluster id.
    /// </summary>
    [Serializable]
    public class GlobalAeId
    {
        private long aeRef;
        private string aeTitle;
        private string clusterId;

        public long AeRef
        {
            get { return aeRef; }
            set { aeRef = value; }
        }

        public string AeTitle
        {
            get { return aeTitle; }
            set { aeTitle = value; }
        }

        public string ClusterId
        {
            get { return clusterId; }
            set { clusterId = value; }
        }
    }
}
