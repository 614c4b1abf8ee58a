namespace ZenlaDex.Framework
{
	/// <summary>
	/// Summary description for ComboBoxButtonState.
	/// </summary>
	public enum ComboBoxButtonState
	{
		/// <summary>
		/// Values are bit flags and may be combined; 0 means no flag is set.
		/// </summary>
		STATE_SYSTEM_NONE = 0,
		STATE_SYSTEM_INVISIBLE = 0x00008000,
		STATE_SYSTEM_PRESSED = 0x00000008,
	}
}
