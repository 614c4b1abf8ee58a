using System.Web;
using System.Web.Routing;

namespace ZenlaDex.Framework.Web.Rest
{
	/// <summary>
	/// HTTP Handler that answers REST requests for a delete operation; 204 when done.
	/// </summary>
	internal class DeleteHttpHandler : RestHttpHandler
	{
		protected override void ProcessOperation(HttpContext context, RequestContext routingContext)
		{
			log.Debug("ProcessOperation begin");
			object[] arguments = PrepareArgumentsToMethod(OperationMethodInfo, routingContext, context);
			OperationMethod.Invoke(arguments);
			context.Response.StatusCode = 204;
		}
	}
}
