/*
 * Carries the details of one login attempt: connection security, ticket id, license info and
 * ticket, client host address and name, username and online status. Each field is a mutable value
 * with a plain getter and setter, except online status, which also records whether any caller has
 * assigned it.
 */
using System .IO;
using ZenlaDex.Licensing.Data;

namespace ZenlaDex.User.Security.Data
{
	/// <summary>
	/// Summary description for LoginContext.
	/// </summary>
	public class LoginContext 
	{
		#region private attributes
		private bool				isSecureConnection;
		private string				ticketId;
		private LicenseInfo			licenseInfo;
		private string				userHostAddress;
		private string				userHostName;
		private string				username;

		private LicenseTicket		licenseTicket;
		/// <summary>
		/// Turns true on the first OnlineStatus assignment and never resets, since nothing else
		/// writes it.
		/// </summary>
		private bool						isOnlineStatusSpecified;
		/// <summary>
		/// Starts as true, so reading OnlineStatus before any assignment yields true while
		/// IsOnlineStatusSpecified is still false.
		/// </summary>
		private bool						onlineStatus = true;
		#endregion // private attriutes

		#region Constructor
		public LoginContext()
		{
		}
		#endregion // Constructor

		#region properties
		public bool IsSecureConnection
		{
			get { return isSecureConnection;}
			set { isSecureConnection = value;}
		}
		public string TicketId
		{
			get { return ticketId;}
			set { ticketId = value;}
		}
	
		public LicenseInfo LicenseInfo
		{
			get { return licenseInfo;}
			set { licenseInfo = value;}
		}
		public string UserHostAddress
		{
			get { return userHostAddress;}
			set { userHostAddress = value;}
		}
		public string UserHostName
		{
			get { return userHostName;}
			set { userHostName = value;}
		}
		public string Username
		{
			get { return username;}
			set { username = value;}
		}

		public LicenseTicket LicenseTicket
		{
			get { return licenseTicket;}
			set { licenseTicket = value;}
		}

		public bool OnlineStatus
		{
			get
			{
				return onlineStatus;
			}
			set
			{
				// Any assignment marks the status as specified, even one that repeats the default:
				// OnlineStatus = true leaves the value unchanged but makes IsOnlineStatusSpecified
				// true.
				isOnlineStatusSpecified = true;
				onlineStatus = value;
			}
		}

		public bool IsOnlineStatusSpecified
		{
			get
			{
				return isOnlineStatusSpecified;
			}
		}
		#endregion	// properties

	}
}
