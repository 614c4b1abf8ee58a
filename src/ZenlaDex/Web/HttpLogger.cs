using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml;
using log4net;
using ZenlaDex.Framework.Web.Rest;
using ZenlaDex.Logging;

namespace ZenlaDex.Web
{
	/// <summary>
	/// Logs incoming HTTP requests and outgoing HTTP responses to incoming SOAP messages.
	///
	/// To enable the module, set the following in <httpModules> near the bottom of a web.config's
	/// <system.web> element:
	///     <add name="HttpLogger" type="ZenlaDex.Web.HttpLogger, ZenlaDex" />
	///
	/// Note that request and response logging only works at the debug log level, with a check for
	/// a particular HTTP status code and is non-blocking.  An internal server error is returned
	/// if invalid requests are received if both of the following two requirements are met:
	/// - debugging is turned on (debug log4net level is set)
	/// - sendGenericSoapFault=true 
	///
	/// Currently, only IIS7 (and IIS7.5 in classic mode) is supported.
	///
	/// A generic SOAP fault is returned when an HTTP status code other than 200 is returned.
	/// To disable this behavior and allow .Net's default SoapException SOAP fault to be sent instead,
	/// or to disable the default IIS7 error messages, set HttpLoggerSendGenericSoapFault to False
	/// in the app config or web.config.
	///
	/// Also note that this module is designed to replace certain functionality available in .Net
	/// 3.0's WCF, no code should be written that depends on this module being turned on as it is
	/// meant for error and informational logging purposes only.
	/// </summary>
	public class HttpLogger : IHttpModule
	{
		private const string PIPELINE = "Pipeline";
		private static readonly ILog log;
		/// <summary>
		/// Boxed ints. Contains compares by value, so the int StatusCode matches.
		/// </summary>
		private static readonly ArrayList validStatusCodes;
		private static readonly int secondsSinceEpoch;
		private static int httpLoggerInstanceNumber;
		private static readonly bool sendGenericSoapFault;
		/// <summary>
		/// SOAP method names whose request and response bodies are never logged. They are matched
		/// case-sensitively against the last segment of the SOAP action.
		/// </summary>
		private static readonly ArrayList invalidWebMethods;
		private static int unhandledExceptionCount;
		private static readonly string machineName;
		/// <summary>
		/// These fields hold per-request state. An HttpApplication instance, and so its modules,
		/// handles one request at a time, and BeginRequest resets them.
		/// </summary>
		private bool eavesdropStreamApplied;
		private string requestType;
		private readonly string generatedTuidPrefix;
		private int generatedTuidRequestNumber = 1;

		/// <remarks>
		/// Calling log.Debug() within this static constructor will cause a hang if this module is in effect
		/// AND CacheUtil.Initialize() is called from Global.asax.  The root cause seems to be that accessing 
		/// log.IsDebugEnable() from within a static constructor (even indirectly) triggers initializing
		/// the Log4Net logging system, which can trigger a call to CacheUtil.Initialize.  And the main thread
		/// is waiting for the static constructor to return.  One possible workaround would be to call .IsDebugEnable()
		/// in the instance constructor rather than here.
		/// </remarks>
		static HttpLogger()
		{
			log = LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );
			machineName = "";
			invalidWebMethods = new ArrayList()
			{
				"ChangePassword",
				"AddUser",
				"SaveUserWithReturn",
				"GetServerRolesUsersWithReturnCode"
			};

			// initialize a collection of valid HTTP status codes
			validStatusCodes = new ArrayList()
			{
				200
			};

			// Comma-separated codes are added to 200, not substituted for it. Surrounding spaces
			// are allowed, and unparsable entries are logged and skipped. Example: "404, 302"
			// gives 200, 404 and 302.
			var validStatusCodesSetting = ConfigurationManager.AppSettings[ "HttpLoggerValidStatusCodes" ];

