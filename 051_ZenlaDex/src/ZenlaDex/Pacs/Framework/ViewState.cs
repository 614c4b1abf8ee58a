namespace ZenlaDex.Pacs.Framework
{
	/// <summary>
	/// Blank is 0, so an unset ViewState reads as Blank.
	/// </summary>
	public enum ViewState
	{
		Blank,
		Available,
		AvailableWado,
        UnsupportedImage,
		ViewReport,
		Viewable,
		Viewing,
		NearlineImage,
		Retrieving,
		PacsImage,
		RisOnly,
		Nearline,
		OfflineImage,
		Unavailable,
		PrepareImage, 
		NotAuthorized, 
		TeachingFileFolderImage, 
		RemoteNeedsRetrieve,
        StudyListFiltered,
        StudyListUnfiltered
	}
}
