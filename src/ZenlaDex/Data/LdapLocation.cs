using Location = ZenlaDex.DirectoryServices.DN;

namespace ZenlaDex.Data
{	
	/// <summary>Provides LDAP locations</summary>
	public static class LdapLocation
	{
		/// <summary>
		/// Ids are inserted as given, with no escaping, so an id containing a comma or equals sign
		/// changes the path.
		/// </summary>
		public static Location Cluster(string clusterId)
		{
			// Every cluster location hangs directly under Impax, e.g. cluster "C1" gives "CN=C1,"
			// followed by the Impax path.
			return string.Format("CN={0},{1}", clusterId, Impax);
		}
		
		public static Location AppServers(string clusterId)
		{
			return string.Format("CN=AppServers,CN={0},{1}" , clusterId, Impax);
		}

		public static Location Services(string clusterId)
		{
			return string.Format("CN=Services,CN={0},{1}", clusterId, Impax);
		}
		
		public static Location Service(string serviceName, string clusterId)
		{
			// Built on Services, so a service named "Audit" in cluster "C1" sits at
			// "CN=Audit,CN=Services,CN=C1," followed by Impax.
			return string.Format("CN={0},{1}", serviceName, Services(clusterId));
		}

        public static Location StorageGroups(string clusterId)
        {
            return string.Format("CN=StorageGroups,CN={0},{1}", clusterId, Impax);
        }
	
		public static Location MessagingService(string clusterId)
		{
			// Same parent as Service, built through CreateChild instead of formatting, so both
			// forms must name the same place.
			return Services(clusterId).CreateChild("CN=MessagingService");
		}

        public static Location ForwardDestinations(string clusterId)
		{
			return
				string.Format(
                    "CN=ForwardDestinations,CN={0},{1}", 
                    clusterId,
                    Impax);
		}


		#region static properties
		/// <summary>Gets the Healthcare partition</summary>
		public static readonly Location Partition
			= new Location("CN=healthcare,DC=quatenex,DC=com");
		
		/// <summary>Gets "CN=Users" container</summary>
		public static readonly Location Users
			= Partition.CreateChild("CN=Users");

		/// <summary>Gets "CN=Quatenex" container</summary>
		public static readonly Location Quatenex 
			= Partition.CreateChild("CN=Quatenex");
		/// <summary>Gets "CN=Configuration" container</summary>
		public static readonly Location Configuration
			= Quatenex.CreateChild("CN=Configuration");
		
		/// <summary>Gets "CN=Impax" container</summary>
		public static readonly Location Impax
			= Configuration.CreateChild("CN=Impax");
	
        /// <summary>Gets the policy container for locating the cluster</summary>
		public static readonly Location ImpaxPolicy
			= Impax.CreateChild("CN=Policy");
		/// <summary>Gets "CN=Enterprise" container</summary>
		public static readonly Location Enterprise
			= Configuration.CreateChild("CN=Enterprise");
	
		/// <summary>Gets "CN=Workstations" container</summary>
		public static readonly Location Workstations
			= Enterprise.CreateChild("CN=Workstations");
        /// <summary> Gets "CN=StationContainers container as the child of the Enterprise container</summary>
        public static readonly Location StationContainers
            = Enterprise.CreateChild("CN=StationContainers");
		
		/// <summary> Gets "CN=License" container</summary>
		public static readonly Location License
			= Configuration.CreateChild("CN=License");
		
		/// <summary>Gets "CN=License Pool" container</summary>
		public static readonly Location LicensePool
			= License.CreateChild("CN=License Pool");
		
		/// <summary>Gets "CN=Cancelled Licenses" container</summary>
		public static readonly Location CancelledLicenses
			= License.CreateChild("CN=Cancelled Licenses");
		
        /// <summary>Gets "CN=Installed" container</summary>
        public static readonly Location InstalledLicenses
            = License.CreateChild("CN=Installed");

		/// <summary>Gets "CN=Reserved Licenses" container</summary>
		public static readonly Location ReservedLicenses
			= License.CreateChild("CN=Reserved Licenses");
		/// <summary>Gets "CN=Profiles,CN=User" container</summary>
		public static readonly Location UserProfiles		
			= Quatenex.CreateChild("CN=Profiles,CN=User");

		/// <summary>Gets "CN=Roles,CN=User" container</summary>
		public static readonly Location Roles
			= Quatenex.CreateChild("CN=Roles,CN=User");
	
		/// <summary>Gets "CN=Activities" container</summary>
		public static readonly Location Activities
			= Roles.CreateChild("CN=Activities");
		/// <summary>Gets "CN=Functions,CN=Security,CN=User" container</summary>
        public static readonly Location Functions
            = Quatenex.CreateChild("CN=Functions,CN=Security,CN=User");
		/// <summary>Gets "CN=Operations,CN=Security,CN=User" container</summary>
		public static readonly Location Operations
			= Quatenex.CreateChild("CN=Operations,CN=Security,CN=User");

		/// <summary>
		/// Like Functions and Operations, this passes a multi-level relative path; the security
		/// containers all share the "CN=Security,CN=User" branch under Quatenex.
		/// </summary>
		public static readonly Location Permissions
			= Quatenex.CreateChild("CN=Permissions,CN=Security,CN=User");

		public static readonly Location PermissionTemplates
			= Quatenex.CreateChild(@"CN=PermissionTemplates,CN=Security,CN=User");

        /// <summary>
        /// The location is named AccessControlRules but the container is "CN=AccessControl".
        /// </summary>
        public static readonly Location AccessControlRules
            = Quatenex.CreateChild(@"CN=AccessControl,CN=Security,CN=User");

		/// <summary>Gets "CN=Login" container</summary>
		public static readonly Location Login		
			= Quatenex.CreateChild("CN=Login,CN=Security,CN=User");
	
		/// <summary>Gets "CN=Active Sessions" container</summary>
		public static readonly Location ActiveSessions
			= Login.CreateChild("CN=Active Sessions");
		/// <summary>Gets "CN=Terminated Sessions" container</summary>
		public static readonly Location TerminatedSessions
			= Login.CreateChild("CN=Terminated Sessions");
	
		/// <summary>Gets "CN=Policy" container</summary>
		public static readonly Location SecurityPolicy
			= Quatenex.CreateChild("CN=Policy,CN=Security,CN=User");

		/// <summary>
		/// Sits beside the other security containers under "CN=Security,CN=User".
		/// </summary>
		public static readonly Location TeachingFunctionToStudyFunctionMap			
			= Quatenex.CreateChild("CN=TeachingFunctionToStudyFunctionMap,CN=Security,CN=User");
		#endregion
	}
}
