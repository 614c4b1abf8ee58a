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
		Unavailable,

		// Names the display, cycle, teaching file and work list code use for the same states
		Online = Available,
		NEEDS_RETRIEVE = NeedsRetrieve,
		NotInCache = NeedsRetrieve,
		Remote = RemoteNeedsRetrieve,
		UNAVAILABLE = Unavailable,
		NotAvailable = Unavailable,

		// States no member above means
		NotPresent = 7,
		Unknown = 8,
		UNKNOWN = Unknown,
		RETRIEVING = 9,
		OnlineOnlyAvailable = 10,
		ReadyForViewing = 11,
		NotInView = 12,
		RetrievingDisk = 13,
		RetrievingOptical = 14,
		NotOnDisk = 15,
		NotOnOptical = 16
	}
}
