/*
 * Opens an HTTP connection to a remote messaging service and keeps the response stream open as the
 * channel that messages are read from. The constructor serializes a receiver connection request,
 * posts it, waits for the response, wraps the response stream as StreamToServer, and reads a
 * connection reply from it. A refused connection or any failure on the way is logged, partly built
 * resources are released, and a ConnectionFailedException is thrown. Dispose aborts the stored
 * request and closes the request stream.
 */
namespace ZenlaDex.Messaging.Common
{
	using System;
	using System.IO;
	using System.Net;
	using System.Security;
	using log4net;

	public class HttpMessagingService : AbstractMessagingService
	{
		private static readonly ILog log = LogManager.GetLogger(
			System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		private readonly string m_remoteServiceUrl;
		private readonly Stream m_requestStreamToMessagingService;

		/// <summary>
		/// This constructor blocks until the connection request is accepted by the messaging service 
		/// </summary>
		/// 
		/// <exception cref="ConnectionFailedException"></exception>
		public HttpMessagingService(string remoteServiceUrl, string authenticationTicket, string stationIdentifier,
		                            MessagingStatus messagingStatus, bool isTestService)
		{
			Uri serviceUri = new Uri(remoteServiceUrl);

			if (serviceUri.AbsolutePath.Equals("/"))
			{
				m_remoteServiceUrl = remoteServiceUrl.TrimEnd('/') + "/ZenlaDex.Messaging.Server.WebServices/HttpMessagingHandler.ashx";
			}
			else
			{
				m_remoteServiceUrl = remoteServiceUrl;
			}

			if (log.IsDebugEnabled)
			{
				log.Debug(string.Format("{0} Creating HttpMessagingService; Url == {1}",
					"HttpMessagingService", m_remoteServiceUrl));
			}

			// Declared outside the try so the catch block can close it when a later step throws.
			WebResponse response = null;
			try
			{
				ConnectionRequestMessage connectionRequestMessage =
					new ConnectionRequestMessage(ConnectionType.ReceiverConnection,
					                             authenticationTicket, stationIdentifier, messagingStatus);
				connectionRequestMessage.IsTestConnection = isTestService;

				// Serialize the connection request message into a byte array
				MemoryStream memStream = new MemoryStream();
				MessageFormatter.Serialize(memStream, connectionRequestMessage);
				byte[] request = memStream.ToArray();

				HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(m_remoteServiceUrl);
				// The body is sent in one piece with a known ContentLength. ReadWriteTimeout is 2
				// minutes (120000 ms) per stream read or write.
				httpRequest.KeepAlive = false;
				httpRequest.ReadWriteTimeout = (int)TimeSpan.FromMinutes(2).TotalMilliseconds;
				httpRequest.Method = "POST";
				httpRequest.ContentType = "application/octet-stream";
				httpRequest.ContentLength = request.Length;
				// The ticket travels twice, inside the serialized request and as a header.
				httpRequest.Headers.Add("ZenlaDex", authenticationTicket);

				// Kept in a field so that Dispose can close it later.
				m_requestStreamToMessagingService = httpRequest.GetRequestStream();
				m_requestStreamToMessagingService.Write(request, 0, request.Length);
				m_requestStreamToMessagingService.Flush();

				// The constructor blocks here until the service answers.
				response = httpRequest.GetResponse();

				// The response stream is not closed; it stays open as StreamToServer so that later
				// objects can be read from the same response.
				StreamToServer = new HttpMessagingStream(new MessagingStream(response.GetResponseStream(), MessageFormatter),
						TimeSpan.FromSeconds(10));
				Request = httpRequest;

				if (log.IsDebugEnabled)
				{
					log.Debug(string.Format("{0} Sent HTTP request", "HttpMessagingService"));
				}

				// The first object on the stream must be a ConnectionResponseMessage; any other
				// type makes the cast throw, and the catch turns that into
				// ConnectionFailedException.
				ConnectionResponseMessage connectionResponseMessage = (ConnectionResponseMessage)StreamToServer.Deserialize();
				if (connectionResponseMessage.ConnectedSuccessfully)
				{
					if (log.IsDebugEnabled)
					{
						log.Debug(string.Format("{0} Remote messaging service successfully authenticated the connection",
					              	"HttpMessagingService"));
					}
				}
				else
				{
					if (log.IsInfoEnabled)
					{
						log.Info(string.Format("{0} Remote messaging service was unable to authenticate the connection",
					                "HttpMessagingService"));
					}
					// Thrown inside the try, so callers see it only as the inner exception of
					// ConnectionFailedException.
					throw new SecurityException("Remote messaging service was unable to authenticate the connection");
				}
			}
			catch (Exception ex)
			{
				log.Error(string.Format("{0} Encountered an error connecting to remote messaging service",
				               "HttpMessagingService"), ex);

				// Either object may still be null, depending on which step threw.
				if (StreamToServer != null)
				{
					StreamToServer.Dispose();
				}
				if (response != null)
				{
					response.Close();
				}

				// Throw a connection failed exception to encapsulate the underlying messaging exception that was thrown
				throw new ConnectionFailedException("Unable to connect to remote messaging service", ex);
			}
		}

		#region Dispose method
		/// <summary>
		/// Abort cancels the outstanding HTTP request together with its response.
		/// </summary>
		override public void Dispose()
		{
			if (Request != null)
			{
				Request.Abort();
				log.Debug("Dispose: Request aborted");
			}

			if (m_requestStreamToMessagingService != null)
			{
				m_requestStreamToMessagingService.Close();
			}

			// Take this object off the list of objects to be finalized
			GC.SuppressFinalize(this);
		}
		#endregion
	}
}
