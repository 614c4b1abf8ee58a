namespace ZenlaDex.ConfigArea.ServiceAgents
{
    #region Using

    using System;
    using System.Net;
    using ZenlaDex.Framework;

    #endregion

    /// <summary>
    /// This class creates a <see cref="ZenlaDex.Pacs.Web.Services.Proxy.AdminConfigService"/> that uses the
    /// ness admin ticket for security.
    /// </summary>
    public class SecureAdminConfigWebService : ZenlaDex.Pacs.Web.Services.Proxy.AdminConfigService
    {
        #region Fields

        /// <summary>
        /// Logger named after this class.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        #region Ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="SecureAdminConfigWebService"/> class.
        /// </summary>
        /// <param name="loginSession">The login session.</param>
        public SecureAdminConfigWebService(LoginSession loginSession)
            : base(loginSession)
        {
        }

        #endregion

        /// <summary>
        /// Override to allow authentication to access protected folders within IIS.
        /// This is necessary, for example, when this web service is being accessed
        /// on a system where TA and TW are installed.
        /// </summary>
        /// <param name="uri">The <see cref="Uri"/></param>
        /// <returns></returns>
        protected override WebRequest GetWebRequest(Uri uri)
        {
            WebRequest request = base.GetWebRequest(uri);
            // Sends the credentials with the first request, so the server does not have to reject
            // it with a 401 before asking for them.
            request.PreAuthenticate = true;
            return request;
        }
    }
}
