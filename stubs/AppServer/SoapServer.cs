// Stand-in for the application server's web service host (the .asmx services the client calls).
// Each service is the client's own proxy class paired with a handler object; an operation is a proxy method
// with a SoapDocumentMethod attribute, and the handler answers it with a method of the same name and
// parameters. Requests and answers are read and written with XmlSerializer mappings built from the proxy
// method, the way the client's SOAP layer builds them, so both sides agree on element names and namespaces.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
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
			public XmlSerializer Request;
			public XmlSerializer Response;
			/// <summary>
			/// Positions of the ref parameters, whose values go back after the result.
			/// </summary>
			public int[] RefParameters;
		}

		/// <summary>
		/// Operations by service name (the file name of the .asmx URL, without extension), then by SOAP action.
		/// </summary>
		private readonly Dictionary<string, Dictionary<string, Operation>> services =
			new Dictionary<string, Dictionary<string, Operation>>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// The handler object answering each service's operations, by service name.
		/// </summary>
		private readonly Dictionary<string, object> handlers = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// Services that take a plain POST body (not SOAP) and answer XML, by service name.
		/// </summary>
		private readonly Dictionary<string, Func<Stream, string>> posts = new Dictionary<string, Func<Stream, string>>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// Services that take a plain POST (body and headers) and answer a file's bytes (volume, viewer and voice clip downloads) with the
		/// headers the handler sets, by service name.
		/// </summary>
		private readonly Dictionary<string, Func<HttpListenerRequest, NameValueCollection, byte[]>> downloads =
			new Dictionary<string, Func<HttpListenerRequest, NameValueCollection, byte[]>>(StringComparer.OrdinalIgnoreCase);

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
			// The mappings of a proxy and handler class are built once per process (each build emits new serializer
			// assemblies, which under Mono grew slower with every server started).
			var key = Tuple.Create(proxyType, handler.GetType());
			Dictionary<string, Operation> operations;
			lock (mapped)
				if (!mapped.TryGetValue(key, out operations))
					mapped[key] = operations = Map(proxyType, handler.GetType());
			services[serviceName] = operations;
			handlers[serviceName] = handler;
		}

		private static readonly Dictionary<Tuple<Type, Type>, Dictionary<string, Operation>> mapped = new Dictionary<Tuple<Type, Type>, Dictionary<string, Operation>>();

		private static Dictionary<string, Operation> Map(Type proxyType, Type handlerType)
		{
			var operations = new Dictionary<string, Operation>(StringComparer.Ordinal);
			// As the client's SOAP layer does: the types of every operation of the proxy (and its XmlInclude types)
			// are known to each operation, so values typed object (rows of a work list) can carry them.
			var importers = new Dictionary<string, XmlReflectionImporter>();
			MethodInfo[] soapMethods = proxyType.GetMethods(BindingFlags.Public | BindingFlags.Instance)
				.Where(m => Attribute.IsDefined(m, typeof(SoapDocumentMethodAttribute))).ToArray();
			foreach (MethodInfo method in proxyType.GetMethods(BindingFlags.Public | BindingFlags.Instance))
			{
				var soap = (SoapDocumentMethodAttribute)Attribute.GetCustomAttribute(method, typeof(SoapDocumentMethodAttribute));
				if (soap == null)
					continue;
				ParameterInfo[] parameters = method.GetParameters();
				// An overload sent under a message name of its own (PrintDocument2) is answered under that name.
				var web = (System.Web.Services.WebMethodAttribute)Attribute.GetCustomAttribute(method, typeof(System.Web.Services.WebMethodAttribute));
				string messageName = web != null && !string.IsNullOrEmpty(web.MessageName) ? web.MessageName : method.Name;
				MethodInfo answer = handlerType.GetMethod(method.Name, parameters.Select(p => p.ParameterType).ToArray());
				if (answer == null)
					continue;

				XmlReflectionImporter importer;
				if (!importers.TryGetValue(soap.RequestNamespace, out importer))
				{
					importer = new XmlReflectionImporter(soap.RequestNamespace);
					importer.IncludeTypes(proxyType);
					foreach (Type type in soapMethods.SelectMany(m => m.GetParameters().Select(p => p.ParameterType).Concat(new[] { m.ReturnType })).Distinct())
					{
						Type element = type.IsArray || type.IsByRef ? type.GetElementType() : type;
						if (element.IsClass && element != typeof(string) && element != typeof(object) && !typeof(System.Collections.IEnumerable).IsAssignableFrom(element) && !typeof(XmlNode).IsAssignableFrom(element) && !typeof(IXmlSerializable).IsAssignableFrom(element))
							importer.IncludeType(element);
					}
					importers[soap.RequestNamespace] = importer;
				}
				XmlReflectionMember[] inMembers = parameters.Select(p => new XmlReflectionMember
				{
					MemberName = p.Name,
					MemberType = p.ParameterType.IsByRef ? p.ParameterType.GetElementType() : p.ParameterType,
					XmlAttributes = new XmlAttributes(p)
				}).ToArray();
				int[] refParameters = parameters.Where(p => p.ParameterType.IsByRef).Select(p => p.Position).ToArray();
				XmlReflectionMember[] outMembers = method.ReturnType == typeof(void) ? refParameters.Select(i => inMembers[i]).ToArray() : new[]
				{
					new XmlReflectionMember
					{
						MemberName = messageName + "Result",
						MemberType = method.ReturnType,
						XmlAttributes = new XmlAttributes(method.ReturnTypeCustomAttributes)
					}
				}.Concat(refParameters.Select(i => inMembers[i])).ToArray();
				XmlMembersMapping request = importer.ImportMembersMapping(
					string.IsNullOrEmpty(soap.RequestElementName) ? method.Name : soap.RequestElementName, soap.RequestNamespace, inMembers, true);
				XmlMembersMapping response = importer.ImportMembersMapping(
					string.IsNullOrEmpty(soap.ResponseElementName) ? messageName + "Response" : soap.ResponseElementName, soap.ResponseNamespace, outMembers, true);
				// One mapping per call: Mono keys the mappings of one call by their member types, so a request and
				// an answer of one string each (GetJobCounts(string) : string) would clash.
				XmlSerializer[] serializers = { XmlSerializer.FromMappings(new XmlMapping[] { request })[0], XmlSerializer.FromMappings(new XmlMapping[] { response })[0] };

				string action = string.IsNullOrEmpty(soap.Action) ? soap.RequestNamespace.TrimEnd('/') + "/" + method.Name : soap.Action;
				operations[action] = new Operation { Handler = answer, Request = serializers[0], Response = serializers[1], RefParameters = refParameters };
			}
			return operations;
		}

		/// <summary>
		/// Answers a service whose requests are a plain POST body with the handler's XML.
		/// </summary>
		public void RegisterPost(string serviceName, Func<Stream, string> handler)
		{
			posts[serviceName] = handler;
		}

		/// <summary>
		/// Answers a service whose requests are a plain POST body with the bytes of a file (its headers read by the handler) and the headers the
		/// handler sets.
		/// </summary>
		public void RegisterDownload(string serviceName, Func<HttpListenerRequest, NameValueCollection, byte[]> handler)
		{
			downloads[serviceName] = handler;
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
			// The licence manager beside it shares its port: while it listens, calls to the stopped server wait out their timeout.
			LicenseManagerServiceHandler beside = LicenseManagerServiceHandler.Of(this);
			if (beside != null)
				beside.Stop();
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
				// A thread of its own per request: hosted in a test's process, the pool is shared with the client's
				// calls and timers, and a request queued behind them at times waited past the client's timeout.
				new Thread(() => Handle(context)) { IsBackground = true }.Start();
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
				Func<Stream, string> post;
				if (request.HttpMethod == "POST" && posts.TryGetValue(service, out post))
				{
					Send(context, 200, "text/xml; charset=utf-8", Encoding.UTF8.GetBytes(post(request.InputStream)));
					return;
				}
				Func<HttpListenerRequest, NameValueCollection, byte[]> download;
				if (request.HttpMethod == "POST" && downloads.TryGetValue(service, out download))
				{
					var headers = new NameValueCollection();
					byte[] file = download(request, headers);
					context.Response.Headers.Add(headers);
					Send(context, 200, "application/octet-stream", file);
					return;
				}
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
						result = operation.Handler.Invoke(handlers[service], arguments);
					}
					catch (TargetInvocationException e)
					{
						throw e.InnerException;
					}
					object[] values = (operation.Handler.ReturnType == typeof(void) ? new object[0] : new[] { result })
						.Concat(operation.RefParameters.Select(i => arguments[i])).ToArray();
					SendResponse(context, operation, values);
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

		private static void SendResponse(HttpListenerContext context, Operation operation, object[] values)
		{
			var buffer = new MemoryStream();
			using (XmlWriter writer = XmlWriter.Create(buffer, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
			{
				writer.WriteStartDocument();
				writer.WriteStartElement("soap", "Envelope", SoapNamespace);
				writer.WriteAttributeString("xmlns", "xsi", null, XmlSchema.InstanceNamespace);
				writer.WriteAttributeString("xmlns", "xsd", null, XmlSchema.Namespace);
				writer.WriteStartElement("soap", "Body", SoapNamespace);
				operation.Response.Serialize(writer, values);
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
