// Stand-in for the application server's web service host (the .asmx services the client calls).
// Each service is the client's own proxy class paired with a handler object; an operation is a proxy method
// with a SoapDocumentMethod attribute, and the handler answers it with a method of the same name and
// parameters. Requests and answers are read and written with XmlSerializer mappings built from the proxy
// method, the way the client's SOAP layer builds them, so both sides agree on element names and namespaces.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Web.Services.Protocols;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace AppServer
{
	public class SoapServer
	{
		private const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";

		private class Operation
		{
			public MethodInfo Handler;
			public object Target;
			public XmlSerializer Request;
			public XmlSerializer Response;
		}

		/// <summary>
		/// Operations by service name (the file name of the .asmx URL, without extension), then by SOAP action.
		/// </summary>
		private readonly Dictionary<string, Dictionary<string, Operation>> services =
			new Dictionary<string, Dictionary<string, Operation>>(StringComparer.OrdinalIgnoreCase);

		private readonly HttpListener listener = new HttpListener();

		public SoapServer(string prefix)
		{
			listener.Prefixes.Add(prefix);
		}

		/// <summary>
		/// Answers the operations of the client's proxy class that the handler has a method for.
		/// </summary>
		public void Register(string serviceName, Type proxyType, object handler)
		{
			var operations = new Dictionary<string, Operation>(StringComparer.Ordinal);
			foreach (MethodInfo method in proxyType.GetMethods(BindingFlags.Public | BindingFlags.Instance))
			{
				var soap = (SoapDocumentMethodAttribute)Attribute.GetCustomAttribute(method, typeof(SoapDocumentMethodAttribute));
				if (soap == null)
					continue;
				ParameterInfo[] parameters = method.GetParameters();
				MethodInfo answer = handler.GetType().GetMethod(method.Name, parameters.Select(p => p.ParameterType).ToArray());
				if (answer == null)
					continue;

				var importer = new XmlReflectionImporter(soap.RequestNamespace);
				XmlReflectionMember[] inMembers = parameters.Select(p => new XmlReflectionMember
				{
					MemberName = p.Name,
					MemberType = p.ParameterType,
					XmlAttributes = new XmlAttributes(p)
				}).ToArray();
				XmlReflectionMember[] outMembers = method.ReturnType == typeof(void) ? new XmlReflectionMember[0] : new[]
				{
					new XmlReflectionMember
					{
						MemberName = method.Name + "Result",
						MemberType = method.ReturnType,
						XmlAttributes = new XmlAttributes(method.ReturnTypeCustomAttributes)
					}
				};
				XmlMembersMapping request = importer.ImportMembersMapping(
					string.IsNullOrEmpty(soap.RequestElementName) ? method.Name : soap.RequestElementName, soap.RequestNamespace, inMembers, true);
				XmlMembersMapping response = importer.ImportMembersMapping(
					string.IsNullOrEmpty(soap.ResponseElementName) ? method.Name + "Response" : soap.ResponseElementName, soap.ResponseNamespace, outMembers, true);
				XmlSerializer[] serializers = XmlSerializer.FromMappings(new XmlMapping[] { request, response });

				string action = string.IsNullOrEmpty(soap.Action) ? soap.RequestNamespace.TrimEnd('/') + "/" + method.Name : soap.Action;
				operations[action] = new Operation { Handler = answer, Target = handler, Request = serializers[0], Response = serializers[1] };
			}
			services[serviceName] = operations;
		}

		/// <summary>
		/// Starts answering on a background thread, until Stop.
		/// </summary>
		public void Start()
		{
			listener.Start();
			new Thread(Listen) { IsBackground = true, Name = "AppServer" }.Start();
		}

		public void Stop()
		{
			listener.Close();
		}

		private void Listen()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					// Stopped.
					return;
				}
				ThreadPool.QueueUserWorkItem(state => Handle(context));
			}
		}

		private void Handle(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			string service = Path.GetFileNameWithoutExtension(request.Url.AbsolutePath);
			string action = (request.Headers["SOAPAction"] ?? "").Trim('"');
			int status = 200;
			try
			{
				RequestContext.Current = new RequestContext(request);
				Dictionary<string, Operation> operations;
				if (request.HttpMethod != "POST" || !services.TryGetValue(service, out operations))
				{
					status = 404;
					SendFault(context, 404, "No such service here: " + request.Url.AbsolutePath);
					return;
				}

				Stream body = request.InputStream;
				if (string.Equals(request.Headers["Content-Encoding"], "gzip", StringComparison.OrdinalIgnoreCase))
					body = new GZipStream(body, CompressionMode.Decompress);
				using (XmlReader reader = XmlReader.Create(body, new XmlReaderSettings { IgnoreWhitespace = true, IgnoreComments = true }))
				{
					// Into the envelope, past the header, onto the operation's element inside the body.
					reader.MoveToContent();
					reader.ReadStartElement();
					while (reader.IsStartElement() && reader.LocalName != "Body")
						reader.Skip();
					reader.ReadStartElement();
					reader.MoveToContent();

					Operation operation;
					if (!operations.TryGetValue(action, out operation))
						operation = operations.Where(o => o.Key.EndsWith("/" + reader.LocalName, StringComparison.Ordinal)).Select(o => o.Value).FirstOrDefault();
					if (operation == null)
						throw new NotSupportedException("The stand-in server does not answer " + service + " " + action);

					object[] arguments = (object[])operation.Request.Deserialize(reader);
					object result;
					try
					{
						result = operation.Handler.Invoke(operation.Target, arguments);
					}
					catch (TargetInvocationException e)
					{
						throw e.InnerException;
					}
					SendResponse(context, operation, result);
				}
			}
			catch (CredentialsRequiredException)
			{
				// As a web server with basic authentication: the client sends its credentials on the second try.
				status = 401;
				context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"AppServer\"");
				SendFault(context, 401, "Credentials required");
			}
			catch (Exception e)
			{
				status = 500;
				Console.Error.WriteLine(e);
				SendFault(context, 500, e.Message, e.GetType().FullName);
			}
			finally
			{
				Console.WriteLine("{0:HH:mm:ss} {1} {2} {3} -> {4} {5}", DateTime.Now, service, action, RequestContext.Current != null ? RequestContext.Current.UserName : null, status, context.Response.Headers["Content-Encoding"]);
				RequestContext.Current = null;
			}
		}

		private static void SendResponse(HttpListenerContext context, Operation operation, object result)
		{
			var buffer = new MemoryStream();
			using (XmlWriter writer = XmlWriter.Create(buffer, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
			{
				writer.WriteStartDocument();
				writer.WriteStartElement("soap", "Envelope", SoapNamespace);
				writer.WriteAttributeString("xmlns", "xsi", null, XmlSchema.InstanceNamespace);
				writer.WriteAttributeString("xmlns", "xsd", null, XmlSchema.Namespace);
				writer.WriteStartElement("soap", "Body", SoapNamespace);
				operation.Response.Serialize(writer, operation.Handler.ReturnType == typeof(void) ? new object[0] : new[] { result });
				writer.WriteEndElement();
				writer.WriteEndElement();
				writer.WriteEndDocument();
			}
			byte[] bytes = buffer.ToArray();

			// Compressed when the client accepts it (its proxies ask for gzip by default).
			string accept = context.Request.Headers["Accept-Encoding"] ?? "";
			if (accept.IndexOf("gzip", StringComparison.OrdinalIgnoreCase) >= 0)
			{
				var zipped = new MemoryStream();
				using (var gzip = new GZipStream(zipped, CompressionMode.Compress))
					gzip.Write(bytes, 0, bytes.Length);
				bytes = zipped.ToArray();
				context.Response.AddHeader("Content-Encoding", "gzip");
			}
			Send(context, 200, "text/xml; charset=utf-8", bytes);
		}

		/// <summary>
		/// A SOAP fault whose detail carries the ExceptionType and ExceptionMessage elements the client reads
		/// (its proxies read the body of every answer that is not HTTP 200 as XML).
		/// </summary>
		private static void SendFault(HttpListenerContext context, int status, string message, string type = null)
		{
			var buffer = new MemoryStream();
			using (XmlWriter writer = XmlWriter.Create(buffer, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
			{
				writer.WriteStartDocument();
				writer.WriteStartElement("soap", "Envelope", SoapNamespace);
				writer.WriteStartElement("soap", "Body", SoapNamespace);
				writer.WriteStartElement("soap", "Fault", SoapNamespace);
				writer.WriteElementString("faultcode", "soap:Server");
				writer.WriteElementString("faultstring", message);
				writer.WriteStartElement("detail");
				writer.WriteElementString("ExceptionType", type ?? "");
				writer.WriteElementString("ExceptionMessage", message);
				writer.WriteElementString("ExceptionTrace", "");
				writer.WriteEndElement();
				writer.WriteEndElement();
				writer.WriteEndElement();
				writer.WriteEndElement();
				writer.WriteEndDocument();
			}
			Send(context, status, "text/xml; charset=utf-8", buffer.ToArray());
		}

		private static void Send(HttpListenerContext context, int status, string contentType, byte[] bytes)
		{
			HttpListenerResponse response = context.Response;
			try
			{
				response.StatusCode = status;
				response.ContentType = contentType;
				// One answer per connection: under Mono a client's next request on a kept-alive connection (after a
				// chunked answer, or its resend with credentials after a 401) at times never gets its answer.
				response.KeepAlive = false;
				response.AddHeader("ZenlaDex-AppServer", Environment.MachineName);
				// A compressed answer goes without a length: under Mono the client's asynchronous calls would read
				// only as many decompressed bytes as the compressed length says.
				if (response.Headers["Content-Encoding"] == null)
					response.ContentLength64 = bytes.Length;
				else
					response.SendChunked = true;
				response.OutputStream.Write(bytes, 0, bytes.Length);
				response.Close();
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("Could not answer: " + e.Message);
			}
		}
	}
}
