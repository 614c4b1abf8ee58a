namespace ZenlaDex.Pacs.Framework
{
	/// <summary>
	/// Available is 0, so an uninitialised value reads as Available.
	/// </summary>
	public enum StudyAvailability
	{
		Available,
		AvailableNeedsRetrieve,
		AvailableWado,
		RemoteNeedsRetrieve,
		NeedsRetrieve,
		NeedsPrepare,
		Unavailable
	}
}
