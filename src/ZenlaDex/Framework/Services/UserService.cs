using log4net;
using System;


namespace ZenlaDex.Framework.Services
{
    /// <summary>
    /// Extends the default functionality to create new UserWebService.  Sets the URL to point
    /// to our configured UserWebService.
    /// </summary>
    public class UserService : ZenlaDex.User.Web.Services.Proxy.UserWebService
    {
        /// <summary>
        /// Constructs a new UserService object.
        /// </summary>
        public UserService()
            : base(LoginSessionManager.GetDefaultSession())
        {
            // set the URL to point to our configured url
            Uri serverUri = ZenlaDex.Pacs.Framework.ApplicationConfiguration.GetServiceUri(
                "UserWebService");
            // The base constructor takes the default session, and the proxy's address is then
            // replaced with the configured UserWebService URI.
            base.Url = serverUri.ToString();
        }//constructor
    }// UserService
}// ZenlaDex.Framework.Services
