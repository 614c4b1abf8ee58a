using System.Web;

namespace ZenlaDex.Web
{
    /// <summary>
    /// Base of the request handlers: ProcessRequest handles one HTTP request. A handler is not
    /// reused for a second request unless it says so.
    /// </summary>
    public abstract class RequestProcessBase
    {
        public virtual bool IsReusable
        {
            get { return false; }
        }

        public abstract void ProcessRequest(HttpContext context);
    }
}
