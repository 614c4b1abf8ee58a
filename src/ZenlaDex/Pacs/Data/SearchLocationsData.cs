/*
 * Carries two lists of search locations, sources and destinations, as serializable mutable data;
 * each location has identifiers, two numeric references and three flags, with no behavior beyond
 * get and set.
 */
namespace ZenlaDex.Pacs.Data
{
    using System;

    [Serializable]
    public class SearchLocationsData
    {
        /// <summary>
        /// These are public fields rather than properties, and both stay null until a caller
        /// assigns an array.
        /// </summary>
        public SearchLocationData[] Sources;
        public SearchLocationData[] Destinations;
    }

    /// <summary>
    /// Differs from CacheLocationData by adding an alias, a service reference and three flags.
    /// </summary>
    [Serializable]
    public class SearchLocationData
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

        private string alias;
        public string Alias
        {
            get { return alias; }
            set { alias = value; }
        }

        private long serviceRef;
        public long ServiceRef
        {
            get { return serviceRef; }
            set { serviceRef = value; }
        }

        private long aeRef;
        public long AeRef
        {
            get { return aeRef; }
            set { aeRef = value; }
        }

        /// <summary>
        /// All three flags default to false on a new instance.
        /// </summary>
        private bool isInsideCluster;
        public bool IsInsideCluster
        {
            get { return isInsideCluster; }
            set { isInsideCluster = value; }
        }

        private bool isLinked;
        public bool IsLinked
        {
            get { return isLinked; }
            set { isLinked = value; }
        }

        private bool isConstrained;
        public bool IsConstrained
        {
            get { return isConstrained; }
            set { isConstrained = value; }
        }
    }
}
