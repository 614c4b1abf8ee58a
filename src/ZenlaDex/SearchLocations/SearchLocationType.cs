/*
 * Suppresses missing-documentation warning 1591 and defines two query location kinds; a zero value
 * matches neither.
 */
#pragma warning disable 1591

namespace ZenlaDex.SearchLocations
{
    public enum SearchLocationType
    {
        CdQuery = 1,
        PacsQuery = 2,
    }
}
