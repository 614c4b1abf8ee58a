namespace ZenlaDex.Scripting
{
	public enum StudyOpenActions
	{
		TabActivate,
		TabNoActivate,
		CycleList,
		Cycle
	}

	public enum NavigateDirections
	{
		Next,
		Previous,

		// Names the display uses for the same directions
		Forward = Next,
		Back = Previous
	}

	public enum ScriptCursorLocations
	{
		TextAreaStudyList,
		TextAreaHighlights,
		TextAreaOrder,
		TextAreaStudy,
		TextAreaReport
	}

	public enum WorkListSortDirections
	{
		Ascending,
		Descending
    }

    /// <summary>
    /// Lists the four lookup forms accepted by the scripting With... methods.
    /// </summary>
    public enum StudyOpenTypes
    {
        AccessionOnly,
        PatientID,
        GlobalPatientID,
        StudyUID,

        // Names the display uses for the same kinds
        StudyOpenByAccessionNumber = AccessionOnly,
        StudyOpenByPatientID = PatientID,
        StudyOpenByGlobalPatientID = GlobalPatientID,
        StudyOpenByStudyUid = StudyUID
    }
}
