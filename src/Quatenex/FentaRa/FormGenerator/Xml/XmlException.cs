using System;

namespace Quatenex.FentaRa.FormGenerator.Xml
{
	/// <summary>
	/// Companion class for parsing xml as a form.
	/// </summary>
	public class XmlException : System.ApplicationException
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public XmlException(string message) : base(message)
		{
			
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public XmlException(string message, System.Exception innerException) : base(message,innerException)
		{
		}
	}
}
