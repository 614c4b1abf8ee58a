namespace ZenlaDex.ListArea
{
    /// <summary>
    /// Fill CycleList indicator
    /// </summary>
    public enum FillWorkListsOption
    {
        DoNotIncludeCycleList = 0,
        IncludeCycleList = 1,

        // Options of the main controller that no member above means
        LoadingLogin = 2,
        SameThread = 3,
        UpdateorAdd = 4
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
