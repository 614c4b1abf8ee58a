using System.Collections.Generic;
using System.Net;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// Orders IP addresses by their bytes (an IPv4 address before an IPv6 one).
    /// </summary>
    public class IPComparer : IComparer<IPAddress>
    {
        public int Compare(IPAddress x, IPAddress y)
        {
            byte[] first = x.GetAddressBytes();
            byte[] second = y.GetAddressBytes();
            if (first.Length != second.Length)
            {
                return first.Length.CompareTo(second.Length);
            }
            for (int i = 0; i < first.Length; i++)
            {
                if (first[i] != second[i])
                {
                    return first[i].CompareTo(second[i]);
                }
            }
            return 0;
        }
    }
}
