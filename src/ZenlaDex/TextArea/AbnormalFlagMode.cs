namespace ZenlaDex.TextArea
{
	/// <summary>
	/// Enum to denote how abnormal flag should be handled for task types.
	/// </summary>
	public enum AbnormalFlagMode
	{
		/// <summary>
		/// The show abnormal flag
		/// </summary>
		Mandatory = 2,
		/// <summary>
		/// The abnormal flag is shown but not required.
		/// </summary>
		Optional=1,
		/// <summary>
		/// the abnormal flag is hidden
		/// </summary>
		Disabled = 0,
	}
}
