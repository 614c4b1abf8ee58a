namespace ZenlaDex.Enterprise
{
	/// <summary>
	/// Summary description for ExecuteStatus.
	/// </summary>
	public enum ExecuteStatus
	{
		/// <summary>
		/// SUCCESS is 0; any other value is a failure reason.
		/// </summary>
		SUCCESS = 0,
		WRONG_TYPE_OR_STATUS = 1,
		INITIATION_FAILED = 2,
		MAX_CONNECTIONS_REACHED = 3
	}
}
