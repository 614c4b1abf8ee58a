namespace ZenlaDex.Authentication.Ixlelia
{
	/// <summary>
	/// Success is explicitly zero, so default(IxleliaRoleSelectionStatus) reads as Success.
	/// </summary>
	public enum IxleliaRoleSelectionStatus
	{
		Success = 0,
		Failure,
		Cancelled
	}
}
