using System;
using System.Collections.Generic;
using System.Data;
using ZenlaDex.ConfigArea.ServiceAgents;
using ZenlaDex.Framework;
using ZenlaDex.User.Administration.Data;
using ZenlaDex.User.Data;
using log4net;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// The data of the users and roles navigator, shared by every navigator of the configuration
    /// area: the roles with their user profiles, the users and the licence pool, read through the
    /// user configuration agent. Users of a role are read when the role is opened. DataLoaded
    /// follows a full load (the tree is built again), DataUpdated a partial one.
    /// </summary>
    public class UserConfigNavigatorModel : BaseModel
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.UserConfigNavigatorModel");

        private static UserConfigNavigatorModel instance;

        private UserConfigAgent agent;
        private bool rolesLoaded;
        private bool usersLoaded;
        private bool licensesLoaded;

        public delegate void DataLoadedHandler(object sender);

        public delegate void DataUpdatedHandler(object sender);

        public event DataLoadedHandler DataLoaded;

        public event DataUpdatedHandler DataUpdated;

        private UserConfigNavigatorModel()
        {
        }

        public static UserConfigNavigatorModel GetInstance()
        {
            if (instance == null)
            {
                instance = new UserConfigNavigatorModel();
            }
            return instance;
        }

        private Uri agentServiceUrl;

        public Uri AdminServiceUrl { get; set; }

        public Uri AdminConfigServiceUrl { get; set; }

        public NavigatorTypes NavigatorType { get; set; }

        /// <summary>
        /// The preference whose configured nodes GetDifferingNodes reports.
        /// </summary>
        public string PreferenceName { get; set; }

        public RoleData UserRoleData
        {
            get { return rolesLoaded ? agent.RoleDataSA : null; }
        }

        public UserData UserInfoData
        {
            get { return usersLoaded ? agent.UserDataSA : null; }
        }

        public LicenseData LicenseInfoData
        {
            get { return licensesLoaded ? agent.LicenseDataSA : null; }
        }

        public bool Initialize()
        {
            // A new agent for another server (a new login): the agent keeps the service address it was made with.
            Uri serviceUrl = ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.GetUri("UserAdminWebService");
            if (agent == null || !serviceUrl.Equals(agentServiceUrl))
            {
                agent = new UserConfigAgent();
                agentServiceUrl = serviceUrl;
            }
            if (AdminServiceUrl != null)
            {
                agent.AdminServiceUrl = AdminServiceUrl;
            }
            agent.Initialize();
            return true;
        }

        /// <summary>
        /// Reads the roles and the licence pool from the server.
        /// </summary>
        public void LoadData()
        {
            LoadData(true, true);
            OnDataLoaded();
        }

        /// <summary>
        /// Shows the given roles and licences; what is not given is read from the server when the
        /// model holds none.
        /// </summary>
        public void LoadData(RoleData roleData, LicenseData licenseData)
        {
            if (roleData != null)
            {
                agent.RoleDataSA = roleData;
                rolesLoaded = true;
            }
            if (licenseData != null)
            {
                agent.LicenseDataSA = licenseData;
                licensesLoaded = true;
            }
            if (!rolesLoaded || !licensesLoaded)
            {
                LoadData(!rolesLoaded, !licensesLoaded);
            }
            OnDataLoaded();
        }

        /// <summary>
        /// Reads the roles, the licence pool or both; with neither, the users.
        /// </summary>
        public void LoadData(bool roles, bool licenses)
        {
            if (roles || licenses)
            {
                agent.GetData(roles, licenses);
                rolesLoaded |= roles;
                licensesLoaded |= licenses;
            }
            else
            {
                agent.GetUsers();
                usersLoaded = true;
            }
        }

        /// <summary>
        /// Reads again the users of a role, or all roles when row is not a role.
        /// </summary>
        public void RefreshData(object row)
        {
            RoleData.RoleRow roleRow = row as RoleData.RoleRow;
            if (roleRow == null)
            {
                LoadData(true, false);
            }
            else
            {
                agent.GetUsersForRole(roleRow);
                usersLoaded = true;
            }
            OnDataLoaded();
        }

        public void LoadUsersForRole(RoleData.RoleRow roleRow)
        {
            if (agent.GetUsersForRole(roleRow))
            {
                usersLoaded = true;
                OnDataUpdated();
            }
        }

        public List<DataRow> SearchUsers(string expression)
        {
            List<DataRow> found = agent.SearchUsers(expression);
            if (found.Count > 0)
            {
                usersLoaded = true;
            }
            return found;
        }

        public void ClearRoleCache()
        {
            if (agent != null && agent.RoleDataSA != null)
            {
                agent.ClearRoleCache();
            }
            rolesLoaded = false;
            usersLoaded = false;
        }

        public void ClearRoleFromCache(RoleData.RoleRow roleRow)
        {
            agent.ClearRoleFromCache(roleRow);
        }

        public void DropRoleCacheforUserProfile(int userProfileID)
        {
            agent.DropRoleCacheforUserProfile(userProfileID);
        }

        public void UpdatePreferencesConfigured(RoleData.UserProfileRow updatedProfile)
        {
            agent.UserPreferenceConfiguredChanged(updatedProfile);
        }

        public void UpdatePreferencesConfigured(string userDn, bool isConfigured)
        {
            agent.UserPreferenceConfiguredChanged(userDn, isConfigured);
        }

        /// <summary>
        /// An empty user table, for when users are needed before any was read.
        /// </summary>
        public void GenEmptyUserDataTable()
        {
            agent.UserDataSA = new UserData();
            usersLoaded = true;
        }

        /// <summary>
        /// The Guid of the (first) role a user profile belongs to, or an empty string.
        /// </summary>
        public string UserRoleGuid(int userProfileID)
        {
            RoleData roles = UserRoleData;
            if (roles != null)
            {
                foreach (RoleData.RoleUserProfileRow link in roles.RoleUserProfile.Select("UserProfileID = " + userProfileID))
                {
                    foreach (RoleData.RoleRow role in roles.Role.Select("ID = " + link.RoleID))
                    {
                        return role.Guid;
                    }
                }
            }
            log.Debug("UserRoleGuid(): no role for user profile " + userProfileID);
            return "";
        }

        /// <summary>
        /// The nodes on which the preference PreferenceName is configured.
        /// </summary>
        public string[] GetDifferingNodes()
        {
            agent.GetDifferingNodes(PreferenceName);
            return agent.DifferingNodesData;
        }

        private void OnDataLoaded()
        {
            if (DataLoaded != null)
            {
                DataLoaded(this);
            }
        }

        private void OnDataUpdated()
        {
            if (DataUpdated != null)
            {
                DataUpdated(this);
            }
        }
    }
}
