using System;
using System.Collections;
using System.Collections.Specialized;
using System.Text;
using System.Reflection;
using System.IO;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using ZenlaDex.Security.Principal;
using ZenlaDex.Security.AccessControl.Data;
using ZenlaDex.Data;
using ZenlaDex.Data.SqlClient;
using ZenlaDex.Data.Common;
using log4net;

namespace ZenlaDex.Security.AccessControl.DataAccess
{
	/// <summary>
	/// Data access class for Access Authority.
	/// </summary>
	public class AccessAuthorityDac : LdapDacBase
	{		
        
        #region Constants
        /// <summary>
        /// Time in minutes the teaching function map stays cached
        /// </summary>
        private const int defaultCacheDuration = 900;

        /// <summary>
		/// Key name for TeachingFunctionToStudyFunctionMap, used in application memory
		/// cache
		/// </summary>
		private const string teachingFunctionMapName = "TeachingFunctionToStudyFunctionMap";

        /// <summary>
		/// The cache identifier for the security role data.
		/// </summary>
        protected const string cacheKey = "AccessAuthorityDacCache";

        /// <summary>
        /// The function list cache identifier.
        /// </summary>
        protected const string functionListCacheKey = "FunctionListCacheKey";
        #endregion

        #region Static members
        /// <summary>
        /// The logger is named after the declaring type, so all instances and nested classes share
        /// it.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
        private static object reloadingSecurityRoleCache = new object();
		#endregion

        private AccessAuthorityDacCacheData _cache;

		/// <summary>
		/// The constructor.
		/// </summary>
		public AccessAuthorityDac()
		{
            // Every new instance either reuses the shared cached role data or triggers the initial
            // load, so the cache property is set before any Fill method can run.
            manageCache();
		}

        private void manageCache()
        {
            ZenlaDex.Cache.CacheManager cm = ZenlaDex.Cache.CacheManager.GetCacheManager();
            // The shared entry is read without the reload lock. A miss is checked again inside
            // ReloadCache under the lock.
            AccessAuthorityDacCacheData securityRoleCache = cm.GetData(cacheKey) as AccessAuthorityDacCacheData;
            if (securityRoleCache == null)
            {
                ReloadCache(true, cm);
            }
            else
            {
                cache = securityRoleCache;
            }
        }

        /// <summary>
        /// Reloads the cache form the directory service.
        /// </summary>
        /// <remarks>
        /// The method reloading the security role data only occurs after an access control amendment has occurred.
        /// <para>
        /// This method attempts to add a cache item to the application cache after the item reload action, if the 
        /// reload method has been called because the access controls are empty, or being created.
        /// </para>
        /// </remarks>
        /// <param name="initialCall">true if the method is called after the security cache is empty.</param>
        /// <param name="cm"></param>
        public void ReloadCache(bool initialCall, ZenlaDex.Cache.CacheManager cm)
        {
            // The static lock serialises reloads across all instances. The cache is read again
            // inside the lock, so a caller that waited while another thread finished an initial
            // load reuses that result instead of querying the directory a second time.
            lock (reloadingSecurityRoleCache)
            {
                AccessAuthorityDacCacheData securityRoleCache = cm.GetData(cacheKey) as AccessAuthorityDacCacheData;
                // An initial call reloads only when the shared entry is still missing. A
                // non-initial call always reloads, because it is made after the amendment value in
                // the directory has changed.
                if ((securityRoleCache == null) || (!initialCall))
                {
                    log.Debug("ReloadCache :Reloading security role cache");

                    string newAmendment;
                    securityRoleCache = (AccessAuthorityDacCacheData)InitializeSecurityRoleCache(cacheKey, out newAmendment);
                    if (securityRoleCache != null)
                    {

                        // update the application cache entry, so the changedCallback method is called when
                        // the role data has changed (by the dataTables being updated). We only want to do this
                        // once, since only the data tables are updated.
                        if (initialCall)
                        {
                            // The dependency watches the amendment attribute on the security
                            // policy entry, starting from the value read before the load.
                            // SecurityRoleDataHasChanged compares against it later to decide
                            // whether the entry is stale.
                            Cache.Expirations.LdapDependency ce = new Cache.Expirations.LdapDependency(DnSecurityPolicy,
                                QuatenexLdapAttributeName.Amendment, newAmendment,
                                new ZenlaDex.Cache.CacheItemHasLdapDataChanged(this.SecurityRoleDataHasChanged));
                            ce.MinimumWaitPeriod = AccessAuthorityDac.Configuration.MinWaitForCache(typeof(AccessAuthorityDac), cacheKey);
                            ZenlaDex.Cache.ICacheItemExpiration[] ceds = new ZenlaDex.Cache.ICacheItemExpiration[] { ce };
                            // The existing entry is removed before AddReloadable so that the add
                            // does not collide with an entry still registered under the same key.
                            cm.Remove(cacheKey); // Remove first to avoid locking conflicts
                            // The entry is registered with InitializeSecurityRoleCache as its
                            // reload callback, so the cache manager can rebuild the data itself.
                            // That callback checks that the key matches cacheKey.
                            cm.AddReloadable(cacheKey, securityRoleCache, ceds, Cache.CacheItemPriority.Normal,
                                new Cache.CacheItemReloadCallback(InitializeSecurityRoleCache));
                        }
                        else
                        {
                            // On a refresh only the stored value is replaced, under the storage
                            // lock. The expiration and reload callback registered on the initial
                            // call stay attached to the entry.
                            lock (ZenlaDex.Cache.CacheManager.CacheStorage)
                            {
                                ZenlaDex.Cache.CacheManager.CacheStorage.Update(cacheKey, securityRoleCache);
                            }
                        }
                        // Each instance keeps its own reference to the loaded data, so an instance
                        // created before a refresh keeps reading the older tables until
                        // ReloadCache runs on it.
                        cache = securityRoleCache;
                    }
                    else
                    {
                        log.Error("ReloadCache :Security cache failed to initialize");
                        // A null result is fatal. Without role data no capabilities could be
                        // computed, so the failure is raised rather than leaving the previous data
                        // in place.
                        throw new ApplicationException("Security cache failed to intialize");
                    }
                }
                else
                {
                    cache = securityRoleCache;
                }
            }
        }

		/// <summary>
		/// Gets or sets the cached security role data
		/// </summary>
		protected AccessAuthorityDacCacheData cache
		{
			get {return _cache;}
			set {_cache = value;}
		}		

