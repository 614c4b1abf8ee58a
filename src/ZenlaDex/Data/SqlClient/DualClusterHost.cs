/*
 * Holds the connection details for a host that a cluster forwards to, along with that host's
 * directory entry name.
 */
namespace ZenlaDex.Data.SqlClient
{
    public class DualClusterHost
    {
        public DualClusterHost()
        {
        }

        /// <summary>
        /// The display name is the host name up to its first dot, so "alpha.beta" becomes "alpha".
        /// A name without a dot is used whole. The DN places the full host name under the cluster's
        /// forward destinations location.
        /// </summary>
        public DualClusterHost(string hostName, string remoteUserID, string remoteUserPassword, string loginDomain, Cluster cluster)
        {
            HostName = hostName;
            DisplayName = hostName.Contains(".") ? hostName.Substring(0, hostName.IndexOf(".")) : hostName;
            DualClusterHostDn = string.Format("CN={0},{1}", hostName, LdapLocation.ForwardDestinations(cluster.ClusterID));
            RemoteUserID = remoteUserID;
            RemoteUserPassword = remoteUserPassword;
            LoginDomain = loginDomain;
        }

        public string HostName { get; set; }
        public string DisplayName { get; set; }
        public string DualClusterHostDn { get; set; }
        public string RemoteUserID { get; set; }
        public string RemoteUserPassword { get; set; }
        public string LoginDomain { get; set; }
    }
}
