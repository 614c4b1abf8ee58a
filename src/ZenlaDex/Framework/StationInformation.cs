using System;
using System.Management;
using ZenlaDex.Pacs.Framework;
using log4net;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// Provides methods to get mostly static information about the current station
    /// </summary>
    public class StationInformation : IStationInformation
    {
        private readonly ILog log = LogManager.GetLogger(typeof(StationInformation).FullName);

        private string macAddress;

        ///<summary>
        ///Static initializer of instance to prevent threading issues on Api's
        ///</summary>
        static StationInformation()
        {
            Instance = new StationInformation();
        }

        ///<summary>
        ///Don't allow initialization
        ///</summary>
        private StationInformation()
        {
            // Do not allow initialization
        }

        /// <summary>
        /// Singleton instance
        /// </summary>
        public static IStationInformation Instance { get; set; }

        public string ClientVersion
        {
            get { return ApplicationConfiguration.Current.Version; }
        }

        public string GetMacAddress()
        {
            // Any cached value, including the empty string left by a failed WMI query, is returned
            // without querying again.
            if (macAddress != null)
            {
                return macAddress;
            }

            try
            {
                ManagementClass manager = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection instances = manager.GetInstances();
                // The first IP-enabled adapter with a non-empty address wins, so with several
                // adapters the result depends on WMI enumeration order.
                foreach (ManagementObject instance in instances)
                {
                    if ((bool)instance["IPEnabled"])
                    {
                        // If no adapter qualifies, the field keeps whatever the last IP-enabled
                        // adapter gave, which may be empty.
                        macAddress = instance["MacAddress"].ToString();
                        if (!string.IsNullOrEmpty(macAddress))
                        {
                            // Colons are removed so "00:1A:2B:3C:4D:5E" is cached as
                            // "001A2B3C4D5E".
                            macAddress = macAddress.Replace(":", string.Empty);
                            // The matching instance is disposed here because the break skips the
                            // dispose at the end of the loop.
                            instance.Dispose();
                            break;
                        }
                    }
                    instance.Dispose();
                }
            }
            // Mono has no WMI: its ManagementClass throws NotImplementedException, a WMI failure like any other.
            catch (Exception exc) when (exc is ManagementException || exc is NotImplementedException)
            {
                log.Warn("GetMacAddress: Unable to obtain the MAC address using WMI", exc);
                // On a WMI failure the empty string is cached, and later calls return it without
                // retrying.
                macAddress = string.Empty;
            }

            return macAddress;
        }
    }
}
