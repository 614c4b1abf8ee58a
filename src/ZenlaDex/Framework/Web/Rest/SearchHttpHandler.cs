/*
 * Runs a search operation and writes its results as XML. Arguments come from the route and the
 * HTTP context, and the invoked method's result is streamed as a result element with one item per
 * SearchRef. A route data token can add an XSL stylesheet instruction.
 */
using System;
using System.Web.Routing;
using System.Web;
using System.Xml;
using System.Collections.Generic;

namespace ZenlaDex.Framework.Web.Rest
{
	class SearchHttpHandler : RestHttpHandler
	{
		protected override void ProcessOperation(HttpContext context, RequestContext routingContext)
		{
			log.Debug("ProcessOperation, begin");

			log.Debug("ProcessOperation GetArgumentsToMethod");
			object[] arguments = PrepareArgumentsToMethod(OperationMethodInfo, routingContext, context);

			log.Debug("ProcessOperation Invoke");
			object result = OperationMethod.Invoke(arguments);

			// The ETag header is added before any body bytes reach the output stream.
			if (ETagRevision != null)
				context.Response.AppendHeader("ETag", ETagRevision);

			//PrepareResult() is not used, because "searchRefs" is not one object, but an IEnumerable<SearchRef> 

			log.Debug("ProcessOperation got IEnumerable<SearchRef>");

			context.Response.ContentType = "application/xml";
			XmlWriter writer = XmlWriter.Create(context.Response.OutputStream);

			// With application path /app and token /s.xsl, href becomes /app/Content/s.xsl.
			if (routingContext.RouteData.DataTokens.ContainsKey("xmlStylesheet"))
				writer.WriteProcessingInstruction("xml-stylesheet", "href=\""
					+ context.Request.ApplicationPath + "/Content" + routingContext.RouteData.DataTokens["xmlStylesheet"]
					+ "\" type=\"text/xsl\"");

			writer.WriteStartElement("result");

			// The cast throws unless the operation returned an IEnumerable<SearchRef>.
			foreach (SearchRef sr in (IEnumerable<SearchRef>)result)
			{
				writer.WriteStartElement("item");
				// Null or empty fields are omitted rather than written as empty attributes.
				if (sr.Name != null && sr.Name.Length > 0) writer.WriteAttributeString("name", sr.Name);
				if (sr.Type != null && sr.Type.Length > 0) writer.WriteAttributeString("type", sr.Type);
				if (sr.HRef != null && sr.HRef.Length > 0) writer.WriteAttributeString("href", sr.HRef);
				if (sr.Parent != null)
				{
					writer.WriteStartElement("parent");
					writer.WriteAttributeString("name", sr.Parent.Name);
					writer.WriteAttributeString("href", sr.Parent.HRef);
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}

			writer.WriteEndElement();

			// Flush sends the buffered XML to the response stream before the writer closes.
			writer.Flush();
			writer.Close();
		}
	}
}
