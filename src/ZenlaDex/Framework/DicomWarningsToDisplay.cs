namespace ZenlaDex.Framework
{
	/// <summary>
	/// Summary description for DicomWarningsToDisplay.
	/// </summary>
	public enum DicomWarningsToDisplay
	{
		/// <summary>
		/// none is 0, so it is the default.
		/// </summary>
		none = 0,
		all = 1,
		linked = 2,

		// Setting no member above means
		NoConnection = 3
	}
}
