/*
 * Exposes the static LoginSessionManager through the ILoginSessionStore interface as a single
 * shared instance; each member only forwards to the matching LoginSessionManager call, so callers
 * can depend on the interface instead.
 */
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.User.Security.Web.Services.Proxy;
using PatientStudyList = ZenlaDex.Pacs.Framework.PatientStudyList;

namespace ZenlaDex.Framework
{
    public class LoginSessionStore : ILoginSessionStore
    {
        public static ILoginSessionStore Instance { get; private set; }

        /// <summary>
        /// The static constructor creates the only instance before the type is first used; the
        /// private constructor keeps others from making more.
        /// </summary>
        static LoginSessionStore()
        {
            Instance = new LoginSessionStore();
        }

        private LoginSessionStore()
        {
            
        }

        public bool IsAuthorized(string function)
        {
            return LoginSessionManager.IsAuthorized(function);
        }

        public bool IsAuthorizedForStudy(string function, GlobalStudyId gsid)
        {
            return LoginSessionManager.IsAuthorizedForStudy(function, gsid);
        }

        public bool IsAuthorizedForStudy(string function, PacsStudy study)
        {
            return LoginSessionManager.IsAuthorizedForStudy(function, study);
        }

        public ITicketSource DefaultSession
        {
            get { return LoginSessionManager.GetDefaultSession(); }
        }
    }
}
