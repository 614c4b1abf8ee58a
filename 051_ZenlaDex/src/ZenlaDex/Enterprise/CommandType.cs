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
		REMOTE = 1
	}
}
