using System;
using log4net;

using ZenlaDex;
using ZenlaDex.Framework;
using ZenlaDex.User.Security.Web.Services.Proxy;
using ZenlaDex.User.Administration.Web.Services.Proxy;
using ZenlaDex.User.Data;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.TeachingFile.ServiceAgents
{
    /// <summary>
    /// This proxy class wraps accessing the Role data of the user administration web service. It
	/// provides the necessary conversion from web method always requiring a ticket; to one that 
	/// fetches the ticket from the login session manager. It also encapsulates the creation of the
	/// proxy class that wraps the web service. This class is intended to be created as needed and
	/// is not intended to be held or pooled.
    /// </summary>
	public class RoleConfigAgent : ServiceAgentBase
    {
        #region Class Data
        private static readonly ILog log = LogManager.GetLogger(typeof(RoleConfigAgent));
        private UserAdminWebService userAdminWebService;
        private RoleData            userRoleData;
		#endregion //Class Data

        #region Accessors

        public RoleData RoleDataSA
        {
            get { return userRoleData; }
            set { userRoleData = value; }
        }

        #endregion //Accessors

        #region Constructor
        /// <summary>
        /// Constructs a role configuration service agent (proxy) class and caches a web service 
		/// object to access methods of the user admin web service.
        /// </summary>
        public RoleConfigAgent()
        {
            log.Debug("RoleConfigAgent():  Entering Constructor");

			userAdminWebService = new UserAdminWebService(LoginSessionManager.GetDefaultSession());

			// GetUri is dereferenced before any null check, so a missing "UserAdminWebService"
			// entry throws here.
			userAdminWebService.Url = ApplicationConfiguration.Current.GetUri("UserAdminWebService").AbsoluteUri;
			if (userAdminWebService == null)
            {
				string logMsg = "RoleConfigAgent(): could not create proxy instance for url: " + userAdminWebService.Url.ToString();
                log.Error(logMsg);
            }
        }

		#endregion //Constructor


		#region Private Methods

		/// <summary>
		/// Gets the Role data from the service proxy.
		/// </summary>
		private void GetRolesData()
		{
			try
			{
				// AcceptChanges marks the fetched rows as unchanged, so later edits alone show up
				// as changes.
				userRoleData = userAdminWebService.GetRoles();
				userRoleData.AcceptChanges();
			}  
			catch (Exception ex)
			{
				log.Error("GetRolesData(): " + ex.Message, ex);
				// On any failure the stored roles are cleared, so GetRoles returns null instead of
				// earlier data.
				userRoleData = null;
			}
		}


		#endregion //Private Methods

		#region Public Methods

		/// <summary>
		/// Calls the service agent object to get the dynamic data, then returns it back through
		/// a property.
		/// </summary>
		/// <returns>User Role Data</returns>
		public RoleData GetRoles()
		{
			// Every call fetches from the service again and replaces whatever RoleDataSA held.
			GetRolesData();
			
			return RoleDataSA;
		}

		#endregion //Public Methods

    }
}
