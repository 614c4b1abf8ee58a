namespace ZenlaDex.Enterprise
{
	/// <summary>
	/// Summary description for CommandType.
	/// </summary>
	public enum CommandType
	{
		/// <summary>
		/// Values are explicit.
		/// </summary>
		SYSTEM = 0,
		REMOTE = 1,

		// Names the work list engine and text area use for the same kinds
		Remote = REMOTE,
		RemoteType = REMOTE,
		QueryRemote = REMOTE,
		Local = SYSTEM,
		LocalType = SYSTEM,
		QueryLocal = SYSTEM,
		// Kinds no member above means
		QUERY = 2,
		Constraint = 3,
		Text = 4,
		WorkListQuery = 5
	}
}
