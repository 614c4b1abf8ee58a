namespace ZenlaDex.ListArea
{
    /// <summary>
    /// Fill CycleList indicator
    /// </summary>
    public enum FillWorkListsOption
    {
        DoNotIncludeCycleList = 0,
        IncludeCycleList = 1
    }
    /// <summary>
    /// Holds the coloring and sorting flags for the worklist identified by worklistRef.
    /// </summary>
    public struct GroupingState
    {
        public long worklistRef;
        public bool coloringFlag;
        public bool sortingFlag;
    }
}
