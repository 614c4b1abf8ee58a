using System;
using System.Text;

namespace ZenlaDex.Framework
{

	/// <summary>
	/// Class for the EventArguments holding the necessary information when receiving the OnErrorEvent. 
	/// </summary>
	public class NotifyUserEventArgs : ApplicationEventArgs
	{
		#region Nested Enums

		/// <summary>
		/// The type of error that occured.
		/// </summary>
		public enum Errors
		{
			/// <summary>
			/// The Web Service is not Responding
			/// </summary>
			WebServiceNotResponding,            // ETS_0001

			/// <summary>
			/// The data from the server is not available
			/// </summary>
			DataNotAvailable,                   // IMQ_0033

			/// <summary>
			/// There is an internal error on the client
			/// </summary>
			DataIntegrity,                      // ETS_0002

			/// <summary>
			/// There is some other error. 
			/// </summary>
			Other,

			// Kinds of message the text area reports that no member above means
			Info = 4,
			Warning = 5,
			Fatal = 6,
			FileNotFoundError = 7,
			UnexpectedTextAreaError = 8
		}

		#endregion

		#region Private Members

		private readonly string errorDetails;
		private readonly Exception except;

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="NotifyUserEventArgs"/> class.
		/// </summary>
		/// <param name="err">Type of error that has occured</param>
		/// <param name="details">Detailed information regarding the error</param>
		public NotifyUserEventArgs(Errors err, string details)
			: base("ErrorOccured")
		{
			Error = err;
			errorDetails = details;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NotifyUserEventArgs"/> class.
		/// the details should be set when the exception is thrown.
		/// </summary>
		/// <param name="err">The type of error that has occured</param>
		/// <param name="ex">The exception that holds the error details</param>
		public NotifyUserEventArgs(Errors err, Exception ex)
			: base("ErrorOccured")
		{
			Error = err;
			// Empty details keep ErrorDetails from being null when there is no exception, though
			// the getter uses the exception here instead.
			errorDetails = "";
			except = ex;
		}


		/// <summary>
		/// Get the error that occured.
		/// </summary>
		public Errors Error { get; private set; }

		/// <summary>
		/// Details on the error that occured.
		/// </summary>
		public string ErrorDetails
		{
			get
			{
				// When an exception was given it takes priority over the text details, which that
				// constructor sets to empty.
				if (except == null)
				{
					return errorDetails;
				}
				else
				{
					return ExceptionToDetails(except);

				}
			}
		}

		// 
		// Takes an exception and its inner exceptions and builds a string that can than be shown in the 
		// details section of the error
		// 
		private static string ExceptionToDetails(Exception ex)
		{
			// Walks the whole InnerException chain; the stack trace appended at the end is only
			// from the outermost exception.
			StringBuilder b = new StringBuilder();

			Exception current = ex;
			while (current != null)
			{
                b.Append("Exception of type ");
                b.Append(current.GetType().FullName);
                b.Append("\nMessage: \"");
                b.Append(current.Message);
                // The quote opened before the message is closed, and the source starts on a new line.
                b.Append("\"\nSource: ");
                b.Append(current.Source);

				current = current.InnerException;
				if (current != null)
				{
					b.Append("\n\nIncludes ");
				}
			}

			b.Append("\n\n-----------------------");
			b.Append("\nStackTrace:");
			b.Append(ex.StackTrace);

			return b.ToString();
		}
	}
}
