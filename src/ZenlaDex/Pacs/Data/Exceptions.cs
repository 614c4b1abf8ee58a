using System;
using System.Runtime.Serialization;

namespace ZenlaDex.Pacs.Data
{
    /// <summary>
    /// Exception that is thrown when creating a destination with an AE
    /// that already exists for the host site.
    ///  </summary>
	public class AeAlreadyExistsException : ApplicationExceptionBase
	{
		/// <summary>
		/// Create a new exception
		/// </summary>
		public AeAlreadyExistsException()
			: base()
		{
		}
		
		/// <summary>
		/// Create a new exception
		/// </summary>
		/// <param name="message">Human readable error message</param>
		public AeAlreadyExistsException(string message) : base(message)
		{
		}

		/// <summary>
		/// Create a new exception
		/// </summary>
		/// <param name="message">Human readable error message</param>
		/// <param name="inner">Inner exception</param>
		public AeAlreadyExistsException(string message, Exception inner)
			: base(message, inner)
		{
		}

		/// <summary>
		/// Constructor, required for serialization
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected AeAlreadyExistsException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}

    /// <summary>
    /// General exception type for cloning errors
    /// </summary>
	public class CloningException : ApplicationExceptionBase
	{
		/// <summary>
		/// Create a new exception
		/// </summary>
		public CloningException()
			: base()
		{
		}
		
		/// <summary>
		/// Create a new exception
		/// </summary>
		/// <param name="message">Human readable error message</param>
		public CloningException(string message) : base(message)
		{
		}

		/// <summary>
		/// Create a new exception
		/// </summary>
		/// <param name="message">Human readable error message</param>
		/// <param name="inner">Inner exception</param>
		public CloningException(string message, Exception inner)
			: base(message, inner)
		{
		}

		/// <summary>
		/// Constructor, required for serialization
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected CloningException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
    
    /// <summary>
    /// Cloning exception for when no objects have been cloned
    /// </summary>
	public class CloningExceptionNoObjectsCloned : CloningException
	{
		/// <summary>
		/// Create a new exception
		/// </summary>
		public CloningExceptionNoObjectsCloned()
			: base()
		{
		}

		/// <summary>
		/// Create a new exception
		/// </summary>
		/// <param name="message">Human readable error message</param>
		public CloningExceptionNoObjectsCloned(string message) : base(message)
		{
		}

		/// <summary>
		/// Create a new exception
		/// </summary>
		/// <param name="message">Human readable error message</param>
		/// <param name="inner">Inner exception</param>
		public CloningExceptionNoObjectsCloned(string message, Exception inner)
			: base(message, inner)
		{
		}

		/// <summary>
		/// Constructor, required for serialization
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected CloningExceptionNoObjectsCloned(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