		/// <summary>
		/// Read all roles for authenticated user from cache and store below effects of roles 
		/// and permissions in an AccessAuthorityData.RuleQueryRow
		/// </summary>
		/// <param name="segments">out parameter containing final query predicates for the users</param>
		/// <returns>Number of segments in the outputted segments array</returns>
		public int FillStudyRuleQuerySegments(out StudyRuleQuerySegment[] segments)
		{
			ArrayList retList = new ArrayList();
			AccessAuthorityData permissionList = new AccessAuthorityData();
			// This cast throws InvalidCastException if the thread principal does not implement
			// IQuatenexPrincipal, so callers need an authenticated principal of that type.
			IQuatenexPrincipal hcPrincipal = (IQuatenexPrincipal)Thread.CurrentPrincipal;
			FillStudyPermissions(permissionList,hcPrincipal.Roles);

			foreach(AccessAuthorityData.RuleRow ruleRow in permissionList.Rule.Rows)
			{
                // Rules are selected by a plain substring test on the serialized configuration.
                // Rows without a configuration, or whose configuration lacks the StudyAccessRule
                // type marker, contribute no segment.
                if (!ruleRow.IsConfigurationNull() && ruleRow.Configuration.IndexOf("type=\"StudyAccessRule\"") != -1)
				{
                    if (log.IsDebugEnabled)
				    {
                        log.Debug("FillStudyRuleQuerySegments(): Rule definition (Configuration) is: " + ruleRow.Configuration);
				    }

                    // convert the rule definition from its serialized form into an object
                    StudyAccessRule sar = StudyAccessRuleCache.GetStudyAccessRule(ruleRow.Configuration);

                    if (sar.QueryContentData != null)
                    {
                        // Each segment is labelled with the name of the permission that owns the
                        // rule, so a permission holding several rules yields several segments with
                        // the same name.
                        StudyRuleQuerySegment querySegment = new StudyRuleQuerySegment(
                            ruleRow.PermissionRow.name,
                            sar.QueryContentData);
                        retList.Add(querySegment);
                    }
                    else
				    {
					    log.Error("FillStudyRuleQuerySegments(): Cound not get QueryContentData from study rule");
				    }	
				}
			}

			// ToArray returns an empty array when no rule qualifies, so the count returned is 0 in
			// that case.
			segments = (StudyRuleQuerySegment[])retList.ToArray(typeof(StudyRuleQuerySegment));
			if (segments != null)
			{
				return segments.Length;
			}
			else
			{
				return -1;
			}
		}

		/// <summary>
		/// Create a set where each element is a permission, where the permission capabilities array
		/// contain true values for any capabilities granted to the authenticated user.
		/// </summary>
		/// <param name="ds">The resultant permission dataset</param>
        /// <param name="roles">roles for which to fill security</param>
        /// <param name="type">The functionType of permission set to return</param>
		/// <returns></returns>
		public int Fill(AccessAuthorityData ds, string[] roles, FunctionType type)
		{
			// This counts only the permissions newly added to ds. Permissions already present
			// before the call, or granted by more than one role, are counted once at most.
			int present = 0;

			// Roles are matched against the Role table's Key column, which holds the role entry's
			// DN, so callers must pass role DNs rather than plain names.
			if (roles.Length == 0)
			{
				return present;
			}
			string filter = buildRoleFilter(roles);
            // An empty roles array returns above, so the filter always lists at least one role.
            var userRoles = (AccessAuthorityDacCacheData.RoleRow[])this.cache.Role.Select(filter);
		    foreach (var rr in userRoles)
		    {
		        AccessAuthorityDacCacheData.PermissionRow[] rows = rr.GetPermissionRows();
		        foreach (AccessAuthorityDacCacheData.PermissionRow myRow in rows)
		        {
		            // A permission's function type comes from its first function in fillFunctions,
		            // and mixing types within one permission is rejected there. Matching on it
		            // therefore selects whole permissions.
		            if (myRow.FunctionType == (int)type)
		            {
		                // First check whether we have this permission already
		                if (ds.Permission.Rows.Find(myRow.Key) == null)
		                {
		                    // create a record in the permission row
		                    AccessAuthorityData.PermissionRow newRow = ds.Permission.NewPermissionRow();
		                    newRow.key = myRow.Key;
		                    newRow.name = myRow.Name;
		                    // The bit array is sized from the compile-time function count for the
		                    // type, not from the number of functions in the directory. A directory
		                    // function whose index is outside this range makes the assignment
		                    // below throw.
		                    newRow.Capability = new BitArray(GetFunctionCount(type));
		                    newRow.FunctionType = myRow.FunctionType;
		                    newRow.Type = myRow.Type;
		                    ds.Permission.AddPermissionRow(newRow);
		                    present++;

		                    foreach (AccessAuthorityDacCacheData.FunctionRow functionRow in myRow.GetFunctionRows())
		                    {
		                        // Only functions of the requested type set bits. Functions of
		                        // other types are ignored, because the indexes are counted
		                        // separately per type.
		                        if (functionRow.Type == (int)type)
		                        {
		                            // Work out which function index we are dealing with
		                            int index = this.getFunctionIndex(functionRow);

		                            // A negative index means FunctionNameMap does not know the
		                            // name. Such a function is logged and skipped, and the rest of
		                            // the permission is still granted.
		                            if (index >= 0)
		                            {
		                                newRow.Capability[index] = true;
		                            }
		                            else // the function index cannot be found, so the dll does not understand this function change
		                            {
		                                log.Warn("Fill:  unknown function " + functionRow.Name + ". Ignoring.");
		                                continue;
		                            }
		                        }
		                    }

		                    // Rules are copied for every permission of the requested type. User
		                    // permissions never carry rule rows, because fillPermission only
		                    // attaches rules to permissions of other types.
		                    foreach (AccessAuthorityDacCacheData.RuleRow myRuleRow in myRow.GetRuleRows())
		                    {
		                        AccessAuthorityData.RuleRow newRuleRow = ds.Rule.NewRuleRow();
		                        newRuleRow.FullName = myRuleRow.Name;
		                        if (!myRuleRow.IsConfigurationNull())
		                        {
		                            newRuleRow.Configuration = myRuleRow.Configuration;
		                        }
		                        // The rule is linked to its permission so that
		                        // FillStudyRuleQuerySegments can read the permission name through
		                        // ruleRow.PermissionRow.
		                        newRuleRow.SetParentRow(newRow);
		                        ds.Rule.AddRuleRow(newRuleRow);
		                    }

		                } // end rows[i] != null
		            } // end rows[i].Type == type
		        }// end for i in rows
		    }// end for i in userRoles

		    return present;
		}

        /// <summary>
        /// Create a set where each element is a permission, where the permission capabilities array
        /// contain true values for any capabilities granted to the authenticated user.
        /// </summary>
        /// <param name="userPermissions">the Permissions</param>
        /// <param name="roles">roles for which to fill security</param>
        /// <returns></returns>
        public int FillUserPermissions(AccessAuthorityData userPermissions, string[] roles)
        {
            return this.Fill(userPermissions, roles, FunctionType.User);
        }

        /// <summary>
        /// Create a set where each element is a study level permission, where the permission capabilities array
        /// contain true values for any capabilities granted to the authenticated user.
        /// </summary>
        /// <param name="studyPermissions">the Permissions</param>
        /// <param name="roles">roles for which to fill security</param>
        /// <returns></returns>
        public int FillStudyPermissions(AccessAuthorityData studyPermissions, string[] roles)
        {
            return this.Fill(studyPermissions, roles, FunctionType.Study);
        }

        /// <summary>
        /// Create a set where each element is a user function.
        /// </summary>
        /// <param name="functions"></param>
        /// <returns></returns>
        public int FillUserFunctionList(UniqueStringList functions)
        {
            return this.FillFunctionList(functions, FunctionType.User);
        }

		/// <summary>
		/// Create a set where each element is a study function.
		/// </summary>
		/// <param name="functions"></param>
		/// <returns></returns>
		public virtual int FillStudyFunctionList(UniqueStringList functions)
		{
            return this.FillFunctionList(functions, FunctionType.Study);
		}

        public virtual int FillTeachingFolderFunctionList(UniqueStringList functions)
        {
            return this.FillFunctionList(functions, FunctionType.TeachingFolder);
        }

        public int FillFunctionList(UniqueStringList functions, FunctionType type)
        {
            // The list is cleared first, so the result holds only the names for the requested
            // type, taken from FunctionNameList, not from the directory.
            functions.Clear();
            functions.AddRange(FunctionNameList.ForType(type));
            return functions.Count;
        }

