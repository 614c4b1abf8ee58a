namespace ZenlaDex.ListArea
{
    /// <summary>
    /// Fill CycleList indicator
    /// </summary>
    public enum FillWorkListsOption
    {
        DoNotIncludeCycleList = 0,
        IncludeCycleList = 1,
        // what the main controller asks for: fill on this thread, the first fill after login, add or update lists
        SameThread = 2,
        LoadingLogin = 3,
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
