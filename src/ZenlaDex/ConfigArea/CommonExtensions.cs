using System.Net;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// Helpers for IP address ranges.
    /// </summary>
    public static class CommonExtensions
    {
        /// <summary>
        /// True when address lies between start and end, both included.
        /// </summary>
        public static bool WithinRange(IPAddress address, IPAddress start, IPAddress end)
        {
            IPComparer comparer = new IPComparer();
            return comparer.Compare(address, start) >= 0 && comparer.Compare(address, end) <= 0;
        }
    }
}