        /// <summary>
        /// Returns a working capability object, sized to the correct size for this
        /// version of the code, containing false values for all
        /// permissions. This can then be set to true for permissions owned by user.
        /// </summary>
        /// <returns></returns>
        public static Capability GetEmptyUserCapability()
        {
            return GetEmptyCapability(FunctionType.User);
        }

		/// <summary>
		/// Returns a working capability object, sized to the correct size for this
		/// version of the code, containing false values for all
		/// permissions. This can then be set to true for permissions owned by user.
		/// </summary>
		/// <returns></returns>
		public static Capability GetEmptyStudyCapability()
		{
			return GetEmptyCapability(FunctionType.Study);
		}

        public static Capability GetEmptyCapability(FunctionType t)
        {
            // The width comes from GetFunctionCount, so a type that is not mapped there yields a
            // capability sized by FunctionCount.None.
            return new Capability(GetFunctionCount(t),
                false, false);
        }

		public static Capability GetEmptyStudyEmergencyCapability()
		{
            // The emergency capability uses twice the study function count, for example 2 × 40 =
            // 80 bits when there are 40 study functions, with all bits false.
            return new Capability(new BitArray(GetFunctionCount(FunctionType.Study) * 2,false));
		}

		/// <summary>
		/// load the teaching to study scope mapping hashtable cache
		/// </summary>
		public Hashtable GetFolderToStudyMap()
		{
			ZenlaDex.Cache.CacheManager cm = ZenlaDex.Cache.CacheManager.GetCacheManager();
			// The map is shared through the application cache under its own key, independent of
			// the role cache and of its amendment dependency.
			Hashtable hash = (Hashtable)cm.GetData( teachingFunctionMapName );
				
			if ( hash == null )
			{
				hash = createTeachingFunctionToStudyFunctionMap();
                if (hash != null)
                {
                    Cache.ICacheItemExpiration[] expirations = new Cache.ICacheItemExpiration[1];
				    // The map expires at an absolute time defaultCacheDuration minutes from now
				    // (900 minutes, that is 15 hours). It is not tied to directory changes.
				    expirations[0] = new Cache.Expirations.AbsoluteTime( DateTime.Now.AddMinutes(defaultCacheDuration));

                    // The stale entry is removed before adding, for the same reason as in
                    // ReloadCache. Two threads that both miss may each build the map, and the
                    // later add wins.
                    cm.Remove(teachingFunctionMapName); // Remove first to avoid locking conflicts
                    log.Debug("GetFolderToStudyMap: Resetting teaching function cache");
                    cm.Add(teachingFunctionMapName, hash, expirations, Cache.CacheItemPriority.Normal, null);
                }
                else
                {
                    string msg = "Reset of teaching function map cache failed";
                    log.Error("GetFolderToStudyMap: " + msg);
                    // A null map means the directory search did not return exactly one entry. That
                    // is treated as fatal rather than cached.
                    throw new ApplicationException(msg);
                }
			}

			return hash;
		}

		// <summary>
		// retrieve the list of permission templates names
		// 
		// </summary>
		// <returns></returns>
		public UniqueStringList GetTeachingFolderPermissionTemplateList( )
		{
            UniqueStringList list = new UniqueStringList();

            AccessAuthorityDacCacheData.PermissionTemplateListRow temp;
            // Only template rows whose FunctionType column equals 3 are listed. The template
            // filler stores FunctionType.TeachingFolder in that column for every row it keeps.
            foreach (var dr in this.cache.PermissionTemplateList.Select("FunctionType=3"))
            {
                temp = (AccessAuthorityDacCacheData.PermissionTemplateListRow)dr;
                list.Add(temp.Name);
            }
			return list;
		}

		// <summary>
		// retrieve the list of permission templates available
		// 
		// </summary>
		// <returns></returns>
		public Hashtable GetTeachingFolderPermissionTemplatesAndOperations( )
		{
            Hashtable result = new Hashtable();
            AccessAuthorityDacCacheData.PermissionTemplateListRow temp;
            AccessAuthorityDacCacheData.OperationForPermissionTemplateRow[] rows;
            string[] operations;
            int index;

            foreach (var dr in this.cache.PermissionTemplateList.Select("FunctionType=3"))
            {
                temp = (AccessAuthorityDacCacheData.PermissionTemplateListRow)dr;
                rows = temp.GetOperationForPermissionTemplateRows();
                operations = new string[rows.Length];
                index = 0;
                foreach (AccessAuthorityDacCacheData.OperationForPermissionTemplateRow oper in rows)
                {
                    operations[index++] = oper.Operation;
                }
                // Templates are keyed by their full DN. Hashtable.Add throws on a duplicate key,
                // and the table's key column is expected to keep those DNs unique.
                result.Add(temp.Key, operations);
            }
            return result;
		}

        /// <summary>
        /// Get permission template details based on DN name of the template
        /// </summary>
        /// <param name="templateName"></param>
        /// <returns></returns>
        public ListDictionary GetTemplate(string templateName)
        {
            // The lookup key is the DN rebuilt from the name, for example "Basic" becomes
            // "CN=Basic," followed by the templates root. It only matches if the stored DN has
            // exactly that form and case.
            AccessAuthorityDacCacheData.PermissionTemplateListRow temp = this.cache.PermissionTemplateList.FindByKey(buildPermissionTemplateDn(templateName));

            if (temp == null)
            {
                string msg = "Unable to find template: " + templateName;
                log.Info("GetTemplate: " + msg);
                // A missing template is reported with null, not an exception, so callers must
                // check for null.
                return null;
            }

            try
            {
                AccessAuthorityDacCacheData.OperationForPermissionTemplateRow[] operationRows = temp.GetOperationForPermissionTemplateRows();

                ListDictionary tempAttributes = new ListDictionary();
                tempAttributes.Add(LdapAttributeName.Dn, temp.Key);
                tempAttributes.Add(LdapAttributeName.Name, temp.Name);
                tempAttributes.Add(QuatenexLdapAttributeName.PermissionType, (PermissionType)temp.Type);
                // The key is added with a null value so that consumers reading the attribute set
                // always find it present.
                tempAttributes.Add(QuatenexLdapAttributeName.TeachingFolderRef, null); // unused today, included for possible future compatibility

                string[] operations = new string[operationRows.Length];
                int index = 0;
                foreach (AccessAuthorityDacCacheData.OperationForPermissionTemplateRow oper in operationRows)
                {
                    operations[index++] = oper.Operation;
                }
                tempAttributes.Add(QuatenexLdapAttributeName.PermittedOperations, operations);
                return tempAttributes;
            }
            catch (Exception e)
            {
                log.Error("GetTemplate: failure reading from cache template " + templateName, e);
                return null;
            }
        }

		/// <summary>
		/// Returns the name of the teaching folder from the full DN of the template
		/// </summary>
		/// <param name="templateDn"></param>
		/// <returns></returns>
		public string GetTeachingFolderTemplateName(string templateDn)
		{
            var currentRdn = new ZenlaDex.DirectoryServices.DN(templateDn);
            // This returns the value of the leftmost RDN. For "CN=Basic,OU=Templates" that is
            // "Basic".
            return currentRdn.CurrentRdn.Value;
		}

        public static int GetFunctionCount(FunctionType type)
        {
            FunctionCount fc = FunctionCount.None;
            switch (type)
            {
                case FunctionType.User: fc = FunctionCount.User; break;
                case FunctionType.Study:
                // Export shares the study bit layout, so export capabilities are sized by the
                // study function count.
                case FunctionType.Export: fc = FunctionCount.Study; break;
                case FunctionType.TeachingFolder: fc = FunctionCount.Teaching; break;
            }
            // Any type not listed here falls through to FunctionCount.None.
            return (int)fc;
        }

