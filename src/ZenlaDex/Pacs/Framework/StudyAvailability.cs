/*
 * Study availability states. Members run from 0 to 16 with no gaps, because the explicit values
 * starting at NotPresent = 7 continue the implicit sequence.
 */
namespace ZenlaDex.Pacs.Framework
{
	public enum StudyAvailability
	{
		Available,
		AvailableNeedsRetrieve,
		AvailableWado,
		RemoteNeedsRetrieve,
		NeedsRetrieve,
		NeedsPrepare,
		Unavailable,

		// States no member above means
		NotPresent = 7,
		Unknown = 8,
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
