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

        // Open actions of the main controller, display, text area and work list engine that no member above means
        None = 8,
        Default = 9,
        Show = 10,
        View = 11,
        OpenStudy = 12,
        OpenStudyImage = 13,
        OpenStudyForComparison = 14,
        OpenOriginal = 15,
        OpenKeyImage = 16,
        OpenInReportingView = 17,
        OpenConsolidated = 18,
        OpenContexts = 19,
        OpenContextsSelectedPriors = 20,
        OpenSelectedPriors = 21,
        OpenCurrentVersion = 22,
        OpenCurrentVersionDemographicsEdit = 23,
        OpenCurrentVersionSeparateViewers = 24,
        OpenLastPreviousVersion = 25,
        OpenCycleViewer = 26,
        OpenFinalTextReport = 27,
        OpenPreselectWorkflow = 28,
        OpenOtherPatientStudy = 29,
        OpenInSeparateTabAndCycle = 30,
        ForceOpenStudy = 31,
        DisplayInStandardViewerAvailable = 32,
        AddToDisplay = 33,
        ReplaceDisplay = 34,
        AddInAliases = 35,
        NewAlias = 36,
        LoadAndDoNOTCycleStudyButMakeVisibleInPatientHPC = 39,
        DONTLoadAndDoNOTCycleStudyAsItIsAnUnknownPatient = 40,
        UpdateAndCycleStudy = 41,
        UnspecifiedForLogicallyAddingToDisplayer = 46,
        WorkListItemOpenCurrentAndMarkTabNotAccessed = 48
    }
}
