namespace ZenlaDex.ErrorHandling
{
	/// <summary>
	/// The exception details a server puts in the detail part of a SOAP fault: the type, message
	/// and stack trace of the server-side exception.
	/// </summary>
	public class SoapExceptionDetails
	{
		public SoapExceptionDetails(string exceptionType, string exceptionMessage, string exceptionTrace)
		{
			ExceptionType = exceptionType;
			ExceptionMessage = exceptionMessage;
			ExceptionTrace = exceptionTrace;
		}

		public string ExceptionType { get; private set; }
		public string ExceptionMessage { get; private set; }
		public string ExceptionTrace { get; private set; }
	}
}
