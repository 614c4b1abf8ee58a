using System;
using System.ComponentModel;
using System.Reflection;
using System.Web;
using System.Web.Routing;
using System.Xml.Serialization;
using log4net;

namespace ZenlaDex.Framework.Web.Rest
{
	/// <summary>
	/// Base of the HTTP handlers that answer REST requests: one instance per request, given the
	/// routing context and the operation to call by RouteHandler. A derived handler calls the
	/// operation in ProcessOperation and writes the answer.
	/// </summary>
	internal abstract class RestHttpHandler : IHttpHandler
	{
		protected static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		public RequestContext RoutingContext { get; set; }
		public RestDynamicDelegate InfoMethod { get; set; }
		public MethodInfo InfoMethodInfo { get; set; }
		public RestDynamicDelegate OperationMethod { get; set; }
		public MethodInfo OperationMethodInfo { get; set; }

		/// <summary>
		/// Revision of the resource answered, sent as the ETag header where set.
		/// </summary>
		public string ETagRevision { get; protected set; }

		public bool IsReusable
		{
			get { return false; }
		}

		public void ProcessRequest(HttpContext context)
		{
			try
			{
				ProcessOperation(context, RoutingContext);
			}
			catch (TargetInvocationException ex)
			{
				Fail(context, ex.InnerException ?? ex);
			}
			catch (Exception ex)
			{
				Fail(context, ex);
			}
		}

		protected abstract void ProcessOperation(HttpContext context, RequestContext routingContext);

		/// <summary>
		/// Builds the operation's arguments: a parameter of the route's posted type is read from the
		/// request body as XML, the others from the route values or else the query string,
		/// converted from text to the parameter's type. A parameter found nowhere gets its type's
		/// default.
		/// </summary>
		protected object[] PrepareArgumentsToMethod(MethodInfo method, RequestContext routingContext, HttpContext context)
		{
			ParameterInfo[] parameters = method.GetParameters();
			object[] args = new object[parameters.Length];
			Type postType = routingContext.RouteData.DataTokens["type"] as Type;
			for (int i = 0; i < parameters.Length; i++)
			{
				ParameterInfo param = parameters[i];
				object value;
				if (postType != null && param.ParameterType.Equals(postType) && context.Request.ContentLength > 0)
				{
					args[i] = new XmlSerializer(postType).Deserialize(context.Request.InputStream);
				}
				else if (routingContext.RouteData.Values.TryGetValue(param.Name, out value) && value != null)
				{
					args[i] = Convert(value, param.ParameterType);
				}
				else if (context.Request.QueryString[param.Name] != null)
				{
					args[i] = Convert(context.Request.QueryString[param.Name], param.ParameterType);
				}
				else
				{
					args[i] = param.ParameterType.IsValueType ? Activator.CreateInstance(param.ParameterType) : null;
				}
			}
			return args;
		}

		private static object Convert(object value, Type type)
		{
			if (type.IsInstanceOfType(value))
				return value;
			return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(value.ToString());
		}

		private static void Fail(HttpContext context, Exception ex)
		{
			log.Error("ProcessRequest failed", ex);
			if (ex is ArgumentException || ex is FormatException)
				context.Response.StatusCode = 400;
			else if (ex is UnauthorizedAccessException)
				context.Response.StatusCode = 403;
			else
				context.Response.StatusCode = 500;
			context.Response.StatusDescription = ex.Message.Replace("\r", " ").Replace("\n", " ");
		}
	}
}
