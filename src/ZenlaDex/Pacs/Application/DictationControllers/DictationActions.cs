namespace ZenlaDex.Pacs.Application.DictationControllers
{

	/// <summary>
	/// Defines Dictation action name in Dictation command enabling rules.
	/// </summary>
	public enum DictationActions
	{
		/// <summary>
		/// Dictation Login action.
		/// </summary>
		Login,

		/// <summary>
		/// Dictation Logout action.
		/// </summary>
		Logout,

		/// <summary>
		/// Start Dictation action.
		/// </summary>
		StartDictation,

		/// <summary>
		/// Complete Dictation action.
		/// </summary>
		CompleteDictation,

		/// <summary>
		/// Patient changed in Pacs Worklist.
		/// </summary>
		PatientChange,

		/// <summary>
		/// Worklist selction changed in Dictation Patient Brower list whene sync is on.
		/// </summary>
		SyncReportingList,

		/// <summary>
		/// Worklist selction changed in Pacs Worklist whene sync is on.
		/// </summary>
		SyncPacsList,

		/// <summary>
		/// Show and hide reporting faciity action action.
		/// </summary>
		ShowHideReportingFacility,

		/// <summary>
		/// Send to corrections only.
		/// </summary>
		SendToCorrectionist
	}
}