			if( validStatusCodesSetting != null )
			{
				var validStatusCodesArray = validStatusCodesSetting.Split( new[] { ',' } );

				foreach( var validStatusCode in validStatusCodesArray )
				{
					try
					{
						var statusCode = Convert.ToInt32( validStatusCode );
						validStatusCodes.Add( statusCode );
					}
					catch
					{
						log.Error( "HttpLogger (sctor): error parsing HttpLoggerValidStatusCodes in the configuration file: " + validStatusCode );
					}
				}
			}

			// initialize the predicate for our custom Generic SOAP Fault enable / disable
			var soapFaultSetting = ConfigurationManager.AppSettings[ "HttpLoggerSendGenericSoapFault" ];

			if( !String.IsNullOrEmpty( soapFaultSetting ) )
			{
				try
				{
					// Accepts true or false in any case. Anything else leaves the default of
					// false.
					sendGenericSoapFault = Boolean.Parse( soapFaultSetting );
				}
				catch
				{
					log.Error( "HttpLogger (sctor): unable to parse value of HttpLoggerSendGenericSoapFault in app config as a boolean value, defaulting to " + sendGenericSoapFault );
				}
			}
			else
			{
				log.Debug( "HttpLogger (sctor): no value found for HttpLoggerSendGenericSoapFault in app config, defaulting to " + sendGenericSoapFault );
			}

			if( sendGenericSoapFault )
			{
				// only log this once
				log.Warn( "HttpLogger (sctor): WARNING, HttpLoggerSendGenericSoapFault is set to true, performance may be impacted" );
			}

			// Taken once per AppDomain, so every generated prefix in it shares this value. The
			// handler below is likewise subscribed once per AppDomain, not per module instance.
			secondsSinceEpoch = Data.DateTimeConverter.ConvertDateTimeToEpoch( DateTime.Now );

			// enable unhandled exception logging - this may work, but not within the architecture of
			// many apps, where exceptions get caught and ignored due to personnel who do not understand
			// the need to propagate exceptions in code.
			AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;

			machineName = Environment.MachineName;
			if( string.IsNullOrEmpty( machineName ) )
			{
				machineName = "unknown";
			}
		}

		public HttpLogger()
		{
			// give each module instance a unique number for logging purposes
			int httpLoggerInstanceNumberLocal = Interlocked.Increment( ref httpLoggerInstanceNumber );
			// Example: 1000 seconds and instance 3 give "Generated-3E8-3-", so this module's first
			// request gets "Generated-3E8-3-1". Interlocked is used because modules can be
			// constructed concurrently.
			generatedTuidPrefix = string.Format( "Generated-{0:X}-{1}-", secondsSinceEpoch, httpLoggerInstanceNumberLocal );
		}

		#region IHttpModule members
		public virtual void Dispose()
		{
			// Intentionally left blank
		}

		public virtual void Init( HttpApplication application )
		{
			application.BeginRequest += Application_BeginRequest;
			application.EndRequest += Application_EndRequest;
		}
		#endregion

