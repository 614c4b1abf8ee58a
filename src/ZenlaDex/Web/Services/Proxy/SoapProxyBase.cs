using System;
using System.Reflection;
using System.Configuration;
using System.Web;

using System.Net;
using System.IO;
using System.IO.Compression;

using System.Security.Cryptography.X509Certificates;

using System.Text.RegularExpressions;

using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using System.Xml;

using log4net;

using ZenlaDex.ErrorHandling;
using ZenlaDex.Xml;

namespace ZenlaDex.Web.Services.Proxy
{
	/// <summary>
	/// A class to be used as the base class for all SOAP proxy's.
	/// So-called auto-generated SOAP proxy's derive from the ancestral
	/// SoapHttpClientProtocol class. This class in turn derives from
	/// HttpWebClientProtocol, which has overrided the GetWebRequest method.
	/// We need to override this method to allow gzipping of the requests
	/// that are send to the web service. To ensure that all proxy's benefit
	/// from this we decided to create a new class from which all proxy's
	/// will now derive. This way for instance the gzip-ping of message content
	/// can be switched on and off with a central setting (normally it is on).
	/// Also the BeginInvoke/EndInvoke mechanism uses the GetWebRequest, so
	/// we have augmented the BeginInvoke/EndInvoke methods to provid access
	/// to the gzip-setting from within them.
	/// </summary>
	[WebServiceBinding(Name="SoapProxyBase",
		Namespace="http://www.quatenex.com/hc")]
	public abstract class SoapProxyBase : SoapHttpClientProtocol
	{
		/// <summary>
		/// the one and only instance of the logger to be used by this class for all logging
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);


		/// <summary>
		/// lock object used in the getter and setter for LastKnownAppServer
		/// </summary>
		private static object lastKnownAppServerLock = new object();


		/// <summary>
		/// name of the application server being used by the Web Services Layer
		/// as the server that processed the last SoapProxyBase request/response messages
		/// </summary>
		private static string lastKnownAppServer = "";


		/// <summary>
		/// Gets the network name of the application server used in the last communication
		/// between a subclass of the SoapProxyBase and the Web Services layer
		/// </summary>
		public static string LastKnownAppServer
		{
			get
			{
				string tempLastKnownAppServer;

				// The lock guards a static shared by every proxy instance, so readers on other
				// threads see whichever server answered most recently across all proxies, not just
				// this one.
				lock (lastKnownAppServerLock)
					tempLastKnownAppServer = lastKnownAppServer;

				return tempLastKnownAppServer;
			}
		}


		/// <summary>
		/// Sets the server name of the application server to be processing the current SOAP messages
		/// </summary>
		/// <param name="response">the HTTP response carrying the application server header</param>
		private void SetLastKnownAppServer(HttpWebResponse response)
		{
			// Both asynchronous and synchronous paths call this with the result of an "as
			// HttpWebResponse" cast, so a null response must be tolerated here.
			if (response != null
				&& response.Headers != null)
			{
				string appServerFromHeader = response.Headers["ZenlaDex-AppServer"];
				// A missing or empty header leaves the previous value in place, so the property
				// reports the last server that actually identified itself.
				if (appServerFromHeader != null
					&& appServerFromHeader.Length > 0)
				{
					lock (lastKnownAppServerLock)
						lastKnownAppServer = appServerFromHeader;
				}
			}
		}


		/// <summary>
		/// lock object used in the getter and setter for EnableGzipByDefault
		/// </summary>
		private static object enableGzipByDefaultLock = typeof(SoapProxyBase);


		/// <summary>
		/// indicates whether a new SoapProxyBase object should be enabled by default
		/// to support the gzipping of the SOAP request messages
		/// </summary>
		private static bool enableGzipByDefault = true;


		/// <summary>
		/// The GZip option can be specified in an application configuration file using a key named
		/// EnableGzipByDefault. In this web.config for instance the Gzip option is switched off.
		/// This is the only way to make a global static default change
		/// </summary>
		static SoapProxyBase()
		{
			//read the runtime Gzip application setting value from the configuration file
			string enableGzip = ConfigurationManager.AppSettings["EnableGzipByDefault"];

			//set the default Gzip option to tell whether it should be used
			if (enableGzip != null)
			{
				// Any value Boolean.Parse rejects, such as "yes" or "1", leaves the compiled
				// default of true in effect; only "true" or "false" in any casing change it.
				try
				{
					enableGzipByDefault = Boolean.Parse(enableGzip);
				}
				catch (Exception)
				{
					//If an exception should occur on Boolean.Parse, then the treatment will be permissive
					//and the GZip option remains set to the default value true.

					//errors in reading the configuration file are silently ignored
					//because we can't use the logger since it may not have been initialized
					//by the application yet.
				}
			}
		}


