/*
 * Display states of a study and of list UI elements. Blank through StudyListUnfiltered take 0 to
 * 19 implicitly, so Unknown = 20 continues without a gap. A member added right after
 * StudyListUnfiltered would also get 20 and share Unknown's value, so add new members with
 * explicit numbers.
 */
namespace ZenlaDex.Pacs.Framework
{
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
        StudyListUnfiltered,

		// States of the work list engine and text area that no member above means
		Unknown = 20,
		Viewed = 21,
		ViewableInView = 22,
		Hidden = 23,
		InPast = 24,
		Display = 25,
		Report = 26,
		Delete = 27,
		Diskwrite = 28,
		Export = 29,
		ModifyPatient = 30,
		OpenTeachingFileStudy = 31,
		Pair = 32,
		Way = 33,
		YellowPDF = 34,
		HasUnsupportedDicomObjects = 35,
		OfflineNotAvailable = 36,
		Retrieving_hsm = 37,
		Retrieving_nearline = 38,
		Retrieving_offline = 39,
		Retrieving_pacs = 40,
		Retrieving_prepare = 41,
		Retrieving_remote = 42,
		ItemIsViewableFromCurrentPatientWorkspaceList = 43,
		ViewIsInViewSectionOfViewerWorkspaceList = 44,
		RelevantPriorsFiltered = 45,
		RelevantPriorsFilteredOut = 46
	}
}
