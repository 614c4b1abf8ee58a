/*
 * An ApplicationException subtype with no state of its own, thrown with an optional message and
 * cause.
 */
using System;

namespace ZenlaDex.Security.Audit.Data
{
	public class BadMapEventEntityException : ApplicationException
	{ 

		public BadMapEventEntityException() : base()  {}
		public BadMapEventEntityException(string message) : base(message) {}
		/// <summary>
		/// Keeps the caught failure as InnerException.
		/// </summary>
		public BadMapEventEntityException(string message, Exception innerException) : base(message, innerException) {}

	}
}
