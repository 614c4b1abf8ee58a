namespace ZenlaDex.Client.Core.Data
{
    /// <summary>
    /// The kinds of static data the static data cache keeps, each with its own last-updated time.
    /// Some parts name a kind differently; those names are aliases of the same value.
    /// </summary>
    public enum StaticDataTypes
    {
        AvailableColumns,
        EnumeratedValues,
        TeachingFiles,
        DisplayConfig,
        Display,
        MvfDataDictionary,
        DataDictionary,
        BannedStation,
        StationData,
        CrystalFilters,
        Infinity,
    }
}