        /// <summary>
		/// Build a filter that groups like permissions together
		/// </summary>
		/// <param name="roles"></param>
		/// <returns></returns>
		protected string buildRolePermissionFilter(string[] roles)
		{
			StringBuilder filter = new StringBuilder();
			// The filter requires a permissions attribute and ORs the role names. For roles "a"
			// and "b" it is "(&(zenlaDex-Permissions=*)(|(cn=a)(cn=b)))".
			filter.Append("(&(zenlaDex-Permissions=*)(|");
			foreach ( string role in roles )
			{
				filter.Append("(cn=");
				filter.Append(escapeLdapFilterValue(role));
				filter.Append(")");
			}
			filter.Append("))");

			return filter.ToString();
		}

        /// <summary>
        /// Escapes the characters that have a special meaning inside an LDAP filter value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string escapeLdapFilterValue(string value)
        {
            // A null value is passed through unchanged and appends nothing.
            if (value == null)
                return value;

            // The backslash is replaced first. Otherwise the backslashes introduced by the later
            // escapes would themselves be escaped again. For example "a*(b" becomes "a\2a\28b".
            return value.Replace("\\", "\\5c").Replace("*", "\\2a").Replace("(", "\\28")
                .Replace(")", "\\29").Replace("\0", "\\00");
        }
        
		/// <summary>
		/// Assign all directory results returned by the search criteria passed in
		/// to the object relational class, supporting Permission information
		/// for the access authority.
		/// </summary>
		/// <returns>The newly loaded security role cache data.</returns>
		public object InitializeSecurityRoleCache(string key, out string newAmendment)
		{
			// This method is also the reload callback registered with the cache manager. It
			// refuses any key other than cacheKey so that it can never fill a different entry with
			// role data.
			if (!key.Equals(cacheKey))
			{
				string msg = string.Format("Unable to load cache, invalid cache key. Expected: {0}, received: {1}", cacheKey, key);
				log.Error("InitializeSecurityRoleCache: " + msg);
                throw new ApplicationException(msg);
			}
			// The amendment is read before the role data, so a change made during the load leaves
			// a newer value in the directory than the dependency baseline and is detected later.
			newAmendment = GetAmendment();

			// The fill properties are inherited instance state shared by every search. They are
			// reset before each search so that scope, root, filter or attributes from a previous
			// query cannot leak into this one.
			ResetFillProperties();
			FillScope = ZenlaDex.DirectoryServices.Ldap.Scope.Subtree;
			RootDn = DnRoleRoot;
			Filter = LdapHelper.BuildFilterElement(LdapAttributeName.ObjectClass,QuatenexLdapClassName.Role);
			// Only the name and the permission list of each role are requested. Everything else is
			// resolved against the lookup tables that CacheInitializer loads first.
			Attributes = new string[] {LdapAttributeName.Name, QuatenexLdapAttributeName.Permissions };

			CacheInitializer c = new CacheInitializer();
            fillResults(new ZenlaDex.DirectoryServices.Ldap.LdapSearchFiller(c.Fill));

            if (log.IsDebugEnabled)
            {
                log.Debug("InitializeSecurityRoleCache: New amendment is " + newAmendment);
            }
            
            // Reload the study access rule cache, since this cache and the access authority cache need to be
            // in sync
            StudyAccessRuleCache.Reload();

            return c.Cache;
		}
        
		/// <summary>
		/// Callback method after ldap amendment value is changed
		/// </summary>
		/// <param name="securityDn"></param>
		/// <param name="amendmentAttribute"></param>
		/// <param name="val"></param>
		/// <returns>true if changed</returns>
		public bool SecurityRoleDataHasChanged(string securityDn, string amendmentAttribute, string val)
		{
			// Compare returning false means the stored amendment differs from val, which the cache
			// treats as "changed".
			return !Compare( securityDn, amendmentAttribute, val);
		}

		/// <summary>
		/// Read the amendment id from LDAP
		/// </summary>
		/// <returns></returns>
		protected string GetAmendment()
		{
			ResetFillProperties();
			// This is a base-scope read of the single policy entry, which holds the amendment
			// counter.
			FillScope = ZenlaDex.DirectoryServices.Ldap.Scope.Base;
			RootDn = DnSecurityPolicy;
			Filter = LdapHelper.BuildFilterElement(LdapAttributeName.ObjectClass,QuatenexLdapClassName.ImpaxPolicy);
			Attributes = new string[] {QuatenexLdapAttributeName.Amendment };

			SecurityAmendment_Filler s = new SecurityAmendment_Filler();
            // If the entry or the attribute is absent, the amendment stays "-1".
            fillResults(new ZenlaDex.DirectoryServices.Ldap.LdapSearchFiller(s.Fill));
			return s.Amendment;
		}

		/// <summary>
		/// Create a hashtable of teaching folder functions to study level functions
		/// This information is found on ZenlaDex Teaching Function Root
		/// uses passed credentials.
		/// </summary>
		protected Hashtable createTeachingFunctionToStudyFunctionMap()
		{
			ResetFillProperties();
			RootDn = DnTeachingFunctionToStudyFunctionMap;
			
			CreateTeachingFunctionToStudyFunctionMap_Filler c = new CreateTeachingFunctionToStudyFunctionMap_Filler();
            // The map is built only when the search reports exactly one result. Zero or several
            // results produce null.
            if (fillResults(new ZenlaDex.DirectoryServices.Ldap.LdapSearchFiller(c.Fill)) == 1)
            {
                XmlDocument doc = new XmlDocument();
                // No resolver is set, so external entities and DTDs referenced by the stored XML
                // are not fetched while parsing.
                doc.XmlResolver = null;
                doc.LoadXml(c.result);

                // The serialized type names come from the directory text. Type.GetType returns
                // null for a name it cannot resolve.
                Type t = Type.GetType(doc.SelectSingleNode("TypeInfo").Attributes["type"].Value);
                Type[] innerTypes = getInnerTypes(doc.SelectSingleNode("TypeInfo"));

                XmlSerializer sr = ZenlaDex.Xml.SerializerFactory.Create(t, innerTypes);

                ZenlaDex.Xml.Serialization.XmlSerializableHashtable xmlHash =
                    (ZenlaDex.Xml.Serialization.XmlSerializableHashtable)sr.Deserialize(new StringReader(doc.FirstChild.InnerXml));
                return xmlHash.InnerHashtable;
            }
            else
            {
                return null;
            }
		}

        /// <summary>
        /// Gets the inner types for the Hashtable from the XML TypeInfo node.
        /// </summary>
        /// <param name="typeInfo"></param>
        /// <returns></returns>
        private Type[] getInnerTypes(XmlNode typeInfo)
        {
            XmlAttribute attr = typeInfo.Attributes["innerTypes"];

            if (attr == null)
                return new Type[0];

            string innerTypesAttr = attr.Value;

            // This comparison is against the XmlAttribute object, not its value, so an attribute
            // with empty text falls through to the split check below.
            if (innerTypesAttr == null || attr.Equals(String.Empty))
                return new Type[0];

            char sep = ';';
            // Empty segments are skipped below, so the array keeps its full length and unused
            // trailing slots stay null. For example "A;;B" gives [A, B, null].
            string[] innerTypesSplit = innerTypesAttr.Split(sep);
            if (innerTypesSplit.Length == 0 || innerTypesSplit[0].Equals(String.Empty) || innerTypesSplit[0].Equals(""))
                return new Type[0];

            Type[] innerTypes = new Type[innerTypesSplit.Length];
            int i = 0;
            foreach (string s in innerTypesSplit)
            {
                if (s != null && !s.Equals(String.Empty) && !s.Equals(""))
                {
                    innerTypes[i++] = Type.GetType(s);
                }
            }
            return innerTypes;
        }

