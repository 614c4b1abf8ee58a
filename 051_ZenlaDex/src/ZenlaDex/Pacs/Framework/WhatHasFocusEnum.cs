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

		// Names the main controller and display use for the same focus
		DisplayArea = Display,
		ImageArea = Display,
		imagearea = Display,
		ImageAreaHasFocus = Display,
		ImageViewer = Display,
		TextAreaHasFocus = Text,
		// Focus no member above means
		ListArea = 4,
		ListAreaHasFocus = ListArea,
		WorklistHasFocus = ListArea,
		Startup = 5
	}
}
