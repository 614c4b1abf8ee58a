/*
 * Base class for the application's own exceptions; its constructors only pass the message, inner
 * exception or serialization data to ApplicationException.
 */
using System;
using System.Runtime.Serialization;

namespace ZenlaDex
{
	/// <summary>
	/// Base of the application's own exceptions.
	/// </summary>
	[Serializable]
	public class ApplicationExceptionBase : ApplicationException
	{
		public ApplicationExceptionBase()
		{
		}

		public ApplicationExceptionBase(string message) : base(message)
		{
		}

		public ApplicationExceptionBase(string message, Exception inner) : base(message, inner)
		{
		}

		/// <summary>
		/// The runtime calls this constructor to rebuild the exception when it is deserialized.
		/// </summary>
		protected ApplicationExceptionBase(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
