/*
 * Abstract ASP.NET synchronous handler base joining RequestProcessBase with IHttpHandler, adding
 * no members.
 */
using System.Web;

namespace ZenlaDex.Web
{
    public abstract class HttpSyncHandlerBase : RequestProcessBase, IHttpHandler
    {
        protected HttpSyncHandlerBase()
        {
        }
    }
}
