using System;
using log4net;


namespace Quatenex.Dalmetro.Common.ReportingComponent
{
	/// <summary>
	/// This class provides functionality that represent the wrapper for log4net library.
	/// </summary>
	public class LogForImpax
	{
		/// <summary>
		///	ILog object, which represents logging system
		/// </summary>
		private ILog logger;

		/// <summary>
		/// This class contructor gets the log4net logger and instantiates object for logging
		/// </summary>	
		/// <param name="logger"> ILog object, which represents logging system</param>
		public LogForImpax(ILog logger)
		{
			// The logger is stored without a null check, so every logging call needs a non-null
			// ILog.
			this.logger = logger;
		}

		#region default logging methods
		public void Debug(string loggingMessage)
		{
			logger.Debug(loggingMessage);

		}//Debug

		/// <summary>
		/// Both argument orders end in log4net's (message, exception) call, so callers may pass
		/// either.
		/// </summary>
		public void Debug(Exception ex, string loggingMessage)
		{
			logger.Debug(loggingMessage, ex);
		}//Debug

		public void Debug(string loggingMessage, Exception ex)
		{
			logger.Debug(loggingMessage, ex);
		}//Debug

		public void Error(string loggingMessage)
		{
			logger.Error(loggingMessage);
		}//Error

		public void Error(Exception ex, string loggingMessage)
		{
			logger.Error(loggingMessage, ex);
		}//Error

		public void Error(string loggingMessage, Exception ex)
		{
			logger.Error(loggingMessage, ex);
		}//Error

		/// <summary>
		/// Fatal and Warn offer only the exception-first overload for an exception.
		/// </summary>
		public void Fatal(string loggingMessage)
		{
			logger.Fatal(loggingMessage);
		}//Fatal

		public void Fatal(Exception ex, string loggingMessage)
		{
			logger.Fatal(loggingMessage, ex);
		}//Fatal

		public void Warn(string loggingMessage)
		{
			logger.Warn(loggingMessage);
		}//Warn

		public void Warn(Exception ex, string loggingMessage)
		{
			logger.Warn(loggingMessage, ex);
		}//Warn

		#endregion
	}
}
