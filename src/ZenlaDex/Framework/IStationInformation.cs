namespace ZenlaDex.Framework
{
    /// <summary>
    /// Station identity contract; callers read the client version as a property but fetch the MAC
    /// address through a method call.
    /// </summary>
    public interface IStationInformation
    {
        /// <summary>
        /// Gets the version of the client
        /// </summary>
        string ClientVersion { get; }
        /// <summary>
        /// Gets the MAC address of the station
        /// </summary>
        string GetMacAddress();
    }
}
