using System;

namespace Reporting
{
	/// <summary>
	/// Summary description for Messagess.
	/// </summary>
	internal class Messages
	{  
		/// <summary>
		/// Lies in the WM_USER range (1024 to 32767) set aside for private messages; the receiving
		/// window must use the same number.
		/// </summary>
		public const Int32 USR_MSGFROMWORD = 31811;
		public Messages()
		{
		}
	}
}
