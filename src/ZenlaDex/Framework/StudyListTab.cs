namespace ZenlaDex.Framework
{
	/// <summary>
	/// Selected Tab in Previous/Current StudyList Control (fixed order important to persist) 
	/// </summary>
	public enum StudyListTab
	{
		/// <summary>
		/// Ordinal values are persisted, so do not reorder these members or insert new ones before
		/// the end.
		/// </summary>
		CurrentAndPriorStudies,
		TeachingFiles,

		// Tab no member above means
		Radiology = 2
	}
}
