/*
 * Reads and changes cluster membership in an LDAP directory, where each cluster is a container
 * entry and each member app server is an entry under that cluster's AppServers container. Every
 * public member works by setting the inherited search state (RootDn, FillScope, Attributes,
 * Filter) and then calling fillResults, objectUpdate, objectDelete or DoesExist. Because that
 * state is shared, each call overwrites the previous call's settings, so every method sets what it
 * needs immediately before it queries or writes. Clusters queries the directory again on every
 * read, so most members re-read the full cluster list and each cluster's app servers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenlaDex;
using ZenlaDex.DirectoryServices;
using ZenlaDex.DirectoryServices.Ldap;
using ZenlaDex.Logging;
using log4net;
using ILdapResultCollection = ZenlaDex.DirectoryServices.Ldap.ILdapResultCollection;

namespace ZenlaDex.Data.SqlClient
{
    public class ClusterDac : LdapDacBase, IClusterDac
    {
        /// <summary>
        /// Holds the list from the most recent read of Clusters and is overwritten on every get; no
        /// other member reads it.
        /// </summary>
        private List<Cluster> clusters;

        public ClusterDac()
        {
        }

        public ClusterDac(ILdapConnectionPool pool)
            : base(pool)
        {
        }

        public List<Cluster> Clusters
        {
            // Runs two searches per read. The first is a one-level search under the configuration
            // root for container entries, which yields the clusters. Then there is one further
            // search per cluster for its app servers, so for three clusters the getter issues four
            // searches.
            get
            {
                RootDn = DnImpaxConfigurationRoot;
                FillScope = Scope.OneLevel;
                Attributes = new[] { LdapAttributeName.DisplayName, LdapAttributeName.CN, LdapAttributeName.Url };
                Filter = "(objectClass=container)";

                var clusterFiller = new AllClustersFiller();
                fillResults(clusterFiller.Fill);
                clusters = clusterFiller.Clusters;

                // GetAppServers changes RootDn, FillScope, Attributes and Filter. That is harmless
                // here only because the cluster search has already finished.
                log.DebugFormat("FillClusters: Found {0} cluster in LDAP", clusters.Count);

                // fill out the app servers for each cluster
                foreach (var c in clusters)
                    c.AppServers = GetAppServers(c);

                return clusters;
            }
        }

        public bool IsMultiCluster
        {
            // MyCluster is evaluated first, and it may add this machine to the default cluster as
            // a side effect. The later Clusters read therefore already includes that membership.
            // The result is true only if some other cluster has at least one app server; clusters
            // whose AppServers is null are skipped.
            get
            {
                var myClusterId = MyCluster.ClusterID;

                return
                    Clusters.Where(cluster => cluster.ClusterID != myClusterId).Where(cluster => cluster.AppServers != null)
                        .Any(cluster => cluster.AppServers.Count > 0);
            }
        }

        /// <summary>
        /// Returns null when no cluster has that exact, case-sensitive ID.
        /// </summary>
        public Cluster FindCluster(string clusterId)
        {
            return Clusters.FirstOrDefault(cluster => cluster.ClusterID == clusterId);
        }

        /// <summary>
        /// Finds this machine's app server entry anywhere under the configuration root by its cn,
        /// which is the machine SID. It then reads the cluster entry two levels above it: the app
        /// server entry, then AppServers, then the cluster. With no entry, the machine joins the
        /// default cluster. With more than one entry, it throws.
        /// </summary>
        public Cluster MyCluster
        {
            get
            {
                // Resetting filters
                ResetFillProperties();

                // Finds the the dn of hc_configRoot on this machine
                RootDn = DnImpaxConfigurationRoot;
                FillScope = Scope.Subtree;
                Filter = string.Format("(&(objectClass=zenlaDex-AppServer)(cn={0}))", myMachineSid);
                Attributes = new string[] { LdapAttributeName.Dn };
                var dnFiller = new List<string>();
                var dnFillerHost = new ZenlaDex.Data.SqlClient.Fillers.DnFiller(dnFiller);
                fillResults(dnFillerHost.Fill);

                if (dnFiller.Count > 1)
                    throw new ApplicationException("The app server belongs to more than one cluster");

                if (dnFiller.Count == 0)
                {
                    log.Info("MyCluster: This app server does not belong to any cluster.  Joining the default cluster.");

                    // DefaultCluster is read once for the add and again for the return. The second
                    // read re-queries Clusters, so the returned object reflects the new
                    // membership.
                    AddMyAppServerToCluster(DefaultCluster);

                    return DefaultCluster;
                }
                // Ex: CN=2107,CN=AppServers,CN=AppEnvironment,CN=hc_configRoot,CN=Global Data Objects
                var clusterDn = new DN(dnFiller.Single());

                // Ex: CN=hc_configRoot,CN=Global Data Objects
                var dnConfigRoot = clusterDn.GetParent().GetParent().ToString();

                // Resetting filters
                ResetFillProperties();

                // Performing another search with the newly found dn of hc_configRoot
                RootDn = dnConfigRoot;
                FillScope = Scope.Base;
                Attributes = new[] { LdapAttributeName.DisplayName, LdapAttributeName.CN, LdapAttributeName.Url };
                // The Base-scope search reads only the cluster entry itself. The Cluster built
                // here has no AppServers filled in, unlike the ones returned by Clusters.
                Cluster myCluster = null;
                fillResults(results =>
                             {
                                 var r = results[0];
                                 var dnAttribute = r[LdapAttributeName.DisplayName];
                                 myCluster = new Cluster
                                                 {
                                                     ClusterID = r[LdapAttributeName.CN].StringValues[0],
                                                     DisplayName = dnAttribute == null ? null : dnAttribute.StringValues[0],
                                                     ClusterDn = r.DN,
                                                     EnterpriseUrl =
                                                         r[LdapAttributeName.Url] == null
                                                             ? null
                                                             : r[LdapAttributeName.Url].StringValues[0]
                                                 };
                             });

                return myCluster;
            }
        }

        /// <summary>
        /// The default cluster is recognised only by the ID LOCALCLUSTER. Its absence is logged and
        /// raised as an exception rather than returned as null.
        /// </summary>
        public Cluster DefaultCluster
        {
            get
            {
                var cluster = Clusters.FirstOrDefault(c => c.ClusterID == "LOCALCLUSTER");
                if (cluster == null)
                {
                    log.Error("DefaultCluster: There is no default cluster");
                    throw new ApplicationException("There is no default cluster");
                }
                return cluster;
            }
        }

        /// <summary>
        /// Moves an app server into a cluster. It first removes the server's SID from every cluster
        /// that lists it, including the target cluster itself, and then writes a new app server
        /// entry whose DN comes from the AppServer built for the target cluster.
        /// </summary>
        public void AddAppServerToCluster(Cluster cluster, string machineName, string machineSid)
        {
            if (string.IsNullOrEmpty(machineSid))
                throw new ArgumentNullException("machineSid");
            
            if(cluster == null || string.IsNullOrEmpty(cluster.ClusterDn))
                throw new ArgumentNullException("cluster");

            // See if this cluster is already part of any cluster 
            var sameCluster = Clusters.FindAll(delegate(Cluster c) { return c.AppServers.Exists(delegate(AppServer a) { return a.MachineSid == machineSid; }); });
            
            if (sameCluster.Count > 0)
            {
                log.InfoFormat(
                    "AddAppServerToCluster: The App Server {0} was already part of another cluster.  Removing it before adding it to cluster {1}",
                    machineName, cluster.DisplayName);
                sameCluster.ForEach(c => this.RemoveAppServerFromCluster(c, machineSid));
            }

            var appServer = new AppServer(machineName, machineSid, cluster);

            Filter = "(objectClass=zenlaDex-AppServer)";
            
            var msg = string.Format("Adding App Server {0} to cluster {1}", machineName, cluster.DisplayName);
            log.Debug("AddAppServerToCluster: " + msg);
            // The event log entry includes the full stack trace, so the caller that triggered the
            // membership change can be identified later.
            EventLogger.Info(msg + "\n\nThis action was performed from:\n" + Environment.StackTrace);

            // The new entry stores the machine name as its display name and starts its revision
            // attribute at 1.
            var attributes = new System.Collections.Specialized.ListDictionary
                                 {
                                     {LdapAttributeName.DisplayName, appServer.MachineName},
                                     {QuatenexLdapAttributeName.Revision, "1"}
                                 };

            objectUpdate(appServer.Dn, attributes, QuatenexLdapClassName.AppServer);
        }
         
        /// <summary>
        /// Uses the fully qualified host name that DNS resolves for the local host. The SID comes
        /// from the static value computed once per process.
        /// </summary>
        public void AddMyAppServerToCluster(Cluster cluster)
        {
            var machineName = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName()).HostName;

            AddAppServerToCluster(cluster, machineName, myMachineSid);
        }

        /// <summary>
        /// The action is logged and written to the event log before the arguments are checked, so
        /// an invalid call still leaves a log entry.
        /// </summary>
        public void RemoveAppServerFromCluster(Cluster cluster, string machineSid)
        {
            var msg = string.Format("Removing App Server with sid of '{0}' from cluster '{1}'", machineSid, cluster.DisplayName);
            log.Info("RemoveAppServerFromCluster: " + msg);
            EventLogger.Info(msg + "\n\nThis action was performed from:\n" + Environment.StackTrace);

            if (string.IsNullOrEmpty(machineSid))
                throw new ArgumentNullException("machineSid");

            if (cluster == null || string.IsNullOrEmpty(cluster.ClusterDn))
                throw new ArgumentNullException("cluster");

            // Ex: CN=9251,CN=AppServers,CN=LOCALCLUSTER,CN=hc_configRoot,CN=Global Data Objects
            var dnString = string.Format("CN={0},CN=AppServers,{1}", machineSid, cluster.ClusterDn);

            Filter = "(objectClass=zenlaDex-AppServer)";

            // Deleting only when the entry exists makes removal of a server that is not a member a
            // no-op rather than an error.
            if (DoesExist(dnString))
                objectDelete(dnString, true);
        }

        /// <summary>
        /// Returns false if any cluster, including this one, already has the new display name.
        /// Renaming a cluster to its current name therefore fails. It also returns false when the
        /// cluster entry no longer exists. Otherwise, true is returned when objectUpdate returns a
        /// nonzero value.
        /// </summary>
        public bool RenameCluster(Cluster cluster, string newName)
        {
            if (cluster == null || string.IsNullOrEmpty(cluster.ClusterDn))
                throw new ArgumentNullException("cluster");

            if (Clusters.Exists(c => c.DisplayName == newName))
            {
                log.ErrorFormat("RenameCluster: Can not rename cluster '{0}' to '{1}'.  There is already a cluster named '{1}'.", cluster.DisplayName, newName);
                return false;
            }
            
            Filter = "(objectClass=container)";

            if (!DoesExist(cluster.ClusterDn))
                return false;

            var attributes = new System.Collections.Specialized.ListDictionary
                                 {
                                     {LdapAttributeName.DisplayName, newName}
                                 };

            var result = objectUpdate(cluster.ClusterDn, attributes, null);

            return result != 0;
        }

        /// <summary>
        /// Refuses to delete the LOCALCLUSTER cluster or a cluster whose entry is missing,
        /// returning false in both cases. Otherwise it deletes the cluster entry and returns true.
        /// </summary>
        public bool RemoveCluster(Cluster cluster)
        {
            if (cluster == null || string.IsNullOrEmpty(cluster.ClusterDn))
                throw new ArgumentNullException("cluster");

            Filter = "(objectClass=container)";

            // The default cluster should not be removed
            if (cluster.ClusterID == "LOCALCLUSTER")
            {
                log.ErrorFormat("RemoveCluster: Can't remove cluster '{0}' as it is the default cluster", cluster.DisplayName);
                return false;
            }

            if (!DoesExist(cluster.ClusterDn))
            {
                log.ErrorFormat("RemoveCluster: Can't remove cluster '{0}' because it does not exist", cluster.DisplayName);
                return false;
            }

            objectDelete(cluster.ClusterDn, true);
            
            return true;
        }

        #region Private Methods

        /// <summary>
        /// Lists the entries directly under the cluster's AppServers container and reads each one's
        /// display name, cn and whenChanged.
        /// </summary>
        private List<AppServer> GetAppServers(Cluster cluster)
        {
            RootDn = "CN=AppServers," + cluster.ClusterDn;
            FillScope = Scope.OneLevel;
            Attributes = new[] { LdapAttributeName.DisplayName, LdapAttributeName.CN, "whenChanged" };
            Filter = "objectClass=zenlaDex-AppServer";
            var appServerFiller = new AppServerFiller();
            fillResults(appServerFiller.Fill);

            return appServerFiller.AppServers;
        }

        #endregion

        #region Private Classes

        /// <summary>
        /// Callback target for fillResults. Each Fill call replaces Clusters with a new list built
        /// from that result set.
        /// </summary>
        private class AllClustersFiller
        {
            public List<Cluster> Clusters { get; private set; }

            public void Fill(ILdapResultCollection results)
            {
                Clusters = new List<Cluster>();

                foreach (var r in results)
                {
                    var dnAttribute = r[LdapAttributeName.DisplayName];
                    var clusterDisplayName = dnAttribute == null ? null : dnAttribute.StringValues[0];

                    Clusters.Add(new Cluster
                                     {
                                         ClusterID = r[LdapAttributeName.CN].StringValues[0],
                                         DisplayName = clusterDisplayName,
                                         ClusterDn = r.DN,
                                         EnterpriseUrl = r[LdapAttributeName.Url] == null ? null : r[LdapAttributeName.Url].StringValues[0]
                                     });
                }

                // Sorts by display name using the default string ordering, so clusters without a
                // display name come first.
                Clusters = Clusters.OrderBy(cluster => cluster.DisplayName).ToList();
            }
        }

        /// <summary>
        /// Callback target for fillResults that rebuilds AppServers from scratch on every Fill
        /// call.
        /// </summary>
        private class AppServerFiller
        {
            public List<AppServer> AppServers { get; private set; }

            public void Fill(ILdapResultCollection results)
            {
                AppServers = new List<AppServer>();

                foreach (var r in results)
                {
                    var dnAttribute = r[LdapAttributeName.DisplayName];
                    var machineName = dnAttribute == null ? null : dnAttribute.StringValues[0];
                    // whenChanged is read without a null check, so every app server entry must
                    // return it. It is kept as the raw directory string, not converted to a date.
                    var whenChangedString = r["whenChanged"].StringValues[0];

                    AppServers.Add(new AppServer
                                        {
                                            MachineSid = r[LdapAttributeName.CN].StringValues[0],
                                            MachineName = machineName,
                                            Dn = r.DN,
                                            // Format: 20070105192524.0Z
                                            WhenChanged = whenChangedString,
                                        });
                }
            }
        }

        #endregion

        /// <summary>
        /// The logger is named after the declaring type, which GetCurrentMethod resolves while the
        /// static fields are initialised.
        /// </summary>
        static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Computed once when the type is initialised and shared by every instance. MyCluster and
        /// AddMyAppServerToCluster both identify this machine by it.
        /// </summary>
        private static readonly string myMachineSid = Sid.GetMyMachineSid().ToString();

    }
}
