/*
 * Invokes the bound operation with arguments built from the route and request, then replies 201
 * Created, pointing Location at the request path plus the string id the operation returned.
 */
using System.Dynamic;
using System.IO;
using System.Web;
using System.Web.Routing;

namespace ZenlaDex.Framework.Web.Rest
{
	internal class CreateHttpHandler : RestHttpHandler
	{
		protected override void ProcessOperation(HttpContext context, RequestContext routingContext)
		{
			log.Debug("ProcessOperation begin");
			object[] args = PrepareArgumentsToMethod(OperationMethodInfo, routingContext, context);

			string resultId = OperationMethod.Invoke(args) as string;

			string location = context.Request.Path + "/" + resultId;

			context.Response.AppendHeader("Location", location);
			context.Response.StatusCode = 201;
		}
	}
}