		/// <summary>
		/// Whether or not Gzip support is enabled (requires IIS server-support)
		/// </summary>
		private bool enableGzip = false;


		/// <summary>
		/// Determines if parameters for this proxy are logged if an exception occurs
		/// </summary>
		private bool logParametersOnException = true;


		/// <summary>
		/// Determines if parameters for this proxy are logged if an exception occurs
		/// </summary>
		public bool LogParametersOnException
		{
			get { return this.logParametersOnException; }
			set { this.logParametersOnException = value; }
		}


		/// <summary>
		/// Gets a value indicating whether a new SoapProxyBase object should be enabled by default
		/// to support the gzipping of the SOAP request messages
		/// </summary>
		public static bool EnableGzipByDefault
		{
			get
			{
				bool enable;
				lock (enableGzipByDefaultLock)
					enable = enableGzipByDefault;
				return enable;
			}
			set
			{
				lock (enableGzipByDefaultLock)
					enableGzipByDefault = value;
			}
		}


		/// <summary>
		/// Gets or sets the Gzip option for the lifetime of the current object.
		/// If true the HttpWebRequest.AutomaticDecompression is set to
		/// AutomaticDecompression.GZip.
		/// </summary>
		public bool EnableGzip
		{
			get { return this.enableGzip; }
			set { this.enableGzip = value; }
		}


		/// <summary>
		/// Contains the value to insert in the HTTP header of the outgoing SOAP request
		/// </summary>
		private string tuid;


		/// <summary>
		/// Gets or sets the value inserted in the sequence HTTP header of the outgoing SOAP request
		/// for the lifetime of the current object.
		/// </summary>
		public string Tuid
		{
			get
			{
				return this.tuid;
			}
			set
			{
				this.tuid = value;
			}
		}


		/// <summary>
		/// Constructor.
		/// </summary>
		public SoapProxyBase()
		{
			// The static default is copied once at construction, so changing EnableGzipByDefault
			// later affects only proxies created afterwards.
			this.enableGzip = SoapProxyBase.EnableGzipByDefault;
		}


		/// <summary>
		/// Gets the WebRequest. Overrided to support the enabling and disabling of the Gzip mechanism
		/// of the underlying ASP.NET proxy.
		/// </summary>
		/// <param name="uri">the URI of the HTTP request (e.g. URL of web service)</param>
		/// <returns>created WebRequest</returns>
		protected override WebRequest GetWebRequest(Uri uri)
		{
			// retrieve the created HttpWebRequest
			HttpWebRequest request = (HttpWebRequest)base.GetWebRequest(uri);

			// add header to SOAP request
			if (tuid != null)
				request.Headers["ZenlaDex-Sequence"] = tuid;

			// enable Gzip, if so requested.
			if (this.enableGzip)
				request.AutomaticDecompression = DecompressionMethods.GZip;

			return request;
		}


		/// <summary>
		/// Used for getting interesting information from the SOAP response.
		/// Needed for BeginInvoke/EndInvoke.
		/// </summary>
		protected override WebResponse GetWebResponse(WebRequest request, IAsyncResult result)
		{
			// This asynchronous path skips CheckWebResponse, so HTTP-level failures here surface
			// from base.EndInvoke rather than as a SoapProxyBaseException built from the response
			// body.
			HttpWebResponse response = base.GetWebResponse(request, result) as HttpWebResponse;

			SetLastKnownAppServer(response);

			// Wrapping the response routes every read through GetResponseStream below, which
			// decompresses gzip and rewrites character references before the SOAP deserializer
			// sees the content.
			return new HttpWebResponsePotentiallyCompressed(response);
		}


		/// <summary>
		/// Used for getting interesting information from the SOAP response.
		/// </summary>
		protected override WebResponse GetWebResponse(WebRequest request)
		{
			// Get the WebResponse Object from the base class.  It will either
			// be an HttpWebResponse or the default response object.  Use the
			// HttpWebResponse to just test that it was created with success.
			HttpWebResponse response = base.GetWebResponse(request) as HttpWebResponse;

			// The server name is recorded before the status check, so it is updated even when
			// CheckWebResponse then throws.
			SetLastKnownAppServer(response);

			CheckWebResponse(response);

			return new HttpWebResponsePotentiallyCompressed(response);
		}


