using System.IO;
using System.Linq;
using System.Web;
using System.Web.Routing;

using ZenlaDex.Data;

namespace ZenlaDex.Framework.Web.Rest
{
    /// <summary>
    /// HTTP Handler that answers REST requests for an update operation.
    /// </summary>
    internal class UpdateHttpHandler : RestHttpHandler
    {
        /// <summary>
        /// Executes the actual REST method.
        /// Sets the status code to 204 and adds a Location header.
        /// </summary>
        /// <param name="context">HTTP context.</param>
        /// <param name="routingContext">Request context passed from the ASP.NET routing module.</param>
		protected override void ProcessOperation(HttpContext context, RequestContext routingContext)
		{
			log.Debug("ProcessOperation begin");

            // is this an update to a concurrency-tokened table?
            // if so, then there will be a HTTP Header element named "If-Match"
            string ifMatch = context.Request.Headers["If-Match"];
            
            // The If-Match value is only logged here; nothing in this method passes it on to the
            // operation.
            if (ifMatch != null)
            {
                log.Debug("ProcessOperation found ETag=" + ifMatch + ", setting revision in deserialized object");
            }

            // Arguments are bound from route values and the request before invocation; an
            // exception from the operation leaves the status code unset.
            object[] parameters = PrepareArgumentsToMethod(OperationMethodInfo, routingContext, context);
			OperationMethod.Invoke(parameters);

			// 204 carries no body, so Location pointing at the request path tells the client where
			// the updated resource lives.
			context.Response.StatusCode = 204;
			context.Response.AppendHeader("Location", context.Request.Path);
		}
    }
}
