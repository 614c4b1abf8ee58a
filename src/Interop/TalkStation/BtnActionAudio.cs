/*
 * Enumeration passed across COM whose nine members take each value from 0 to 8 once, listed out of
 * numeric order.
 */
namespace Interop.TalkStation
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("F34829F7-0D73-4E0A-8EA1-D2268300414E")]
	public enum BtnActionAudio : int
	{
		// Fields
		btnActAudBegin = 5,
		btnActAudEnd = 6,
		btnActAudFFwd = 4,
		btnActAudNothing = 0,
		btnActAudPause = 1,
		btnActAudPlay = 7,
		btnActAudRecord = 8,
		btnActAudRewind = 3,
		btnActAudStop = 2
	}
}
