/*
 * Enums passed to the scripting interfaces: how to open a study, which way to move between
 * patients, where to place the cursor, the sort direction, and how a study is identified.
 */
namespace ZenlaDex.Scripting
{
	/// <summary>
	/// TabActivate through Cycle take 0 to 3, so the explicit values from 4 follow with no gap or
	/// repeat.
	/// </summary>
	public enum StudyOpenActions
	{
		TabActivate,
		TabNoActivate,
		CycleList,
		Cycle,

		// Actions of the main controller, display and text area that no member above means
		None = 4,
		DoNothing = 5,
		DoNothingVMode = 6,
		DoNotOverride = 7,
		OpenInDisplay = 8,
		OpenInDisplayVMode = 9,
		OpenStudyAsCurrent = 10,
		OpenStudyAsPriors = 11,
		AddToDisplay = 12,
		ReplaceDisplay = 13,
		View = 14,
		MakeCurrentOnly = 15,
		Physician = 16,
		PlaySilentIfSilencable = 17
	}

	public enum NavigateDirections
	{
		Next,
		Previous,
	}

	/// <summary>
	/// TextAreaStudyList through TextAreaReport take 0 to 4, and PreStudy = 5 continues the
	/// sequence.
	/// </summary>
	public enum ScriptCursorLocations
	{
		TextAreaStudyList,
		TextAreaHighlights,
		TextAreaOrder,
		TextAreaStudy,
		TextAreaReport,

		// Locations no member above means
		PreStudy = 5,
		PostStudy = 6,
		ProtocolViewSchema = 7,
		QueryViewSchema = 8,
		RadReportViewSchema = 9,
		TeachingFileViewSchema = 10,
		TemplateViewSchema = 11
	}

	public enum WorkListSortDirections
	{
		Ascending,
		Descending
    }

    public enum StudyOpenTypes
    {
        AccessionOnly,
        PatientID,
        GlobalPatientID,
        StudyUID,
    }
}
