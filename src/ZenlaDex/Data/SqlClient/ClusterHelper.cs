using System;
using log4net;

namespace ZenlaDex.Data.SqlClient
{


/// <summary>
/// Utility class to look up information about the local cluster.
/// </summary>
public static class ClusterHelper
{
    private static readonly ILog log = LogManager.GetLogger(typeof(ClusterHelper));

    /// <summary>
    /// Returns the object representing the local cluster.
    /// </summary>
    public static Cluster Cluster
    {
        get
        {
            // Lazily cached with no lock, so concurrent first callers may each query ClusterDac.
            // The last assignment wins, and the value is never refreshed afterwards.
            if(myCluster == null)
            {
                myCluster = new ClusterDac().MyCluster;
            }
            return myCluster;
        }
    }

    /// <summary>
    /// Throws UnsupportedClusterException if clusterId does not match the local cluster.
    /// </summary>
    /// <param name="clusterId"></param>
    public static void EnsureLocalClusterId(string clusterId)
    {
        // The comparison is ordinal and case-sensitive. A null clusterId is rejected unless the
        // local ClusterID is itself null.
        if(clusterId != Cluster.ClusterID)
        {
            string msg = String.Format("cluster ID '{0}' is not supported", clusterId);
            log.Error("EnsureLocalClusterId: " + msg);
            throw new UnsupportedClusterException(msg);
        }
    }

    /// <summary>
    /// Returns the ClusterID of the local cluster.
    /// </summary>
    public static string LocalClusterId
    {
        get { return Cluster.ClusterID; }
    }

    //fields
    private static Cluster myCluster;
}
}
