/*
 * Fetches role, user, profile and license data from the user administration web service and keeps
 * the results in memory for a configuration UI. GetData starts the role and license requests in
 * parallel and then blocks on both, while GetUsersForRole and SearchUsers pull users lazily and
 * merge them into the stored role and user sets. A set of role Guids records which roles already
 * have their users loaded, so a role is fetched only once until DropRoleCache, ClearRoleFromCache
 * or ClearRoleCache forgets it. Per-server role and user mappings live in a shared cache with a
 * one-hour sliding expiry, and a non-manual eviction raises MappingListExpired with the server
 * name. Save and add calls wrap service failures in exceptions built by the agent's exception
 * factory, whereas most read calls log the failure and return null or an empty result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using ZenlaDex.Cache;
using ZenlaDex.Cache.Expirations;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.User.Administration.Data;
using ZenlaDex.User.Administration.Web.Services.Proxy;
using ZenlaDex.User.Data;
using ZenlaDex.User.Model;
using ZenlaDex.Xml.Serialization;
using log4net;

namespace ZenlaDex.ConfigArea.ServiceAgents
{
    public class UserConfigAgent : ServiceAgentBase
    {
        #region private parameters
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.ServiceAgents.UserConfigAgent");

        /// <summary>
        /// Prefix of every per-server cache key: server "pacs1" gives the key
        /// "EnterpriseMappingList_pacs1", and CacheItemRemoved strips these 22 characters to get
        /// "pacs1" back.
        /// </summary>
        public const string CacheKeyPrefix = "EnterpriseMappingList_";
        /// <summary>
        /// Together with the next two constants, builds the one hour, zero minute, zero second
        /// sliding window used when caching per-server role data in GetServerRolesUsers.
        /// </summary>
        private const int CacheSlidingExpiryHours = 1;
        private const int CacheSlidingExpiryMinutes = 0;
        private const int CacheSlidingExpirySeconds = 0;
        /// <summary>
        /// Public integer result codes, three consecutive values from -9999 up to -9997.
        /// </summary>
        public const int GeneralConcurrencyError = -9997;
        public const int InvalidPasswordButNameChanged = -9998;
        public const int AgentGeneralException = -9999;
        public const string NoMatchSearch = "xxxxxxxxxxxxxxxxxxxxx";  // 'x' = 21 characters

        /// <summary>
        /// Guids of roles whose users GetUsersForRole has already loaded; the same instance is also
        /// published in the login session under "RoleNodeCache", so later changes to the set are
        /// visible there too.
        /// </summary>
        private HashSet<string> roleGuidsFetched;
        /// <summary>
        /// Starts as an empty set, while userRoleData starts as null, so role-based methods such as
        /// GetUsersForRole do nothing until GetData or GetRoles has filled the role set.
        /// </summary>
        private UserData userData = new UserData();
        private RoleData userRoleData = null;
        private UserAdminWebService userAdminWebService = null;
        /// <summary>
        /// Raised through OnMappingListExpired when a cached per-server mapping leaves the cache
        /// for any cause other than an explicit Remove.
        /// </summary>
        public event MappingListEventHandler MappingListExpired;
        private ServiceAgentExceptionFactory exceptionFactory;
        #endregion

        /// <summary>
        /// UserService role data property
        /// </summary>
        public RoleData RoleDataSA
        {
            get { return userRoleData; }
            set { this.userRoleData = value; }
        }

        /// <summary>
        /// UserService user data property
        /// </summary>
        public UserData UserDataSA
        {
            get { return userData; }
            set { this.userData = value; }
        }

        /// <summary>
        /// UserService licence data property.
        /// </summary>
        public LicenseData LicenseDataSA
        {
            get { return licenseData; }
            set { this.licenseData = value; }
        }
        /// <summary>
        /// The URI for the UserAdmin service.
        /// </summary>
        public Uri AdminServiceUrl
        {
            get;
            set;
        }

        /// <summary>
        /// The URI for the UserData service.
        /// </summary>
        public Uri UserServiceUrl
        {
            get;
            set;
        }
        /// <summary>
        /// Points the service proxy at the "UserAdminWebService" address from application
        /// configuration and binds it to the default login session; the fetched-role set starts
        /// empty and is not read back from the session.
        /// </summary>
        public UserConfigAgent()
        {
            this.exceptionFactory = new ServiceAgentExceptionFactory();
            this.userAdminWebService = new UserAdminWebService(LoginSessionManager.GetDefaultSession());
            this.userAdminWebService.Url = ApplicationConfiguration.Current.GetUri("UserAdminWebService").AbsoluteUri;
            this.roleGuidsFetched = new HashSet<string>();
        }

        public void Initialize()
        {
        }

        #region Async stuff

        /// <summary>
        /// RoleDataCompleted and LicenseDataCompleted are raised by the asynchronous callbacks
        /// below, and UserDataCompleted by GetUsersForRole when it receives profiles.
        /// </summary>
        public event EventHandler RoleDataCompleted;
        public event EventHandler UserDataCompleted;
        public event EventHandler LicenseDataCompleted;

        /// <summary>
        /// AsyncFunc. Called when Async BeginGetRolesExcludingUsers has completed
        /// </summary>
        /// <param name="arResult"></param>
        void OnRoleDataDone(IAsyncResult arResult)
        {
            // The callback expects the web service proxy that began the call as the async state,
            // because only that proxy can finish it with the matching End call.
            UserAdminWebService ws = (UserAdminWebService)arResult.AsyncState;
            // Need the results
            this.RoleDataSA = ws.EndGetRolesExcludingUsers(arResult);

            gettingRoles = false;

            if (RoleDataCompleted != null)
            {
                RoleDataCompleted(this, new EventArgs());
            }
        }

        /// <summary>
        /// Same pattern as OnRoleDataDone for licenses: ends the call on the proxy passed as state,
        /// stores the result through LicenseDataSA, clears the static flag and raises
        /// LicenseDataCompleted.
        /// </summary>
        void OnLicDataDone(IAsyncResult arResult)
        {
            UserAdminWebService ws = (UserAdminWebService)arResult.AsyncState;
            this.LicenseDataSA = ws.EndGetAllActiveLicenseInfo(arResult);

            gettingLics = false;

            if (this.LicenseDataCompleted != null)
                LicenseDataCompleted(this, new EventArgs());
        }
        /// <summary>
        /// Both requests are started before either is waited on, so the role and license calls run
        /// at the same time and the total wait is roughly the slower of the two.
        /// </summary>
        public void GetData(bool getRoles, bool getLicenses)
        {
            IAsyncResult asyncResultRoles = null;

            IAsyncResult asyncResultLicenses = null;

            // The requests are begun without the caller's (UI thread's) context: under Mono a web request
            // resumes its work on the context it was begun on, which the waits below would block until
            // the request times out.
            SynchronizationContext callerContext = SynchronizationContext.Current;
            try
            {
                SynchronizationContext.SetSynchronizationContext(null);
                if (getRoles)
                {
                    asyncResultRoles = GetRolesDataAsync(null, null);
                }
                if (getLicenses)
                {
                    asyncResultLicenses = GetAllActiveLicenseDataAsync(null, null);
                }

                if (getRoles)
                {
                    if (asyncResultRoles != null)
                    {
                        // Blocks the calling thread until the role request finishes, then collects
                        // its result with the matching End call on the same proxy.
                        asyncResultRoles.AsyncWaitHandle.WaitOne();

                        // The previous role set is kept and passed with the fresh result to
                        // DataSetHelper.MergeProfileData, in the same argument order
                        // GetUsersForRole uses to fold fetched profiles into the stored set.
                        RoleData data = this.userRoleData;
                        this.userRoleData = userAdminWebService.EndGetRolesExcludingUsers(asyncResultRoles);
                        if (data != null)
                            DataSetHelper.MergeProfileData(this.userRoleData, data);

                        // The fresh role set is registered with GuidCache after the merge, so the
                        // registration covers the combined data.
                        GuidCache.SetRolesAndProfiles(this.userRoleData);
                    }
                }

                if (getLicenses)
                {
                    if (asyncResultLicenses != null)
                    {
                        asyncResultLicenses.AsyncWaitHandle.WaitOne();
                        this.licenseData = userAdminWebService.EndGetAllActiveLicenseInfo(asyncResultLicenses);
                    }
                }
            }
            catch (Exception exception)
            {
                log.Error("Exception " + exception.Message + " in GetData(): ");
                // Any failure is logged and rethrown as a factory exception carrying the localized
                // message, the operation name and the service URL.
                throw exceptionFactory.Create(LanguageResources.LR.GetString("LR_COULD_NOT_RETRIEVE_ENTERPRISE_DATA"), exception, null, "UserAdminWebService.GetData", userAdminWebService.Url);
            }
            finally
            {
                // Runs whether or not the requests failed, so the caller's synchronization context
                // is always put back.
                SynchronizationContext.SetSynchronizationContext(callerContext);
            }
        }

        /// <summary>
        /// Retrieves the alternate names of the given user profile.
        /// </summary>
        /// <param name="userProfileDn"></param>
        public string[] GetAlternateNames(string userProfileDn)
        {
            string[] names = null;

            try
            {
                ArrayList name = userAdminWebService.GetNameVariations(userProfileDn);

                if (name != null)
                    names = (string[]) name.ToArray(typeof(string));
            }
            catch (Exception exception)
            {
                ExceptionLogger.LogException(exception, "GetAlternateNames(): could not get alternate names for user: " + userProfileDn, true, true);
            }


            return names;
        }

        /// <summary>
        /// Only begins the request; the result is collected by GetData through the returned
        /// IAsyncResult. If the request cannot even be started, the stored role set is cleared to
        /// null and a factory exception is thrown.
        /// </summary>
        private IAsyncResult GetRolesDataAsync(AsyncCallback callBack, object asyncState)
        {

            try
            {
                return userAdminWebService.BeginGetRolesExcludingUsers(callBack, asyncState);
            }
            catch (Exception exception)
            {
                userRoleData = null;
                log.Error("Exception " + exception.Message + " in GetRolesDataAsyc(): ");
                throw exceptionFactory.Create(LanguageResources.LR.GetString("LR_COULD_NOT_RETRIEVE_ENTERPRISE_DATA"), exception, null, "UserAdminWebService.GetRolesDataAsync", userAdminWebService.Url);
            }
        }

        /// <summary>
        /// License counterpart of GetRolesDataAsync: a failure to begin the request sets
        /// licenseData to null and throws a factory exception.
        /// </summary>
        private IAsyncResult GetAllActiveLicenseDataAsync(AsyncCallback callBack, object asyncState)
        {
            try
            {
                return userAdminWebService.BeginGetAllActiveLicenseInfo(callBack, asyncState);
            }
            catch (Exception exception)
            {
                licenseData = null;
                log.Error("Exception " + exception.Message + " in GetLicenseDataAsync(): ");
                throw exceptionFactory.Create(LanguageResources.LR.GetString("LR_COULD_NOT_RETRIEVE_ENTERPRISE_DATA"), exception, null, "UserAdminWebService.GetAllActiveLicenseDataAsync", userAdminWebService.Url);
            }
        }

        #endregion

        /// <summary>
        /// Retrieves roles from user admin service.
        /// If exception occurs userRoleData will 
        /// be null, checks have to be inserted elsewhere.
        /// </summary>
        private void GetRolesData()
        {
            try
            {
                userRoleData = userAdminWebService.GetRoles();
                // AcceptChanges marks every fetched row as unchanged, so later change tracking on
                // the set reflects only local edits.
                userRoleData.AcceptChanges();
            }
            catch (Exception exception)
            {
                log.Error("GetRolesData(): " + exception.Message, exception);
                userRoleData = null;
            }
        }

        /// <summary>
        /// Method for retrieving roles from user admin 
        /// service.
        /// </summary>
        /// <returns>Role data retrieved from server.</returns>
        public RoleData GetRoles()
        {
            // Replaces the stored role set outright, without merging, and returns it through
            // RoleDataSA, which reads the same field, so the result is null after a failed fetch.
            GetRolesData();
            return this.RoleDataSA;
        }

        /// <summary>
        /// Clears the RoleData with key EnterpriseMappingList_server
        /// from the RoleCache.
        /// </summary>
        /// <param name="server"></param>
        public void ClearServerRoles(string server)
        {
            string key = CacheKeyPrefix + server;

            try
            {
                CacheManager cacheManager = CacheManager.GetCacheManager();
                CacheItem item = cacheManager.GetItem(key);
                if (item != null && item.Value is RoleData)
                {
                    log.Debug("Found value in cache");
                    cacheManager.Remove(key);
                }

            }
            catch (Exception exception)
            {
                log.Error("Exception " + exception.Message);
            }
        }

        /// <summary>
        /// Gets the RoleData for the DataSourceName from the RoleCache.
        /// </summary>
        /// <param name="server"></param>
        /// <returns></returns>
        public RoleData GetServerRoles(string server)
        {
            RoleData cachedData = null;

            string key = CacheKeyPrefix + server;

            try
            {
                CacheManager cacheManager = CacheManager.GetCacheManager();
                CacheItem item = cacheManager.GetItem(key);
                if (item != null && item.Value is RoleData)
                {
                    cachedData = item.Value as RoleData;
                    log.Debug("Found value in cache");
                }

            }
            catch (Exception exception)
            {
                log.Error("Exception " + exception.Message + " in GetServerRoles(string): ");
                return null; // fail the cache
            }

            return cachedData;
        }

        /// <summary>
        /// Retrieves all roles and users from remote server, and then caches the result for the appointed server
        /// if no issues.
        /// </summary>
        /// <param name="server"></param>
        /// <returns></returns>
        public ReturnCodes GetServerRolesUsers(string server, string userName, string password, string groupCriteria, string userCriteria, ref RoleData tmp)
        {
            try
            {
                // tmp is reset first so that a caller never sees data from an earlier call when
                // the service returns nothing.
                tmp = null;
                // Null or empty criteria become "*", so an empty group or user filter is sent as
                // the wildcard.
                if (string.IsNullOrEmpty(groupCriteria))
                    groupCriteria = "*";
                if (string.IsNullOrEmpty(userCriteria))
                    userCriteria = "*";

                ReturnCodes codes = (ReturnCodes)userAdminWebService.GetServerRolesUsers(server, userName, password, groupCriteria, userCriteria, out tmp);

                if (tmp != null)
                {
                    CacheManager cmanager = CacheManager.GetCacheManager();

                    // One-hour sliding expiry: each read of the entry pushes its expiry out, and
                    // an entry left unread for an hour is evicted and reported through
                    // CacheItemRemoved.
                    SlidingTime stime = new SlidingTime(new TimeSpan(CacheSlidingExpiryHours,CacheSlidingExpiryMinutes,CacheSlidingExpirySeconds));
                    ICacheItemExpiration[] cItemExp = new ICacheItemExpiration[] { stime };

                    string key = CacheKeyPrefix + server;
                    // Low priority and the CacheItemRemoved callback are registered with the
                    // entry, so eviction for expiry or memory pressure raises MappingListExpired
                    // for this server.
                    cmanager.Add(key, tmp, cItemExp, CacheItemPriority.Low, CacheItemRemoved);
                }

                return codes;
            }
            catch (Exception exception)
            {
                throw exceptionFactory.Create(LanguageResources.LR.GetString("LR_COULD_NOT_RETRIEVE_ENTERPRISE_DATA"), exception, null, "UserAdminWebService.GetServerRolesUsers", userAdminWebService.Url);
            }
        }

        /// <summary>
        /// Drops the fetched state of every role the given user profile belongs to.
        /// </summary>
        public void DropRoleCacheforUserProfile(int userProfileID)
        {
            string selFilter = "UserProfileID =" + userProfileID;
            DataRow[] foundRows = UserConfigController.Navigator.UserRoleData.RoleUserProfile.Select(selFilter);

            foreach (DataRow row in foundRows)
            {
                selFilter = "ID =" + ((RoleData.RoleUserProfileRow) row).RoleID;
                DataRow[] foundRoleRows = UserConfigController.Navigator.UserRoleData.Role.Select(selFilter);
                if (foundRoleRows.Length > 0)
                {
                    DropRoleCache(((RoleData.RoleRow)foundRoleRows[0]).Guid);
                }
            }
        }

        /// <summary>
        /// Used to force a refetch of the users of the role.
        /// </summary>
        public bool DropRoleCache(string guid)
        {
            // Returns true only when the Guid was in the set; the next GetUsersForRole for that
            // role then calls the service again.
            return roleGuidsFetched.Remove(guid);
        }

        /// <summary>
        /// Same effect as DropRoleCache, but takes a role row and ignores a null row or a row whose
        /// Guid is null or empty.
        /// </summary>
        public void ClearRoleFromCache(RoleData.RoleRow roleRow)
        {
            if (roleRow != null && !string.IsNullOrEmpty(roleRow.Guid))
            {
                roleGuidsFetched.Remove(roleRow.Guid);
            }
        }

        public void ClearRoleCache()
        {
            // Forgets every fetched role and empties both stored data sets in place, keeping the
            // same set instances instead of replacing them.
            roleGuidsFetched.Clear();

            this.userRoleData.Clear();
            this.userData.Clear();
        }

        /// <summary>
        /// Static, so the flag is shared by every agent instance; GettingData reads it together
        /// with gettingLics.
        /// </summary>
        static bool gettingRoles = false;
        /// <summary>
        /// Got one that does not have users: fetch and merge, return true;
        /// Return false if all nodes updated
        /// </summary>
        /// <returns>True if there's more to fetch, False otherwise</returns>
        public bool GetUsersForRole(RoleData.RoleRow role)
        {
            if (userRoleData == null) 
                return false;

            if ((role.IsUserCountNull()) || (role.UserCount == 0))
            {
                return false;
            }

            if (roleGuidsFetched.Contains(role.Guid))
                return false; // already got users for this one

            RoleData roleData;
            UserData userData;
            // These locals hide the fields of the same names, which is why the stored user set is
            // reached through this.userData below.
            userAdminWebService.GetRoleUserProfiles(role.DataSrcName, out roleData, out userData);

            if (0 < roleData.UserProfile.Count)
            {
                GuidCache.SetRolesAndProfiles(roleData);

                DataSetHelper.MergeProfileData(userRoleData, roleData);

                // Merge the server data into the namespace
                if (this.userData == null)
                {
                    // When no user set is held yet, the fetched one is adopted as is instead of
                    // being merged.
                    this.userData = userData;
                }
                else
                {
                    DataSetHelper.MergeUserData(this.userData, userData);
                }
                
                if (UserDataCompleted != null)
                {
                    UserDataCompleted(this, new EventArgs());
                }
            }

            // The role is marked fetched even when no profiles came back, so an empty role is not
            // asked for again until its flag is dropped.
            roleGuidsFetched.Add(role.Guid);

            Dictionary<string, object> sessionData = LoginSessionManager.GetDefaultSession().SessionData;
            // Publishes the fetched-role set in the default login session under "RoleNodeCache";
            // the set itself is stored, not a snapshot of it.
            sessionData["RoleNodeCache"] = roleGuidsFetched;

            return (0 < roleData.UserProfile.Count);
        }

        /// <summary>
        /// Search all roles and profiles (and users) for matching the expression
        /// </summary>
        /// <returns>The matching profile rows</returns>
        public System.Collections.Generic.List<DataRow> SearchUsers(string expression)
        {
            if (string.IsNullOrEmpty(expression))
            {
                return new List<DataRow>();
            }
            else
            {
                RoleData roleData;
                UserData userData;
                userAdminWebService.SearchUsers(expression, out roleData, out userData);

                List<DataRow> result;
                if (roleData.UserProfile.Count == 0)
                {
                    result = new List<DataRow>();
                }
                else
                {
                    DataSetHelper.MergeProfileData(this.userRoleData, roleData);

                    // Merge the server data into the namespace
                    if (this.userData == null)
                    {
                        this.userData = userData;
                    }
                    else
                    {
                        DataSetHelper.MergeUserData(this.userData, userData);
                    }

                    result = DataSetHelper.LookupProfileRows(this.userRoleData, roleData);
                }
                return result;
            }
        }

        /// <summary>
        /// Triggered by the cache remover.
        /// </summary>
        public void CacheItemRemoved(string key, ZenlaDex.Cache.CacheItemRemoveCause cause)
        {
            // An explicit Remove, as done by ClearServerRoles, is not reported; any other cause
            // raises MappingListExpired with the server name cut out of the key after the prefix.
            if (cause != CacheItemRemoveCause.Removed)
            {
                MappingListEventArgs args = new MappingListEventArgs();
                args.Server = key.Substring(CacheKeyPrefix.Length);

                OnMappingListExpired(args);
            }
        }

        /// <summary>
        /// Used by the UserDataSA to update in-memory structures about 
        /// whether or not the user has persisted configurations.
        /// </summary>
        /// <param name="newUserData">Changed user profile row</param>
        public void UserPreferenceConfiguredChanged(RoleData.UserProfileRow newUserData)
        {
            string selectFilter = string.Concat("ID=", newUserData.ID);
            // When no profile has this ID there is nothing to update and the row stays null.
            DataRow[] foundRows = this.userRoleData.UserProfile.Select(selectFilter);
            RoleData.UserProfileRow userRow = foundRows.Length > 0 ? foundRows[0] as RoleData.UserProfileRow : null;
            if (userRow != null)
            {
                userRow.IsPreferenceConfigured = newUserData.IsPreferenceConfigured;
            }
        }

        public void UserPreferenceConfiguredChanged(string userDn, bool isConfigured)
        {
            // Single quotes are doubled because the DN is placed inside a quoted DataTable filter
            // literal: "ab'c" becomes the filter "DataSrcName='ab''c'". A null DN concatenates as
            // an empty string, giving "DataSrcName=''".
            string escapedDn = userDn == null ? null : userDn.Replace("'", "''");
            string selectFilter = "DataSrcName='" + escapedDn + "'";
            DataRow[] foundRows = this.userRoleData.UserProfile.Select(selectFilter);
            RoleData.UserProfileRow userRow = foundRows.Length > 0 ? foundRows[0] as RoleData.UserProfileRow : null;
            if (userRow != null)
            {
                userRow.IsPreferenceConfigured = isConfigured;
            }
        }

        /// <summary>
        /// On failure the stored user set becomes a new empty UserData rather than null, unlike
        /// GetRolesData, which leaves the role set null.
        /// </summary>
        private void GetUsersData()
        {
            try
            {
                userData = userAdminWebService.GetUsers();
                userData.AcceptChanges();
            }
            catch (Exception exception)
            {
                log.Error("Exception " + exception.Message + " in GetUsersData(): ");

                userData = new UserData();
            }
        }

        /// <summary>
        /// Replaces the stored user set and returns it through UserDataSA, which reads the same
        /// field.
        /// </summary>
        public UserData GetUsers()
        {
            GetUsersData();
            return this.UserDataSA;
        }

        private string[] differingNodes;
        
        /// <summary>
        /// The differing nodes last retrieved from the admin service.
        /// </summary>
        public string[] DifferingNodesData { get { return this.differingNodes; } }

        static bool gettingLics = false;
        /// <summary>
        /// True while either static flag is set; both flags are cleared by the asynchronous
        /// callbacks OnRoleDataDone and OnLicDataDone.
        /// </summary>
        public bool GettingData
        {
            get { return UserConfigAgent.gettingLics || UserConfigAgent.gettingRoles; }
        }

        /// <summary>
        /// Method for retrieving the differing nodes from service.
        /// </summary>
        public void GetDifferingNodes(string groupID)
        {
            string[] differingNodes = new string[1];;
            if (!string.IsNullOrEmpty(groupID))
            {
                differingNodes = userAdminWebService.GetConfiguredPreferenceNodes(groupID);
            }
            this.differingNodes = differingNodes;
        }

        /// <summary>
        /// Method for retrieving the list of configured servers.
        /// </summary>
        /// <returns>Array of servers.</returns>
        public XmlSerializableHashtable.Entry[] GetServerList()
        {
            try
            {
                XmlSerializableHashtable.Entry[] serverList = userAdminWebService.GetServerList();
                return serverList;
            }
            catch (Exception exception)
            {
                log.Error("Exception " + exception.Message + " in GetServerList(): ");

                // Unlike most read methods here, a failure is rethrown as a factory exception
                // carrying the localized server-list message and the service URL.
                throw exceptionFactory.Create(LanguageResources.LR.GetString("LR_COULD_NOT_RETRIEVE_ENTERPRISE_SERVER_LIST"), exception, null, "UserAdminWebService.GetServerList", userAdminWebService.Url);
            }
        }

        /// <summary>
        /// Retrieves a list of users from the user service for a given source name.
        /// If exception occurs UserData will 
        /// be null, checks have to be inserted elsewhere.
        /// </summary>
        public UserData GetUser(string sourceName)
        {
            try
            {
                UserData userData = userAdminWebService.GetUser(sourceName);
                if (userData != null)
                {
                    userData.AcceptChanges();
                }
                return userData;
            }
            catch (Exception exception)
            {
                log.Error("Exception " + exception.Message + " in GetUser(): ");
                return null;
            }
        }
        
        /// <summary>
        /// The service is asked for roles by sending a RoleData that holds one new row per wanted
        /// DataSrcName; the response, not the request set, is returned, or null after a logged
        /// failure.
        /// </summary>
        public RoleData GetRole(string sourceName)
        {
            RoleData result = new RoleData();

            // Asking it to retrieive specific role
            RoleData.RoleRow roleRow = result.Role.NewRoleRow();
            roleRow.DataSrcName = sourceName;
            result.Role.AddRoleRow(roleRow);

            try
            {
                RoleData roleData = userAdminWebService.GetRole(result);
                if (roleData != null)
                {
                    roleData.AcceptChanges();
                }
                return roleData;
            }
            catch (Exception exception)
            {
                log.Error("Exception in GetRole(): " + exception.Message, exception);
                return null;
            }
        }
        /// <summary>
        /// Same request pattern as the single-name overload with one role row per name; an empty
        /// array sends a request with no role rows.
        /// </summary>
        public RoleData GetRole(string[] sourceNames)
        {
            RoleData result = new RoleData();
            // Asking it to retrieive specific role
            foreach (string name in sourceNames)
            {
                RoleData.RoleRow roleRow = result.Role.NewRoleRow();
                roleRow.DataSrcName = name;
                result.Role.AddRoleRow(roleRow);
            }

            try
            {
                RoleData roleData = userAdminWebService.GetRole(result);
                if (roleData != null)
                {
                    roleData.AcceptChanges();
                }
                return roleData;
            }
            catch (Exception exception)
            {
                log.Error("Exception in GetRole(): " + exception.Message, exception);
                return null;
            }
        }

        #region License Methods

        private LicenseData licenseData = null;

        /// <summary>
        /// Retreives all active licenses from the UserAdmin service
        /// </summary>
        public LicenseData GetAllLicenseData()
        {
            try
            {
                LicenseData result = userAdminWebService.GetAllActiveLicenseInfo();

                if (result != null)
                {
                    result.AcceptChanges();
                }
                return result;
            }
            catch (Exception exception)
            {
                log.Error("GetLicenseData(): " + exception.Message);
            }

            return null;
        }

        #endregion

        /// <summary>
        /// Saves the alternate names of the given user profile.
        /// </summary>
        /// <param name="userProfileDn">User profile to save the names for.</param>
        /// <param name="alternateNames">Alternate names to save.</param>
        private void SaveAlternateNames(string userProfileDn, string[] alternateNames)
        {
            ArrayList name = new ArrayList();

            if (alternateNames != null)
            {
                name = new ArrayList(alternateNames);
            }

            if (!string.IsNullOrEmpty(userProfileDn))
            {
                userAdminWebService.SetNameVariations(userProfileDn, name);
            }
        }

        /// <summary>
        /// The user is saved before the alternate names, so if saving the names fails the user save
        /// has already happened, yet the caller still gets a save-user factory exception.
        /// </summary>
        public int SaveUser(UserData data, ref UserData retData, string userProfileDn, string[] alternateNames)
        {
            try
            {
                int result = 0;
                retData = userAdminWebService.SaveUser(data, ref result);
                SaveAlternateNames(userProfileDn, alternateNames);
                return result;
            }
            catch (Exception exception)
            {
                throw exceptionFactory.Create(LanguageResources.LR.GetString("LR_COULD_NOT_SAVE_USER_DATA"), exception, null, "UserAdminWebService.SaveUser", userAdminWebService.Url);
            }
        }

        #region User Management Methods

        /// <summary>
        /// When no DN is given and the service returned role data, the returned roles are
        /// registered with GuidCache and the DataSrcName of the first returned profile is taken as
        /// the DN for saving alternate names; with no DN and no role data the names are not saved.
        /// </summary>
        public int AddUser(ref UserData data, string role, bool returnRoleData, bool returnUserData, out RoleData roleData, out UserData theUserData, string userProfileDn, string[] alternateNames)
        {
            try
            {
                int result;

                result = userAdminWebService.AddUser(ref data, role, returnRoleData, returnUserData, out roleData, out theUserData);

                if (string.IsNullOrEmpty(userProfileDn))
                {
                    if (roleData != null)
                    {
                        GuidCache.SetRolesAndProfiles(roleData);

                        // We just added this one
                        userProfileDn = roleData.UserProfile[0].DataSrcName;

                    }
                }
                SaveAlternateNames(userProfileDn, alternateNames);


                return result;
            }
            catch (Exception exception)
            {
                throw exceptionFactory.Create(LanguageResources.LR.GetString("LR_COULD_NOT_ADD_USER"), exception, null, "UserAdminWebService.AddUser", userAdminWebService.Url);
            }
        }

        /// <summary>
        /// Sends the role set without reading any result; SaveRolesChanges is the overload that
        /// returns the service's error code and updated role data.
        /// </summary>
        public void SaveRoles(RoleData data)
        {
            try
            {
                userAdminWebService.SaveRole(data);
            }
            catch (Exception exception)
            {
                throw exceptionFactory.Create(LanguageResources.LR.GetString("LR_COULD_NOT_SAVE_ROLE_DATA"), exception, null, "UserAdminWebService.SaveRole", userAdminWebService.Url);
            }
        }

        /// <summary>
        /// errorCode is filled by the service through the ref argument and returned, while the role
        /// data the service sends back is handed to the caller through retData.
        /// </summary>
        public int SaveRolesChanges(RoleData data, ref RoleData retData)
        {
            try
            {
                int errorCode = 0;

                RoleData roleData = userAdminWebService.SaveRole(data, ref errorCode);
                retData = roleData;

                return errorCode;
            }
            catch (Exception exception)
            {
                throw exceptionFactory.Create(LanguageResources.LR.GetString("LR_COULD_NOT_SAVE_ROLE_DATA"), exception, null, "UserAdminWebService.SaveRole", userAdminWebService.Url);
            }
        }

        #endregion

        /// <summary>
        /// Raises MappingListExpired only when at least one handler is attached; called from
        /// CacheItemRemoved with the expired server's name.
        /// </summary>
        public void OnMappingListExpired(MappingListEventArgs args)
        {
            if (MappingListExpired != null)
                MappingListExpired(this, args);
        }
    }
}
