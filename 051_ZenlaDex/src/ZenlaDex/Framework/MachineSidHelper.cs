using System;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using log4net;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// The security identifier (SID) of this computer, which identifies the station to the
	/// application server (station configuration) and to the messaging server.
	/// </summary>
	public static class MachineSidHelper
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(MachineSidHelper));

		private static string machineSid;

		/// <summary>
		/// The machine SID as text ("S-1-5-21-..."), looked up once.
		/// </summary>
		public static string MachineSid
		{
			get
			{
				if (machineSid == null)
				{
					machineSid = LookupMachineSid();
					log.Info("MachineSid: " + machineSid);
				}
				return machineSid;
			}
		}

		private static string LookupMachineSid()
		{
			byte[] sid = new byte[SecurityIdentifier.MaxBinaryLength];
			int sidLength = sid.Length;
			StringBuilder domain = new StringBuilder(256);
			int domainLength = domain.Capacity;
			int use;
			if (!LookupAccountName(null, Environment.MachineName, sid, ref sidLength, domain, ref domainLength, out use))
			{
				throw new InvalidOperationException("LookupAccountName failed for " + Environment.MachineName + ", error " + Marshal.GetLastWin32Error());
			}
			return new SecurityIdentifier(sid, 0).Value;
		}

		[DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern bool LookupAccountName(string systemName, string accountName, byte[] sid, ref int sidLength,
			StringBuilder referencedDomainName, ref int referencedDomainNameLength, out int use);
	}
}