		/// <summary>
		/// Check if the HTTP response is as expected
		/// </summary>
		private void CheckWebResponse(HttpWebResponse response)
		{
			// We're only interested in the HTTP level errors here, so if it's OK,
			// it's OK, otherwise examine it further...
			if (response.StatusCode == HttpStatusCode.OK)
				return;

			// If the status is not OK, get the response strean for further information...
			Stream stream = response.GetResponseStream();

			// get the whole response in the form of a string, whatever its announced length,
			// and release the connection afterwards
			string responseContent;
			try
			{
				using (StreamReader reader = new StreamReader(stream, System.Text.Encoding.ASCII))
					responseContent = reader.ReadToEnd();
			}
			finally
			{
				response.Close();
			}

			// construct human readable status description from returned properties
			// e.g: "404 File Not Found\r\n+ some HTML removed..."
			string statusMessage = response.StatusDescription + "\r\n"
				+ System.Web.HttpUtility.HtmlDecode(
					Regex.Replace(responseContent, "<[^>]*>", "")
				);

			// determine the exception type from the HTTP status
			SoapProxyBaseException.ExceptionTypes exceptionType
				= SoapProxyBaseException.ExceptionTypes.Unknown;

			// throw the appropriate business layer exception type
			switch (response.StatusCode)
			{
				// Only 404 and 500 map to specific types; every other non-OK status is reported as
				// Unknown.
				case HttpStatusCode.NotFound:
					exceptionType = SoapProxyBaseException.ExceptionTypes.BadURL;
					break;

				case HttpStatusCode.InternalServerError:
					exceptionType = SoapProxyBaseException.ExceptionTypes.ServerError;
					break;
			}

			// parse SOAP exception details
			SoapExceptionDetails soapExceptionDetails;
			try
			{
				soapExceptionDetails = ParseSoapExceptionDetails(responseContent);
			}
			catch (XmlException)
			{
				// the body is not XML (e.g. an HTML error page), so there are no details
				soapExceptionDetails = new SoapExceptionDetails("", "", "");
			}

			// throw business layer exception with all required details
			throw new SoapProxyBaseException(exceptionType, 
				statusMessage, 
				"SoapProxyBase", 
				soapExceptionDetails);
		}


		/// <summary>
		/// Invoke the method from the proxy
		/// </summary>
		protected virtual object[] Invoke(string methodName, object[] parameters)
		{
			// invoke the method
			try
			{
				// do the thing the proxy should stand for...
				object[] results = base.Invoke(methodName, parameters);

				return results;

			}
			catch (WebException webException)
			{
				log.Error("Error calling web service " + methodName + " at " + this.Url
					+ ParametersToString(parameters));
				// The WebException is wrapped so callers only have to catch SoapProxyBaseException
				// for transport failures.
				throw new SoapProxyBaseException(webException);
			}
			catch (SoapProxyBaseException)
			{
				// Exceptions already thrown by CheckWebResponse are logged with the parameters and
				// rethrown unchanged, keeping their original stack trace.
				log.Error("Error calling web service " + methodName + " at " + this.Url
					+ ParametersToString(parameters));
				throw;
			}
		}


		/// <summary>
		/// Begins an asynchronous invocation of the method from the proxy
		/// </summary>
		protected virtual IAsyncResult BeginInvoke(string methodName, object[] parameters, System.AsyncCallback callback, object asyncState)
		{
			SoapProxyBaseAsyncState proxyAsyncState = asyncState as SoapProxyBaseAsyncState;
			// Call details are stored only when the caller passes a SoapProxyBaseAsyncState; with
			// any other state object EndInvoke cannot log the method or parameters.
			if (proxyAsyncState != null)
			{
				proxyAsyncState.MethodName = methodName;
				proxyAsyncState.Parameters = parameters;
				proxyAsyncState.ProxyBase = this;
			}

			// go ahead - begin asynchronous SOAP call
			return base.BeginInvoke(methodName, parameters, callback, asyncState);
		}


