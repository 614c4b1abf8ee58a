/*
 * Builds encoded capability strings that say which functions the current user may perform on a
 * study or teaching-folder context. It loads the permission rows for the principal's roles through
 * AccessAuthorityDac and evaluates each Permission against the context. Emergency permissions can
 * be added to the result, and the result is then masked with the licensed capability of the
 * current identity. Loaded rows and per-type Permission arrays are cached on the instance until
 * ReloadCache clears them. The function type of an instance locks on its first nonzero assignment.
 * Static IsAuthorized overloads delegate to a replaceable authorizer factory, and
 * DiagnosticCounters tallies outcomes.
 */
using ZenlaDex;
using ZenlaDex.Cache;
using ZenlaDex.Data;
using ZenlaDex.Security.AccessControl.Data;
using ZenlaDex.Security.AccessControl.DataAccess;
using ZenlaDex.Security.Principal;
using log4net;
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace ZenlaDex.Security.AccessControl.Business
{
	/// <summary>
	///		Determines accesses for study data handlers.
	/// </summary>
	/// <remarks>
    /// <para>
    ///     The access authority class loads a set of permissions based upon the
    ///     roles the current user is associated with in their <see cref="ZenlaDex.Security.Principal.IQuatenexPrincipal"/>. 
    ///     It wraps a DataSet loaded from the Access Authority Data Access Component (DAC).
    /// </para>
    /// <para>
	///		The permissions are evaluated based upon the context object passed to Authorize.
    ///		Each context object requires the EvaluateRowFilter to returns a string form Role, ScopeType, Operation and ScopeTarget.
    ///		All data is taken from a <see cref="System.Data.DataRow"/> from a different <see cref="System.Data.DataTable"/>.
    ///		The Permission.Load(DataRow dr) should should be extended to load from the tables and the
    ///		Permission.GetFilter(IContext context) overriden to filter component tables.  
	///	</para>
	/// <para>
	///		Finally the method GetStudyPermissions(PermissionType permType) should be overriden to
	///		associate a given operation and PermissionType with an array of Permission objects.
	///		The given operations must be the same as used in the xml file that is read by this DAC.
	/// </para>
	/// </remarks>
    public class AccessAuthority 
	{
		/// <summary>
		/// DiagnosticCounters. Utility class for monitoring / instrumenting code
		/// </summary>
		public class DiagnosticCounters
		{
            /// <summary>
            /// These are internal so other code in the assembly can increment them; this class
            /// itself increments only the last four, in Authorize and EmergencyAuthorize.
            /// </summary>
            internal static int countIsAuthorizedUserGranted;
            internal static int countIsAuthorizedUserDenied;
            internal static int countIsAuthorizedStudyGranted;
            internal static int countIsAuthorizedStudyEmergency;
            internal static int countIsAuthorizedStudyDenied;
            internal static int countIsAuthorizedTeachingGranted;
            internal static int countIsAuthorizedTeachingDenied;
            internal static int countAuthorized;
            internal static int countNotAuthorized;
            internal static int countEmergencyAuthorized;
            internal static int countNotEmergencyAuthorized;

            /// <summary>
            /// Each read-only property returns the current value of one counter field.
            /// </summary>
            public static int UserGranted
            {
                get { return countIsAuthorizedUserGranted; }
            }
            public static int UserDenied
            {
                get { return countIsAuthorizedUserDenied; }
            }
            public static int StudyGranted
            {
                get { return countIsAuthorizedStudyGranted; }
            }
            public static int StudyEmergency
            {
                get { return countIsAuthorizedStudyEmergency; }
            }
            public static int StudyDenied
            {
                get { return countIsAuthorizedStudyDenied; }
            }
            public static int TeachingGranted
            {
                get { return countIsAuthorizedTeachingGranted; }
            }
            public static int TeachingDenied
            {
                get { return countIsAuthorizedTeachingDenied; }
            }
            public static int Authorized
            {
                get { return countAuthorized; }
            }
            public static int NotAuthorized
            {
                get { return countNotAuthorized; }
            }
            public static int EmergencyAuthorized
            {
                get { return countEmergencyAuthorized; }
            }
            public static int NotEmergencyAuthorized
            {
                get { return countNotEmergencyAuthorized; }
            }
            /// <summary>
            /// Sets all eleven counters back to zero; the public properties give no other way to
            /// write them.
            /// </summary>
            public static void Reset()
            {
                countIsAuthorizedUserGranted = 0;
                countIsAuthorizedUserDenied = 0;
                countIsAuthorizedStudyGranted = 0;
                countIsAuthorizedStudyEmergency = 0;
                countIsAuthorizedStudyDenied = 0;
                countIsAuthorizedTeachingGranted = 0;
                countIsAuthorizedTeachingDenied = 0;
                countAuthorized = 0;
                countNotAuthorized = 0;
                countEmergencyAuthorized = 0;
                countNotEmergencyAuthorized = 0;
            }
		}

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Holds the permission rows for the principal's roles and the active function type.
        /// fillPermissionTable fills it once and every PermissionType is filtered from it;
        /// ReloadCache sets it to null so the next lookup refills it.
        /// </summary>
        private AccessAuthorityData accessAuthorityData;
        /// <summary>
        /// Created on first use by getAccessAuthorityDac and then reused for every DAC call on this
        /// instance.
        /// </summary>
        private AccessAuthorityDac accessAuthorityDac;

        /// <summary>
        /// Maps a teaching function index to a StudyFunction array, as cast in
        /// mapFolderCapabilityToFileCapability.
        /// </summary>
        private Hashtable folderToStudyMap;

        /// <summary>
        /// Static, so one factory serves every instance and every static IsAuthorized call until it
        /// is replaced or reset.
        /// </summary>
        private static IFunctionAuthorizerFactory functionAuthorizerFactory = DefaultFunctionAuthorizerFactory();


        public Hashtable FolderToStudyMap
        {
            get
            {
                // The map loads lazily on the first read. Assigning null through the setter makes
                // the next read load it again from the DAC.
                if (folderToStudyMap == null)
                {
                    AccessAuthorityDac dac = getAccessAuthorityDac();
                    folderToStudyMap = dac.GetFolderToStudyMap();
                }
                return folderToStudyMap;
            }
            set { folderToStudyMap = value; }
        }

        private FunctionType _activeFunctionType;
        private FunctionType activeFunctionType
        {
            get { return _activeFunctionType; }
            set
            {
                // The first nonzero assignment locks the value. For example, 0 to STUDY_DATA
                // succeeds and STUDY_DATA to STUDY_DATA succeeds, but STUDY_DATA to TEACH_FOLDER
                // throws. The cached rows and empty capabilities were sized for the first type, so
                // an instance serves only one type.
                if (_activeFunctionType != value && _activeFunctionType != 0)
                {
                    string msg = string.Format("Function type cannot be changed from {0} to {1}", _activeFunctionType, value);
                    throw new ApplicationException(msg);
                }
                _activeFunctionType = value;
            }
        }

        #region protected class members

        /// <summary>
        /// Keyed by (int)PermissionType, each entry is a Permission[] built by fillPermissionTable.
        /// An entry is never null once filled, even when no rows matched.
        /// </summary>
        protected Hashtable studyPermTable;
		
		#endregion

		#region public methods

		/// <summary>
		/// Authorize an IContext object
        /// Loads the relevant rules from the database... 
        /// Evaluates the rules to produce a capability...
        /// Calls AuthorizeComplete on th e IContext to allow it to nobble any irrelevant rows (eg study or teaching objects)...
		/// </summary>
		/// <param name="study">IContext object to be secured</param>
		public bool Authorize(IContext study)
        {
            // auth does the work. The counters only record whether the resulting capability was
            // non-empty.
            bool result = auth(study, false);
            if (result)
            {
                DiagnosticCounters.countAuthorized++;
            }
            else
            {
                DiagnosticCounters.countNotAuthorized++;
            }
            return result;
		}

		/// <summary>
		/// Emergency authorize an IStudy object
		/// </summary>
		/// <param name="study">IStudy object to be secured</param>
		public bool EmergencyAuthorize(IStudy study)
		{
			if (log.IsDebugEnabled)
			{
				log.Debug(string.Format("{0}Emergency authorizing study {1}", "EmergencyAuthorize: ", study.Identifier));
			}
            // Passing true makes auth also evaluate the Emergency permission set on top of the
            // normal study permissions.
            bool result = auth(study, true);
            if (result)
            {
                DiagnosticCounters.countEmergencyAuthorized++;
            }
            else
            {
                DiagnosticCounters.countNotEmergencyAuthorized++;
            }
            return result;
		}

		/// <summary>
		/// Returns true only when the final capability has at least one bit set. Any exception
		/// leaves the context holding an empty capability and returns false, so a failed
		/// authorization never leaves an earlier capability on the context.
		/// </summary>
		protected bool auth(IContext context, bool isEmergency)
		{
			try
            {
                // This must come first. createCapability and the first DAC fill both read
                // activeFunctionType to size capabilities and select rules, and an unknown context
                // type throws here.
                activeFunctionType = getFunctionType(context);
				Capability cap = createCapability(PermissionType.STUDY, context);

				if (isEmergency)
				{
					// The emergency bits are built and license-masked separately, then appended to
					// the study capability.
					Capability emergencyCap = createCapability(PermissionType.Emergency, context);
				    cap.Concatenate(emergencyCap);
				}
				// The encoded capability is stored before AuthorizeComplete so the context can act
				// on it.
				context.Capability = cap.Encode();

				context.AuthorizeComplete();
                return !cap.IsEmpty;
            }
            catch (Exception e)
            {
                log.Error(string.Format("{0}Security exception", "auth: "), e); 
                // If the type setter threw, activeFunctionType still holds the earlier type, or 0
                // on a fresh instance, so the empty capability is sized for that type.
                context.Capability = AccessAuthorityDac.GetEmptyCapability(activeFunctionType).Encode();
                return false;
            }
		}

		#endregion

        #region static methods to manage rule and behaviour factories

        /// <summary>
        /// Initialize the class with a factory to create the behaviour concrete classes
        /// </summary>
        /// <param name="factory">IStudyDataHandlerAccessBehaviourFactory</param>
        public static void InitializeFunctionAuthorizerFactory(IFunctionAuthorizerFactory factory)
        {
            // A null factory would make every later static IsAuthorized call throw, so it is
            // rejected here.
            if (factory == null)
            {
                throw new ArgumentNullException("factory", "null function authorizer factory supplied - unable to use");
            }
            AccessAuthority.functionAuthorizerFactory = factory;
        }

        /// <summary>
        /// Initialize the factories with default Factory
        /// </summary>
        public static void ResetFunctionAuthorizerFactory()
        {
            // Restores the same default that the static field initializer installs.
            AccessAuthority.functionAuthorizerFactory = DefaultFunctionAuthorizerFactory();
        }

        private static IFunctionAuthorizerFactory DefaultFunctionAuthorizerFactory()
        {
            return new StaticFunctionAuthorizerFactory(new AccessAuthorityFunctionAuthorizer());
        }
        #endregion


        #region static methods to delegate to current factory

        /// <summary>
        /// Each static overload asks the current factory for an authorizer and passes the arguments
        /// and out parameter straight through.
        /// </summary>
        public static Access IsAuthorized(UserFunction function)
        {
            return functionAuthorizerFactory.Create().IsAuthorized(function);
        }
        public static Access IsAuthorized(UserFunction function, out SecurityException securityException)
        {
            return functionAuthorizerFactory.Create().IsAuthorized(function, out securityException);
        }
        public static Access IsAuthorizedOr(UserFunction[] functions)
        {
            return functionAuthorizerFactory.Create().IsAuthorizedOr(functions);
        }

        public static Access IsAuthorizedOr(StudyFunction[] functions, ISignableCapability sc, out SecurityException securityException)
        {
            return functionAuthorizerFactory.Create().IsAuthorizedOr(functions, sc, out securityException);
        }
        public static Access IsAuthorizedOr(StudyFunction[] functions, ISignableCapability sc)
        {
            return functionAuthorizerFactory.Create().IsAuthorizedOr(functions, sc);
        }

        public static Access IsAuthorized(StudyFunction function, ISignableCapability sc)
        {
            return functionAuthorizerFactory.Create().IsAuthorized(function, sc);
        }
        public static Access IsAuthorized(StudyFunction function, ISignableCapability sc, out SecurityException securityException)
        {
            return functionAuthorizerFactory.Create().IsAuthorized(function, sc, out securityException);
        }

        public static Access IsAuthorized(TeachingFunction function, ISignableCapability sc)
        {
            return functionAuthorizerFactory.Create().IsAuthorized(function, sc);
        }
        public static Access IsAuthorized(TeachingFunction function, ISignableCapability sc, out SecurityException securityException)
        {
            return functionAuthorizerFactory.Create().IsAuthorized(function, sc, out securityException);
        }

        /// <summary>
        /// This overload returns nothing, so any outcome must come from the authorizer itself, for
        /// example by throwing.
        /// </summary>
        public static void IsAuthorized(AccessControlEntity accessControlEntity)
        {
            functionAuthorizerFactory.Create().IsAuthorized(accessControlEntity);
        }
        #endregion

        #region methods to build capability

        /// <summary>
        /// Roles come from Thread.CurrentPrincipal. A principal of the wrong type throws before
        /// GetEncodedUserCapabilityFromRoles runs, so that method's catch does not cover it.
        /// </summary>
        public string GetEncodedUserCapabilityFromPrincipal()
        {
            return GetEncodedUserCapabilityFromRoles(getRolesFromPrincipal());
        }

        /// <summary>
        /// ORs together the evaluations of all user permission rows for the roles. An empty array
        /// gives the encoded empty user capability. A null array throws on roles.Length inside the
        /// try, so the method returns null.
        /// </summary>
        public string GetEncodedUserCapabilityFromRoles(string[] roles)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("GetEncodedUserCapabilityFromRoles: Extracting Capability");
            }

            try
            {
                var result = AccessAuthorityDac.GetEmptyCapability(FunctionType.USER);
                if (0 < roles.Length)
                {
                    // A fresh data set is used, so user permissions never mix with the cached
                    // study rows in accessAuthorityData.
                    AccessAuthorityData data_ = new AccessAuthorityData();
                    AccessAuthorityDac dac = getAccessAuthorityDac();
                    dac.FillUserPermissions(data_, roles);
                    // One Permission object is reused; Load replaces its state for every row
                    // before Evaluate is called.
                    Permission permission = new Permission();
                    foreach (AccessAuthorityData.PermissionRow row in data_.Permission)
                    {
                        try
                        {
                            // A row whose rule fails to load is skipped. Any other exception
                            // reaches the outer catch and makes the whole result null.
                            permission.Load(row, AccessAuthorityDac.GetEmptyCapability(FunctionType.USER));
                            // Bits accumulate across rows. For example, rows granting {1,3} and
                            // {3,6} leave {1,3,6}.
                            result.Or(permission.Evaluate());
                        }
                        catch (RuleLoadFailedException)
                        {
                        }
                    }
                }
                return result.Encode();
            }
            catch (Exception e)
            {
                log.Error("GetEncodedUserCapabilityFromRoles: Security exception", e);
                return null;
            }
        }

        public string GetEmptyUserCapability()
        {
            Capability c = AccessAuthorityDac.GetEmptyCapability(FunctionType.USER);
            return c.Encode();
        }


        /// <summary>
        /// Each permission of the given type writes its grants into one capability sized for the
        /// active function type. That capability is then mapped for teaching studies and masked by
        /// the identity's licensed capability.
        /// </summary>
        private Capability createCapability(PermissionType permType, IContext context)
        {
            Capability capability = AccessAuthorityDac.GetEmptyCapability(activeFunctionType);
            foreach (Permission permission in getStudyPermissions(permType))
            {
                // Evaluate mutates capability in place, so the order of permissions matters only
                // as far as Evaluate itself clears bits.
                permission.Evaluate(context, capability);
            }

            // mapping
            FunctionType functionTypeMappedTo;  // type of the studyDataCap which is assigned to the returned capability
            if (context is ITeachingStudy /* I.E. TEACH_FILE function */)
            {
                // The folder rule bits are translated into study-data bits, so the license mask
                // below must be the STUDY_DATA one.
                capability = mapFolderCapabilityToFileCapability(capability);
                functionTypeMappedTo = FunctionType.STUDY_DATA;
            }
            else
            {
                functionTypeMappedTo = activeFunctionType;
            }

            // the user can have an empty studyDataCap (because UserCapability has null 
            // StudyDataCapability), which can lead to StudyAuthorityExpression ctor throw 
            // ArgumentNulLException (and the debug message in many places), so, we have to check 
            // that studyDataCap we got is not null and if it is - set capability to empty.
            // It means we never can see a message FOR END USERS:
            // "You have not been assigned a valid license. Please contact your System Administrator"

            string studyDataCap = QuatenexIdentity.CurrentIdentity.Capabilities[functionTypeMappedTo];
            // With no licensed capability for the type, every bit is cleared and auth reports
            // false. Otherwise only licensed bits survive. For example, granted {1,3} masked by
            // licensed {3,5} leaves {3}.
            if (studyDataCap == null)
            {
                log.Warn("createCapability: clearing capability, since there are no licensed functions for function type " + functionTypeMappedTo);
                capability.SetAll(false);
            }
            else
            {
                capability.And(new Capability(studyDataCap));
            }

            return capability;
	    }
		
		/// <summary>
		/// Reload the access authority cache from the database. \
		/// Invokes the reload via the CacheManager so ALL caches should reload
		/// </summary>
		public void ReloadCache()
		{
			// The DAC reload goes through the shared CacheManager. The two fields below are
			// cleared so the next getStudyPermissions call refills from the database.
			// FolderToStudyMap and the locked function type are kept.
			CacheManager cacheMgr = CacheManager.GetCacheManager();
			AccessAuthorityDac dac = getAccessAuthorityDac();
            dac.ReloadCache(false, cacheMgr);
            studyPermTable = null;
            accessAuthorityData = null; // ensure cached rules are cleared
		}


        /// <summary>
        /// Sets every function index that each named operation maps to for the function type, then
        /// ORs those bits into the original capability. A null original starts from empty. For
        /// example, original {2} with operations mapping to 4 and 7 encodes {2,4,7}.
        /// </summary>
        public string FillEncodedCapability(UniqueStringList operationList, FunctionType functionType, string originalCapabilityString)
        {
            Capability cap = AccessAuthorityDac.GetEmptyCapability(functionType);
            Capability orig;
            if (originalCapabilityString == null)
            {
                orig = AccessAuthorityDac.GetEmptyCapability(functionType);
            }
            else
            {
                orig = new Capability(originalCapabilityString, false);
            }

            AccessAuthorityDac dac = getAccessAuthorityDac();
            foreach (string operation in operationList)
            {
                int[] functions = dac.GetFunctionIndexForOperation(operation, functionType);
                foreach (int function in functions)
                {
                    cap.Set(function);
                }
            }
            orig.Or(cap);
            return orig.Encode();
        }

        /// <summary>
        /// Maps a capability coming from roles found in folder security descriptor 
        /// to the capability to be returned from TEACH_FILE function
        /// </summary>
        /// <param name="folderCap">the capability for TEACH_FOLDER function made from folder security descriptor</param>
        /// <returns>the capability for TEACH_FILE function</returns>
        protected virtual Capability mapFolderCapabilityToFileCapability(Capability folderCap)
        {
            // Starts from an empty STUDY_DATA capability and sets the mapped StudyFunction bits
            // for each TeachingFunction granted in the folder capability. For example, if teaching
            // index 2 is set and the map gives {5,8}, the file capability is {5,8}.
            Capability fileCap = AccessAuthorityDac.GetEmptyCapability(FunctionType.STUDY_DATA);
            foreach (int function in Enum.GetValues(typeof(TeachingFunction)))
            {
                // A granted teaching function with no map entry contributes nothing to the file
                // capability.
                if (folderCap[function] && FolderToStudyMap[function] != null)
                {
                    foreach (StudyFunction studyFunction in (StudyFunction[])FolderToStudyMap[function])
                    {
                        var mappedFunctionIndex = (int) studyFunction;
                        fileCap.Set((int)mappedFunctionIndex);
                    }
                }
            }
		    return fileCap;
	    }
		#endregion

        /// <summary>
        /// Setting the function type from the modifier throws if this instance is already locked to
        /// another type. Both permission sets are loaded, from the database if needed, before each
        /// Permission receives the modifier.
        /// </summary>
        public void ModifyRules(IRuleModifier modifier)
        {
            log.DebugFormat("{0} Modifying underlying rules using {1}", "ModifyRules():", modifier.GetType());

            activeFunctionType = modifier.FunctionType;

            foreach (Permission permission in getStudyPermissions(PermissionType.STUDY))
            {
                permission.ModifyRules(modifier);
            }
            foreach (Permission permission in getStudyPermissions(PermissionType.Emergency))
            {
                permission.ModifyRules(modifier);
            }
        }

        /// <summary>
        /// Static, and uses a new DAC for each call rather than an instance's cached one.
        /// </summary>
        public static StudyRuleQuerySegment[] GetStudyRuleQuerySegments()
        {
            StudyRuleQuerySegment[] segments;
            var dac = new AccessAuthorityDac();
            dac.FillStudyRuleQuerySegments(out segments);
            return segments;
        }

        /// <summary>
        /// Lists, by reflection, the full names of every class in the executing assembly that
        /// implements IRule, abstract classes included.
        /// </summary>
        public string[] GetStudyRuleList()
        {
            return (from t in Assembly.GetExecutingAssembly().GetTypes() 
                    where t.IsClass && typeof(IRule).IsAssignableFrom(t) 
                    select t.FullName).ToArray();
        }
        #region protected methods

        /// <summary>
        /// An IStudy that is also an ITeachingStudy is not STUDY_DATA. It passes only by also being
        /// an ITeachingFolder, and then it gets TEACH_FOLDER. Any other context throws
        /// ArgumentException.
        /// </summary>
        private FunctionType getFunctionType(IContext c)
        {
            if (c is IStudy && !(c is ITeachingStudy))
            {
                return FunctionType.STUDY_DATA;
            }

            if (c is ITeachingFolder)
            {
                return FunctionType.TEACH_FOLDER;
            }
            const string errorMessage = "Unknown security context expected IStudy or ITeachingFolder";
            throw new ArgumentException(errorMessage, "c");
        }

        /// <summary>
        /// Lazily builds and caches one array per permission type. Because an empty result is
        /// stored as a zero-length array, it is not reloaded on each call.
        /// </summary>
        protected virtual Permission[] getStudyPermissions(PermissionType permType)
        {
            if (studyPermTable == null)
            {
                studyPermTable = new Hashtable();
            }
            if (studyPermTable[(int)permType] == null)
            {
                fillPermissionTable(permType);
            }
            return (Permission[])studyPermTable[(int)permType];
        }

        /// <summary>
        /// The database fill happens once per instance, with the roles and function type current at
        /// that moment. Later calls for other permission types only filter those loaded rows by
        /// their Type column.
        /// </summary>
        private void fillPermissionTable(PermissionType permType)
        {
            int permTypeInt = (int)permType;

            if (accessAuthorityData == null)
            {
                accessAuthorityData = new AccessAuthorityData();

                AccessAuthorityDac dac = getAccessAuthorityDac();
                dac.Fill(accessAuthorityData, getRolesFromPrincipal(), activeFunctionType);
            }

            AccessAuthorityData.PermissionDataTable table = accessAuthorityData.Permission;
            DataView view = new DataView(table)
            {
                RowFilter = "Type=" + permTypeInt.ToString(CultureInfo.InvariantCulture)
            };
            // The array is sized for every row, but rules that fail to load are skipped, so it is
            // trimmed to the loaded rules afterwards.
            studyPermTable[permTypeInt] = getEmptyPermissionArray(view.Count);
            // Counts the rules actually loaded, which is also the next free slot in the array.
            int index = 0;
            foreach (DataRowView rowView in view)
            {
                try
                {
                    AccessAuthorityData.PermissionRow permRow = (AccessAuthorityData.PermissionRow)rowView.Row;
                    Permission permission = getEmptyPermission();
                    permission.Load(permRow, AccessAuthorityDac.GetEmptyCapability(activeFunctionType));
                    ((Permission[])studyPermTable[permTypeInt])[index] = permission;
                    index++;
                }
                catch (RuleLoadFailedException)
                {
                }
            }
            if (log.IsDebugEnabled)
            {
                log.Debug(string.Format("{0}Loaded {1} permissions", "fillPermissionTable: ", index));
            }
            // Trims the array to the loaded rules. For example, with 5 rows and 1 failing to load,
            // the length-5 array is copied into a length-4 one, so no null slot reaches callers.
            if (index < view.Count)
            {
                Permission[] loaded = getEmptyPermissionArray(index);
                Array.Copy((Permission[])studyPermTable[permTypeInt], loaded, index);
                studyPermTable[permTypeInt] = loaded;
            }
        }

        /// <summary>
        /// Virtual hooks let derived classes supply their own Permission type and matching array.
        /// </summary>
        protected virtual Permission[] getEmptyPermissionArray(int count)
        {
            return (new Permission[count]);
        }

        protected virtual Permission getEmptyPermission()
        {
            return (new Permission());
        }

        protected string[] getRolesFromPrincipal()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("getRolesFromPrincipal: Extracting roles from Principal");
            }

            try
            {
                // A principal of another type throws InvalidCastException, which is logged and
                // rethrown. A null principal casts to null and fails on .Roles with
                // NullReferenceException, which is not caught here.
                var principal = (IQuatenexPrincipal)Thread.CurrentPrincipal;
                var roles = principal.Roles;
                if (log.IsDebugEnabled)
                {
                    if (null == roles || 0 >= roles.Length)
                    {
                        log.Debug("getRolesFromPrincipal: No roles found");
                    }
                    else
                    {
                        foreach (string role in roles)
                        {
                            log.Debug("getRolesFromPrincipal: Extracted role " + role);
                        }
                    }
                }
                // The roles may be null or empty; callers such as
                // GetEncodedUserCapabilityFromRoles must cope with both.
                return roles;
            }
            catch (InvalidCastException e)
            {
                log.Error("getRolesFromPrincipal: Current principal is not an IQuatenexPrincipal", e);
                throw;
            }
        }

        private AccessAuthorityDac getAccessAuthorityDac()
        {
            // Creates the DAC on first use and then returns the same one for this instance.
            return accessAuthorityDac ?? (accessAuthorityDac = new AccessAuthorityDac());
        }
        #endregion
    }
}
