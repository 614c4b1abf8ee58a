// Stand-in for the application server's licence manager WCF service (LicenseManagerService.svc), the one
// operation of the client's LicenseManagerServiceClient (025) that the reporting licence heartbeat (068
// TaskDataStore.CheckLicense) calls. The client talks WCF over WSHttpBinding without security: SOAP 1.2 with
// WS-Addressing, which the SOAP 1.1 server of the .asmx services does not speak, so this service has a listener
// of its own on the server's address and port under its own path. As every licence answer of the stand-in
// server, it always refuses: CheckLicense answers false for every workstation.
using System;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace AppServer
{
	public class LicenseManagerServiceHandler
	{
		private static readonly XNamespace Soap12 = "http://www.w3.org/2003/05/soap-envelope";
		private static readonly XNamespace Addressing = "http://www.w3.org/2005/08/addressing";
		private static readonly XNamespace Hc = "http://www.quatenex.com/hc";
		private const string ResponseAction = "http://www.quatenex.com/hc/LicenseManagerService/CheckLicenseResponse";

		private static readonly ConditionalWeakTable<SoapServer, LicenseManagerServiceHandler> servers = new ConditionalWeakTable<SoapServer, LicenseManagerServiceHandler>();

		private readonly HttpListener listener = new HttpListener();

		/// <summary>Answers beside the server, on its prefix (http://address:port/) under AppServer/LicenseManagerService.svc.</summary>
		public static void Register(SoapServer server, string prefix)
		{
			var handler = new LicenseManagerServiceHandler();
			servers.Add(server, handler);
			handler.listener.Prefixes.Add(prefix + "AppServer/LicenseManagerService.svc/");
			handler.listener.Start();
			new Thread(handler.Listen) { IsBackground = true, Name = "LicenseManagerService" }.Start();
		}

		/// <summary>The licence manager service beside the server.</summary>
		public static LicenseManagerServiceHandler Of(SoapServer server)
		{
			LicenseManagerServiceHandler handler;
			return servers.TryGetValue(server, out handler) ? handler : null;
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
					return;
				}
				ThreadPool.QueueUserWorkItem(state => Handle(context));
			}
		}

		private void Handle(HttpListenerContext context)
		{
			try
			{
				XDocument request;
				using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
					request = XDocument.Parse(reader.ReadToEnd());
				XElement messageId = request.Root.Element(Soap12 + "Header") == null ? null : request.Root.Element(Soap12 + "Header").Element(Addressing + "MessageID");
				XElement workStation = request.Root.Element(Soap12 + "Body").Element(Hc + "CheckLicense");
				Console.WriteLine("{0:HH:mm:ss} LicenseManagerService CheckLicense {1} -> refused", DateTime.Now, workStation == null ? null : (string)workStation.Element(Hc + "workStation"));

				var header = new XElement(Soap12 + "Header",
					new XElement(Addressing + "Action", new XAttribute(Soap12 + "mustUnderstand", "1"), ResponseAction));
				if (messageId != null)
					header.Add(new XElement(Addressing + "RelatesTo", messageId.Value));
				var answer = new XDocument(new XElement(Soap12 + "Envelope",
					new XAttribute(XNamespace.Xmlns + "s", Soap12.NamespaceName),
					new XAttribute(XNamespace.Xmlns + "a", Addressing.NamespaceName),
					header,
					new XElement(Soap12 + "Body",
						new XElement(Hc + "CheckLicenseResponse", new XElement(Hc + "CheckLicenseResult", "false")))));
				byte[] bytes = new UTF8Encoding(false).GetBytes(answer.ToString(SaveOptions.DisableFormatting));
				context.Response.StatusCode = 200;
				context.Response.ContentType = "application/soap+xml; charset=utf-8";
				context.Response.ContentLength64 = bytes.Length;
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
				context.Response.StatusCode = 500;
			}
			finally
			{
				context.Response.Close();
			}
		}
	}
}