        /// <summary>
        /// Returns the function type stored in the results array of ldap collections.
        /// </summary>
        /// <param name="results"></param>
        /// <returns></returns>
        protected int getFunctionTypeFromResult(ZenlaDex.DirectoryServices.Ldap.LdapResultCollection results)
        {
            // A missing result, entry, attribute or value list yields 0 instead of throwing. A
            // value that is not numeric still throws in Convert.ToInt32.
            if (results.Count == 0 || results[0] == null || results[0][QuatenexLdapAttributeName.FunctionType] == null ||
               results[0][QuatenexLdapAttributeName.FunctionType].StringValues == null)
                return 0;

            return Convert.ToInt32(results[0][QuatenexLdapAttributeName.FunctionType].StringValues[0]);
        }

        #region Fill() support
        /// <summary>
        /// Build a filter that matches the permitted roles.
        /// </summary>
        /// <param name="roles"></param>
        /// <returns></returns>
        protected string buildRoleFilter(string[] roles)
        {
            StringBuilder filter = new StringBuilder();
            filter.Append("Key in (");
            bool first = true;
            foreach (string role in roles)
            {
                if (!first)
                {
                    filter.Append(",");
                }
                // Each role is formatted by DbHelper for use as a DataTable filter literal, and
                // the results are joined with commas inside "Key in (...)".
                filter.Append(DbHelper.FormatFilterString(role));
                first = false;
            }
            filter.Append(")");
            return filter.ToString();
        }

		protected virtual int getFunctionIndex(AccessAuthorityDacCacheData.FunctionRow fr)
		{
            // The index comes from the compiled FunctionNameMap, not from the Index column of
            // FunctionList. It returns a negative value for a name the map does not know.
            return FunctionNameMap.IndexOf((FunctionType)fr.Type, fr.Name);
		}
        #endregion

		/// <summary>
		/// Get all the functions the user has for a given operation.
		/// </summary>
		/// <param name="operation">The operation Dn A1,B1,FT</param>
		/// <returns></returns>
		public int[] GetFunctionIndexForOperation(string operation, FunctionType fType)
		{
			log.Debug(string.Format("{0} : Getting function index for operation {1}", "GetFunctionIndexForOperation", operation));

			// look up this operations record in the cache
			AccessAuthorityDacCacheData.OperationListRow oper = cache.OperationList.FindByKey(operation);
			if (oper == null)
			{
				string msg = string.Format("{0} : Nothing found in operation list for operation {1}", "GetFunctionIndexForOperation", operation);
				log.Error(msg);
				throw new ApplicationException( msg );
			}
			log.Debug( string.Format("{0} : found the following info for operation {1} name is {2}, key is {3}", 
				"GetFunctionIndexForOperation", operation, oper.Name, oper.Key ));

			// get its related function record
            AccessAuthorityDacCacheData.FunctionsForOperationRow[] rows = oper.GetFunctionsForOperationRows();

			//check if there are functions related to this operation
			if (rows.Length <= 0)
			{
				string s = string.Format("{0} : no functions for operation {1}", "GetFunctionIndexForOperation", operation);
				log.Error(s);
				// An operation with no functions returns a one-element array holding 0, not an
				// empty array.
				return new int[1];
			}

			//gets the values of the function indexes
			int[] value = new int[rows.Length];
			int index = 0;
			foreach (AccessAuthorityDacCacheData.FunctionsForOperationRow funcOpFunctionRow in rows)
			{
				AccessAuthorityDacCacheData.FunctionListRow fun = cache.FunctionList.FindByKey(funcOpFunctionRow.Name);
				if (fun != null)
				{
					// This is the directory-order index assigned per function type by
					// FillFunctionList_Filler, not the FunctionNameMap index used by Fill.
					value[index] = fun.Index;
					index++;
				}
			}

			Array.Resize(ref value, index);
			return value;
		}

		protected string buildPermissionTemplateDn(string templateName)
		{
            return string.Format("CN={0},{1}", templateName, DnPermissionTemplatesRoot);
		}

        #region Private classes
        private class StudyAccessRuleCache
        {
            private static ZenlaDex.Xml.Serialization.UTF8XmlSerializer ruleConfigSerializer = new ZenlaDex.Xml.Serialization.UTF8XmlSerializer(typeof(RuleConfig));
            private static Hashtable rules = new Hashtable();
            private static readonly object rulesLock = new object();

            public static StudyAccessRule GetStudyAccessRule(string configuration)
            {
                // Return from our cache
                StudyAccessRule sar = null;
                // The same lock guards lookup and insert, so concurrent callers parse a given
                // configuration at most once per generation.
                lock (rulesLock)
                {
                    sar = (StudyAccessRule)rules[configuration];
                    if (sar == null)
                    {
                        RuleConfig rc = (RuleConfig)ruleConfigSerializer.Deserialize(configuration);
                        sar = (StudyAccessRule)rc.Rule;
                        rules[configuration] = sar;
                    }
                }
                return sar;
            }

            public static void Reload()
            {
                lock (rulesLock)
                {
                    // A new table replaces the old one rather than being cleared. Callers holding
                    // a rule already returned keep it unaffected.
                    rules = new Hashtable();
                }
            }
        }

        private class SecurityAmendment_Filler
        {
            /// <summary>
            /// "-1" stands for "no amendment read" when the policy entry or its attribute is
            /// missing.
            /// </summary>
            public string Amendment = "-1";
            public void Fill(ZenlaDex.DirectoryServices.Ldap.ILdapResultCollection results)
            {
                // Only the first entry and the first value are used.
                if ((results[0] != null) && (results[0][QuatenexLdapAttributeName.Amendment] != null) &&
                    (results[0][QuatenexLdapAttributeName.Amendment].StringValues != null) &&
                    (results[0][QuatenexLdapAttributeName.Amendment].StringValues.Length > 0))
                {
                    Amendment = results[0][QuatenexLdapAttributeName.Amendment].StringValues[0];
                }
            }
        }

        private class CacheInitializer : LdapDacBase
        {
            private AccessAuthorityDacCacheData _cache;
            public AccessAuthorityDacCacheData Cache { get { return _cache; } } 

            public CacheInitializer()
            {
                _cache = new AccessAuthorityDacCacheData();
            }

            public void Fill(ZenlaDex.DirectoryServices.Ldap.ILdapResultCollection results)
            {
                // The lookup tables must be loaded before the roles, because fillPermission
                // resolves each role's permissions against them. An empty function, operation,
                // permission or access control table throws and aborts the whole load.
                fillFunctionListTable();
                fillOperationListTable();
                fillPermissionListTable();
                fillAccessControlListTable();
                // Permission templates are loaded here only to be cached. They do not take part in
                // resolving roles.
                fillPermissionTemplateList();
                
                foreach (ZenlaDex.DirectoryServices.Ldap.ILdapEntryCollection entries in results)
                {
                    AccessAuthorityDacCacheData.RoleRow r = _cache.Role.NewRoleRow();
                    r.Key = entries.DN;
                    // A role entry without a name attribute throws here, which aborts the whole
                    // fill, unlike a single bad permission.
                    r.Name = entries[LdapAttributeName.Name].StringValues[0];
                    _cache.Role.AddRoleRow(r);

                    if (entries[QuatenexLdapAttributeName.Permissions] != null)
                    {
                        foreach (string permission in entries[QuatenexLdapAttributeName.Permissions].StringValues)
                        {
                            AccessAuthorityDacCacheData.PermissionRow p = _cache.Permission.NewPermissionRow();
                            // The permission row is linked and added before it is resolved, so a
                            // failure in fillPermission must delete it to leave no half-filled row
                            // behind.
                            p.SetParentRow(r);
                            p.Key = permission;
                            _cache.Permission.AddPermissionRow(p);

                            // We need to be nice to deployment, a single failed permission (AU-A008), should
                            // not fail the whole security refresh, so ignore this exception and continue
                            // to the next permission, attempting to create security as best we can.
                            try
                            {
                                fillPermission(p);
                            }
                            catch (Exception e)
                            {
                                log.Error(string.Format("{0}: Error loading permission {1} permission skipped - probable cause is configuration error", "InitializeCacheFill", p.Key), e);
                                // Deleting the row also removes function and rule children already
                                // added under it, through the dataset's relations, and the
                                // remaining permissions still load.
                                p.Delete();
                            }
                        }
                    }
                }
            }

