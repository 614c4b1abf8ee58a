namespace ZenlaDex.Framework
{
	/// <summary>
	/// The commands of a work list's context menu.
	/// </summary>
	public enum WorkListMenuItemSelections
	{
		OpenImages,
		OpenText,
		OpenCurrentVersion,
		OpenLastPreviousVersion,
		OpenConsolidatedOneViewer,
		OpenConsolidatedTwoViewers,
		SelectAll,
		InvertSelections,
		Remove,
		RemoveAll,
		Retrieve,
		Import,
		AddToCycleList,
		Cycle,
		Assign,
		AssignOne,
		Claim,
		Unclaim,
		Keyword,
		KeywordEdit,
		EditFavoriteKeywords,
		EditPatient,
		Share,

		// Selections of the work list engine that no member above means
		Claim2 = 23,
		Unclaim2 = 24
	}
}
