using ZenlaDex.Framework;
using ZenlaDex.Pacs.ImageDisplay;
using System.Web;

namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// This class is used by the SIV DVA to enable the DVA to get the authentication ticket for using the Impax AAA services.
    /// </summary>
    public class StudyImageViewerAuthentication : IAuthentication
    {
        #region IAuthentication Members

        /// <summary>
        /// Gets the ticket.
        /// </summary>
        /// <param name="isEncoded">if set to <c>true</c> [is encoded] will encode the string before returning it.</param>
        /// <returns></returns>
        public string GetTicket(bool isEncoded)
        {
            // Encoding is URL encoding, for a ticket passed in a query string; the ticket is read
            // from the default session on each call, never cached.
            if (isEncoded)
                return HttpUtility.UrlEncode(LoginSessionManager.GetDefaultSession().GetAuthenticationTicket());
            return LoginSessionManager.GetDefaultSession().GetAuthenticationTicket();
        }

        #endregion
    }
}
