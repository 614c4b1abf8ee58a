namespace ZenlaDex.Framework
{
    /// <summary>
    /// Selects whether RebuildWorklists also rebuilds the cycle list.
    /// </summary>
    public enum RebuildWorklistsOption
    {
        DoNotRebuildCycleList,
        RebuildCycleList,

        // Options of the main controller that no member above means
        SameThread = 2,
        WorklistsOnly = 3
    }
}
