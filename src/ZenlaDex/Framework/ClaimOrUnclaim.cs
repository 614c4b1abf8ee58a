namespace ZenlaDex.Framework
{
	/// <summary>
	/// Summary description for ClaimOrUnclaim.
	/// </summary>
	public enum ClaimOrUnclaim
	{
		/// <summary>
		/// Claim is 0.
		/// </summary>
		Claim = 0,
		Unclaim = 1
	}
}
