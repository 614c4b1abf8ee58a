/*
 * Holds four string fields describing one app server entry; the three-argument constructor also
 * derives its distinguished name from the cluster.
 */
using System;

namespace ZenlaDex.Data.SqlClient
{
	/**
	 * Description:
	 * Holds data 
	 */
	public class AppServer
	{
		private string whenChanged;
		private string machineName;
		private string machineSid;
		private string dn;

		public AppServer() {}

		public AppServer(string name, string sid, Cluster cluster) {
		    this.MachineName = name;
		    this.MachineSid = sid;
		    // The Dn is keyed by sid, not by name: sid "S-1" under ClusterDn "DC=x" gives
		    // "CN=S-1,CN=AppServers,DC=x", and a null cluster throws here.
		    this.Dn = String.Format( "CN={0},CN=AppServers,{1}", sid, cluster.ClusterDn );
		}

		public string WhenChanged {
			get {
				return whenChanged;
			}
			set {
				whenChanged = value;
			}
		}
		public string MachineName {
			get {
				return machineName;
			}
			set {
				machineName = value;
			}
		}
		public string MachineSid {
			get {
				return machineSid;
			}
			set {
				machineSid = value;
			}
		}
		public string Dn {
			get {
				return dn;
			}
			set {
				dn = value;
			}
		}
	}
}
