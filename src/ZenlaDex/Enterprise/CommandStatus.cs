namespace ZenlaDex.Enterprise
{
	/// <summary>
	/// Summary description for CommandStatus.
	/// </summary>
	public enum CommandStatus
	{
		/// <summary>
		/// The numbers are stated explicitly so stored or transmitted values stay stable.
		/// </summary>
		PENDING = 0,
		STARTED = 1,
		COMPLETED = 2,
		FAILED = 3,
		STOPPED = 4,
		MISSING_AE_TITLE = 5,

		// States no member above means
		CMD_INVALID_LOCATION = 6,
		Received = 7
	}
}
