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

        /// <summary>Same as AvailableColumns (the column selector's name).</summary>
        ALL_AVAILABLE_COLUMNS = AvailableColumns,
        /// <summary>Same as AvailableColumns (the application model fetches the available columns for it).</summary>
        Enumerations = AvailableColumns,
        /// <summary>Same as TeachingFiles (the teaching file area's name).</summary>
        TeachingFile = TeachingFiles,
    }
}