		private void Application_BeginRequest( Object source, EventArgs e )
		{
			var application = ( HttpApplication )source;
			eavesdropStreamApplied = false;
			requestType = "unknown";

			// these values will be logged in the access logger, too
			MDC.Clear();
			// MDC is cleared first so values from an earlier request on this thread are not
			// carried over.
			MDC.Set( MdcKeys.UserHostAddress, application.Context.Request.UserHostAddress );
			var tuid = application.Context.Request.Headers[ "ZenlaDex-Sequence" ];
			// The header may be absent, leaving the TUID null.
			MDC.Set( MdcKeys.Tuid, tuid );
			var methodTuid = generatedTuidPrefix + generatedTuidRequestNumber++;
			MDC.Set( MdcKeys.MethodTuid, methodTuid );

			try
			{
				application.Response.AppendHeader( "ZenlaDex-AppServer", machineName );
				var action = application.Request.ServerVariables["HTTP_SOAPACTION"];

				if( action == null )
				{
					// Begin is logged even for non-SOAP requests so it pairs with the End logged
					// in EndRequest's finally.
					PerformanceLogger.LogHighLevelAction( Logging.Action.Begin, PIPELINE );
					log.Debug( "Application_BeginRequest: Request received, but it isn't SOAP, returning" );
					return;
				}

				// Example: a SOAP action of "urn:x/GetUser", including its quotes, yields GetUser.
				var index = action.LastIndexOf( "/", StringComparison.Ordinal ) + 1;
				requestType = action.Substring( index ).TrimEnd( new[] { '"' } );
				MDC.Set( MdcKeys.RequestType, requestType );
				PerformanceLogger.LogHighLevelAction( Logging.Action.Begin, PIPELINE );

				if( sendGenericSoapFault || log.IsDebugEnabled )
				{
					// Wraps the current filter in an IO.EchoStream. EndRequest reads its
					// SlaveStream for the response, and only when the flag below is set.
					application.Response.Filter = new IO.EchoStream( application.Response.Filter, new MemoryStream(), IO.EchoStream.StreamOwnership.OwnNone );
					eavesdropStreamApplied = true;

					if( log.IsDebugEnabled )
					{
						if( ValidToLogWebMethod( requestType ) )
						{
							// Defaults to 5120 bytes. An unparsable setting throws into the catch
							// below, so this request is not logged. Example: a 12000-byte body
							// logs as (5120/12000 bytes).
							long maximumRequestBytesLogged = 5120;
							var maximumRequestBytesLoggedSetting = ConfigurationManager.AppSettings[ "HttpLoggerMaximumRequestBytesToLog" ];

							if( !string.IsNullOrEmpty( maximumRequestBytesLoggedSetting ) )
							{
								maximumRequestBytesLogged = int.Parse( maximumRequestBytesLoggedSetting );
							}

							long totalRequestDataLength = application.Context.Request.InputStream.Length;
							long requestDataLengthLogged = Math.Min( totalRequestDataLength, maximumRequestBytesLogged );
							var requestData = new byte[requestDataLengthLogged];
							application.Context.Request.InputStream.Read( requestData, 0, requestData.Length );

							// this is required to reset the position for future Request.InputStream.Read() calls, this means
							// we can't truncate the stream or break it up, but it also means that (hopefully?) we don't
							// block future reads, either, of course, we can't read large amounts of data into memory as request
							// or response, or we'll bring the system to a halt
							application.Context.Request.InputStream.Position = 0;
							var request = System.Text.Encoding.UTF8.GetString( requestData );

							log.DebugFormat( "{0}{1} request ({2}/{3} bytes) is: {4}", "Application_BeginRequest: ", requestType, requestDataLengthLogged, totalRequestDataLength, request );
						}
						else
						{
							log.DebugFormat( "{0}{1} request logging is suppressed due to sensitive data.", "Application_BeginRequest: ", requestType ); 
						}
					}
				}
			}
			catch( Exception ex )
			{
				log.Error( "Application_BeginRequest: ", ex );
			}
		}


		/// <summary>
		/// Example: 500 with sub-status 19 gives "500.19". SubStatusCode throws
		/// PlatformNotSupportedException outside the IIS integrated pipeline; then only "500" is
		/// returned.
		/// </summary>
		private string EnhancedStatusCode( HttpResponse response )
		{
			string statusCodeUnmodified = response.StatusCode.ToString( CultureInfo.InvariantCulture );
			string enhancedStatusCode;

			try
			{
				// what we really want, just 200, 505, etc, then split it at the
				// decimal point and add a "." to it with the sub status code appended
				enhancedStatusCode = statusCodeUnmodified + "." + response.SubStatusCode;
			}
			catch( Exception )
			{
				// I had originally tried calling int.Parse in order to guard against some
				// unlikely but possible ArgumentNullException or ArgumentOutOfRangeException,
				// but I realized that if the status code was invalid for some reason enough
				// to need to guard like this, it would also break the single statement which
				// became the final conversion anyway, so I'm just guarding against non-existent
				// or invalid sub status codes here
				enhancedStatusCode = statusCodeUnmodified;
			}

			return enhancedStatusCode;
		}

