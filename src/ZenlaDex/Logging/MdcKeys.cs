/*
 * Holds fixed key strings for logging context, each returned by a static read-only property, so
 * that callers share one spelling for each key. The private static fields are assigned only by
 * their initializers, so every property always returns that literal.
 */
using System;

namespace ZenlaDex.Logging
{
	/// <summary>
	/// Summary description for MdcKeys.
	/// </summary>
	public class MdcKeys
	{
		#region Constructor

		public MdcKeys()
		{
		}

		#endregion

		#region Constants

		private static String userHostAddress = "UserHostAddress";

		public static string UserHostAddress
		{
			get
			{
				return userHostAddress;
			}
		}

		private static String userAccount = "UserAccount";

		public static string UserAccount
		{
			get
			{
				return userAccount;
			}
		}

		private static String serviceName = "ServiceName";

		public static string ServiceName
		{
			get
			{
				return serviceName;
			}
		}

		private static String requestType = "RequestType";

		public static string RequestType
		{
			get
			{
				return requestType;
			}
		}

		/// <summary>
		/// Returns the literal "Tuid", while MethodTuid returns the separate key "MethodTuid".
		/// </summary>
		private static String tuid = "Tuid";

		public static string Tuid
		{
			get
			{
				return tuid;
			}
		}

		private static String methodTuid = "MethodTuid";

		public static string MethodTuid
		{
			get
			{
				return methodTuid;
			}
		}
		#endregion
	}
}
