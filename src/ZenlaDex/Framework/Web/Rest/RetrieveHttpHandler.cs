using System.Reflection;
using System.Web;
using System.Web.Routing;
using System.Xml;
using System.Xml.Serialization;

namespace ZenlaDex.Framework.Web.Rest
{
	/// <summary>
	/// HTTP Handler that answers REST requests for a retrieve operation with the result as XML,
	/// or 404 when the operation finds nothing.
	/// </summary>
	internal class RetrieveHttpHandler : RestHttpHandler
	{
		protected override void ProcessOperation(HttpContext context, RequestContext routingContext)
		{
			log.Debug("ProcessOperation begin");
			object[] arguments = PrepareArgumentsToMethod(OperationMethodInfo, routingContext, context);
			object result = OperationMethod.Invoke(arguments);
			if (result == null)
			{
				context.Response.StatusCode = 404;
				return;
			}

			// The revision is the value of the result's property marked with RestETagAttribute.
			foreach (PropertyInfo property in result.GetType().GetProperties())
			{
				if (property.GetCustomAttributes(typeof(RestETagAttribute), true).Length > 0)
				{
					object revision = property.GetValue(result, null);
					ETagRevision = revision == null ? null : revision.ToString();
				}
			}
			if (ETagRevision != null)
				context.Response.AppendHeader("ETag", ETagRevision);

			if (routingContext.RouteData.DataTokens.ContainsKey("chunked"))
				context.Response.BufferOutput = false;

			context.Response.ContentType = "application/xml";
			XmlWriter writer = XmlWriter.Create(context.Response.OutputStream);
			if (routingContext.RouteData.DataTokens.ContainsKey("xmlStylesheet"))
				writer.WriteProcessingInstruction("xml-stylesheet", "href=\""
					+ context.Request.ApplicationPath + "/Content" + routingContext.RouteData.DataTokens["xmlStylesheet"]
					+ "\" type=\"text/xsl\"");
			new XmlSerializer(result.GetType()).Serialize(writer, result);
			writer.Flush();
			writer.Close();
		}
	}
}
