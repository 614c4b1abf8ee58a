namespace ZenlaDex.TextArea
{
	/// <summary>
	/// Entries of the abnormal flag combo box: the first entry (index 0) means no flag set.
	/// </summary>
	public enum AbnormalFlagType
	{
		NotSet = 0
	}
}