            protected void fillFunctionListTable()
            {
                ResetFillProperties();
                FillScope = ZenlaDex.DirectoryServices.Ldap.Scope.OneLevel;
                RootDn = DnFunctionRoot;
                Filter = LdapHelper.BuildFilterElement(LdapAttributeName.ObjectClass, QuatenexLdapClassName.Function);
                Attributes = new string[] { LdapAttributeName.Name, QuatenexLdapAttributeName.FunctionName, QuatenexLdapAttributeName.FunctionType };
                FillFunctionList_Filler fillList = new FillFunctionList_Filler(_cache);

                int result = fillResults(new ZenlaDex.DirectoryServices.Ldap.LdapSearchFiller(fillList.Fill));

                if (result == 0)
                {
                    string msg = string.Format("{0}: Error loading cache; no functions found ", "fillFunctionListTable");
                    log.Error(msg);
                    throw new ApplicationException(msg);
                }
                else
                {
                    string msg = string.Format("{0}: Found {1} functions", "fillFunctionListTable", result);
                    log.Debug(msg);
                }
            }
            protected void fillOperationListTable()
            {
                ResetFillProperties();
                FillScope = ZenlaDex.DirectoryServices.Ldap.Scope.OneLevel;
                RootDn = DnOperationRoot;
                Filter = LdapHelper.BuildFilterElement(LdapAttributeName.ObjectClass, QuatenexLdapClassName.Operation);
                Attributes = new string[] { QuatenexLdapAttributeName.OperationName, QuatenexLdapAttributeName.Functions, QuatenexLdapAttributeName.Operations };

                FillOperationList_Filler fillList = new FillOperationList_Filler(_cache);

                int result = fillResults(new ZenlaDex.DirectoryServices.Ldap.LdapSearchFiller(fillList.Fill));

                if (result == 0)
                {
                    string msg = string.Format("{0}: Error loading cache; no operations found ", "fillOperationListTable");
                    log.Error(msg);
                    throw new ApplicationException(msg);
                }
                else
                {
                    string msg = string.Format("{0}: Found {1} operations", "fillOperationListTable", result);
                    log.Debug(msg);
                }
            }
            protected void fillPermissionListTable()
            {
                ResetFillProperties();
                FillScope = ZenlaDex.DirectoryServices.Ldap.Scope.OneLevel;
                RootDn = DnPermissionRoot;
                Filter = LdapHelper.BuildFilterElement(LdapAttributeName.ObjectClass, QuatenexLdapClassName.Permission);
                Attributes = new string[] { LdapAttributeName.Name, QuatenexLdapAttributeName.FunctionName, QuatenexLdapAttributeName.PermittedOperations,
                    QuatenexLdapAttributeName.PermittedAccess, QuatenexLdapAttributeName.PermissionType };

                FillPermissionList_Filler fillList = new FillPermissionList_Filler(_cache);

                int result = fillResults(new ZenlaDex.DirectoryServices.Ldap.LdapSearchFiller(fillList.Fill));

                if (result == 0)
                {
                    string msg = string.Format("{0}: Error loading cache; no permissions found ", "fillPermissionListTable");
                    log.Error(msg);
                    throw new ApplicationException(msg);
                }
                else
                {
                    string msg = string.Format("{0}: Found {1} permissions", "fillPermissionListTable", result);
                    log.Debug(msg);
                }
            }
            protected void fillAccessControlListTable()
            {
                ResetFillProperties();
                FillScope = ZenlaDex.DirectoryServices.Ldap.Scope.OneLevel;
                RootDn = DnAccessControlRuleRoot;
                Filter = LdapHelper.BuildFilterElement(LdapAttributeName.ObjectClass, QuatenexLdapClassName.AccessControlRule);
                Attributes = new string[] { QuatenexLdapAttributeName.AccessControlFullClassName, QuatenexLdapAttributeName.Configuration };

                FillAccessControlList_Filler fillList = new FillAccessControlList_Filler(_cache);

                int result = fillResults(new ZenlaDex.DirectoryServices.Ldap.LdapSearchFiller(fillList.Fill));

                if (result == 0)
                {
                    string msg = string.Format("{0}: Error loading cache; no access controls found ", "fillAccessControlListTable");
                    log.Error(msg);
                    throw new ApplicationException(msg);
                }
                else
                {
                    string msg = string.Format("{0}: Found {1} access controls", "fillAccessControlListTable", result);
                    log.Debug(msg);
                }
            }

            protected void fillPermission(AccessAuthorityDacCacheData.PermissionRow perm)
            {
                AccessAuthorityDacCacheData.PermissionListRow info = _cache.PermissionList.FindByKey(perm.Key);
                // An unknown permission DN throws. CacheInitializer.Fill catches this and drops
                // just this permission.
                if (info == null)
                {
                    string msg = string.Format("{0}: Error loading cache; could not find permission ", "fillPermission");
                    log.Error(msg);
                    throw new ApplicationException(msg);
                }

                perm.Name = info.Name;
                perm.Type = info.Type;

                // get the next level of operation
                AccessAuthorityDacCacheData.OperationsForPermissionListRow[] operations = info.GetOperationsForPermissionListRows();
                if (operations.Length > 0)
                {
                    // normally there will be a single element
                    foreach (AccessAuthorityDacCacheData.OperationsForPermissionListRow operation in operations)
                    {
                        fillFunctions(perm, operation.Name);
                    }
                }

                // Rules are attached only to non-user permissions. FunctionType is set by
                // fillFunctions above, so the operations must be processed first. A permission
                // with no functions still has a null FunctionType, and this comparison then
                // throws.
                if (perm.FunctionType != (int)FunctionType.User)
                {
                    AccessAuthorityDacCacheData.AccessForPermissionListRow[] accesses = info.GetAccessForPermissionListRows();
                    if (accesses.Length > 0)
                    {
                        // normally there will be a single element
                        foreach (AccessAuthorityDacCacheData.AccessForPermissionListRow access in accesses)
                        {
                            fillRules(perm, access.Name);
                        }
                    }
                }
            }

