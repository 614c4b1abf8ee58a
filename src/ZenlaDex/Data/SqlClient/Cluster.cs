using System.Collections.Generic;

namespace ZenlaDex.Data.SqlClient
{
    /// <summary>
    /// One cluster of application servers as stored in the directory.
    /// </summary>
    public class Cluster
    {
        public string ClusterID { get; set; }
        public string DisplayName { get; set; }
        public string ClusterDn { get; set; }
        public string EnterpriseUrl { get; set; }
        public List<AppServer> AppServers { get; set; }
    }
}
