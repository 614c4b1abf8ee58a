namespace ZenlaDex.Framework
{
    /// <summary>
    /// Describes what action will be performed when a worklist item of work list is double clicked
    /// </summary>
    public enum WorkListItemOpenActions
    {
        /// <summary>
        /// Controls what opening a worklist item does: which tab or cycle list it goes to, and
        /// whether that target is activated.
        /// </summary>
        TabActivate,		// open patient/study in new tab and set tab as active
        TabNoActivate,		// open patient/study in new tab without activating tab
        CycleList,			// open selected patient/studies in cycle list
        Cycle,				// open selected patient/study in cycle list with one entry
        CycleActivate,		// open patient in new cycle list and set cycle list as active.
        CycleText,			// opens patient in new cycle list and add text for a new report
        TextOnly,			// opens patient in new tab but does not activate it, and states to prepare a new report
        /// <summary>
        /// Only the first selected item is opened here, and its tab flashes instead of being
        /// activated.
        /// </summary>
        TabFlash,			// open patient/study in new tab, but only the first one, only flash track tab
    }
}