            protected void fillFunctions(AccessAuthorityDacCacheData.PermissionRow perm, string operationDn)
            {
                // An operation DN missing from OperationList leaves this null, and the next call
                // throws, which drops the whole permission.
                AccessAuthorityDacCacheData.OperationListRow operation = _cache.OperationList.FindByKey(operationDn);

                // If this operation is a derived operation, we need to process it in the same way
                // as a permission. So this works recursively
                AccessAuthorityDacCacheData.OperationsForOperationRow[] operationOperations = operation.GetOperationsForOperationRows();

                if (operationOperations.Length > 0)
                {
                    // normally there will only be a single element
                    foreach (AccessAuthorityDacCacheData.OperationsForOperationRow operationOperation in operationOperations)
                    {
                        // The recursion follows sub-operations until it reaches operations that
                        // list functions. A cycle among operations would recurse without end.
                        fillFunctions(perm, operationOperation.Name);
                    }
                }
                else // must reach this else and build the part of the permission related to the function list
                {
                    AccessAuthorityDacCacheData.FunctionsForOperationRow[] functions = operation.GetFunctionsForOperationRows();

                    if (functions.Length > 0)
                    {
                        // normally there will only be a single element
                        foreach (AccessAuthorityDacCacheData.FunctionsForOperationRow function in functions)
                        {
                            AccessAuthorityDacCacheData.FunctionRow functionRow = _cache.Function.NewFunctionRow();
                            functionRow.SetParentRow(perm);

                            // functionName
                            functionRow.Key = function.Name;

                            // An unknown function DN leaves this null, and reading its type
                            // throws, dropping the permission.
                            AccessAuthorityDacCacheData.FunctionListRow functionInfo = _cache.FunctionList.FindByKey(function.Name);

                            // set the function type - if we haven't got one from a permission, and we
                            // know it doesn't match, we need to throw a configuration error
                            if (perm.IsFunctionTypeNull())
                            {
                                perm.FunctionType = functionInfo.Type;
                            }
                            else if (perm.FunctionType != functionInfo.Type)
                            {
                                string msg = string.Format("{0}: Security configuration error, permission {1} combines functions of different types. All functions within a permission must be of the same type", "fillFunctions", perm.Name);
                                log.Error(msg);
                                throw new ApplicationException(msg);
                            }

                            functionRow.Type = functionInfo.Type;
                            functionRow.Name = functionInfo.Name;
                            _cache.Function.AddFunctionRow(functionRow);
                        }
                    }
                }
            }

            protected void fillRules(AccessAuthorityDacCacheData.PermissionRow perm, string ruleDn)
            {
                // A rule DN missing from AccessControlList leaves this null, and reading its name
                // throws, dropping the permission.
                AccessAuthorityDacCacheData.AccessControlListRow accessControlRow = _cache.AccessControlList.FindByKey(ruleDn);
                AccessAuthorityDacCacheData.RuleRow ruleRow = _cache.Rule.NewRuleRow();

                ruleRow.Name = accessControlRow.Name;
                ruleRow.Key = ruleDn;

                if (!accessControlRow.IsConfigurationNull())
                {
                    ruleRow.Configuration = accessControlRow.Configuration;
                }

                // Now that all the data within the rule has been defined, set the 
                // parent field, and add to the data table
                ruleRow.SetParentRow(perm);
                _cache.Rule.AddRuleRow(ruleRow);
            }

            protected int fillPermissionTemplateList()
            {
                ResetFillProperties();
                FillScope = ZenlaDex.DirectoryServices.Ldap.Scope.OneLevel;
                RootDn = DnPermissionTemplatesRoot;
                Filter = LdapHelper.BuildFilterElement(LdapAttributeName.ObjectClass, QuatenexLdapClassName.Permission);
                Attributes = new string[] { LdapAttributeName.Dn, QuatenexLdapAttributeName.PermissionType, QuatenexLdapAttributeName.PermittedOperations, QuatenexLdapAttributeName.TeachingFolderRef };

                FillPermissionTemplateList_Filler fillList = new FillPermissionTemplateList_Filler(_cache);
                int result = fillResults(new ZenlaDex.DirectoryServices.Ldap.LdapSearchFiller(fillList.Fill));
                // Zero templates is tolerated and only logged. The method still returns the row
                // count.
                if (result == 0)
                {
                    // just log the message - it is ok to not have any permission templates
                    string msg = string.Format("{0}: Error loading cache; no permission template found ", "fillPermissionTemplate");
                    log.Error(msg);
                }
                return _cache.PermissionTemplateList.Rows.Count;
            }

            #region class FillFunctionList_Filler
            private class FillFunctionList_Filler
            {
                public AccessAuthorityDacCacheData cache;
                public FillFunctionList_Filler(AccessAuthorityDacCacheData cache_)
                {
                    cache = cache_;
                }

                /// <summary>
                /// Fill the functionName List Collection
                /// </summary>
                /// <param name="results"></param>
                public void Fill(ZenlaDex.DirectoryServices.Ldap.ILdapResultCollection results)
                {
                    AccessAuthorityDacCacheData.FunctionListRow fun;
                    // One counter per FunctionType value, indexed by the type number read from the
                    // directory. A type number outside 0 to (enum length − 1) throws and that
                    // function is skipped.
                    int[] indexers = new int[Enum.GetValues(typeof(FunctionType)).Length];
                    foreach (ZenlaDex.DirectoryServices.Ldap.ILdapEntryCollection entries in results)
                    {
                        try
                        {
                            fun = cache.FunctionList.NewFunctionListRow();
                            fun.Key = entries.DN;
                            fun.Name = entries[QuatenexLdapAttributeName.FunctionName].StringValues[0];
                            fun.Type = Convert.ToInt32(entries[QuatenexLdapAttributeName.FunctionType].StringValues[0]);
                            // id is an indexer used to map functions within a category to their location within
                            // a bitarray.
                            fun.Index = indexers[fun.Type]++;

                            cache.FunctionList.AddFunctionListRow(fun);
                        }
                        catch (Exception e)
                        {
                            // A malformed function is logged and skipped. Because the counter was
                            // incremented only if the type parsed, a failure at Add still consumes
                            // an index.
                            log.Error("FillFunctionList_Filler.Fill: Invalid function in LDAP, check function key " + entries.DN + " Exception was ", e);
                        }
                    }
                }
            }

            #endregion

            #region class FillOperationList_Filler
            private class FillOperationList_Filler
            {
                public AccessAuthorityDacCacheData cache;
                public FillOperationList_Filler(AccessAuthorityDacCacheData cache_)
                {
                    cache = cache_;
                }

