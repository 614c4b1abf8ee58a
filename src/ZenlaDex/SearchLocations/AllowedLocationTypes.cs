using System;

#pragma warning disable 1591

namespace ZenlaDex.SearchLocations
{
    /// <summary>
    /// Flags enum: values may be combined with bitwise OR and tested with HasFlag or a mask.
    /// </summary>
    [Flags]
    public enum AllowedLocationTypes
    {
        SystemLocation = 1,
        LocalCDs = 2,
        RemotePacs = 4,
        /// <summary>
        /// Alias for SystemLocation | RemotePacs (value 5), so a check for either flag also matches
        /// an enterprise location.
        /// </summary>
        EnterpriseLocation = 1 | 4,
        // names other parts use for the same location types
        All = SystemLocation | LocalCDs | RemotePacs,
    }
}