		/// <summary>
		/// Completes an asynchronous invocation of the method from the proxy
		/// </summary>
		protected virtual object[] EndInvoke(IAsyncResult asyncResult)
		{
			SoapProxyBaseAsyncState callInfo = asyncResult.AsyncState as SoapProxyBaseAsyncState;

			// ultimate try/catch to ensure proper logging of configure stuff
			try
			{
				// check if the web service has raised an error
				object[] results = base.EndInvoke(asyncResult);

				return results;
			}
			catch (WebException webException)
			{
				// When the async state carried no call information, the exception is still wrapped
				// or rethrown but nothing is logged.
				if (callInfo != null)
					log.Error("EndInvoke: Error calling web service " + callInfo.MethodName + " at " + callInfo.ProxyBase.Url
					+ ParametersToString(callInfo.Parameters));

				throw new SoapProxyBaseException(webException);
			}
			catch (SoapProxyBaseException)
			{
				if (callInfo != null)
					log.Error("EndInvoke: Error calling web service " + callInfo.MethodName + " at " + callInfo.ProxyBase.Url
					+ ParametersToString(callInfo.Parameters));
				throw;
			}
			catch (SoapException soapException)
			{
				// A fault with a detail element is converted to a ServerError carrying
				// ExceptionType, ExceptionMessage and ExceptionTrace; a fault without detail
				// propagates as the original SoapException.
				if (soapException.Detail != null)
				{
					SoapExceptionDetails soapExceptionDetails = ParseSoapExceptionDetails(soapException.Detail.OuterXml);
					throw new SoapProxyBaseException(SoapProxyBaseException.ExceptionTypes.ServerError,
						soapException.Message,
						soapException.Source,
						soapExceptionDetails);
				}
				else
					throw;
			}
		}


		/// <summary>
		/// Transform method call parameters into a serialized message (to be included in a asynchronously raised exception)
		/// </summary>
		private string ParametersToString(object[] parameters)
		{
			// A null parameter array adds nothing to the log line, whereas an empty array yields
			// just a line break.
			if (parameters == null)
				return "";

			// A proxy can switch this off so that sensitive argument values are never written to
			// the log.
			if (!LogParametersOnException)
				return "Parameter logging suppressed for this proxy";

			StringWriter returnstr = new StringWriter();
			returnstr.WriteLine("");

			for (int pn = 0; pn < parameters.Length; pn++)
			{
				// Numbering starts at 1, so the first argument is logged as "Parameter #1".
				returnstr.WriteLine("Parameter #" + (pn + 1));
				try
				{
					object curParam = parameters[pn];

					if (curParam == null)
					{
						if (parameters[pn] == null)
							returnstr.WriteLine("<undefined value>");
						else 
							returnstr.WriteLine(parameters[pn].ToString());
					}
					else
					{
						XmlSerializer serializer = SerializerFactory.Create(curParam.GetType());

						XmlTextWriter writer = new XmlTextWriter(returnstr);
						writer.WriteRaw("");

						serializer.Serialize(writer, curParam);
						returnstr.WriteLine("");
					}
				}
				catch (Exception) // unserializable parameters cause no issues
				{
					// Only non-null parameters reach this handler, because a null parameter is
					// written before any call that can throw, so GetType here does not fail on
					// null.
					returnstr.WriteLine("Unable to serialize parameter of type " + parameters[pn].GetType().ToString());
				}
			}

			return returnstr.ToString();
		}


		/// <summary>
		/// Tries to parse the SOAP exception detail part from a SOAP message
		/// </summary>
		private SoapExceptionDetails ParseSoapExceptionDetails(string responseContent)
		{
			string exceptionType = "";
			string exceptionMessage = "";
			string exceptionTrace = "";

			XmlDocument doc = new XmlDocument();
			// Clearing the resolver stops external DTDs and entities referenced in the reply from
			// being fetched while loading.
			doc.XmlResolver = null;
			// Content that is not well-formed XML, such as an HTML error page, makes LoadXml throw
			// XmlException from here instead of returning empty details.
			doc.LoadXml(responseContent);

			XmlNodeList typeElementList = doc.GetElementsByTagName("ExceptionType");
			// Indexing past the end of an XmlNodeList returns null, so an absent element leaves
			// the matching field as an empty string.
			if (typeElementList[0] != null)
				exceptionType = typeElementList[0].InnerText;

			typeElementList = doc.GetElementsByTagName("ExceptionMessage");
			if (typeElementList[0] != null)
				exceptionMessage = typeElementList[0].InnerText;

			typeElementList = doc.GetElementsByTagName("ExceptionTrace");
			if (typeElementList[0] != null)
				exceptionTrace = typeElementList[0].InnerText;

			return new SoapExceptionDetails(exceptionType, exceptionMessage, exceptionTrace);
		}


