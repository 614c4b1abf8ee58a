namespace ZenlaDex.Pacs.Framework
{
	/// <summary>
	/// Unknown (0) is the unset default and differs from Nothing, an explicit state.
	/// </summary>
	public enum WhatHasFocusEnum
	{
		Unknown, 
		Nothing, 
		Display, 
		Text,

		// Focus no member above means
		ListArea = 4,
		Startup = 5
	}
}
