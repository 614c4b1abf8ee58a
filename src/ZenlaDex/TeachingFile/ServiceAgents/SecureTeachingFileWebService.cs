/*
 * Builds requests for the teaching-file web service with PreAuthenticate switched on, using the
 * proxy behaviour inherited for the given login session.
 */
namespace ZenlaDex.TeachingFile.ServiceAgents
{
    using System;
    using System.Net;

    using ZenlaDex.Framework;
    using ZenlaDex.Pacs.Web.Services.Proxy;

    public class SecureTeachingFileWebService : TeachingFileWebService
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.TeachingFile.ServiceAgents.SecureTeachingFileWebService");

        public SecureTeachingFileWebService(LoginSession loginSession)
            : base(loginSession)
        {
        }

        protected override WebRequest GetWebRequest(Uri uri)
        {
            WebRequest request = base.GetWebRequest(uri);
            // Lets the request send its credentials to this URI without first waiting for an
            // authentication challenge.
            request.PreAuthenticate = true;
            return request;
        }
    }
}
