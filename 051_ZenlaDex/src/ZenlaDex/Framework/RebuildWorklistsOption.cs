namespace ZenlaDex.Framework
{
    /// <summary>
    /// Selects whether RebuildWorklists also rebuilds the cycle list.
    /// </summary>
    public enum RebuildWorklistsOption
    {
        DoNotRebuildCycleList,
        RebuildCycleList
    }
}
