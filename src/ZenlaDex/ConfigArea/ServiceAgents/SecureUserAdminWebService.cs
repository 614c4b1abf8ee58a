/*
 * Subclasses the user administration web service proxy so that each request it creates
 * pre-authenticates; the login session is passed straight to the base proxy.
 */
namespace ZenlaDex.ConfigArea.ServiceAgents
{
    using ZenlaDex.User.Administration.Web.Services.Proxy;
    using ZenlaDex.Framework;
    using System.Net;

	/// <summary>
    /// This web service proxy is SSL secured
	/// </summary>
	public class SecureUserAdminWebService : UserAdminWebService
	{
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.ConfigArea.SecureUserAdminWebService");

        public SecureUserAdminWebService(LoginSession currentLoginSession) : base(currentLoginSession)
        {
        }

        protected override WebRequest GetWebRequest(System.Uri uri)
        {
            WebRequest webRequest = base.GetWebRequest(uri);
            // Sends credentials with the first request instead of waiting for an authentication
            // challenge.
            webRequest.PreAuthenticate = true;
            return webRequest;
        }
	}
}
