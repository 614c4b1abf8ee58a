using System;
using System.Management;
using System.Diagnostics;
using System.Reflection;
using System.Xml.Serialization;

using log4net;

using ZenlaDex.User.Security.Data;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// This LoginModuleBase class represents the base implementation for the managed
    /// login plugin model.
    /// </summary>
    public abstract class LoginModuleBase : ILogin, ZenlaDex.Plugin.IPluginAdaptor
    {
        private static readonly ILog log =
          LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #region Variables
        protected LoginModuleSettings settings;
        protected System.Windows.Forms.IWin32Window lockoutParentForm;
        #endregion

        #region public events

        /// <summary>
        /// This method will be called by the IHE Login Docking Module to complete the
        /// Login Process.
        /// </summary>
        /// <param name="loginSession">Contains all of the information regarding the
        /// user's logon session.  On return, this parameter will be completed with
        /// information from the Login operation.</param>
        /// <returns>True if logon success, so HE can continue with whatever
        /// it needs to do when a logon succeeds.  False if the logon failed.</returns>
        public abstract bool Login(LoginSession loginSession);

        /// <summary>
        /// Called by the IHE Login Docking Module when the user requests the
        /// password to be changed.
        /// </summary>
        /// <param name="loginSession">Contains all of the information regarding the
        /// user's logon session.</param>
        /// <returns>True if the ChangePassword operation was a success.  False if
        /// the ChangePassword operation fails.</returns>
        public abstract bool ChangePassword(LoginSession loginSession);

        /// <summary>
        /// Called by the IHE Login Docking Module when the user requests Logout.
        /// </summary>
        /// <param name="loginSession">Contains all of the information regarding the
        /// user's logon session.</param>
        public abstract void Logout(LoginSession loginSession);

        public virtual event ForcedLogoutEvent ApplicationForcedLogout;
        public virtual event ForcedLockoutEvent ApplicationForcedLockout;
        public virtual event UnlockForcedLockoutEvent ApplicationUnlockForcedLockout;

        /// <summary>
        /// The proxy call is serialized on this instance, so concurrent renewals do not interleave
        /// on the same module. The session is updated with the result whatever its status.
        /// </summary>
        public virtual bool Renew(LoginSession loginSession) {
            ILoginService service = loginSession.Proxy;
            LoginResult result;
            lock (this) result = service.RenewWithLicense(loginSession.AuthenticationTicketId, loginSession.AuthenticationTicket, loginSession.GetDefaultLicenseInfo());

            loginSession.setAuthenticationResponse(result);

            if (log.IsDebugEnabled)
                log.Debug("Renew: Finished renewing authentication ticket.  Status = " + result.Status);

            // Returns true only for AuthenticationStatus.Success. Any other status gives false,
            // although the session has already taken the response.
            return (AuthenticationStatus.Success == result.Status);
        }

        public virtual LoginModuleSettings Settings
        {
            get { return settings; }
        }
        public virtual System.Windows.Forms.IWin32Window LockoutParentForm
        {
            set { lockoutParentForm = value; }
        }

        /// <summary>
        /// Called by the IHE Login Docking Module to lockout UI
        /// </summary>
        /// <param name="typeIn"></param>
        /// <param name="timeOut">if 0 then no timeOut specified.</param>
        public virtual void Lockout(LockOutType typeIn, int timeOut)
        {
        }

        #endregion

        #region Plugin Interface Support

        /// <summary>
        /// Called by MAF to load the settings from the configuration file
        /// </summary>
        /// <param name="pluginInfo">The encapsulated configuration data
        /// that holds the user configuration.</param>

        public virtual void OnLoad(ZenlaDex.Plugin.PluginInfo pluginInfo)
        {
            // Get configuration settings for Login Module
            XmlSerializer configDeSerializer = new XmlSerializer(typeof(LoginModuleSettings));
            // The cast with as turns a document that deserializes to another type into null.
            // Malformed XML throws from Deserialize before the null check is reached.
            settings = configDeSerializer.Deserialize(
                    new System.Xml.XmlNodeReader(pluginInfo.Configuration))
                as LoginModuleSettings;

            // A missing or empty configuration is fatal. It is logged and thrown as
            // ArgumentNullException, so the plugin host sees the load fail rather than a module
            // with null Settings.
            if (null == settings)
            {
                string message = string.Format(
                "{0}Unable to obtain settings from the config file.",
                MethodBase.GetCurrentMethod().Name);

                log.Fatal(message);
                throw new ArgumentNullException(message);
            }
            // settings.ToString() is evaluated only when debug logging is on.
            if (log.IsDebugEnabled)
                log.Debug(string.Format(
                "{0}Configuration settings: {1}",
                MethodBase.GetCurrentMethod().Name, settings.ToString()));
        }

        /// <summary>
        /// Stub for a function that might be called during service tear-down
        /// </summary>
        public virtual void OnUnload()
        {
        }

        /// <summary>
        /// A name that identifies this plugin uniquely.
        /// </summary>

        public virtual string Name
        {
            get
            {
                return "LoginModuleBase";
            }
        }

        /// <summary>
        /// A more descriptive name for this plugin.
        /// </summary>

        public virtual string Description
        {
            get
            {
                return "Login Plugin Module";
            }
        }
        #endregion //Plugin Interface Support
    }
}
