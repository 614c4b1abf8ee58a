using System;
using System.Net;

using ZenlaDex.ErrorHandling;

namespace ZenlaDex.Web.Services.Proxy
{
	/// <summary>
	/// The one exception SoapProxyBase lets out for a failed call: ExceptionType says what kind of
	/// failure it was, SoapExceptionDetail holds the server's exception details where the server
	/// sent any.
	/// </summary>
	[Serializable]
	public class SoapProxyBaseException : ApplicationException
	{
		public enum ExceptionTypes
		{
			Unknown,
			BadURL,
			ServerError,
			TimeOut,
			InvalidServer,
			TrustFailure,
			ModalityError,
			FunctionalException,
		}

		private readonly ExceptionTypes exceptionType;
		private readonly SoapExceptionDetails soapExceptionDetail;

		public SoapProxyBaseException(ExceptionTypes exceptionType, string message, string source, SoapExceptionDetails soapExceptionDetail)
			: base(message)
		{
			this.exceptionType = exceptionType;
			this.soapExceptionDetail = soapExceptionDetail;
			Source = source;
		}

		/// <summary>
		/// Wraps a transport failure; its WebException status decides the exception type.
		/// </summary>
		public SoapProxyBaseException(WebException webException)
			: base(webException.Message, webException)
		{
			exceptionType = TypeOf(webException);
			Source = webException.Source;
		}

		public ExceptionTypes ExceptionType
		{
			get { return exceptionType; }
		}

		public SoapExceptionDetails SoapExceptionDetail
		{
			get { return soapExceptionDetail; }
		}

		private static ExceptionTypes TypeOf(WebException webException)
		{
			switch (webException.Status)
			{
				case WebExceptionStatus.Timeout:
					return ExceptionTypes.TimeOut;
				case WebExceptionStatus.TrustFailure:
					return ExceptionTypes.TrustFailure;
				case WebExceptionStatus.NameResolutionFailure:
				case WebExceptionStatus.ConnectFailure:
					return ExceptionTypes.InvalidServer;
				case WebExceptionStatus.ProtocolError:
					HttpWebResponse response = webException.Response as HttpWebResponse;
					if (response != null && response.StatusCode == HttpStatusCode.NotFound)
						return ExceptionTypes.BadURL;
					if (response != null && response.StatusCode == HttpStatusCode.InternalServerError)
						return ExceptionTypes.ServerError;
					return ExceptionTypes.Unknown;
				default:
					return ExceptionTypes.Unknown;
			}
		}
	}
}
