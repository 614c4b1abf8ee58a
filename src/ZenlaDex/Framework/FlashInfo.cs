using System;
using System.Runtime.InteropServices;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// Holds various bits of info that is used by the FlashWindowEx API.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]  
	public struct FlashInfo
	{
		/// <summary>
		/// Must be set to the struct's marshalled size before calling FlashWindowEx.
		/// </summary>
		public int structSize; // size of the structure in bytes.
		public IntPtr windowHandle; // unsigned int hwnd. Handle of window to flash.

		//These two arent available on Win98 or WinME.
		public int flashStatusFlags; // FlashWindow flags - Flash state
		/// <summary>
		/// Sequential layout keeps the field order the same as the native struct.
		/// </summary>
		public int timesToFlash; // number of times the window should swap states.

		//This on isnt available in Win98 or WinME either.
		public int flashRate; // rate window should flash. Value of 0 will use default value through API. Instead specify FLASHW_TIMER.

		/// <summary>
		/// These values are flags and can be combined with a bitwise OR.
		/// </summary>
		public const int FLASHW_STOP = 0; // Flash is completed
		public const int FLASHW_CAPTION = 1; // Flash title
		public const int FLASHW_TRAY = 2; // Flash taskbar
		/// <summary>
		/// 3 is CAPTION (1) combined with TRAY (2).
		/// </summary>
		public const int FLASHW_ALL = 3; // Flash both title and taskbar
		public const int FLASHW_TIMER = 4; // Continuously flash at default intervals
		/// <summary>
		/// 12 is TIMER (4) combined with 8: flash until the window comes to the foreground.
		/// </summary>
		public const int FLASHWTIMERNOFG = 12; // Aggressively flash so user sees it
	}
}