		/// <summary>
		/// Log any HTTP status codes which are not considered normal, then
		/// log the response XML.
		/// </summary>
		/// <remarks>
		/// Note that EndRequest is called before Dispose in global.asax
		/// </remarks>
		private void Application_EndRequest( Object source, EventArgs e )
		{
			try
			{
				try
				{
					var application = ( HttpApplication )source;
					bool isHttpStatusCodeValid = validStatusCodes.Contains( application.Response.StatusCode );

					// Logged at error level whatever the debug setting, and before the check
					// below, so bad status codes are reported even when no body was captured.
					if( !isHttpStatusCodeValid )
					{
						log.Error( "Application_EndRequest: http status code is " + EnhancedStatusCode( application.Response ) );
					}

					// This early return still runs the finally below.
					if( !eavesdropStreamApplied )
					{
						return;
					}

					var filter = application.Response.Filter;

					if( !isHttpStatusCodeValid && sendGenericSoapFault )
					{
						var genericSoapFault = GetGenericSoapFault();
						application.Response.Clear();
						application.Response.BinaryWrite( genericSoapFault.ToArray() );
						filter = genericSoapFault;
					}

					if( log.IsDebugEnabled )
					{
						var httpApplicationRequestType = MDC.Get( MdcKeys.RequestType );
						
						if( ValidToLogWebMethod( httpApplicationRequestType ) )
						{
							var maximumResponseBytesLogged = 5120;
							var maximumResponseBytesLoggedSetting = ConfigurationManager.AppSettings[ "HttpLoggerMaximumResponseBytesToLog" ];

							if( !string.IsNullOrEmpty( maximumResponseBytesLoggedSetting ) )
							{
								maximumResponseBytesLogged = int.Parse( maximumResponseBytesLoggedSetting );
							}

							var response = filter;

							// The echo wrapper from BeginRequest is read through its SlaveStream;
							// any other stream is read as is.
							if( ( object )response is IO.EchoStream )
							{
								response = ( ( IO.EchoStream )( object )response ).SlaveStream;
							}

							int totalResponseDataLengthInt;

							// Clamped because the buffer size and Math.Min are int.
							if( response.Length > int.MaxValue )
							{
								totalResponseDataLengthInt = int.MaxValue;
							}
							else
							{
								totalResponseDataLengthInt = ( int )response.Length;
							}

							int responseDataLength = Math.Min( totalResponseDataLengthInt, maximumResponseBytesLogged );
							var responseData = new byte[responseDataLength];
							// Reads from the start, whatever position earlier writes left.
							response.Position = 0;
							response.Read( responseData, 0, responseData.Length );
							var responseString = System.Text.Encoding.UTF8.GetString( responseData );
							log.DebugFormat( "{0}Response ({1}/{2} bytes) is: {3}", "Application_EndRequest: ", responseDataLength, totalResponseDataLengthInt, responseString );
						}
						else
						{
							log.DebugFormat( "{0}{1} response logging is suppressed due to sensitive data.", "Application_EndRequest: ", httpApplicationRequestType ); 
						}
					}
				}
				catch( Exception ex )
				{
					log.Error( "Application_EndRequest: ", ex );
				}
			}
			finally
			{
				// Runs on every path, including the early return, so it pairs with the Begin
				// logged in BeginRequest.
				PerformanceLogger.LogHighLevelAction(Logging.Action.End, PIPELINE);
				MDC.Clear();
			}
		}

