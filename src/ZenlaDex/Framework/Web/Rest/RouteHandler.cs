/*
 * Routing handler: for each request it creates a new T and copies onto it the routing context and
 * the four delegate and MethodInfo properties set on this route.
 */
using System.Reflection;
using System.Web;
using System.Web.Routing;

namespace ZenlaDex.Framework.Web.Rest
{
	internal class RouteHandler<T> : IRouteHandler where T : RestHttpHandler, new()
	{
		public RestDynamicDelegate InfoMethod { get; set; }
		public MethodInfo InfoMethodInfo { get; set; }
		public RestDynamicDelegate OperationMethod { get; set; }
		public MethodInfo OperationMethodInfo { get; set; }

		IHttpHandler IRouteHandler.GetHttpHandler(RequestContext routingContext)
		{
			// Each call builds a fresh T, so handlers returned earlier keep the values they were
			// given.
			var result = new T();
			result.RoutingContext = routingContext;
			result.InfoMethod = InfoMethod;
			result.InfoMethodInfo = InfoMethodInfo;
			result.OperationMethod = OperationMethod;
			result.OperationMethodInfo = OperationMethodInfo;
			return result;
		}
	}
}
