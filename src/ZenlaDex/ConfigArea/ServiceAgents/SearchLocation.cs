/*
 * Holds one search location's settings as XML attributes. Its values are copied from a data record
 * through the constructor, or set by the XML serializer after the parameterless constructor runs.
 * The location key joins the cluster ID and the service reference.
 */
using System;
using System.Xml.Serialization;

namespace ZenlaDex.ConfigArea.ServiceAgents
{
    [XmlRootAttribute("Location")]
    [Serializable]
    public class SearchLocation : ISearchLocation
    {
        public SearchLocation(ZenlaDex.Pacs.Data.SearchLocationData data)
        {
            Fill(data);
        }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor, and it then fills the properties
        /// from the XML attributes.
        /// </summary>
        public SearchLocation()
        {
        }

        [XmlAttribute(AttributeName = "aeRef")]
        public long AeRef { get; set; }

        [XmlAttribute(AttributeName = "aeTitle")]
        public string AeTitle { get; set; }

        [XmlAttribute(AttributeName = "alias")]
        public string Alias { get; set; }

        [XmlAttribute(AttributeName = "clusterID")]
        public string ClusterID { get; set; }

        [XmlAttribute(AttributeName = "serviceRef")]
        public long ServiceRef { get; set; }

        [XmlAttribute(AttributeName = "isInCluster")]
        public Boolean IsInCluster { get; set; }

        [XmlAttribute(AttributeName = "isLinked")]
        public Boolean IsLinked { get; set; }

        [XmlAttribute(AttributeName = "isConstrained")]
        public Boolean IsConstrained { get; set; }

        public string LocationKey
        {
            get
            {
                // Reading the key also writes the site's cluster ID into ClusterID when it is null
                // or empty, so that value is stored and later serialized. For example, ClusterID
                // "C1" and ServiceRef 42 give "C142".
                if (String.IsNullOrEmpty(ClusterID))
                {
                    ClusterID = ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.SiteInformation.ClusterId;
                }
                return ClusterID + ServiceRef;
            }
        }

        /// <summary>
        /// A null record throws at the first property read, after the entry log line.
        /// </summary>
        void Fill(ZenlaDex.Pacs.Data.SearchLocationData data)
        {
            log.Debug("Entering Fill(ZenlaDex.Pacs.Data.SearchLocationData data)");

            this.AeRef = data.AeRef;
            this.AeTitle = data.AeTitle;
            this.Alias = data.Alias;
            this.ClusterID = data.ClusterId;
            this.ServiceRef = data.ServiceRef;
            this.IsInCluster = data.IsInsideCluster;
            this.IsLinked = data.IsLinked;
            this.IsConstrained = data.IsConstrained;

            log.Debug("Exiting Fill(ZenlaDex.Pacs.Data.SearchLocationData data)");
        }

		/// <summary>
		/// One static logger is shared by every instance.
		/// </summary>
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.ConfigArea.SearchLocation");
    }
}
