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

		// Kinds no member above means
		QUERY = 2,
		Constraint = 3,
		Text = 4,
		WorkListQuery = 5
	}
}