                /// <summary>
                /// Fill the Operation List Collection
                /// </summary>
                /// <param name="results"></param>
                public void Fill(ZenlaDex.DirectoryServices.Ldap.ILdapResultCollection results)
                {
                    AccessAuthorityDacCacheData.OperationListRow operationRow;
                    AccessAuthorityDacCacheData.OperationsForOperationRow opRow;
                    AccessAuthorityDacCacheData.FunctionsForOperationRow funRow;
                    foreach (ZenlaDex.DirectoryServices.Ldap.ILdapEntryCollection entries in results)
                    {
                        try
                        {
                            operationRow = cache.OperationList.NewOperationListRow();
                            operationRow.Key = entries.DN;
                            operationRow.Name = entries[QuatenexLdapAttributeName.OperationName].StringValues[0];
                            cache.OperationList.AddOperationListRow(operationRow);

                            // get functions and operations supporting this function.
                            if (entries[QuatenexLdapAttributeName.Operations] != null)
                            {
                                foreach (string val in entries[QuatenexLdapAttributeName.Operations].StringValues)
                                {
                                    opRow = cache.OperationsForOperation.NewOperationsForOperationRow();
                                    opRow.Key = entries.DN;
                                    opRow.Name = val;
                                    cache.OperationsForOperation.AddOperationsForOperationRow(opRow);
                                }
                            }
                            else if (entries[QuatenexLdapAttributeName.Functions] != null)
                            {
                                foreach (string val in entries[QuatenexLdapAttributeName.Functions].StringValues)
                                {
                                    funRow = cache.FunctionsForOperation.NewFunctionsForOperationRow();
                                    funRow.Key = entries.DN;
                                    funRow.Name = val;
                                    cache.FunctionsForOperation.AddFunctionsForOperationRow(funRow);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            log.Error("FillOperationList_Filler.Fill: Invalid operation in LDAP, check operation key " + entries.DN + ". Exception was ", e);
                        }
                    }
                }
            }

            #endregion

            #region class FillAccessControlList_Filler
            private class FillAccessControlList_Filler
            {
                public AccessAuthorityDacCacheData cache;
                public FillAccessControlList_Filler(AccessAuthorityDacCacheData cache_)
                {
                    cache = cache_;
                }

                /// <summary>
                /// Fill the AccessControl List Collection
                /// </summary>
                /// <param name="results"></param>
                public void Fill(ZenlaDex.DirectoryServices.Ldap.ILdapResultCollection results)
                {
                    AccessAuthorityDacCacheData.AccessControlListRow rule;
                    foreach (ZenlaDex.DirectoryServices.Ldap.ILdapEntryCollection entries in results)
                    {
                        try
                        {
                            // the datatable
                            rule = cache.AccessControlList.NewAccessControlListRow();
                            rule.Key = entries.DN;
                            // Only the first value of the class name attribute is taken. A missing
                            // attribute throws and the access control is skipped.
                            rule.Name = entries[QuatenexLdapAttributeName.AccessControlFullClassName][0];
                            // The configuration is cleared explicitly so that a missing attribute
                            // leaves it null, which fillRules and Fill test with
                            // IsConfigurationNull.
                            rule.Configuration = null;
                            if (entries[QuatenexLdapAttributeName.Configuration] != null)
                            {
                                rule.Configuration = entries[QuatenexLdapAttributeName.Configuration][0];
                            }
                            cache.AccessControlList.AddAccessControlListRow(rule);
                        }
                        catch (Exception e)
                        {
                            log.Error("FillAccessControlList_Filler.Fill: Invalid Access control in LDAP, check access control key " + entries.DN + ". Exception was ", e);
                        }
                    }
                }
            }
            #endregion

            #region class FillPermissionList_Filler
            private class FillPermissionList_Filler
            {
                public AccessAuthorityDacCacheData cache;
                public FillPermissionList_Filler(AccessAuthorityDacCacheData cache_)
                {
                    cache = cache_;
                }

                /// <summary>
                /// Fill the Permission List Collection
                /// </summary>
                /// <param name="results"></param>
                public void Fill(ZenlaDex.DirectoryServices.Ldap.ILdapResultCollection results)
                {
                    AccessAuthorityDacCacheData.PermissionListRow perm;
                    AccessAuthorityDacCacheData.AccessForPermissionListRow accessRow;
                    AccessAuthorityDacCacheData.OperationsForPermissionListRow opRow;
                    foreach (ZenlaDex.DirectoryServices.Ldap.ILdapEntryCollection entries in results)
                    {
                        try
                        {
                            perm = cache.PermissionList.NewPermissionListRow();
                            // The permission type must be present and numeric, otherwise the whole
                            // permission entry is skipped and later role references to it fail in
                            // fillPermission.
                            perm.Type = Convert.ToInt32(entries[QuatenexLdapAttributeName.PermissionType].StringValues[0]);
                            perm.Name = entries[LdapAttributeName.Name].StringValues[0];
                            perm.Key = entries.DN;
                            cache.PermissionList.AddPermissionListRow(perm);

                            // get functions and operations supporting this function.
                            if (entries[QuatenexLdapAttributeName.PermittedAccess] != null)
                            {
                                foreach (string val in entries[QuatenexLdapAttributeName.PermittedAccess].StringValues)
                                {
                                    accessRow = cache.AccessForPermissionList.NewAccessForPermissionListRow();
                                    accessRow.Key = entries.DN;
                                    accessRow.Name = val;
                                    cache.AccessForPermissionList.AddAccessForPermissionListRow(accessRow);
                                }
                            }
                            if (entries[QuatenexLdapAttributeName.PermittedOperations] != null)
                            {
                                foreach (string val in entries[QuatenexLdapAttributeName.PermittedOperations].StringValues)
                                {
                                    opRow = cache.OperationsForPermissionList.NewOperationsForPermissionListRow();
                                    opRow.Key = entries.DN;
                                    opRow.Name = val;
                                    cache.OperationsForPermissionList.AddOperationsForPermissionListRow(opRow);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            log.Error("FillPermissionList_Filler.Fill: Invalid Permission in LDAP, permission key " + entries.DN + ". Exception was ", e);
                        }
                    }
                }
            }

            #endregion

            #region class FillPermissionTemplateList_Filler
            private class FillPermissionTemplateList_Filler
            {
                public AccessAuthorityDacCacheData cache;
                public FillPermissionTemplateList_Filler(AccessAuthorityDacCacheData cache_)
                {
                    cache = cache_;
                }
                public void Fill(ZenlaDex.DirectoryServices.Ldap.ILdapResultCollection results)
                {
                    AccessAuthorityDacCacheData.PermissionTemplateListRow row;
                    AccessAuthorityDacCacheData.OperationForPermissionTemplateRow operationRow;
                    foreach (ZenlaDex.DirectoryServices.Ldap.ILdapEntryCollection entries in results)
                    {
                        // The row is created before the try block so that the log in the catch can
                        // report the DN once it has been set.
                        row = cache.PermissionTemplateList.NewPermissionTemplateListRow();
                        try
                        {
                            // if Teaching Folder Ref is not filled in (the original default entries do not get filled in)
                            // then skip over this entry.
                            if (entries[QuatenexLdapAttributeName.TeachingFolderRef] == null)
                            {
                                log.Debug("fillPermissionTemplate: Skipping permission template '" + entries.DN + "' teaching ref is not set");
                                continue;
                            }

                            row.Key = entries.DN;
                            row.Type = Convert.ToInt32(entries[QuatenexLdapAttributeName.PermissionType][0]);
                            row.Name = new ZenlaDex.DirectoryServices.DN(entries.DN).CurrentRdn.Value;
                            row.FunctionType = (int)FunctionType.TeachingFolder;
                            cache.PermissionTemplateList.AddPermissionTemplateListRow(row);

                            // A template with no permitted operations throws here after its row
                            // was already added, so it stays in the table without operations.
                            foreach (string oper in entries[QuatenexLdapAttributeName.PermittedOperations].StringValues)
                            {
                                operationRow = cache.OperationForPermissionTemplate.NewOperationForPermissionTemplateRow();
                                operationRow.Key = entries.DN;
                                operationRow.Operation = oper;
                                cache.OperationForPermissionTemplate.AddOperationForPermissionTemplateRow(operationRow);
                            }
                        }
                        catch (Exception e)
                        {
                            log.Error(string.Format("{0}Error loading template permission '{1}' permission skipped - probable cause is configuration error", "fillPermissionTemplate: ", row.Key), e);
                        }
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Used to read the teaching folder functionName to study functionName mappings
        /// from the directory server.
        /// </summary>
        private class CreateTeachingFunctionToStudyFunctionMap_Filler
        {
            // used to temporarily hold result
            public string result;

            public void Fill(ZenlaDex.DirectoryServices.Ldap.ILdapResultCollection results)
            {
                // Only the first result entry's first configuration value is kept. A missing entry
                // or attribute throws inside the search callback.
                result = results[0][QuatenexLdapAttributeName.Configuration].StringValues[0];
            }
        }
        #endregion
    }
}
