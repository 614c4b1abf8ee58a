/*
 * Pairs a cluster ID with an AE title, both of which can be changed after construction.
 */
namespace ZenlaDex.SearchLocations
{
	public class SearchLocationKey
	{
		private string clusterID =null;
		private string aeTitle = null;

        public SearchLocationKey(string clusterID, string aeTitle)
        {
            this.clusterID = clusterID;
            this.aeTitle = aeTitle;
        }

        public string ClusterID
        {
            get { return clusterID; }
            set { clusterID = value; }
        }

        public string AeTitle
        {
            get { return aeTitle; }
            set { aeTitle = value; }
        }

        /// <summary>
        /// Lists and combo boxes that display items through ToString show only the AE title.
        /// </summary>
        public override string ToString()
        {
            return aeTitle;
        }
    }
}
