using System;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;

namespace ZenlaDex.Pacs.Framework
{
    /// <summary>
    /// The security identifier (SID) of this computer, as text ("S-1-5-21-..."). It identifies the
    /// station to the application server (station configuration, messaging heartbeat) and is shown
    /// in the About dialog. Looked up once through LookupAccountName on the computer's own name.
    /// </summary>
    public static class MachineSidHelper
    {
        private static string machineSid;

        public static string MachineSid
        {
            get
            {
                if (machineSid == null)
                {
                    machineSid = LookupMachineSid(Environment.MachineName);
                }
                return machineSid;
            }
        }

        private static string LookupMachineSid(string machineName)
        {
            byte[] sid = new byte[SecurityIdentifier.MaxBinaryLength];
            uint sidLength = (uint)sid.Length;
            StringBuilder domain = new StringBuilder(256);
            uint domainLength = (uint)domain.Capacity;
            int use;
            if (!LookupAccountName(null, machineName, sid, ref sidLength, domain, ref domainLength, out use))
            {
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
            }
            return new SecurityIdentifier(sid, 0).ToString();
        }

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool LookupAccountName(string systemName, string accountName, byte[] sid, ref uint sidLength,
            StringBuilder referencedDomainName, ref uint referencedDomainNameLength, out int use);
    }
}
