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

		// Names the work list engine and text area use for the same states
		CMD_COMPLETED = COMPLETED,
		Completed = COMPLETED,
		Complete = COMPLETED,
		CMD_FAILED = FAILED,
		Failed = FAILED,
		Error = FAILED,
		CMD_STOPPED = STOPPED,
		Stopped = STOPPED,
		CMD_BUSY = STARTED,
		Running = STARTED,
		InProgress = STARTED,
		CMD_IDLE = PENDING,
		MissingService = MISSING_AE_TITLE,
		// States no member above means
		CMD_INVALID_LOCATION = 6,
		InvalidLocation = CMD_INVALID_LOCATION,
		Received = 7
	}
}
