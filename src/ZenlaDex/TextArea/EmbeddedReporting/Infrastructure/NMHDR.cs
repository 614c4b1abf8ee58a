using System;
using System.Runtime.InteropServices;

namespace ZenlaDex.TextArea.EmbeddedReporting.Infrastructure
{
	/// <summary>
	/// Structure that will be passed within an OFNOTIFY-Struct.
	/// This is used to communicate with the system-Dialog because of a
	/// notification
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	internal struct NMHDR
	{
		/// <summary>
		/// Explicit offsets assume a 4-byte window handle, so the next field starts at 4 and the
		/// header is 12 bytes long.
		/// </summary>
		[FieldOffset(0)] public IntPtr hWndFrom;
		/// <summary>
		/// Only 16 bits are read into each 4-byte slot, so the upper half of each native field is
		/// ignored.
		/// </summary>
		[FieldOffset(4)] public UInt16 idFrom;
		[FieldOffset(8)] public UInt16 code;
	}
}
