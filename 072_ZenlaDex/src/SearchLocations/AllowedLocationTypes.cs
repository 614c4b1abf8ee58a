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

        // Names the search location code uses for the same kinds
        CDRom = LocalCDs,
        Remote = RemotePacs,
        // Every kind above
        All = SystemLocation | LocalCDs | RemotePacs,
        // Kinds no member above means (flag bits)
        AnyPacsService = 8,
        GeneralPacsService = 16,
        Local = 32,
        MIMService = 64
    }
}