		/// <summary>
		/// Potentially wrapper for a potentially GZIP'ed HttpWebResponse
		/// </summary>
		internal class HttpWebResponsePotentiallyCompressed : WebResponse
		{
			/// <summary>
			/// the one and only instance of the logger to be used by this class for all logging
			/// </summary>
			private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Web.Services.Proxy.HttpWebResponsePotentiallyCompressed");

			/// <summary>
			/// underlying HttpWebResponse
			/// </summary>
			protected HttpWebResponse response;

			/// <summary>
			/// simple external constructor
			/// </summary>
			/// <param name="response">the response to wrap</param>
			public HttpWebResponsePotentiallyCompressed(HttpWebResponse response)
			{
				this.response = response;
			}

			/// <summary>
			/// returns the cleaned response stream, decompressed if it is gzipped
			/// </summary>
			public override System.IO.Stream GetResponseStream()
			{
				// The comparison is exact and case-sensitive, so an encoding reported as "GZIP" or
				// "x-gzip" is passed through without decompression.
				if (response.ContentEncoding == "gzip")
				{
					log.Debug("GetResponseStream: response is gzipped");
					// Decompression must happen before cleaning, since the character-reference
					// regex can only match plain text.
					return this.GetCleanStream(new GZipStream(response.GetResponseStream(), CompressionMode.Decompress));
				}
				else
				{
					log.Debug("GetResponseStream: response is not gzipped");
					return this.GetCleanStream(response.GetResponseStream());
				}
			}

			/// <summary>
			/// pass-through the remainder of HttpWebResponse properties to simulate binary compatibility
			/// </summary>
			public override WebHeaderCollection Headers
			{
				// Headers is passed through so callers can still read server headers such as
				// ZenlaDex-AppServer on the wrapped response.
				get { return response.Headers; }
			}

			public override long ContentLength
			{
				get { return response.ContentLength; }
				set { response.ContentLength = value; }
			}

			public override string ContentType
			{
				get { return response.ContentType; }
				set { response.ContentType = value; }
			}

			public override Uri ResponseUri
			{
				get { return response.ResponseUri; }
			}

			/// <summary>
			/// regex for identifying character references of the form ampersand, hash, "x", one or two
			/// hexadecimal digits, and closing semi-colon
			/// </summary>
			static Regex cleaner = new Regex("&#x(?<hex>[0-9A-F]{1,2});", RegexOptions.Compiled | RegexOptions.IgnoreCase);

			/// <summary>
			/// helper function to check for invalid HTML characterstrings (&#x25;) and redirect to a question mark
			/// if so
			/// </summary>
			private Stream GetCleanStream(Stream streamToClean)
			{
				// The entire body is buffered in memory, so memory use grows with the response
				// size.
				string response = "";
				using (StreamReader stream = new StreamReader(streamToClean))
				{
					response = stream.ReadToEnd();
				}
				MemoryStream cleanstream = new MemoryStream();
				StreamWriter writer = new StreamWriter(cleanstream);
				writer.Write(
					cleaner.Replace(response, new MatchEvaluator(this.HexMatch))
					);
				writer.Flush();
				// Rewinding is required because the writer leaves the position at the end, and the
				// reader would otherwise see an empty stream.
				cleanstream.Seek(0, SeekOrigin.Begin);
				return cleanstream;
			}

			/// <summary>
			/// keeps tab, line feed and carriage return references and replaces all others by a question mark
			/// </summary>
			private string HexMatch(Match thisMatch)
			{
				string m = thisMatch.Groups["hex"].Value.ToUpper();
				// Leading zeros matter: "&#x09;" and "&#x9;" are both kept, while "&#x0C;" and
				// "&#x41;" each become "?"; references with three or more hex digits never match
				// the pattern and are left untouched.
				if (m == "9" || m == "09" || m == "A" || m == "0A" || m == "D" || m == "0D")
					return "&#x" + thisMatch.Groups["hex"].Value + ";";
				else
					return "?";
			}
		}
	}
}