		/// <remarks>
		/// Crawl the exception tree, gathering each exception level, and write it to the event log and/or text file.
		/// </remarks>
		private static void OnUnhandledException( object o, UnhandledExceptionEventArgs e )
		{
			// only allow one unhandled exception to raise - it is possible that this event
			// could be called multiple times as the exception works its way through the
			// Windows xcpt logger, at least, within a very short time window
			if( Interlocked.Exchange( ref unhandledExceptionCount, 1 ) != 0 )
			{
				// The flag is set to 1 once and never reset, so only the first unhandled exception
				// per AppDomain gets past here.
				return;
			}

			// bypass logger for this unhandled exception, because if the logging facility
			// is broken, this will thrown additional exceptions and prevent this one from
			// being logged at all
			var buff = new StringBuilder( "\r\n\r\nUnhandled Exception generated in appId " );
			// Appended only when the AppDomain holds this value.
			var appId = ( string )AppDomain.CurrentDomain.GetData( ".appId" );

			if( appId != null )
			{
				buff.Append( appId );
			}

			// Walks from the outermost exception to the innermost.
			for( var ex = ( Exception )e.ExceptionObject; ex != null; ex = ex.InnerException )
			{
				buff.AppendFormat( "\r\n\r\ntype={0}\r\n\r\nmessage={1}\r\n\r\nstack=\r\n{2}\r\n\r\n",
					ex.GetType().FullName, ex.Message, ex.StackTrace );
			}

			log.Error( "OnUnhandledException: " + buff );

			// log the unhandled exception event to the event log, with the application source
			var runtimeDirectory = Path.Combine( RuntimeEnvironment.GetRuntimeDirectory(), "webengine.dll" );
            
			if( File.Exists( runtimeDirectory ) )
			{
				var fileVersionInfo = FileVersionInfo.GetVersionInfo( runtimeDirectory );
				// Example: a webengine.dll file version of 4.0.30319.x gives the source "ASP.NET
				// 4.0.30319.0". The revision is always written as 0.
				var productVersion = string.Format( CultureInfo.InvariantCulture, "ASP.NET {0}.{1}.{2}.0",
					fileVersionInfo.FileMajorPart, fileVersionInfo.FileMinorPart, fileVersionInfo.FileBuildPart );

				// make a best effort to not bomb if the event source param is not valid - alerting about
				// invalid IIS exception source isn't the reason we're creating this module, but it would
				// be nice to get some information about the crash
				if( EventLog.SourceExists( productVersion ) )
				{
					// Written only when that event source already exists; it is not created here.
					var eventLog = new EventLog { Source = productVersion };
					eventLog.WriteEntry( buff.ToString(), EventLogEntryType.Error ); 
				}
			}
		}

		private static bool ValidToLogWebMethod( string stringToCheck )
		{
			return !invalidWebMethods.Contains( stringToCheck );
		}

		/// <remarks>
		/// LinqRestBase.ReturnSoapFault uses SatisSoapFaultClass.SatisSoapFaultClassException; change there, too, if applicable
		/// </remarks>
		protected MemoryStream GetGenericSoapFault()
		{
			// The writer is flushed but not closed, so the stream stays open with its position at
			// the end of the fault XML.
			var soapFault = new MemoryStream();
			var xmlWriter = new XmlTextWriter( soapFault, Encoding.UTF8 );

			xmlWriter.WriteStartDocument();
			xmlWriter.WriteStartElement( "soap", "Envelope", "http://schemas.xmlsoap.org/soap/envelope/" );
			xmlWriter.WriteStartElement( "soap", "Body", "http://schemas.xmlsoap.org/soap/envelope/" );
			xmlWriter.WriteStartElement( "soap", "Fault", "http://schemas.xmlsoap.org/soap/envelope/" );
			xmlWriter.WriteElementString( "faultcode", "soap:Server" );
			xmlWriter.WriteElementString( "faultstring", "Error occurred on the server." );
			xmlWriter.WriteEndElement();
			xmlWriter.WriteEndElement();
			xmlWriter.WriteEndElement();
			xmlWriter.WriteEndDocument();
			xmlWriter.Flush();

			return soapFault;
		}
	}
}
